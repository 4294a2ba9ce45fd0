using NGHelp;
using Xunit;

namespace NGMasterPresentation.Tests
{
    /// <summary>
    /// The help page of the selected tab, registered as MainTabController registers its tabs.
    /// </summary>
    public class HelpTests
    {
        [Fact]
        public void HelpOpensThePageOfTheSelectedTab()
        {
            // Start tab at 0; the data view, an SMS package (no screen) and a configuration open after it.
            NGHelpProvider.AddTabScreen(1, HelpScreenState.DATAVIEWER);
            NGHelpProvider.AddTabScreen(3, HelpScreenState.CONFIG_VIEW);

            string[] pages = new string[4];
            for (int tab = 0; tab < 4; tab++)
            {
                NGHelpProvider.CurrentTab = tab;
                pages[tab] = NGHelpProvider.CurrentScreenPage();
            }
            Assert.Equal(new[] { "index.html", "DATAVIEWER.html", "index.html", "CONFIG_VIEW.html" }, pages);

            // The package tab closes: the configuration moves to index 2.
            NGHelpProvider.RemoveTabScreen(2);
            NGHelpProvider.CurrentTab = 2;
            Assert.Equal("CONFIG_VIEW.html", NGHelpProvider.CurrentScreenPage());

            NGHelpProvider.RemoveTabScreen(2);
            NGHelpProvider.RemoveTabScreen(1);
            NGHelpProvider.CurrentTab = 1;
            Assert.Equal("index.html", NGHelpProvider.CurrentScreenPage());
        }
    }
}
