/*
 * Lays out the conversion summary dialog as two panels docked to fill the same client area: a
 * progress view with a Stop button, and a read-only scrolling report with an OK button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RinexTool
{
    /// <summary>
    /// Designer part of the conversion summary dialog: a progress panel with a stop button, and a
    /// report panel with an OK button.
    /// </summary>
    public class SummaryForm : Form
    {
        /// <summary>
        /// The timer is created in this container, so Dispose(true) releases it along with the
        /// form.
        /// </summary>
        private IContainer components = new Container();
        /// <summary>
        /// protected internal lets subclasses and code in this assembly drive the panels, progress
        /// bar, buttons and timer.
        /// </summary>
        protected internal Panel panel1;
        protected internal Label label2;
        protected internal ProgressBar progressBar1;
        protected internal Button buttonStop;
        protected internal Panel panel2;
        protected internal TextBox textBox1;
        protected internal Button button1;
        protected internal Timer timer1;

        public SummaryForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.label2 = new Label();
            this.progressBar1 = new ProgressBar();
            this.buttonStop = new Button();
            this.panel2 = new Panel();
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.timer1 = new Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Controls.Add(this.buttonStop);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 40);
            this.label2.Text = "Processing...";
            this.progressBar1.Location = new Point(12, 70);
            this.progressBar1.Size = new Size(456, 23);
            this.buttonStop.Location = new Point(393, 110);
            this.buttonStop.Size = new Size(75, 25);
            this.buttonStop.Text = "Stop";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Name = "panel2";
            this.textBox1.Location = new Point(12, 12);
            this.textBox1.Multiline = true;
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Both;
            this.textBox1.Size = new Size(456, 200);
            this.textBox1.WordWrap = false;
            this.button1.Location = new Point(393, 222);
            this.button1.Size = new Size(75, 25);
            this.button1.Text = "OK";
            // 
            // SummaryForm
            // 
            this.ClientSize = new Size(480, 260);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SummaryForm";
            this.ShowInTaskbar = false;
            this.Text = "RINEX Conversion";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
