/*
 * Tests PropertiesControlView on its own, using a one-row grid bound to Station.Name. Grid adds a
 * label item and a text-box item bound to that property, passes the compare flag through, and
 * calls Bind. The tests cover cancelled and accepted edits, the DataChanged count, and the row
 * colour that compare mode sets on each Bind.
 */
using System.Drawing;
using System.Windows.Forms;
using CustomControls;
using Xunit;

namespace RinexTool.Tests
{
    public class PropertiesControlViewTests
    {
        public class Station
        {
            public string Name { get; set; }
        }

        private static PropertiesControlView Grid(Station station, bool compare)
        {
            PropertiesControlView grid = new PropertiesControlView();
            grid.Columns.Add("SettingColumn", "Setting", "", -1);
            grid.Columns.Add("ValueColumn", "Value", -1);
            CustomRow row = new CustomRow("Name");
            row.Items.Add("Site Name");
            row.Items.Add(station, "Name", EditMode.TextBox, compare);
            grid.Rows.Add(row);
            grid.Bind();
            return grid;
        }

        [Fact]
        public void EditingACellWritesTheBoundPropertyAndRaisesDataChanged()
        {
            // A bound property that holds null shows as an empty cell.
            Assert.Equal("", Grid(new Station(), false).listView1.Items[0].SubItems[1].Text);

            Station station = new Station { Name = "OLD" };
            PropertiesControlView grid = Grid(station, false);
            int changes = 0;
            grid.ListViewDataChanged += (sender, e) => changes++;

            // Column 0 holds the fixed label, so no editor opens there.
            grid.BeginEdit(0, 0);
            Assert.Null(grid.activeEditor);

            grid.BeginEdit(0, 1);
            grid.activeEditor.Text = "DISCARDED";
            // EndEdit(false) drops the typed text, and the property keeps OLD.
            grid.EndEdit(false);
            Assert.Equal("OLD", station.Name);

            grid.BeginEdit(0, 1);
            Assert.Equal("OLD", grid.activeEditor.Text);
            grid.activeEditor.Text = "NEW";
            grid.EndEdit(true);
            Assert.Equal("NEW", station.Name);
            Assert.Equal("NEW", grid.listView1.Items[0].SubItems[1].Text);
            // Only the accepted edit counts; the cancelled one raised no change.
            Assert.Equal(1, changes);
        }

        [Fact]
        public void ARowWhoseComparedItemChangedSinceTheLastBindTakesTheChangedColour()
        {
            Station station = new Station { Name = "A" };
            PropertiesControlView grid = Grid(station, true);
            Assert.Equal(Color.White, grid.listView1.Items[0].BackColor);

            station.Name = "B";
            grid.Bind();
            // With compare on, a Bind after the property changed paints the row Moccasin.
            Assert.Equal(Color.Moccasin, grid.listView1.Items[0].BackColor);

            grid.Bind();
            // A second Bind with no change in between turns it back to white, so the colour marks
            // only changes since the last Bind.
            Assert.Equal(Color.White, grid.listView1.Items[0].BackColor);
        }
    }
}
