/*
 * Adapts the SummaryForm controls to ISummaryFormView. It creates its own presenter, passes
 * control events out as interface events, and exposes control state as plain properties.
 * Completion from RinexDB arrives at db_RinexConversionComplete, which moves to the UI thread with
 * BeginInvoke and fills in the summary text. It then calls UpdateView, which stops the timer and
 * reuses the stop-button path to switch panels through the presenter.
 */
using System;
using System.Windows.Forms;

namespace RinexTool
{
    internal class SummaryFormView : SummaryForm, ISummaryFormView
    {
        private delegate void Invoker();
        public event EventHandler Button1_Click;
        public event EventHandler ButtonStop_Click;
        public event EventHandler Timer1_Tick;
        public event EventHandler FormDisposed;
        private RinexDB db = RinexDB.Instance;

        public SummaryFormView()
        {
            // The presenter is created before the timer is enabled, so its Timer1_Tick handler is
            // attached by the first tick. It stays reachable through the handlers it subscribes.
            SummaryFormPresenter presenter = new SummaryFormPresenter(this);
            button1.Click += new System.EventHandler(button1_Click);
            buttonStop.Click += new System.EventHandler(buttonStop_Click);
            Disposed += SummaryFormView_Disposed;
            // 100 ms per tick; each tick moves the bar one step through the presenter.
            timer1.Interval = 100;
            timer1.Enabled = true;
            timer1.Tick += new System.EventHandler(timer1_Tick);
        }

        private void SummaryFormView_Disposed(Object sender, EventArgs e)
        {
            // Each forwarding method checks for subscribers, because raising an event with none
            // throws NullReferenceException.
            if (FormDisposed != null)
            {
                FormDisposed(sender, e);
            }    
        }

        public void UpdateView()
        {
            // Controls may only be touched on the thread that created them, so a call from another
            // thread posts itself to the UI thread with BeginInvoke and returns without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new Invoker(UpdateView));
                return;
            }
            progressBar1.Value = progressBar1.Maximum;
            // Stopping the timer keeps later ticks from wrapping the full bar back to its minimum.
            timer1.Enabled = false;
            buttonStop.Text = "Ok";
            label2.Text = "Processing: Complete";
            // Must be set before the simulated click so the presenter takes the finished branch
            // and swaps panels instead of stopping the conversion and closing the form.
            finishedConversion = true;
            buttonStop_Click(null, null);
        }

        public void db_RinexConversionComplete()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Invoker(db_RinexConversionComplete));
                return;
            }
            // Reads the summary from RinexDB only after the marshaling above, on the UI thread.
            textBox1.Text = db.SummaryFileContents;
            UpdateView();
        }

        /// <summary>
        /// Read by the presenter's stop handler to choose between cancelling and closing or showing
        /// the summary panel.
        /// </summary>
        public bool finishedConversion { get; set; }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            if (ButtonStop_Click != null)
            {
                ButtonStop_Click(sender, e);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (Button1_Click != null)
            {
                Button1_Click(sender, e);
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Timer1_Tick != null)
            {
                Timer1_Tick(sender, e);
            }
        }

        /// <summary>
        /// When the form is shown with ShowDialog, setting this closes it and becomes the value
        /// ShowDialog returns.
        /// </summary>
        public DialogResult FormDialogResult
        {
            get
            {
                return DialogResult;
            }
            set
            {
                DialogResult = value;
            }
        }

        public bool panel1_Visible
        {
            get
            {
                return panel1.Visible;
            }
            set
            {
                panel1.Visible = value;
            }
        }

        public bool panel2_Visible
        {
            get
            {
                return panel2.Visible;
            }
            set
            {
                panel2.Visible = value;
            }
        }

        public int progressBar1_Value
        {
            get
            {
                return progressBar1.Value;
            }
            set
            {
                // ProgressBar throws ArgumentOutOfRangeException for a value outside Minimum to
                // Maximum; the presenter's tick handler stays within that range.
                progressBar1.Value = value;
            }
        }

        public int progressBar1_Minimum
        {
            get
            {
                return progressBar1.Minimum;
            }
            set
            {
                progressBar1.Minimum = value;
            }
        }

        public int progressBar1_Maximum
        {
            get
            {
                return progressBar1.Maximum;
            }
            set
            {
                progressBar1.Maximum = value;
            }
        }


        /// <summary>
        /// Explicit implementation, so the interface's Close maps to Form.Close.
        /// </summary>
        void ISummaryFormView.Close()
        {
            Close();
        }
    }
}
