/*
 * Declares what MainFormPresenter needs from the main window: events for the menu items, tab,
 * picture box and window closing, a count of open tab pages, and calls to show the settings panel
 * and close.
 */
using System;
using System.ComponentModel;

namespace RinexTool
{
    /// <summary>
    /// Main window as MainFormPresenter sees it.
    /// </summary>
    public interface IMainFormView
    {
        event EventHandler NewProfileMenuItemClick;
        event EventHandler LoadProfileMenuItemClick;
        event EventHandler SaveProfileMenuItemClick;
        event EventHandler ExitMenuItemClick;
        event EventHandler AboutMenuItemClick;
        event EventHandler TabPageCloseClick;
        event EventHandler PictureBoxCloseClick;
        /// <summary>
        /// A CancelEventHandler, so a subscriber can set Cancel to keep the window open.
        /// </summary>
        event CancelEventHandler MainFormCloseClick;
        event EventHandler pictureBoxCloseMouseUp;
        event EventHandler pictureBoxCloseMouseDown;

        /// <summary>
        /// Read-only, so the presenter can count the tab pages but not change them through this
        /// member.
        /// </summary>
        int tabControl_TabPages_Count { get; }

        void ShowConfigControlView();
        void tabControl_SelectedIndex_Dispose();
        void Close();
    }
}
