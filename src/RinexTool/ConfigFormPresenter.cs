using System;

namespace RinexTool
{
    /// <summary>
    /// Presenter of the settings panel: starts the conversion, marks the profile changed after an
    /// edit, and rebuilds the rows when the binary file changes.
    /// </summary>
    public class ConfigFormPresenter
    {
        IConfigControlView view;
        RinexDB db = RinexDB.Instance;

        public ConfigFormPresenter(IConfigControlView View)
        {
            view = View;
            view.ProcessRinexClick += view_ProcessRinexClick;
            view.PropertiesControlDataChanged += view_PropertiesControlDataChanged;
        }

        void view_ProcessRinexClick(object sender, EventArgs e)
        {
            view.ShowSummaryForm();
        }

        void view_PropertiesControlDataChanged(object sender, EventArgs e)
        {
            db.DataChanged = true;
            // A new binary file changes the flags that choose the rows and the outputs named after
            // it; any other edit leaves the outputs the user picked alone.
            if (db.BinaryFile != view.RowsBinaryFile)
            {
                view.AddRowsToPropertyControl();
                view.propertiesControlView1_Bind();
            }
        }
    }
}
