using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CustomControls
{
    #region PropertiesControlView
    /// <summary>
    /// Settings grid: a details list view built from Columns and Rows, whose cells are edited in
    /// place as each row item's EditMode says.
    /// </summary>
    public class PropertiesControlView : UserControl
    {
        /// <summary>
        /// Fires when an edit has changed the text of a row item.
        /// </summary>
        public event EventHandler ListViewDataChanged;

        private CustomColumnCollection _columns = new CustomColumnCollection();
        private CustomRowCollection _rows = new CustomRowCollection();

        /// <summary>
        /// Text of each compared item at the previous Bind, keyed by row name and item index.
        /// </summary>
        private Dictionary<string, string> _boundTexts = new Dictionary<string, string>();

        private Dictionary<CustomColumn, int> _requestedWidths = new Dictionary<CustomColumn, int>();

        internal ListView listView1 = new ListView();
        internal TextBox textBoxEditor = new TextBox();
        internal ComboBox comboBoxEditor = new ComboBox();

        /// <summary>
        /// The editor shown over a cell and the item it edits; null while no cell is edited.
        /// </summary>
        internal Control activeEditor;
        private CustomRowItem editedItem;

        public CustomColumnCollection Columns
        {
            get { return _columns; }
        }

        public CustomRowCollection Rows
        {
            get { return _rows; }
        }

        public PropertiesControlView()
        {
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.Dock = DockStyle.Fill;
            listView1.MouseUp += new MouseEventHandler(listView1_MouseUp);
            foreach (Control editor in new Control[] { textBoxEditor, comboBoxEditor })
            {
                editor.Visible = false;
                editor.KeyDown += new KeyEventHandler(editor_KeyDown);
                editor.Leave += new EventHandler(editor_Leave);
                Controls.Add(editor);
            }
            Controls.Add(listView1);
        }

        /// <summary>
        /// Rebuilds the list from Columns and Rows. A row shows its ChangedRowColor when an item
        /// marked CompareItem has another text than at the previous Bind.
        /// </summary>
        public void Bind()
        {
            EndEdit(false);
            Dictionary<string, string> texts = new Dictionary<string, string>();
            listView1.BeginUpdate();
            listView1.Items.Clear();
            listView1.Columns.Clear();
            foreach (CustomRow row in _rows)
            {
                ListViewItem line = new ListViewItem();
                bool changed = false;
                for (int i = 0; i < row.Items.Count; i++)
                {
                    string text = row.Items[i].Text;
                    if (i == 0)
                        line.Text = text;
                    else
                        line.SubItems.Add(text);
                    if (row.Items[i].CompareItem)
                    {
                        string key = row.Name + "/" + i, previous;
                        changed |= _boundTexts.TryGetValue(key, out previous) && previous != text;
                        texts[key] = text;
                    }
                }
                line.BackColor = changed ? row.ChangedRowColor : row.DefaultRowColor;
                listView1.Items.Add(line);
            }
            // Added after the lines, so that a width of -1 sizes a column to its content; a column
            // reports its sized width afterwards, so the width asked for is kept for the next Bind.
            foreach (CustomColumn column in _columns)
            {
                if (!_requestedWidths.ContainsKey(column))
                {
                    _requestedWidths[column] = column.Width;
                }
                column.Width = _requestedWidths[column];
                listView1.Columns.Add(column);
            }
            listView1.EndUpdate();
            _boundTexts = texts;
        }

        void listView1_MouseUp(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo hit = listView1.HitTest(e.Location);
            if (hit.Item != null && hit.SubItem != null)
            {
                BeginEdit(hit.Item.Index, hit.Item.SubItems.IndexOf(hit.SubItem));
            }
        }

        /// <summary>
        /// Opens the editor that the item's EditMode asks for; a ReadOnly item opens none.
        /// </summary>
        internal void BeginEdit(int rowIndex, int itemIndex)
        {
            EndEdit(true);
            CustomRowItem item = _rows[rowIndex].Items[itemIndex];
            if (item.Editable == EditMode.TextBox || item.Editable == EditMode.Dropdown)
            {
                if (item.Editable == EditMode.TextBox)
                {
                    activeEditor = textBoxEditor;
                }
                else
                {
                    comboBoxEditor.Items.Clear();
                    comboBoxEditor.Items.AddRange(item.ComboBoxItems ?? new string[0]);
                    comboBoxEditor.DropDownStyle = item.ComboBoxListOnly ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                    activeEditor = comboBoxEditor;
                }
                editedItem = item;
                activeEditor.Text = item.Text;
                Rectangle cell = listView1.Items[rowIndex].SubItems[itemIndex].Bounds;
                activeEditor.Bounds = RectangleToClient(listView1.RectangleToScreen(cell));
                activeEditor.Visible = true;
                activeEditor.BringToFront();
                activeEditor.Focus();
            }
            else if (item.Editable == EditMode.OpenFileDialog)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    // Several files may be chosen; ';' separates them, as BinaryFile expects.
                    dialog.Multiselect = true;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        Commit(item, string.Join(";", dialog.FileNames));
                    }
                }
            }
            else if (item.Editable == EditMode.SaveFileDialog)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    if (Path.IsPathRooted(item.Text))
                    {
                        dialog.InitialDirectory = Path.GetDirectoryName(item.Text);
                        dialog.FileName = Path.GetFileName(item.Text);
                    }
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        Commit(item, dialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the open editor, committing its text or dropping it.
        /// </summary>
        internal void EndEdit(bool commit)
        {
            Control editor = activeEditor;
            if (editor == null)
            {
                return;
            }
            // Cleared first: hiding the focused editor raises its Leave, which ends here again.
            activeEditor = null;
            editor.Visible = false;
            if (commit)
            {
                Commit(editedItem, editor.Text);
            }
        }

        private void Commit(CustomRowItem item, string text)
        {
            if (text == item.Text)
            {
                return;
            }
            item.Text = text;
            Bind();
            if (ListViewDataChanged != null)
            {
                ListViewDataChanged(this, EventArgs.Empty);
            }
        }

        void editor_Leave(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                EndEdit(e.KeyCode == Keys.Enter);
                listView1.Focus();
            }
        }
    }
    #endregion
}
