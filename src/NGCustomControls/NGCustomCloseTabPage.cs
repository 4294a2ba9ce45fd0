using System;
using System.Windows.Controls;

namespace NGCustomControls
{
    /// <summary>
    /// A tab with a caption and a close button.
    /// </summary>
    public class NGCustomCloseTabPage : TabItem
    {
        public NGCustomCloseTabPage(string displayValue)
        {
            throw new NotImplementedException();
        }

        public NGCustomCloseTabPage(string displayValue, string prefix)
        {
            throw new NotImplementedException();
        }

        public Guid TabGUID { get; set; }

        public string DisplayValue
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void HideCloseButton()
        {
            throw new NotImplementedException();
        }

        public void UpdateHeaderText(string text)
        {
            throw new NotImplementedException();
        }
    }
}
