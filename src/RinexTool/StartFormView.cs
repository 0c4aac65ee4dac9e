/*
 * A single dialog instance turns its two button clicks into the OnButtonLoadBinaryFile and
 * OnButtonClose events. Instance hands back the current form, or builds a new one if none exists
 * yet or the last one has been disposed. The constructor builds the controls, gives the view to a
 * new StartFormPresenter, and then wires the click handlers. FormDialogResult only sets the form's
 * DialogResult, which closes the form when it was shown with ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RinexTool
{
    /// <summary>
    /// New profile dialog: the user picks the receiver's binary log or closes it. One instance
    /// is shown again each time.
    /// </summary>
    public class StartFormView : Form, IStartFormView
    {
        public event EventHandler OnButtonLoadBinaryFile;

        public event EventHandler OnButtonClose;

        private static StartFormView instance;

        private Label label1;
        private Button buttonLoadBinaryFile;
        private Button buttonClose;

        /// <summary>
        /// A closed form is disposed and can't be shown again, so a fresh form replaces it here;
        /// until then every caller gets the same form.
        /// </summary>
        public static StartFormView Instance
        {
            get
            {
                if (instance == null || instance.IsDisposed)
                {
                    instance = new StartFormView();
                }
                return instance;
            }
        }

        private StartFormView()
        {
            InitializeComponent();
            // The presenter gets this view after the controls exist, and no field keeps a
            // reference to it.
            new StartFormPresenter(this);
            buttonLoadBinaryFile.Click += new EventHandler(buttonLoadBinaryFile_Click);
            buttonClose.Click += new EventHandler(buttonClose_Click);
        }

        private void buttonLoadBinaryFile_Click(object sender, EventArgs e)
        {
            // With no subscriber a click does nothing instead of throwing.
            if (OnButtonLoadBinaryFile != null)
            {
                OnButtonLoadBinaryFile(sender, e);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            if (OnButtonClose != null)
            {
                OnButtonClose(sender, e);
            }
        }

        /// <summary>
        /// Write-only: setting DialogResult on a modal form ends its ShowDialog call with that
        /// result.
        /// </summary>
        public DialogResult FormDialogResult
        {
            set
            {
                DialogResult = value;
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.buttonLoadBinaryFile = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 16);
            this.label1.Text = "Start a new profile from the receiver's binary data file.";
            this.buttonLoadBinaryFile.Location = new Point(12, 50);
            this.buttonLoadBinaryFile.Size = new Size(140, 25);
            this.buttonLoadBinaryFile.Text = "Load binary file";
            this.buttonClose.Location = new Point(262, 50);
            this.buttonClose.Size = new Size(80, 25);
            this.buttonClose.Text = "Close";
            this.ClientSize = new Size(354, 90);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonLoadBinaryFile);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Text = "New Profile";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
