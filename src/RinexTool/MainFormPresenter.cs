/*
 * Handles the main window's menu, tab-close and window-close events by showing dialogs and calling
 * the shared RinexDB instance. Profiles are written to and read from XML files through RinexDB.
 * After each successful load or save, the process current directory moves to that file's folder,
 * so the next open or save dialog starts there. Closing a tab or the window first asks whether to
 * save when RinexDB reports unsaved changes, and a Cancel answer stops the close. A new profile
 * goes through the start form before the config view is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RinexTool
{
    public class MainFormPresenter
    {
        IMainFormView view;
        /// <summary>
        /// Same object as SummaryFormPresenter gets from RinexDB.Instance, so a profile loaded or
        /// cleared here is the data that presenter works with.
        /// </summary>
        RinexDB db = RinexDB.Instance;

        public MainFormPresenter(IMainFormView View)
        {
            // Subscribes a handler to each of the view's ten events; the view raises them and the
            // presenter reacts.
            view = View;
            view.AboutMenuItemClick += view_AboutMenuItemClick;
            view.NewProfileMenuItemClick += view_NewProfileMenuItemClick;
            view.ExitMenuItemClick += view_ExitMenuItemClick;
            view.LoadProfileMenuItemClick += view_LoadProfileMenuItemClick;
            view.SaveProfileMenuItemClick += view_SaveProfileMenuItemClick;
            view.TabPageCloseClick += view_TabPageCloseClick;
            view.PictureBoxCloseClick += view_PictureBoxCloseClick;
            view.MainFormCloseClick += view_MainFormCloseClick;
            view.pictureBoxCloseMouseDown += view_pictureBoxCloseMouseDown;
            view.pictureBoxCloseMouseUp += view_pictureBoxCloseMouseUp;
        }

        void view_pictureBoxCloseMouseUp(object sender, System.EventArgs e)
        {
        }

        void view_pictureBoxCloseMouseDown(object sender, System.EventArgs e)
        {
        }

        void view_PictureBoxCloseClick(object sender, EventArgs e)
        {
            view.Close();
        }

        /// <summary>
        /// Disposes the selected tab unless the user backs out. With unsaved changes, Yes opens the
        /// save dialog, where OK writes the XML and then disposes the tab and Cancel keeps it open.
        /// No disposes without saving, and Cancel at the first prompt keeps the tab open.
        /// </summary>
        void view_TabPageCloseClick(object sender, System.EventArgs e)
        {
            if (db.DataChanged)
            {
                // Button3 is Cancel here, so pressing Enter on the prompt keeps the tab open
                // instead of discarding changes.
                DialogResult result = MessageBox.Show("Do you want to save the current profile?", "Save Profile",
                                          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                                          MessageBoxDefaultButton.Button3);

                if (result == DialogResult.Yes)
                {
                    var dlgsave = new SaveFileDialog
                    {
                        Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*",
                        InitialDirectory = System.IO.Directory.GetCurrentDirectory(),
                        AddExtension = true,
                        DefaultExt = "xml",
                        OverwritePrompt = true,
                        FileName = "RinexProfile.xml"
                    };

                    DialogResult result2 = dlgsave.ShowDialog();

                    if (result2 == DialogResult.OK)
                    {
                        db.WriteOutDbToXmlFile(dlgsave.FileName);
                        // Moves the process current directory to the saved file's folder, which
                        // later dialogs use as their InitialDirectory.
                        System.IO.Directory.SetCurrentDirectory(
                            System.IO.Path.GetDirectoryName(dlgsave.FileName));
                        // Runs only after the write returns. An exception from WriteOutDbToXmlFile
                        // is not caught in this method, so the tab stays in place.
                        view.tabControl_SelectedIndex_Dispose();
                    }
                    else if (result2 != DialogResult.Cancel)
                    {
                        view.tabControl_SelectedIndex_Dispose();
                    }
                }
                else if (result != DialogResult.Cancel)
                {
                    view.tabControl_SelectedIndex_Dispose();
                }
            }
            else
            {
                view.tabControl_SelectedIndex_Dispose();
            }
        }

        /// <summary>
        /// Setting e.Cancel keeps the window open. With no tab pages, or with no unsaved changes,
        /// the close goes ahead without any prompt.
        /// </summary>
        void view_MainFormCloseClick(object sender, CancelEventArgs e)
        {
            if (view.tabControl_TabPages_Count > 0)
            {
                if (db.DataChanged)
                {
                    DialogResult result = MessageBox.Show("Do you want to save the current profile?", "Save Profile",
                                          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                                          MessageBoxDefaultButton.Button3);

                    if (result == DialogResult.Yes)
                    {
                        var dlgsave = new SaveFileDialog
                        {
                            Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*",
                            InitialDirectory = System.IO.Directory.GetCurrentDirectory(),
                            AddExtension = true,
                            DefaultExt = "xml",
                            OverwritePrompt = true,
                            FileName = "RinexProfile.xml"
                        };

                        DialogResult result2 = dlgsave.ShowDialog();

                        // Only an explicit Cancel on the save dialog stops the close; any other
                        // result that is not OK lets the window close unsaved.
                        if (result2 == DialogResult.OK)
                        {
                            db.WriteOutDbToXmlFile(dlgsave.FileName);
                            System.IO.Directory.SetCurrentDirectory(
                                System.IO.Path.GetDirectoryName(dlgsave.FileName));
                        }
                        else if (result2 == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                        }
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        // Cancel on the prompt aborts the close, while No lets the window close
                        // without saving.
                        e.Cancel = true;
                    }
                }
            }
        }

        void view_ExitMenuItemClick(object sender, EventArgs e)
        {
                view.Close();
        }

        void view_NewProfileMenuItemClick(object sender, EventArgs e)
        {
            // Uses the object from StartFormView.Instance instead of creating a form, and does not
            // dispose it after the dialog.
            StartFormView startForm = StartFormView.Instance;
            startForm.StartPosition = FormStartPosition.CenterParent;
            // The config view appears only when the start form closes with OK.
            if(startForm.ShowDialog() == DialogResult.OK)
            {
                view.ShowConfigControlView();
            }
        }

        void view_LoadProfileMenuItemClick(object sender, EventArgs e)
        {
            OpenFileDialog dlgopen = new OpenFileDialog();
            dlgopen.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            dlgopen.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            dlgopen.Multiselect = false;
            dlgopen.CheckFileExists = true;
            dlgopen.FileName = "RinexProfile.xml";

            if (dlgopen.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Clears before reading. If the read throws, the catch shows the message; the
                    // earlier data is already gone, and ShowConfigControlView and the directory
                    // change are skipped.
                    db.Clear();
                    db.ReadInXmlFromFile(dlgopen.FileName);
                    view.ShowConfigControlView();
                    System.IO.Directory.SetCurrentDirectory(
                        System.IO.Path.GetDirectoryName(dlgopen.FileName));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Saves without checking DataChanged, so even an unchanged profile is written; a canceled
        /// dialog does nothing.
        /// </summary>
        void view_SaveProfileMenuItemClick(object sender, EventArgs e)
        {
            SaveFileDialog dlgsave = new SaveFileDialog();
            dlgsave.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            dlgsave.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            dlgsave.AddExtension = true;
            dlgsave.DefaultExt = "xml";
            dlgsave.OverwritePrompt = true;
            dlgsave.FileName = "RinexProfile.xml";

            DialogResult result = dlgsave.ShowDialog();

            if (result == DialogResult.OK)
            {
                db.WriteOutDbToXmlFile(dlgsave.FileName);
                System.IO.Directory.SetCurrentDirectory(
                    System.IO.Path.GetDirectoryName(dlgsave.FileName));
            }
        }


        /// <summary>
        /// A new about form is created for each click and disposed after ShowDialog returns,
        /// because a form shown modally is not disposed when it closes.
        /// </summary>
        void view_AboutMenuItemClick(object sender, EventArgs e)
        {    
            AboutFormView aboutform = new AboutFormView();
            aboutform.ShowDialog();
            aboutform.Dispose();
        }
    }
}
