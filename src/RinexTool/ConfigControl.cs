/*
 * Lays out the settings grid above a 40-pixel bar docked at the bottom, which holds the RINEX 3
 * and 2 choices, Process (button3) and a right-anchored Close.
 */
using System.Drawing;
using System.Windows.Forms;
using CustomControls;

namespace RinexTool
{
    /// <summary>
    /// Designer part of the settings panel: the settings grid above a row of version choices and
    /// the process and close buttons.
    /// </summary>
    public class ConfigControl : UserControl
    {
        protected internal PropertiesControlView propertiesControlView1;
        protected internal Panel panel1;
        protected internal RadioButton radioButtonRinexV2;
        protected internal RadioButton radioButtonRinexV3;
        protected internal Button button3;
        protected internal Button buttonClose;

        public ConfigControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The grid is added before the panel, so WinForms docks the panel first and the Fill grid
        /// takes only the space above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertiesControlView1 = new PropertiesControlView();
            this.panel1 = new Panel();
            this.radioButtonRinexV2 = new RadioButton();
            this.radioButtonRinexV3 = new RadioButton();
            this.button3 = new Button();
            this.buttonClose = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertiesControlView1
            // 
            this.propertiesControlView1.Dock = DockStyle.Fill;
            this.propertiesControlView1.Name = "propertiesControlView1";
            // 
            // panel1
            // 
            this.panel1.Size = new Size(600, 40);
            this.panel1.Controls.Add(this.radioButtonRinexV3);
            this.panel1.Controls.Add(this.radioButtonRinexV2);
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.radioButtonRinexV3.Location = new Point(8, 8);
            this.radioButtonRinexV3.Text = "RINEX 3";
            this.radioButtonRinexV2.Location = new Point(120, 8);
            this.radioButtonRinexV2.Text = "RINEX 2";
            this.button3.Location = new Point(232, 8);
            this.button3.Size = new Size(120, 25);
            this.button3.Text = "Process";
            this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonClose.Location = new Point(512, 8);
            this.buttonClose.Size = new Size(80, 25);
            this.buttonClose.Text = "Close";
            // 
            // ConfigControl
            // 
            this.Controls.Add(this.propertiesControlView1);
            this.Controls.Add(this.panel1);
            this.Name = "ConfigControl";
            this.Size = new Size(600, 400);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
