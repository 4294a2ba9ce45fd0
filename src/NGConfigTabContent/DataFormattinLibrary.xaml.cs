using System.Windows;
using System.Windows.Controls;
using NGApplicationManager;
using NGConfigTabContent.Properties;

namespace NGConfigTabContent
{
    /// <summary>
    /// Lists the data formatting rule library: number, name, criteria and action of each rule.
    /// </summary>
    public partial class DataFormattinLibrary : UserControl
    {
        public DataFormattinLibrary()
        {
            this.InitializeComponent();
            this.RuleColumns.Columns[0].Header = NGConfigTabContentRes.Number;
            this.RuleColumns.Columns[1].Header = NGConfigTabContentRes.Rule;
            this.RuleColumns.Columns[2].Header = NGConfigTabContentRes.Criteria;
            this.RuleColumns.Columns[3].Header = NGConfigTabContentRes.Action;
        }

        /// <summary>
        /// Loaded runs each time the tab is shown, so rules imported meanwhile appear.
        /// </summary>
        private void DataFormattinLibrary_Loaded(object sender, RoutedEventArgs e)
        {
            this.RuleList.ItemsSource = ApplicationManager.GetManager().GetADFRules();
        }
    }
}
