/*
 * Shows the settings screen for converting a binary GNSS data file to RINEX. It builds a
 * four-column property grid whose value cells are bound to properties of the shared RinexDB
 * instance, so edits in the grid go into that shared state. It re-raises button clicks, grid edits
 * and disposal as its own events for the presenter it creates. The constructor adds the columns,
 * then the rows, then binds the grid. Which rows appear depends on db.ConvertToRINEX2 and on the
 * ContainsBin flags. ShowSummaryForm starts the conversion in the database and then shows a modal
 * summary dialog.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using CustomControls;
using System.Globalization;

namespace RinexTool
{
	/// <summary>
	/// The controls used here (button3, buttonClose, the two version radio buttons and
	/// propertiesControlView1) are inherited from ConfigControl, since this class declares none of
	/// them.
	/// </summary>
	public class ConfigControlView : ConfigControl, IConfigControlView
    {
        public event EventHandler ProcessRinexClick;

        public event EventHandler CloseButtonClick;

        public event EventHandler ControlDisposed;

        public event EventHandler PropertiesControlDataChanged;

        /// <summary>
        /// Every bound row reads and writes this one shared instance, and row building also writes
        /// db.L1L2Mode directly.
        /// </summary>
        private RinexDB db = RinexDB.Instance;

        private static object syncRoot = new Object();
        
        public ConfigControlView()
        {
            // The presenter receives this view, but this class keeps no reference to it.
            new ConfigFormPresenter(this);

            this.button3.Click += new EventHandler(this.button3_Click);
            this.buttonClose.Click += new EventHandler(buttonClose_Click);
            this.Disposed += new EventHandler(ConfigControlView_Disposed);

            // The RINEX 2/3 radio buttons are hidden and button3 is moved into the V3 button's
            // place. From then on, the button's text is the only version cue on screen, and
            // callers can change it through button3_Text.
            radioButtonRinexV2.Visible = false;
            radioButtonRinexV3.Visible = false;
            button3.Location = radioButtonRinexV3.Location;
            button3.AutoSize = true;
            button3.Text = "Process RINEX 3";

            // Columns are added before rows so each row's four items line up with Setting, Value,
            // Required? and Comments.
            AddColumnsToPropertyControl();

            AddRowsToPropertyControl();

            propertiesControlView1.Bind();

            // The handler is attached after the first Bind, so only edits made after construction
            // are forwarded.
            propertiesControlView1.ListViewDataChanged += new EventHandler(propertiesControlView1_ListViewDataChanged);
        }

        /// <summary>
        /// Re-raises a grid edit as PropertiesControlDataChanged with this control as sender and
        /// fresh empty args, so the grid's own sender and args are not passed on.
        /// </summary>
        void propertiesControlView1_ListViewDataChanged(object sender, EventArgs e)
        {
            if (PropertiesControlDataChanged != null)
            {
                PropertiesControlDataChanged(this, new EventArgs());
            }
        }

		/// <summary>
		/// Passes the original sender and args through unchanged, unlike the grid-edit relay above.
		/// </summary>
		void ConfigControlView_Disposed(object sender, EventArgs e)
		{
			if (ControlDisposed != null)
			{
                ControlDisposed(sender, e);
			}
		}
		
		/// <summary>
		/// The sender passed on is the close button itself, not this control.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{ 
            if (CloseButtonClick != null)
            {
                CloseButtonClick(sender, e);
            }
		}
		
		/// <summary>
		/// The conversion is started in the database before the dialog is shown. The dialog opens
		/// with panel1 visible and panel2 hidden. ShowDialog blocks until the user closes it.
		/// </summary>
		public void ShowSummaryForm()
		{	
			SummaryFormView summaryFormView = new SummaryFormView();
            db.StartRinexConversionProcess();
			summaryFormView.StartPosition = FormStartPosition.CenterParent;
            summaryFormView.panel1_Visible = true;
            summaryFormView.panel2_Visible = false;
			// Close is called only on an OK result. Dispose below runs for every result, but not
			// if an exception escapes first.
			if( summaryFormView.ShowDialog() == DialogResult.OK )
			{
				summaryFormView.Close();
			}
            // Disposing unsubscribes its presenter from the database's conversion events.
            summaryFormView.Dispose();
        }

        /// <summary>
        /// Holds db.BinaryFile as it was at the most recent AddRowsToPropertyControl call.
        /// </summary>
        public string RowsBinaryFile { get; private set; }

        /// <summary>
        /// Clears the grid and rebuilds every row from the current db state. Each row is keyed by
        /// the db property it binds. Its items are a label, a bound value cell with its edit mode,
        /// a Required? text, and a comment.
        /// </summary>
        public void AddRowsToPropertyControl()
        {
            propertiesControlView1.Rows.Clear();
            RowsBinaryFile = db.BinaryFile;

            // The version choice comes only from db.ConvertToRINEX2: when it is false, the RINEX 3
            // layout is built.
            bool ConvertToRinex3 = !db.ConvertToRINEX2;

            CustomRow newRow1 = new CustomRow("SiteName");
            newRow1.Items.Add("Site Name");
            newRow1.Items.Add(db, "SiteName", EditMode.TextBox, false);
            newRow1.Items.Add("Yes");
            newRow1.Items.Add("");

            CustomRow newRow1a = new CustomRow("SiteNumber");
            newRow1a.Items.Add("Site Number");
            newRow1a.Items.Add(db, "SiteNumber", EditMode.TextBox, false);
            newRow1a.Items.Add("Optional");
            newRow1a.Items.Add("");

            CustomRow newRow1b = new CustomRow("ObserverName");
            newRow1b.Items.Add("Observer's Name");
            newRow1b.Items.Add(db, "ObserverName", EditMode.TextBox, false);
            newRow1b.Items.Add("Yes");
            newRow1b.Items.Add("");

            CustomRow newRow2 = new CustomRow("CompanyName");
            newRow2.Items.Add("Company Name");
            newRow2.Items.Add(db, "CompanyName", EditMode.TextBox, false);
            newRow2.Items.Add("Yes");
            newRow2.Items.Add("");

            CustomRow newRow3 = new CustomRow("RxSerialNumber");
            newRow3.Items.Add("Receiver Serial Number");
            newRow3.Items.Add(db, "RxSerialNumber", EditMode.TextBox, false);
            // The three receiver rows are marked as filled from the binary file rather than typed
            // by the user.
            newRow3.Items.Add("From File");
            newRow3.Items.Add("Loaded from Binary Data File");

            CustomRow newRow40 = new CustomRow("RxType");
            newRow40.Items.Add("Receiver Type");
            newRow40.Items.Add(db, "RxType", EditMode.TextBox, false);
            newRow40.Items.Add("From File");
            newRow40.Items.Add("Loaded from Binary Data File");

            CustomRow newRow40x = new CustomRow("RxFirmware");
            newRow40x.Items.Add("Receiver Firmware");
            newRow40x.Items.Add(db, "RxFirmware", EditMode.TextBox, false);
            newRow40x.Items.Add("From File");
            newRow40x.Items.Add("Loaded from Binary Data File");

            CustomRow newRow5 = new CustomRow("AntSerialNumber");
            newRow5.Items.Add("Antenna Serial Number");
            newRow5.Items.Add(db, "AntSerialNumber", EditMode.TextBox, false);
            newRow5.Items.Add("Yes");
            newRow5.Items.Add("");

            CustomRow newRow6 = new CustomRow("AntType");
            newRow6.Items.Add("Antenna Type");
            // The antenna choices are fixed strings passed exactly as written, with their internal
            // spacing.
            newRow6.Items.Add(db, "AntType", EditMode.Dropdown, new string[] { 
                "HEMA21           NONE",         
                "HEMA325          NONE",       
                "HEMA42           NONE",        
                "HEMA45           NONE",        
                "HEMA52_WB        NONE",     
                "HEMATLASLINK     NONE",
                "HEMS320          NONE",        
                "HEMS321          NONE",         
                "HEMS321+         NONE",         
                "HEMS631          NONE"
            },false,false);
            newRow6.Items.Add("Yes");
            newRow6.Items.Add("");

            CustomRow newRow7 = new CustomRow("ApproxLatitude");
            newRow7.Items.Add("Approximate Latitude");
            newRow7.Items.Add(db, "ApproxLatitude", EditMode.TextBox, false);
            newRow7.Items.Add("Optional");
            newRow7.Items.Add("Your approximate location - Decimal Degrees");

            CustomRow newRow8 = new CustomRow("ApproxLongitude");
            newRow8.Items.Add("Approximate Longitude");
            newRow8.Items.Add(db, "ApproxLongitude", EditMode.TextBox, false);
            newRow8.Items.Add("Optional");
            newRow8.Items.Add("Your approximate location - Decimal Degrees");

            CustomRow newRow9 = new CustomRow("ApproxHeight");
            newRow9.Items.Add("Approximate Height");
            newRow9.Items.Add(db, "ApproxHeight", EditMode.TextBox, false);
            newRow9.Items.Add("Optional");
            newRow9.Items.Add("Your approximate location - Meters");

            CustomRow newRow10 = new CustomRow("AntDeltaHeight");
            newRow10.Items.Add("Antenna Delta Height (m)");
            newRow10.Items.Add(db, "AntDeltaHeight", EditMode.TextBox, false);
            newRow10.Items.Add("Yes");
            newRow10.Items.Add("Measure from marker to bottom of antenna surface");

            CustomRow newRow11 = new CustomRow("AntDeltaEast");
            newRow11.Items.Add("Antenna Delta East (m)");
            newRow11.Items.Add(db, "AntDeltaEast", EditMode.TextBox, false);
            newRow11.Items.Add("Yes");
            newRow11.Items.Add("Eccentricities of antenna center relative to the East marker");

            CustomRow newRow12 = new CustomRow("AntDeltaNorth");
            newRow12.Items.Add("Antenna Delta North (m)");
            newRow12.Items.Add(db, "AntDeltaNorth", EditMode.TextBox, false);
            newRow12.Items.Add("Yes");
            newRow12.Items.Add("Eccentricities of antenna center relative to the North marker");
            
            CustomRow newRow50 = new CustomRow("DataRate");
            newRow50.Items.Add("Binary Data Rate (Hz)");
            newRow50.Items.Add(db, "DataRate", EditMode.TextBox, false);
            // This row and the file rows below are always built. Whether they are shown is decided
            // when the rows are added at the end.
            newRow50.Items.Add("No");
            newRow50.Items.Add("Default is 1 Hz");

            CustomRow newRow55 = new CustomRow("LengthLimit");
            newRow55.Items.Add("Output length limit (seconds)");
            newRow55.Items.Add(db, "LengthLimit", EditMode.TextBox, false);
            newRow55.Items.Add("Optional");
            newRow55.Items.Add("Default is no limit");

            CustomRow newRow20 = new CustomRow("BinaryFile");
            newRow20.Items.Add("Binary Data File");
            // The input file uses an open dialog; every output file row below uses a save dialog.
            newRow20.Items.Add(db, "BinaryFile", EditMode.OpenFileDialog, false);
            newRow20.Items.Add("Yes");
            newRow20.Items.Add("Input binary file for Rinex conversion");

            CustomRow newRow21 = new CustomRow("ObsFile");
            newRow21.Items.Add("Observation File");
            newRow21.Items.Add(db, "ObsFile", EditMode.SaveFileDialog, false);           
            newRow21.Items.Add("Yes");
            newRow21.Items.Add("Observation file output");

            CustomRow newRow29 = new CustomRow("NavFile");
            newRow29.Items.Add("Navigation File");
            newRow29.Items.Add(db, "NavFile", EditMode.SaveFileDialog, false);
            newRow29.Items.Add("Yes");
            newRow29.Items.Add("Navigation file output");

            CustomRow newRow100 = new CustomRow("L1L2Mode");

            // For RINEX 2, the frequency row depends on two flags. Both Bin76 and Bin96 give an
            // editable dropdown set to "L1/L2". Only Bin96 gives fixed "L1 ONLY". Only Bin76 gives
            // fixed "L1/L2". Neither gives "Include All Data". Every branch also writes
            // db.L1L2Mode, so rebuilding the rows resets the user's choice.
            if (!ConvertToRinex3)
            {
                newRow100.Items.Add("Data Frequency Selection");
                if (db.ContainsBin76 && db.ContainsBin96)
                {
                    // db.L1L2Mode is set after the bound item is added, so the dropdown shows
                    // "L1/L2" once the grid binds.
                    newRow100.Items.Add(db, "L1L2Mode", EditMode.Dropdown, new string[] { "", "L1 ONLY", "L1/L2" }, true, false);
                    db.L1L2Mode = "L1/L2";
                    newRow100.Items.Add("Yes");
                }
                else if (db.ContainsBin96 && !db.ContainsBin76)
                {
                    // A plain text item rather than a db binding, so the user cannot change the
                    // mode when only one message type is present.
                    newRow100.Items.Add("L1 ONLY");
                    db.L1L2Mode = "L1 ONLY";
                    newRow100.Items.Add("From File");
                }
                else if (db.ContainsBin76 && !db.ContainsBin96)
                {
                    newRow100.Items.Add("L1/L2");
                    db.L1L2Mode = "L1/L2";
                    newRow100.Items.Add("From File");
                }
                else //No data yet, just needs to show something here
                {
                    newRow100.Items.Add("Include All Data");
                    db.L1L2Mode = "Include All Data";
                    newRow100.Items.Add("From File");
                }
                newRow100.Items.Add("Option to include or exclude L2 data (if supported by the data in the file)");
            }
            else
            {
                // For RINEX 3, no frequency row is built, and the mode is forced to include all
                // data.
                db.L1L2Mode = "Include All Data";
            }

            CustomRow newRow101 = new CustomRow("GlonassNavOutputFile");
            newRow101.Items.Add("Glonass Navigation Data File");
            newRow101.Items.Add(db, "GlonassNavOutputFile", EditMode.SaveFileDialog, false);
            newRow101.Items.Add("Optional");
            newRow101.Items.Add("Output the Glonass navigation data to a file - leave blank if not needed");

            CustomRow newRowBeiDou = new CustomRow("BeiDouNavOutputFile");
            newRowBeiDou.Items.Add("BeiDou Navigation Data File");
            newRowBeiDou.Items.Add(db, "BeiDouNavOutputFile", EditMode.SaveFileDialog, false);
            newRowBeiDou.Items.Add("Optional");
            newRowBeiDou.Items.Add("Output the BeiDou navigation data to a file - leave blank if not needed");

            CustomRow newRowGalileo = new CustomRow("GalileoNavOutputFile");
            newRowGalileo.Items.Add("Galileo Navigation Data File");
            newRowGalileo.Items.Add(db, "GalileoNavOutputFile", EditMode.SaveFileDialog, false);
            newRowGalileo.Items.Add("Optional");
            newRowGalileo.Items.Add("Output the Galileo navigation data to a file - leave blank if not needed");

            // Rows are added in a fixed order, with conditional rows placed between them. For
            // example, a RINEX 2 file with Bin65 gives the 19 common rows plus frequency and
            // Glonass, 21 in all. RINEX 3 gives 19 plus length limit, Glonass, BeiDou and Galileo,
            // 23 in all.
            propertiesControlView1.Rows.Add(newRow1);
            propertiesControlView1.Rows.Add(newRow1a);
            propertiesControlView1.Rows.Add(newRow1b);
            propertiesControlView1.Rows.Add(newRow2);
            propertiesControlView1.Rows.Add(newRow3);
            propertiesControlView1.Rows.Add(newRow40);
            propertiesControlView1.Rows.Add(newRow40x);
            propertiesControlView1.Rows.Add(newRow5);
            propertiesControlView1.Rows.Add(newRow6);
            propertiesControlView1.Rows.Add(newRow7);
            propertiesControlView1.Rows.Add(newRow8);
            propertiesControlView1.Rows.Add(newRow9);
            propertiesControlView1.Rows.Add(newRow10);
            propertiesControlView1.Rows.Add(newRow11);
            propertiesControlView1.Rows.Add(newRow12);
            propertiesControlView1.Rows.Add(newRow50);
            // This unbraced if controls only the next Add, so the length-limit row is shown only
            // for RINEX 3.
            if( ConvertToRinex3 )
            propertiesControlView1.Rows.Add(newRow55);
            propertiesControlView1.Rows.Add(newRow20);
            propertiesControlView1.Rows.Add(newRow21);
            propertiesControlView1.Rows.Add(newRow29);
            if (!ConvertToRinex3)
            {
                propertiesControlView1.Rows.Add(newRow100);
            }
            // The Glonass output row is always shown for RINEX 3. For RINEX 2 it is shown only
            // when the file holds Bin65 or Bin66 data.
            if (ConvertToRinex3 || db.ContainsBin65 || db.ContainsBin66)
            {
                propertiesControlView1.Rows.Add(newRow101);
            }
            if (ConvertToRinex3)
            {
                propertiesControlView1.Rows.Add(newRowBeiDou);
                propertiesControlView1.Rows.Add(newRowGalileo);
            }

        }

        /// <summary>
        /// Sets default output paths from db.BinaryFile and then rebinds the grid so the new values
        /// appear. db.BinaryFile may list several inputs separated by ';'.
        /// </summary>
        public void propertiesControlView1_Bind()
        {
            // With no ';', Split returns the whole string as element 0, so the single-file case
            // uses the full path.
            string binFile = db.BinaryFile.Split(";".ToCharArray())[0];
            FileInfo fi = new FileInfo(binFile);
            
            // With several inputs, the Nav, Obs and Glonass outputs are all set to "AUTO". The
            // single-file branch sets only Nav and Obs and leaves the Glonass path as it was.
            if (db.BinaryFile.Contains(";")) 
            {
                db.NavFile = "AUTO";
                db.ObsFile = "AUTO";              
                db.GlonassNavOutputFile = "AUTO";
            }
            else
            {
                // Builds the path as the input's directory, its base name, a dot, Year % 100 and a
                // letter. For example, C:\data\site.bin becomes C:\data\site.YYn here and site.YYo
                // on the next line, where YY is the current Year % 100 written with invariant
                // culture.
                db.NavFile = fi.Directory.FullName + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(fi.FullName) + "." + (DateTime.Now.Year % 100).ToString(CultureInfo.InvariantCulture) + "n";
                db.ObsFile = fi.Directory.FullName + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(fi.FullName) + "." + (DateTime.Now.Year % 100).ToString(CultureInfo.InvariantCulture) + "o";
            }
           
            propertiesControlView1.Bind();
        }

        /// <summary>
        /// Replaces any existing columns with the four that every row fills in order.
        /// </summary>
        public void AddColumnsToPropertyControl()
        {
            propertiesControlView1.Columns.Clear();
            propertiesControlView1.Columns.Add("SettingColumn", "Setting", "", -1);
            propertiesControlView1.Columns.Add("ValueColumn", "Value", -1);
            propertiesControlView1.Columns.Add("RequiredColumn", "Required?", -1);
            propertiesControlView1.Columns.Add("CommentsColumn", "Comments", -1);
        }

        /// <summary>
        /// Raised with the button as sender. The view does no processing itself.
        /// </summary>
        void button3_Click(object sender, EventArgs e)
        {
            if (this.ProcessRinexClick != null)
            {
                this.ProcessRinexClick(sender, e);
            }
        }

        /// <summary>
        /// Lets callers relabel the process button after the constructor has set it to "Process
        /// RINEX 3".
        /// </summary>
        public string button3_Text
        {
            get
            {
                return this.button3.Text;
            }
            set
            {
                this.button3.Text = value;
            }
        }
        /// <summary>
        /// Adds no controls and only suspends and resumes layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ConfigControlView
            // 
            this.ResumeLayout(false);

        }
    }
}
