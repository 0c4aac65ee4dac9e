using System;

namespace RinexTool
{
    /// <summary>
    /// About dialog as AboutFormPresenter sees it.
    /// </summary>
    public interface IAboutFormView
    {
        event EventHandler OnOkButtonClick;

        void Close();
    }
}
