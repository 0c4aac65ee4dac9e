using System;

namespace RinexTool
{
    /// <summary>
    /// Settings panel as ConfigFormPresenter sees it.
    /// </summary>
    public interface IConfigControlView
    {
        event EventHandler ProcessRinexClick;
        event EventHandler PropertiesControlDataChanged;

        /// <summary>
        /// The BinaryFile that the rows were last built for.
        /// </summary>
        string RowsBinaryFile { get; }

        void ShowSummaryForm();
        void AddRowsToPropertyControl();
        void propertiesControlView1_Bind();
    }
}
