/*
 * Builds the main window: a File menu for profiles and Exit, a Help menu with About, and a tab
 * control filling the client area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RinexTool
{
    /// <summary>
    /// Designer part of the main window: the File and Help menus and the tab control that holds
    /// the profile.
    /// </summary>
    public class MainForm : Form
    {
        protected internal MainMenu mainMenu1;
        protected internal MenuItem menuItem1;
        protected internal MenuItem menuItem2;
        protected internal MenuItem menuItem3;
        protected internal MenuItem menuItem4;
        protected internal MenuItem menuItem5;
        protected internal MenuItem menuItem6;
        protected internal MenuItem menuItem7;
        protected internal TabControl tabControl1;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The File menu lists menuItem4, menuItem5, menuItem7 and menuItem6 in that order, so Save
        /// Profile is menuItem7 and Exit is menuItem6.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.menuItem1 = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.menuItem3 = new MenuItem();
            this.menuItem4 = new MenuItem();
            this.menuItem5 = new MenuItem();
            this.menuItem6 = new MenuItem();
            this.menuItem7 = new MenuItem();
            this.tabControl1 = new TabControl();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new MenuItem[] { this.menuItem1, this.menuItem2 });
            this.menuItem1.Text = "&File";
            this.menuItem1.MenuItems.AddRange(new MenuItem[] { this.menuItem4, this.menuItem5, this.menuItem7, this.menuItem6 });
            this.menuItem4.Text = "&New Profile";
            this.menuItem5.Text = "&Load Profile";
            this.menuItem7.Text = "&Save Profile";
            this.menuItem6.Text = "E&xit";
            this.menuItem2.Text = "&Help";
            this.menuItem2.MenuItems.AddRange(new MenuItem[] { this.menuItem3 });
            this.menuItem3.Text = "&About";
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            // 
            // MainForm
            // 
            this.ClientSize = new Size(800, 560);
            this.Controls.Add(this.tabControl1);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "RinexTool";
            this.ResumeLayout(false);
        }
    }
}
