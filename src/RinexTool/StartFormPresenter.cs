/*
 * Wires the start view's load and close button events to handlers. Load asks for one existing file
 * and, on OK, clears the shared RinexDB instance, stores the chosen path and sets an OK result;
 * close sets Cancel and closes the view.
 */
using System;
using System.Windows.Forms;

namespace RinexTool
{
    class StartFormPresenter
    {
        private RinexDB model;
        private IStartFormView view;

        public StartFormPresenter(IStartFormView View)
        {
            model = RinexDB.Instance;
            view = View;

            view.OnButtonLoadBinaryFile += new EventHandler(view_OnButtonLoadBinaryFile);
            view.OnButtonClose += new EventHandler(view_OnButtonClose);
		}

        void view_OnButtonClose(object sender, EventArgs e)
        {
            view.FormDialogResult = DialogResult.Cancel;
            view.Close();
        }

        void view_OnButtonLoadBinaryFile(object sender, EventArgs e)
        {
            OpenFileDialog myDlg = new OpenFileDialog();
            myDlg.Filter = "All files (*.*)|*.*";
            myDlg.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            myDlg.Multiselect = false;
            myDlg.CheckFileExists = true;
            if (myDlg.ShowDialog() == DialogResult.OK)
            {
                model.Clear();
                model.BinaryFile = myDlg.FileName;
                // Only the result is set here; unlike the close handler, this one does not close
                // the view.
                view.FormDialogResult = DialogResult.OK;

                // Later dialogs start in this file's folder, since InitialDirectory is read from
                // the current directory.
                System.IO.Directory.SetCurrentDirectory(System.IO.Path.GetDirectoryName(myDlg.FileName));
            }
            else
                view.FormDialogResult = DialogResult.Cancel;
            myDlg.Dispose();
        }
    }
}
