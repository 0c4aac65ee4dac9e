/*
 * Closes the about view when its OK button is clicked, using the handler the constructor
 * subscribes to the view's event.
 */
using System;

namespace RinexTool
{
    class AboutFormPresenter
    {
        IAboutFormView view;

        public AboutFormPresenter(IAboutFormView View)
        {
            view = View;
            view.OnOkButtonClick += view_OnOkButtonClick;
        }

        void view_OnOkButtonClick(object sender, EventArgs e)
        {
            view.Close();
        }
    }
}
