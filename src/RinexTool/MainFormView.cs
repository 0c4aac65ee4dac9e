using System;
using System.Windows.Forms;
using RinexTool.Util;
using System.ComponentModel;

namespace RinexTool
{
    /// <summary>
    /// Represents the main UI of the RinexDesktop application.
    /// </summary>
    public class MainFormView : MainForm, IMainFormView
    {
        #region Events
        /// <summary>
        /// Event that fires when the new profile menu item is clicked.
        /// </summary>
        public event EventHandler NewProfileMenuItemClick;

        /// <summary>
        /// Event that fires when the load profile menu item is clicked.
        /// </summary>
        public event EventHandler LoadProfileMenuItemClick;

        /// <summary>
        /// Event that fires when the save profile menu item is clicked.
        /// </summary>
        public event EventHandler SaveProfileMenuItemClick;

        /// <summary>
        /// Event that fires when the exit menu item is clicked.
        /// </summary>
        public event EventHandler ExitMenuItemClick;

        /// <summary>
        /// Event that fires when the about menu item is clicked.
        /// </summary>
        public event EventHandler AboutMenuItemClick;

        /// <summary>
        /// Event that fires when the config close button is clicked.
        /// </summary>
        public event EventHandler TabPageCloseClick;

        /// <summary>
        /// Event that fires when the PictureBox close button is clicked.
        /// </summary>
        public event EventHandler PictureBoxCloseClick;

        /// <summary>
        /// Event that fires when the main form is closing.
        /// </summary>
        public event CancelEventHandler MainFormCloseClick;

        /// <summary>
        /// Event that fires when the PictureBox close button mouse up activity occurs.
        /// </summary>
        public event EventHandler pictureBoxCloseMouseUp;

        /// <summary>
        /// Event that fires when the PictureBox close button mouse down activity occurs.
        /// </summary>
        public event EventHandler pictureBoxCloseMouseDown;

        #endregion


        private ConfigControlView configControl;
        private TabPage tabPage;

        private RinexDB db = RinexDB.Instance;


        public MainFormView()
        {
            // The presenter is kept only in a local variable; it receives this view before any
            // menu handlers are attached.
            var presenter = new MainFormPresenter(this);

            // Hooking up necessary event handlers
            this.menuItem3.Click += new EventHandler(this.aboutMenuItem_Click);
            this.menuItem4.Click += new EventHandler(this.newProfileItem_Click);
            this.menuItem5.Click += new EventHandler(this.loadProfileMenuItem_Click);
            this.menuItem6.Click += new EventHandler(this.exitMenuItem_Click);
            this.menuItem7.Click += new EventHandler(this.saveProfileMenuItem_Click);
            // Saving stays unavailable until a configuration tab is shown; ShowConfigControlView
            // turns it on, and closing or disposing the tab turns it off again.
            this.menuItem7.Enabled = false;
            this.Resize += new EventHandler(MainFormView_Resize);
            this.Closing += new CancelEventHandler(this.MainFormView_Closing);
        }

        private void MainFormView_Closing(object sender, CancelEventArgs e)
        {
            // If nobody has subscribed, the close passes through and nothing cancels it.
            if (MainFormCloseClick != null)
            {
                // The same CancelEventArgs goes to subscribers, so a handler that sets Cancel
                // keeps the main form open.
                MainFormCloseClick(sender, e);
            }
        }


        private void pictureBoxClose_MouseUp(object sender, EventArgs e)
        {
            if (pictureBoxCloseMouseUp != null)
            {
                pictureBoxCloseMouseUp(sender, e);
            }
        }

        private void pictureBoxClose_MouseDown(object sender, EventArgs e)
        {
            if (pictureBoxCloseMouseDown != null)
            {
                pictureBoxCloseMouseDown(sender, e);
            }
        }

        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            if (PictureBoxCloseClick != null)
            {
                PictureBoxCloseClick(sender, e);
            }
        }

        private void MainFormView_Resize(object sender, EventArgs e)
        {
            // Refreshes only when the form is maximized; other size changes leave the tab control
            // to repaint itself.
            if (this.WindowState == FormWindowState.Maximized)
            {
                tabControl1.Refresh();
            }
        }        

        private void configControl1_CloseButtonClick(object sender, EventArgs e)
        {
            if (TabPageCloseClick != null)
            {
                TabPageCloseClick(sender, e);
            }
        }

        private void configControl1_Disposed(object sender, EventArgs e)
        {
            // Disposing the config control also turns saving off, whether or not it was closed
            // through tabControl_SelectedIndex_Dispose.
            this.saveMenuItemEnabled = false;
        }

