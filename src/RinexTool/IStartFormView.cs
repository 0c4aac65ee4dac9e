using System;
using System.Windows.Forms;

namespace RinexTool
{
    /// <summary>
    /// New profile dialog as StartFormPresenter sees it.
    /// </summary>
    public interface IStartFormView
    {
        event EventHandler OnButtonLoadBinaryFile;
        event EventHandler OnButtonClose;

        DialogResult FormDialogResult { set; }

        void Close();
    }
}
