using System;
using System.Windows;
using System.Windows.Controls;
using NGConfigTabContent;

namespace NGCustomControls
{
    /// <summary>
    /// A tab with a caption and a close button. Its Header is a StackPanel of a separator
    /// (Children[0]), the caption TextBlock (Children[1]) and the close button. The close button
    /// raises TabConfig.TabCloseRequestedEvent, whose OriginalSource is this tab's TabGUID as a string.
    /// </summary>
    public class NGCustomCloseTabPage : TabItem
    {
        #region Local Variables
        private string _DisplayValue;
        private string _Prefix;
        private TextBlock _Caption = new TextBlock();
        private Button _CloseButton = new Button();
        #endregion

        #region Constructors
        public NGCustomCloseTabPage(string displayValue)
            : this(displayValue, "")
        {
        }

        /// <param name="prefix">Shown before the caption, e.g. the kind of package.</param>
        public NGCustomCloseTabPage(string displayValue, string prefix)
        {
            this._Prefix = prefix;
            Border separator = new Border();
            separator.Width = 1;
            separator.Margin = new Thickness(0, 0, 4, 0);
            separator.Background = SystemColors.ControlDarkBrush;
            this._CloseButton.Content = "\u00D7";
            this._CloseButton.Margin = new Thickness(6, 0, 0, 0);
            this._CloseButton.Click += this.CloseButton_Click;
            StackPanel header = new StackPanel();
            header.Orientation = Orientation.Horizontal;
            header.Children.Add(separator);
            header.Children.Add(this._Caption);
            header.Children.Add(this._CloseButton);
            this.Header = header;
            this.DisplayValue = displayValue;
        }
        #endregion

        #region Properties
        public Guid TabGUID { get; set; }

        /// <summary>
        /// The caption, without the prefix; setting it changes the header.
        /// </summary>
        public string DisplayValue
        {
            get { return this._DisplayValue; }
            set
            {
                this._DisplayValue = value;
                this._Caption.Text = this._Prefix + value;
            }
        }
        #endregion

        #region Methods
        public void HideCloseButton()
        {
            this._CloseButton.Visibility = Visibility.Collapsed;
        }

        public void UpdateHeaderText(string text)
        {
            this.DisplayValue = text;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(TabConfig.TabCloseRequestedEvent, this.TabGUID.ToString()));
        }
        #endregion
    }
}