        /// <summary>
        /// Fires when a user clicks on the exit main menu toolbar items.
        /// </summary>
        /// <param name="sender">The exit main menu toolbar items.</param>
        /// <param name="e">System EventArgs.</param>
        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // Each menu handler only passes the click on; with no subscriber the click does
            // nothing.
            if (this.ExitMenuItemClick != null)
            {
                this.ExitMenuItemClick(sender, e);
            }
        }

        /// <summary>
        /// Fires when a user clicks on the load profile main menu toolbar items.
        /// </summary>
        /// <param name="sender">The load profile main menu toolbar items.</param>
        /// <param name="e">System EventArgs.</param>
        private void loadProfileMenuItem_Click(object sender, EventArgs e)
        {
            if (this.LoadProfileMenuItemClick != null)
            {
                this.LoadProfileMenuItemClick(sender, e);
            }
        }

        /// <summary>
        /// Fires when a user clicks on the save profile main menu toolbar items.
        /// </summary>
        /// <param name="sender">The save profile main menu toolbar items.</param>
        /// <param name="e">System EventArgs.</param>
        private void saveProfileMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SaveProfileMenuItemClick != null)
            {
                this.SaveProfileMenuItemClick(sender, e);
            }
        }

        /// <summary>
        /// Fires when a user clicks on the new profile main menu toolbar items.
        /// </summary>
        /// <param name="sender">The new profile main menu toolbar items.</param>
        /// <param name="e">System EventArgs.</param>
        private void newProfileItem_Click(object sender, EventArgs e)
        {
            if (this.NewProfileMenuItemClick != null)
            {
                this.NewProfileMenuItemClick(sender, e);
            }
        }

        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            if (this.AboutMenuItemClick != null)
            {
                this.AboutMenuItemClick(sender, e);
            }
        }

        #region IMainFormView Members


        public void ShowConfigControlView()
        {
            // The config control is reused while its tab is open, and made anew once closing the tab
            // has disposed it, so its handlers are attached once for each control.
            if (this.configControl == null || this.configControl.IsDisposed)
            {
                this.configControl = new ConfigControlView();
                this.configControl.Name = "Configuration";
                this.configControl.Location = new System.Drawing.Point(0, 0);
                this.configControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this.configControl.Visible = true;
                this.configControl.CloseButtonClick += new EventHandler(configControl1_CloseButtonClick);
                this.configControl.Disposed += new EventHandler(configControl1_Disposed);
            }            

            // One TabPage instance is kept and reused, just like the config control.
            if (this.tabPage == null || this.tabPage.IsDisposed)
            {
                this.tabPage = new System.Windows.Forms.TabPage();
            }

            // Without MdiEnabled, only one tab is allowed; if a tab already exists, rows are added
            // to the existing control and no new page is added.
            if (this.MdiEnabled || this.tabControl1.TabPages.Count == 0)
            {                
                this.saveMenuItemEnabled = true;
                this.tabPage.Text = configControl.Name;
                this.tabPage.Controls.Add(configControl);
                this.tabControl1.TabPages.Add(tabPage);
                // Selects the page that was just appended, which is always the last one.
                this.tabControl1.SelectedIndex = tabControl1.TabPages.Count - 1;
            }
            else
            {
                // This branch adds no page, so the save menu state is left as it is.
                configControl.AddRowsToPropertyControl();
                this.tabControl1.Refresh();
            }
            // Rebinding runs on every call, including the first, after the rows are rebuilt, so a
            // reused control shows the current data.
            configControl.propertiesControlView1_Bind();
        }


        /// <summary>
        /// This has no backing field: the value is read from and written to menuItem7.Enabled.
        /// </summary>
        public bool saveMenuItemEnabled
        {
            get
            {
                return this.menuItem7.Enabled;
            }
            set
            {
                this.menuItem7.Enabled = value;
            }
        }

        /// <summary>
        /// Read-only count of tab pages; it is zero before the first ShowConfigControlView.
        /// </summary>
        public int tabControl_TabPages_Count
        {
            get { return this.tabControl1.TabPages.Count; }
        }

        public void tabControl_SelectedIndex_Dispose()
        {
            // This needs at least one tab page; with none, SelectedIndex is -1 and the indexer
            // throws. Save is turned off before the page is disposed.
            this.saveMenuItemEnabled = false;
            // Focus leaves the page first: under Mono, removing the page that holds the focused
            // control moves the focus to the tab control, which then reads a tab that is gone.
            this.ActiveControl = this.tabControl1;
            this.tabControl1.TabPages[tabControl1.SelectedIndex].Dispose();
        }

        public System.Drawing.Image pictureBoxClose_Image
        {
            set
            {
            }
        }

        public bool MdiEnabled { get; set; }

        /// <summary>
        /// Form.Close raises Closing, so a close requested through the interface still reaches
        /// MainFormCloseClick and can be cancelled there.
        /// </summary>
        void IMainFormView.Close()
        {
            this.Close();
        }
        #endregion
    }

}
