/*
 * Declares what SummaryFormPresenter needs from the summary dialog: button, timer and disposal
 * events, panel visibility, the progress bar and the dialog result, and a call for a finished
 * conversion.
 */
using System;
using System.Windows.Forms;

namespace RinexTool
{
    /// <summary>
    /// Conversion summary dialog as SummaryFormPresenter sees it.
    /// </summary>
    public interface ISummaryFormView
    {
        event EventHandler Button1_Click;
        event EventHandler ButtonStop_Click;
        event EventHandler Timer1_Tick;
        event EventHandler FormDisposed;

        bool finishedConversion { get; }
        DialogResult FormDialogResult { set; }
        bool panel1_Visible { set; }
        bool panel2_Visible { set; }
        /// <summary>
        /// Both read and written, while Minimum and Maximum can only be read here, so the view sets
        /// the range.
        /// </summary>
        int progressBar1_Value { get; set; }
        int progressBar1_Minimum { get; }
        int progressBar1_Maximum { get; }

        void db_RinexConversionComplete();
        void Close();
    }
}
