/*
 * Drives MainFormView's config tab through open, close and reopen. The save menu item is enabled
 * only while the tab is open. Calling ShowConfigControlView while the tab is already open adds no
 * second page, but rebuilds the grid for the changed RINEX 2 setting.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RinexTool.Tests
{
    public class MainFormViewTests
    {
        [Fact]
        public void TheConfigTabOpensClosesAndOpensAgainWithTheCurrentRows()
        {
            RinexDB db = RinexDB.Instance;
            db.Clear();
            db.BinaryFile = TestLog.Receiver(2).Save("main.bin");
            using (MainFormView view = new MainFormView())
            {
                Assert.False(view.saveMenuItemEnabled);
                Assert.Equal(new[] { "&File", "&Help" }, view.mainMenu1.MenuItems.Cast<MenuItem>().Select(item => item.Text));

                view.ShowConfigControlView();
                Assert.True(view.saveMenuItemEnabled);
                Assert.Equal(1, view.tabControl_TabPages_Count);

                view.tabControl_SelectedIndex_Dispose();
                Assert.False(view.saveMenuItemEnabled);
                Assert.Equal(0, view.tabControl_TabPages_Count);

                view.ShowConfigControlView();
                ConfigControlView config = (ConfigControlView)view.tabControl1.TabPages[0].Controls[0];
                // The control reached after reopening must be live and not the one disposed with
                // the closed tab.
                Assert.False(config.IsDisposed);
                Assert.True(view.saveMenuItemEnabled);

                db.ConvertToRINEX2 = true;
                view.ShowConfigControlView();
                Assert.Equal(1, view.tabControl_TabPages_Count);
                ListView list = config.propertiesControlView1.listView1;
                Assert.Contains(list.Items.Cast<ListViewItem>(), line => line.Text == "Data Frequency Selection");
                // The length-limit row is gone in RINEX 2 mode, which shows that the rows were
                // rebuilt for the current setting.
                Assert.DoesNotContain(list.Items.Cast<ListViewItem>(), line => line.Text == "Output length limit (seconds)");
            }
        }
    }
}
