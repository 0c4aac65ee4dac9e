/*
 * Drives the conversion progress dialog by animating the view's progress bar on each timer tick
 * and relaying RinexDB's completion and error events. The stop button either cancels the
 * conversion or switches panels, depending on whether the conversion has finished. The
 * subscriptions to the shared RinexDB and to the timer are removed when the form is disposed.
 */
using System;
using System.Windows.Forms;

namespace RinexTool
{
    public class SummaryFormPresenter
    {
        ISummaryFormView view;    
        RinexDB db = RinexDB.Instance;
        private delegate void Invoker(Object sender, EventArgs e);

        public SummaryFormPresenter(ISummaryFormView View)
        {
            view = View;
            view.Button1_Click += view_Button1_Click;
            view.ButtonStop_Click += view_ButtonStop_Click;
            view.Timer1_Tick += view_Timer1_Tick;
            view.FormDisposed += view_FormDisposed;
            db.RinexConversionComplete += db_RinexConversionComplete;
            db.RinexConversionError += db_RinexConversionError;
        }

        /// <summary>
        /// Without these removals, RinexDB.Instance would keep this presenter referenced and raise
        /// later conversion events into a disposed form.
        /// </summary>
        void view_FormDisposed(Object sender, EventArgs e)
        {
            view.Timer1_Tick -= view_Timer1_Tick;
            db.RinexConversionComplete -= db_RinexConversionComplete;
            db.RinexConversionError -= db_RinexConversionError;
        }
        // This method handles the RinexDB rinex conversion complete event.
        void db_RinexConversionComplete(Object sender, EventArgs e)
        {
            // The view's method checks InvokeRequired and marshals itself to the UI thread, so
            // this forwards the call directly.
            view.db_RinexConversionComplete();
        }
        // This method handles the RinexDB rinex conversion error event.      
        void db_RinexConversionError(String message)
        {
            MessageBox.Show(message);
        }

        void view_Timer1_Tick(Object sender, EventArgs e)
        {
            // Cycles the bar as a busy indicator: a 0 to 100 bar climbs one step per tick and
            // wraps to 0 after reaching 100, about every ten seconds at the view's 100 ms
            // interval.
            if (view.progressBar1_Value < view.progressBar1_Maximum)
            {
                view.progressBar1_Value++;
            }
            else
            {
                view.progressBar1_Value = view.progressBar1_Minimum;
            }
        }

        void view_Button1_Click(Object sender, EventArgs e)
        {
            view.FormDialogResult = DialogResult.OK;
            view.Close();
        }

        void view_ButtonStop_Click(Object sender, EventArgs e)
        {
            // After completion the button reads Ok and shows the summary panel instead of
            // cancelling. UpdateView also triggers this branch itself once the conversion
            // finishes.
            if (view.finishedConversion)
            {
                view.panel1_Visible = false;
                view.panel2_Visible = true;
            }
            else
            {
                // Cancel the conversion and close the form.
                db.StopRinexConversionProcess();
                view.Close();
            }
        }
    }
}
