/*
 * Shows the program name with its assembly version and a one-line purpose; the OK button's click
 * is passed on through OnOkButtonClick.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace RinexTool
{
    /// <summary>
    /// About dialog: the program's name and version, and an OK button.
    /// </summary>
    public class AboutFormView : Form, IAboutFormView
    {
        public event EventHandler OnOkButtonClick;

        private Label label1;
        private Button buttonOk;

        public AboutFormView()
        {
            InitializeComponent();
            // The presenter gets this form through IAboutFormView, and the new instance is not
            // kept in a field here.
            new AboutFormPresenter(this);
            buttonOk.Click += new EventHandler(buttonOk_Click);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // With no subscriber nothing happens; since AcceptButton is this button, Enter takes
            // the same path.
            if (OnOkButtonClick != null)
            {
                OnOkButtonClick(sender, e);
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.buttonOk = new Button();
            this.SuspendLayout();
            this.label1.Location = new Point(12, 12);
            this.label1.Size = new Size(300, 50);
            this.label1.Text = "RinexTool " + Assembly.GetExecutingAssembly().GetName().Version
                + "\nConverts receiver binary data files to RINEX.";
            this.buttonOk.Location = new Point(232, 70);
            this.buttonOk.Size = new Size(80, 25);
            this.buttonOk.Text = "OK";
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new Size(324, 106);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About RinexTool";
            this.ResumeLayout(false);
        }
    }
}
