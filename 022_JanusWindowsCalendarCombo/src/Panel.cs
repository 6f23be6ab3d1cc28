/*
 * Supporting types for a drop-down calendar date control. A modal dialog shows the version and
 * then either a trial message or registration details read from the registry. MonthView lays one
 * month out as a six-by-seven grid of dates and maps points and dates to cells. LicenseFileContext
 * finds a saved license key in a serialized table, read from the application domain's license file
 * or from ".licenses" resources in loaded assemblies. CustomPortion edits one segment of a
 * formatted date: ResetValue seeds its state, each ProcessChar updates the shared typed, display
 * and numeric values, and ApplyValue merges the result back into a DateTime.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using System.Net;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;

/// <summary>
/// Turns encoded string literals, used as field initializers further down, into ordinary interned
/// strings.
/// </summary>
internal class StringDecoder
{
	/// <summary>
	/// Each output char is rebuilt from its two bytes, each XORed with the next value of a running
	/// counter. The counter advances twice per char, so equal encoded chars at different positions
	/// give different results: index 0 uses key and key+1, index 1 uses key+2 and key+3. Only the
	/// low eight bits of each counter value survive the byte casts. Empty input yields an empty
	/// string.
	/// </summary>
	internal static string Decode(string encoded)
	{
		char[] chars = new char[encoded.Length];
		int key = 907721946;
		for(int index = 0; index < chars.Length; index++)
		{
			char encodedChar = encoded[index];
			byte low = (byte)((encodedChar & 0xFF) ^ key++);
			byte high = (byte)((encodedChar >> 8) ^ key++);
			chars[index] = (char)((high << 8) | low);
		}
		// Interning makes repeated decodes of the same content return one shared instance.
		return string.Intern(new string(chars));
	}
}

namespace Janus.Windows.CalendarCombo
{
	/// <summary>
	/// Modal dialog with a version line above either a trial message panel or a registration panel;
	/// only one of the two panels is shown at a time.
	/// </summary>
	internal class AboutDialog : Form
	{
		private Panel panel1;
		private Label label1;
		private Label label2;
		private PictureBox pictureBox;
		private Label messageLabel;
		private Label label3;
		private Label userNameLabel;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label companyLabel;
		private Label productKeyLabel;
		private Label label7;
		private Button closeButton;
		private Label label8;
		private Label label9;
		private Label versionLabel;
		private Panel messagePanel;
		private Panel registrationPanel;
		private Panel panel2;
		/// <summary>
		/// Holds designer components so that Dispose can release them with the form.
		/// </summary>
		private System.ComponentModel.Container components;

		internal AboutDialog()
		{
			this.InitializeComponent();
		}

		// Builds the dialog: the version line, the message panel (trial notices) and the registration panel,
		// with the button that closes it.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.versionLabel = new Label();
			this.messagePanel = new Panel();
			this.messageLabel = new Label();
			this.registrationPanel = new Panel();
			this.userNameLabel = new Label();
			this.companyLabel = new Label();
			this.productKeyLabel = new Label();
			this.panel2 = new Panel();
			this.closeButton = new Button();

			this.versionLabel.Dock = DockStyle.Top;
			this.versionLabel.Height = 24;
			this.versionLabel.TextAlign = ContentAlignment.MiddleLeft;

			this.messageLabel.Dock = DockStyle.Fill;
			this.messagePanel.Controls.Add(this.messageLabel);
			this.messagePanel.Dock = DockStyle.Top;
			this.messagePanel.Height = 64;

			this.userNameLabel.Dock = DockStyle.Top;
			this.companyLabel.Dock = DockStyle.Top;
			this.productKeyLabel.Dock = DockStyle.Top;
			this.registrationPanel.Controls.Add(this.productKeyLabel);
			this.registrationPanel.Controls.Add(this.companyLabel);
			this.registrationPanel.Controls.Add(this.userNameLabel);
			this.registrationPanel.Dock = DockStyle.Top;
			this.registrationPanel.Height = 72;

			this.closeButton.Text = "OK";
			this.closeButton.Location = new Point(272, 6);
			this.closeButton.Click += new EventHandler(this.closeButton_Click);
			this.panel2.Controls.Add(this.closeButton);
			this.panel2.Dock = DockStyle.Bottom;
			this.panel2.Height = 36;

			this.AcceptButton = this.closeButton;
			this.CancelButton = this.closeButton;
			this.ClientSize = new Size(360, 24 + 64 + 72 + 36);
			this.Controls.Add(this.registrationPanel);
			this.Controls.Add(this.messagePanel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// Releases the component container only on an explicit dispose, not during finalization.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Runs the dialog as the main form of its own message loop, which Windows Forms needs on a
		/// single-threaded apartment thread.
		/// </summary>
		[STAThread]
		private static void ShowStandalone() 
		{
			Application.Run(new AboutDialog());
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Set on load, so the version appears whether the dialog was opened through ShowAbout
			// or ShowMessage.
			versionLabel.Text = CalendarCombo.GetCalendarComboVersion();
		}

		internal void ShowAbout( CalendarCombo calendarCombo)
		{
			// Any failure while reading the registration values, including an absent subkey, is
			// absorbed by the empty catch, so the labels keep the text they were built with.
			RegistryKey key;
			try
			{
				key = Registry.LocalMachine.OpenSubKey("Software\\Janus Systems\\Windows Forms Controls For .Net\\Schedule");
				userNameLabel.Text = (string) key.GetValue("UserName", "");
				companyLabel.Text = (string) key.GetValue("Company", "");
				productKeyLabel.Text = (string) key.GetValue("ProductKey", "");
			}
			catch
			{
			}
			// A null result selects the registration view; any other result selects the trial
			// message view.
			CalendarLicenseProvider.TrialInfo	license = calendarCombo.ai();
			if(license == null)
			{
				messagePanel.Visible = false;
				registrationPanel.Visible = true;
				// The form shrinks by the hidden panel's height so no blank band is left. With the
				// built size of 24+64+72+36 = 196, hiding the message panel gives 132 and hiding
				// the registration panel gives 124.
				this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - messagePanel.Height);
			}
			else
			{
				messagePanel.Visible = true;
				messageLabel.Text = license.TrialMessage();
				registrationPanel.Visible = false;
				this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - registrationPanel.Height);
			}
			// Blocks until the dialog is closed.
			base.ShowDialog();
		}

		/// <summary>
		/// Uses the trial-message layout, but with text supplied by the caller instead of a license
		/// message.
		/// </summary>
		internal void ShowMessage(string message)
		{
			messagePanel.Visible = true;
			messageLabel.Text = message;
			registrationPanel.Visible = false;
			this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height - registrationPanel.Height);
			base.ShowDialog();
		}

		/// <summary>
		/// The same button is also the accept and cancel button, so Enter and Esc close the dialog
		/// as well.
		/// </summary>
		private void closeButton_Click(object sender, EventArgs e)
		{
			base.Close();
		}
	}
	/// <summary>
	/// Start and end of a span of dates, where DateTime.MinValue in either field means the range is
	/// unset.
	/// </summary>
	internal struct DateRange
	{
		public DateTime Start;
		public DateTime End;

		internal DateRange (DateTime start, DateTime end) 
		{
 			Start = start;
			this.End = end;
		}

		/// <summary>
		/// Returns true when either end is still MinValue, so a default-constructed DateRange
		/// counts as empty.
		/// </summary>
		internal bool IsEmpty () 
		{
            if (Start == DateTime.MinValue) {
              return true; 
            }
			if(this.End == DateTime.MinValue)
			{
				return true;
				}
			return false;
		}
	}
	/// <summary>
	/// Step sizes used by CustomPortion.Increment and Decrement, one per date field. Minutes and
	/// seconds move by 5 by default, every other field by 1.
	/// </summary>
	internal class DateIncrement
	{
		public int Year = 1;
		public int Month = 1;
		public int Day = 1;
		public int Hour = 1;
		public int Minute = 5;
		public int Second = 5;
	}
	/// <summary>
	/// One month of a calendar. Layout computes its grid, cells and bounds, and the getters return
	/// the results of the last Layout call. Until Layout runs, the cell arrays are null.
	/// </summary>
	internal class MonthView
	{


		/// <summary>
		/// First date shown in the grid, which can fall in the previous month; set by Layout.
		/// </summary>
		private DateTime firstDate = DateTime.MinValue;
		private int index;
		private int month;
		private int year;
		private DateTime minDate = DateTime.MinValue;
		private DateTime maxDate = DateTime.MinValue;
		private Rectangle bounds;
		private MonthViewCell[] headerCells;
		private MonthViewCell[,] dayCells;
		private Size size;
		private DateRange displayRange;
		private Rectangle headerBounds;
		private Rectangle gridBounds;
		private Size cellSize;
		private bool firstInView;
		private bool lastInView;

		internal int GetIndex () 
		{
			return this.index;
		}

		internal void SetIndex (int value) 
		{
			this.index = value;
		}

		internal int GetMonth () 
		{
            return this.month;
        }

		internal void SetMonth (int value) 
		{
			this.month = value;
		}

		public bool IsFirstInView () 
		{
			return this.firstInView;
		}

		public void SetFirstInView (bool value) 
		{
			this.firstInView = value;
		}

		public bool IsLastInView () 
		{
			return this.lastInView;
		}

		public void SetLastInView (bool value) 
		{
			this.lastInView = value;
		}

		internal int GetYear () 
		{
			return this.year;
		}

		internal void SetYear (int value) 
		{
			this.year = value;
		}

		internal DateTime GetMinDate () 
		{
			return this.minDate;
		}

		internal void SetMinDate (DateTime value) 
		{
			this.minDate = value;
		}

		internal DateTime GetMaxDate () 
		{
			return this.maxDate;
		}

		internal void SetMaxDate (DateTime value) 
		{
			this.maxDate = value;
		}

		/// <summary>
		/// Needs year and month set to valid values first, because the DateTime constructor throws
		/// for a month or year of 0.
		/// </summary>
		internal string GetTitle () 
		{
			DateTime firstOfMonth = new DateTime(this.year, this.month, 1);
			return firstOfMonth.ToString("MMMM yyyy", Application.CurrentCulture);
		}

		internal Rectangle GetBounds () 
		{
			return this.bounds;
		}

		internal void SetBounds (Rectangle value) 
		{
			this.bounds = value;
		}

		internal MonthViewCell GetHeaderCell (int column) 
		{
			return this.headerCells[column];
		}

		internal MonthViewCell GetDayCell (int row, int column) 
		{
			return this.dayCells[row, column];
		}

		internal Size GetSize () 
		{
			return this.size;
		}

		internal void SetSize (Size value) 
		{
			this.size = value;
		}

		internal DateRange GetDisplayRange ()
		{
			return this.displayRange;
		}

		internal Rectangle GetHeaderBounds ()
		{
			return this.headerBounds;
		}

		internal Rectangle GetGridBounds ()
		{
			return this.gridBounds; 
		}

		/// <summary>
		/// Maps a date in the 42-day display range to its cell by its day offset from the grid's
		/// first date. Example: if the grid starts on 29 March, then 3 April is 5 days on, which
		/// gives row 0 and column 5. A date outside the range gives null.
		/// </summary>
		internal MonthViewCell GetCell(DateTime date)
		{
			if(date >= this.displayRange.Start && date <= this.displayRange.End)
			{
				int offset, row, column;
				if(date.Month == this.firstDate.Month)
				{
					// Within the same month the day numbers differ directly; for example, 30 March
					// minus 29 March is offset 1.
					offset = date.Day - this.firstDate.Day;
				}
				else
				{
					offset = date.Date.Subtract(this.firstDate.Date).Days;
				}
				row = offset / 7;
				column = offset % 7;
				return this.dayCells[row, column];
			}
			return null;
		}

		// Lays the month out at location: the title, the row of day names and six weeks of day cells.
		internal void Layout (Point location, Size cellSize, int headerHeight, DayOfWeek firstDayOfWeek)
		{
			this.cellSize = cellSize;
			DateTime firstOfMonth = new DateTime(this.year, this.month, 1);
			// Counts how many leading days come from the previous month. Example: if the first is
			// a Wednesday (3) and weeks start on Monday (1), then (3-1+7)%7 = 2, so the grid opens
			// on the Monday two days earlier. The +7 keeps the result non-negative, so Sunday (0)
			// with a Monday start gives 6.
			int offset = ((int)firstOfMonth.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
			this.firstDate = firstOfMonth.AddDays(-offset);
			// Six rows of seven days is 42 dates, so the last one is 41 days after the first.
			this.displayRange = new DateRange(this.firstDate, this.firstDate.AddDays(41));
			this.headerBounds = new Rectangle(location.X, location.Y, cellSize.Width * 7, headerHeight);
			this.headerCells = new MonthViewCell[7];
			for(int column = 0; column < 7; column++)
			{
				// The day-name row sits just below the title strip. Each header cell takes one of
				// the first seven grid dates, so its date carries that column's weekday.
				Rectangle cellBounds = new Rectangle(location.X + column * cellSize.Width, this.headerBounds.Bottom, cellSize.Width, cellSize.Height);
				this.headerCells[column] = new MonthViewCell(cellBounds, this.firstDate.AddDays(column), true);
			}
			// Day cells begin below both the title strip and the day-name row.
			this.gridBounds = new Rectangle(location.X, this.headerBounds.Bottom + cellSize.Height, cellSize.Width * 7, cellSize.Height * 6);
			this.dayCells = new MonthViewCell[6, 7];
			for(int row = 0; row < 6; row++)
			{
				for(int column = 0; column < 7; column++)
				{
					DateTime date = this.firstDate.AddDays(row * 7 + column);
					Rectangle cellBounds = new Rectangle(this.gridBounds.X + column * cellSize.Width, this.gridBounds.Y + row * cellSize.Height, cellSize.Width, cellSize.Height);
					// The last argument is true only for dates inside this month, which separates
					// them from leading and trailing days of the neighbouring months.
					this.dayCells[row, column] = new MonthViewCell(cellBounds, date, date.Month == this.month);
				}
			}
			// The height covers the title, one row of day names and six week rows. Example: with
			// 20x16 cells and a header of 24, the size is 140 by 24+112 = 136.
			this.size = new Size(cellSize.Width * 7, headerHeight + cellSize.Height * 7);
			this.bounds = new Rectangle(location, this.size);
		}

		/// <summary>
		/// Returns null for points outside the day grid; otherwise integer division picks the cell.
		/// Example: with 20x16 cells, a point 45 px right of and 20 px below the grid's top-left
		/// lands in column 2, row 1. With snapToMonth, a cell outside the month is replaced by one
		/// inside it in the same row: the scan goes rightward in row 0, where leading days sit, and
		/// leftward in later rows, where trailing days sit.
		/// </summary>
		internal MonthViewCell HitTest(int x, int y, bool snapToMonth)
		{
			MonthViewCell firstCell = this.dayCells[0, 0];
			MonthViewCell lastCell = this.dayCells[5, 6];
			// Cell [0,0] is the top-left and cell [5,6] the bottom-right, so together they bound
			// the grid; Layout must have run first.
			if(y < firstCell.GetBounds().Top || y >= lastCell.GetBounds().Bottom)
			{
				return null;
			}
			if(x < firstCell.GetBounds().Left || x >= lastCell.GetBounds().Right)
			{
				return null;
			}
			x -= firstCell.GetBounds().Left;
			y -= firstCell.GetBounds().Top;
			int row = y / this.cellSize.Height;
			int column = x / this.cellSize.Width;
			MonthViewCell cell = this.dayCells[row, column];
			if((!cell.IsInMonth()) && snapToMonth)
			{
				int current = column;
				if(row == 0)
				{
					while( !cell.IsInMonth())
					{
						cell = this.dayCells[row, current];
						current++;
					}
				}
				else
				{
					while( !cell.IsInMonth())
					{
						cell = this.dayCells[row, current];
						current--;
					}
				}
			}
			return cell;
		}
	}
	/// <summary>
	/// License context that finds the saved key for a component type, either in a license file
	/// named by the application domain or in ".licenses" resources embedded in loaded assemblies.
	/// </summary>
	internal class LicenseFileContext : LicenseContext
	{
		/// <summary>
		/// Uses the domain's license file only when no resource assembly is passed and both the
		/// file name and the application base are known. Otherwise it searches the entry assembly
		/// first, then every loaded assembly that is not an AssemblyBuilder. It returns the first
		/// non-empty key found, and null if none is found or anything throws.
		/// </summary>
		public override string GetSavedLicenseKey (Type type, Assembly resourceAssembly) 
		{
			try
			{
				Uri licenseUri = null;
				if(resourceAssembly == null)
				{
					string	licenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
                    FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
                    // The assertion covers only the ApplicationBase read and is reverted in
                    // finally, so it does not outlive that read.
                    permission.Assert();
					string applicationBase;
					try
					{
						applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
					}
					finally
					{
						CodeAccessPermission.RevertAssert();
					}
					if(licenseFile != null && applicationBase != null)
					{
						// A relative license file name is resolved against the base; for example,
						// base "C:\App\" and "App.exe.licenses" give a file URI ending in
						// "App/App.exe.licenses".
						licenseUri = new Uri(new Uri(applicationBase), licenseFile);
					}
				}
				if(licenseUri == null)
				{
					resourceAssembly = Assembly.GetEntryAssembly();
					string	key = null;
					if(resourceAssembly != null)
					{
						key = this.GetKeyFromAssembly(type, resourceAssembly);
					}
					if(key != null && key.Length > 0)
					{
						return key;
					}
					Assembly assembly;
					Assembly[]	assemblies = AppDomain.CurrentDomain.GetAssemblies();
					for(int index = 0; index < assemblies.Length; index++)
					{
						assembly = assemblies[index];
						// Dynamic assemblies are skipped because they have no code base file to
						// name the resource after.
						if(! (assembly is System.Reflection.Emit.AssemblyBuilder))
						{
							key = this.GetKeyFromAssembly(type, assembly);
							if(key != null && key.Length > 0)
							{
								return key;
							}
						}
					}
				}
				else
				{
					Stream licenseStream = LicenseFileContext.OpenLicenseStream(licenseUri);
					if(licenseStream != null)
					{
						string[] segments = licenseUri.Segments;
						string	fileName = segments[segments.Length - 1];
						// Drops the last extension, so "App.exe.licenses" becomes "App.exe", the
						// name the table is checked against. A name with no dot makes Substring
						// throw, and the outer catch then returns null.
						string	assemblyName = fileName.Substring(0, fileName.LastIndexOf('.'));
						return this.GetKeyFromStream(type, assemblyName, licenseStream);
					}
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Looks for a resource named after the assembly's file, such as "App.exe.licenses". It
		/// tries an exact match first and then a match that ignores case.
		/// </summary>
		private string GetKeyFromAssembly (Type type, Assembly assembly) 
		{
			Uri	codeBase = new Uri(assembly.EscapedCodeBase, true);
			string	fileName = codeBase.LocalPath;
			FileInfo fileInfo = new FileInfo(fileName);
			fileName = fileInfo.Name;
			Stream licenseStream = assembly.GetManifestResourceStream(fileName + ".licenses");
			if(licenseStream == null)
			{
				licenseStream = this.FindResourceStream(assembly, fileName + ".licenses");
			}
			return this.GetKeyFromStream(type, fileName, licenseStream);
		}

		private string GetKeyFromStream (Type type, string assemblyName, Stream licenseStream) 
		{
			Hashtable	keys = null;
			if(licenseStream != null)
			{
				// The table records its assembly name in upper case, so the file name is
				// upper-cased with the invariant culture before comparing.
				keys = this.ReadLicenseTable (licenseStream, assemblyName.ToUpper (CultureInfo.InvariantCulture));
			}
			if(keys != null)
			{
				string	typeName = this.StripVersion(type.AssemblyQualifiedName);
				string	lookupName = type.AssemblyQualifiedName;
				foreach (object entry in keys.Keys)
				{
					string	entryName = entry as string;
					if(entryName != null)
					{
						entryName = this.StripVersion (entryName);
						if(string.Compare(typeName, entryName, false, CultureInfo.InvariantCulture) == 0)
						{
							lookupName = entry as string;
							break;
						}
					}
				}
				return (string)keys[lookupName];
			}
			return null;
		}

		/// <summary>
		/// When no name matches ignoring case, the original name is passed on, and
		/// GetManifestResourceStream returns null for it.
		/// </summary>
		private Stream FindResourceStream (Assembly assembly, string resourceName) 
		{
			CompareInfo	compareInfo = CultureInfo.InvariantCulture.CompareInfo;
			string[]	names = assembly.GetManifestResourceNames();
			for(int index = 0; index < names.Length; index++)
			{
				string	name = names[index];
				if(compareInfo.Compare(name, resourceName, CompareOptions.IgnoreCase) == 0)
				{
					resourceName = name;
					break;
				}
			}
			return assembly.GetManifestResourceStream(resourceName);
		}

		/// <summary>
		/// Expects the serialized graph to be an object[] whose first element is the assembly name
		/// and whose second is a Hashtable from type name to key. Any other shape, or a different
		/// name, gives null. Both permission changes are undone in finally, in reverse order.
		/// </summary>
		private Hashtable ReadLicenseTable (Stream licenseStream, string assemblyName)
		{
			IFormatter formatter = new BinaryFormatter();
			formatter.Binder = new LicenseTableBinder();
            new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
            object graph;
			try
			{
				graph = formatter.Deserialize(licenseStream);
			}
			finally
			{
				SecurityPermission.RevertAssert();
				SecurityPermission.RevertPermitOnly();
			}
			if(graph is object[])
			{
				object[] entries = (object[])graph;
				if(entries[0] is string)
				{
					if((string)entries[0] == assemblyName)
					{
						return (Hashtable)entries[1];
					}
				}
			}
			return null;
		}

		private string StripVersion (string qualifiedName) 
		{
			int start = qualifiedName.IndexOf("Version=");
			if(start == -1)
			{
				return qualifiedName;
			}
			int end = qualifiedName.IndexOf(',', (start + 1));
			if(end == -1)
			{
				start = (start - 2);
				return qualifiedName.Substring(0, start);
			}
			end = (end + 2);
			return qualifiedName.Remove(start, (end - start));
		}

		/// <summary>
		/// Opens the URI through WebClient under an unrestricted assertion, which is reverted in
		/// finally. Any failure returns null.
		/// </summary>
		internal static Stream OpenLicenseStream (Uri licenseUri) 
		{
			Stream	licenseStream = null;
			PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
			permissions.Assert();
			try
			{
				WebClient client = new WebClient();
				licenseStream = client.OpenRead(licenseUri.ToString());
			}
			catch (Exception )
			{
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			return licenseStream;
		}

		/// <summary>
		/// Accepts only object[], string and Hashtable. Any other type, or a name that does not
		/// resolve, throws SerializationException, which GetSavedLicenseKey turns into a null key.
		/// </summary>
		private sealed class LicenseTableBinder : SerializationBinder
		{
			public override Type BindToType (string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if(type == typeof(object[]) || type == typeof(string) || type == typeof(Hashtable))
				{
					return type;
				}
				throw new SerializationException("Unexpected type in license file: " + typeName);
			}
		}
	}
	internal partial class CustomPortion
	{
		public StringFormat format = null;
		public Rectangle bounds = Rectangle.Empty;
		/// <summary>
		/// Part kinds decide how keys are accepted, how Increment steps and how ApplyValue writes
		/// back.
		/// </summary>
		private PortionType partType = PortionType.MonthName;
		private DateTime currentDate;
		private bool edited;
		/// <summary>
		/// Starting display text, taken from StringDecoder; it is replaced by typing, by ResetValue
		/// for years, and by SetDisplayText.
		/// </summary>
		private string displayText = global::StringDecoder.Decode("瀶");
		private string formatString;
		private bool editing;
		private string typedText = global::StringDecoder.Decode("瀳");
		/// <summary>
		/// Numeric value being edited: 1-based for months, 0 for AM and 1 for PM for the
		/// designator, and the plain number for other parts.
		/// </summary>
		private int partValue;

		/// <summary>
		/// Tells when the typed text fills the part. Month names are full when the typed text is as
		/// long as the shown name, day needs two chars, year four, and the designator a full AM or
		/// PM ignoring case. Every other part needs two chars; for example, typing "Sep" into an
		/// abbreviation shown as "Sep" completes it.
		/// </summary>
		public bool IsComplete
		{
			get {
			switch(this.partType)
			{
			case PortionType.MonthAbbreviation:
			case PortionType.MonthName:
				if(this.typedText.Length == this.displayText.Length)
				{
					return true;
				}
				return false;
			case PortionType.Day:
				if(this.typedText.Length == 2)
				{
					return true;
				}
				return false;
			case PortionType.Year:
				if(this.typedText.Length == 4)
				{
					return true;
				}
				return false;
			case PortionType.Designator:
				if(this.typedText.ToUpper() == DateTimeFormatInfo.CurrentInfo.AMDesignator.ToUpper())
				{
					return true;
				}
				if(this.typedText.ToUpper() == DateTimeFormatInfo.CurrentInfo.PMDesignator.ToUpper())
				{
					return true;
				}
				return false;
			}
			if(this.typedText.Length == 2)
			{
				return true;
			}
			return false;
			}
		}

		/// <summary>
		/// Lays out as if left to right and then moves the bounds left by their width, so x becomes
		/// the right edge. Example: x = 100 with width 30 spans 70 to 100.
		/// </summary>
		public void LayoutRightToLeft(Graphics graphics, Font font, int x, int y, int height, DateTime date) 
		{
			this.LayoutLeftToRight(graphics, font, x, y, height, date);
			this.bounds.X -= this.bounds.Width;
			return;
		}

		public PortionType GetPartType () 
		{
			return this.partType;
		}

		public void SetPartType (PortionType value) 
		{
			this.partType = value;
		}

		public bool IsEditable
		{
			get {
			switch(this.partType)
			{
			case PortionType.DayName:
			case PortionType.Literal:
			case PortionType.DateSeparator:
			case PortionType.TimeSeparator:
				return false;
			}
			return true;
			}
		}

		/// <summary>
		/// Steps only this part's field and wraps it within its own range, with no carry into
		/// larger fields. Example: minute 58 plus 5 gives 63, then 3, and the hour stays the same.
		/// The day is clamped to the month length at the end, so 31 January stepped by one month
		/// becomes the last day of February.
		/// </summary>
		public DateTime Increment (DateTime date, DateIncrement step) 
		{
			int year = date.Year;
			int month = date.Month;
			int day = date.Day;
			int hour = date.Hour;
			int minute = date.Minute;
			int second = date.Second;
			switch(this.partType)
			{
			case PortionType.Designator:
				// The designator toggles AM and PM by moving 12 hours in either direction.
				if(hour < 12)
				{
					hour = hour + 12;
					break;
				}
				hour = hour - 12;
				break;
			case PortionType.Day:
				day = day + step.Day;
				if(day > DateTime.DaysInMonth(year, month))
				{
					day = day - DateTime.DaysInMonth(year, month);
				}
				break;
			case PortionType.Hour12:
				// Morning hours wrap within 0–11 and afternoon hours within 12–23, so stepping
				// never changes AM or PM. Example: 11 plus 1 gives 12, which wraps to 0.
				if(hour < 12)
				{
					hour = hour + step.Hour;
					if(hour > 11)
					{
						hour = hour - 12;
					}
					break;
				}
				hour = hour + step.Hour;
				if(hour > 23)
				{
					hour = hour - 12;
				}
				break;
			case PortionType.Hour24:
				hour = hour + step.Hour;
				if(hour > 23)
				{
					hour = hour - 24;
				}
				break;
			case PortionType.Minute:
				minute = minute + step.Minute;
				if(minute > 59)
				{
					minute = minute - 60;
				}
				break;
			case PortionType.Month:
			case PortionType.MonthAbbreviation:
			case PortionType.MonthName:
				month = month + step.Month;
				if(month > DateTimeFormatInfo.CurrentInfo.Calendar.GetMonthsInYear(year))
				{
					month = month - DateTimeFormatInfo.CurrentInfo.Calendar.GetMonthsInYear(year);
				}
				break;
			case PortionType.Second:
				second = second + step.Second;
				if(second > 59)
				{
					second = second - 60;
				}
				break;
			case PortionType.Year:
				year = year + step.Year;
				if(year > DateTime.MaxValue.Year)
				{
					year = DateTime.MaxValue.Year;
				}
				// Keeps partValue in step so that a year shown while editing reflects the new
				// year.
				this.partValue = year;
				break;
			}
			if(day > DateTime.DaysInMonth(year, month))
			{
				day = DateTime.DaysInMonth(year, month);
			}
			return new DateTime(year, month, day, hour, minute, second);
		}

		/// <summary>
		/// Mirrors Increment with downward wrapping; months wrap by adding 12.
		/// </summary>
		public DateTime Decrement (DateTime date, DateIncrement step) 
		{
			int year = date.Year;
			int month = date.Month;
			int day = date.Day;
			int hour = date.Hour;
			int minute = date.Minute;
			int second = date.Second;
			switch(this.partType)
			{
			case PortionType.Designator:
				if(hour < 12)
				{
					hour = hour + 12;
					break;
				}
				hour = hour - 12;
				break;
			case PortionType.Day:
				day = day - step.Day;
				if(day < 1)
				{
					day = day + DateTime.DaysInMonth(year, month);
				}
				break;
			case PortionType.Hour12:
				if(hour < 12)
				{
					hour = hour - step.Hour;
					if(hour < 0)
					{
						hour = hour + 12;
					}
					break;
				}
				// An afternoon hour is moved into 0–11, stepped, wrapped and moved back. Example:
				// 12 minus 1 goes 0, -1, 11, then 23.
				hour = hour - 12;
				hour = hour - step.Hour;
				if(hour < 0)
				{
					hour = hour + 12;
				}
				if(hour < 12)
				{
					hour = hour + 12;
				}
				break;
			case PortionType.Hour24:
				hour = hour - step.Hour;
				if(hour < 0)
				{
					hour = hour + 24;
				}
				break;
			case PortionType.Minute:
				minute = minute - step.Minute;
				if(minute < 0)
				{
					minute = minute + 60;
				}
				break;
			case PortionType.Month:
			case PortionType.MonthAbbreviation:
			case PortionType.MonthName:
				month = month - step.Month;
				if(month < 1)
				{
					month = month + 12;
				}
				break;
			case PortionType.Second:
				second = second - step.Second;
				if(second < 0)
				{
					second = second + 60;
				}
				break;
			case PortionType.Year:
				year = year - step.Year;
				if(year < DateTime.MinValue.Year)
				{
					year = DateTime.MinValue.Year;
				}
				this.partValue = year;
				break;
			}
			if(day > DateTime.DaysInMonth(year, month))
			{
				day = DateTime.DaysInMonth(year, month);
			}
			return new DateTime(year, month, day, hour, minute, second);
		}

		public string GetDisplayText () 
		{
			return this.displayText;
		}

		public void SetDisplayText (string value) 
		{
			this.displayText = value;
		}

		public string GetFormat () 
		{
			return this.formatString;
		}

		public void SetFormat (string value) 
		{
			this.formatString = value;
		}

		/// <summary>
		/// Returns the typed text once edited. An empty value blanks every part except literals and
		/// separators. A year being edited shows partValue; any other part formats the date.
		/// </summary>
		public string GetText (DateTime date, bool empty) 
		{
			if(this.edited)
			{
				return this.displayText;
			}
			if(empty)
			{
				switch(this.partType)
				{
				case PortionType.TimeSeparator:
				case PortionType.Literal:
				case PortionType.DateSeparator:
					break;
				default:
					return "";
				}
			}
			switch(this.partType)
			{
			case PortionType.Literal:
			case PortionType.DateSeparator:
			case PortionType.TimeSeparator:
				return this.displayText;
			case PortionType.Year:
				if(this.editing)
				{
					return this.partValue.ToString(Application.CurrentCulture);
				}
				break;
			}
			if(this.formatString.Length == 1)
			{
				// A lone custom specifier needs "%" in .NET, since "d" alone is the short-date
				// pattern but "%d" is the day number.
				return date.ToString("%" + this.formatString, Application.CurrentCulture);
			}
			return date.ToString(this.formatString, Application.CurrentCulture);
		}

		/// <summary>
		/// Clears the typed text and seeds partValue from the date. For Hour12, hours 13–23 become
		/// 1–11. For years, the typed and display text are also set to the year's digits. The
		/// stored date bounds later day validation.
		/// </summary>
		public void ResetValue (DateTime date) 
		{
			this.typedText = "";
			switch(this.partType)
			{
			case PortionType.Designator:
				if(date.Hour < 12)
				{
					this.partValue = 0;
				}
				else
				{
					this.partValue = 1;
				}
				break;
			case PortionType.Day:
				this.partValue = date.Day;
				break;
			case PortionType.Hour12:
				this.partValue = date.Hour;
				if(this.partValue > 12)
				{
					this.partValue = this.partValue - 12;
				}
				break;
			case PortionType.Hour24:
				this.partValue = date.Hour;
				break;
			case PortionType.Minute:
				this.partValue = date.Minute;
				break;
			case PortionType.Month:
			case PortionType.MonthAbbreviation:
			case PortionType.MonthName:
				this.partValue = date.Month;
				break;
			case PortionType.Second:
				this.partValue = date.Second;
				break;
			case PortionType.Year:
				this.partValue = date.Year;
				this.typedText = this.partValue.ToString(Application.CurrentCulture);
				this.displayText = this.typedText;
				break;
			}
			this.currentDate = date;
			return;
		}

		public bool IsEditing () 
		{
			return this.editing;
		}

		/// <summary>
		/// Parts that can't be edited ignore this. A change of state clears edited, so a new
		/// session shows formatted text until a key is accepted.
		/// </summary>
		public void SetEditing (bool value) 
		{
			if(!this.IsEditable)
			{
				return;
			}
			if(this.editing != value)
			{
				this.editing = value;
				this.edited = false;
			}
		}
		/// <summary>
		/// Returns the date unchanged unless a key was accepted. A partValue outside its field's
		/// range leaves the date as it is.
		/// </summary>
		public DateTime ApplyValue (DateTime date) 
		{
			if(this.edited)
			{
				DateTime result = date;
				switch(this.partType)
				{
				case PortionType.Designator:
					if(this.partValue == 0)
					{
						if(date.Hour > 11)
						{
							result = new DateTime(date.Year, date.Month, date.Day, (date.Hour - 12), date.Minute, date.Second);
						}
					}
					else
					{
						if(date.Hour < 12)
						{
							result = new DateTime(date.Year, date.Month, date.Day, (date.Hour + 12), date.Minute, date.Second);
						}
					}
					break;
				case PortionType.Day:
					if(this.partValue > 0 && this.partValue <= DateTime.DaysInMonth(date.Year, date.Month))
					{
						result = new DateTime(date.Year, date.Month, this.partValue, date.Hour, date.Minute, date.Second);
					}
					break;
				case PortionType.Hour12:
					if(this.partValue > 0 && this.partValue < 13)
					{
						// An afternoon time stays afternoon: partValue 3 gives 15 and 12 gives 12.
						// A morning time takes partValue as the hour.
						if(date.Hour > 11)
						{
							if(this.partValue == 12)
							{
								result = new DateTime(date.Year, date.Month, date.Day, 12, date.Minute, date.Second);
							}
							else
							{
								result = new DateTime(date.Year, date.Month, date.Day, (this.partValue + 12), date.Minute, date.Second);
							}
						}
						else
						{
							result = new DateTime(date.Year, date.Month, date.Day, this.partValue, date.Minute, date.Second);
						}
					}
					break;
				case PortionType.Hour24:
					if(this.partValue >= 0 && this.partValue < 24)
					{
						result = new DateTime(date.Year, date.Month, date.Day, this.partValue, date.Minute, date.Second);
					}
					break;
				case PortionType.Minute:
					if(this.partValue >= 0 && this.partValue < 60)
					{
						result = new DateTime(date.Year, date.Month, date.Day, date.Hour, this.partValue, date.Second);
					}
					break;
				case PortionType.Month:
				case PortionType.MonthAbbreviation:
				case PortionType.MonthName:
					if(this.partValue > 0 && this.partValue < 13)
					{
						try
						{
							result = new DateTime(date.Year, this.partValue, date.Day, date.Hour, date.Minute, date.Second);
						}
						catch
						{
							// When the current day doesn't exist in the new month, for example 31
							// with month 2, the day falls back to that month's last day.
							result = new DateTime(date.Year, this.partValue, DateTime.DaysInMonth(date.Year, this.partValue), date.Hour, date.Minute, date.Second);
						}
					}
					break;
				case PortionType.Second:
					if(this.partValue >= 0 && this.partValue < 60)
					{
						result = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, this.partValue);
					}
					break;
				case PortionType.Year:
					if(this.typedText.Length > 0)
					{
						try
						{
							int	typedYear = int.Parse(this.typedText);
							// Parses the typed digits and widens them with the calendar's
							// two-digit-year rule; text that doesn't parse keeps the previous
							// partValue.
							this.partValue = CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(typedYear);
						}
						catch
						{
						}
					}
					try
					{
						result = new DateTime(this.partValue, date.Month, date.Day, date.Hour, date.Minute, date.Second);
					}
					catch
					{
						// Falls back to the month's last day when the day doesn't exist in the new
						// year, so 29 February becomes the 28th.
						result = new DateTime(this.partValue, date.Month, DateTime.DaysInMonth(this.partValue, date.Month), date.Hour, date.Minute, date.Second);
					}
					break;
				}
				return result;
			}
			return date;
		}

		/// <summary>
		/// Designators take letters. Month names take a digit first, as a month number, and
		/// otherwise letters matched against names. Every other part takes digits. Any accepted key
		/// sets edited so that GetText and ApplyValue use the typed value.
		/// </summary>
		public bool ProcessChar (char keyChar, DateTime date) 
		{
			bool	accepted = false;
			switch(this.partType)
			{
			case PortionType.Designator:
				accepted = this.ProcessDesignatorChar (keyChar, date);
				break;
			case PortionType.MonthAbbreviation:
			case PortionType.MonthName:
				accepted = this.ProcessDigit (keyChar, date);
				if(accepted)
				{
					try
					{
						if(this.partType == PortionType.MonthName)
						{
							// partValue is 1-based, so one is subtracted for the name arrays; the
							// empty catch keeps the old name if the index is out of range.
							this.displayText = DateTimeFormatInfo.CurrentInfo.MonthNames[this.partValue - 1];
						}
						else
						{
							this.displayText = DateTimeFormatInfo.CurrentInfo.AbbreviatedMonthNames[this.partValue - 1];
						}
					}
					catch
					{
					}
					break;
				}
				accepted = this.ProcessMonthNameChar (keyChar, date);
				break;
			default:
				accepted = this.ProcessDigit (keyChar, date);
				break;
			}
			if(accepted)
			{
				this.edited = true;
			}
			return accepted;
		}

		/// <summary>
		/// Adds the key to the typed prefix and searches the names case-insensitively, starting at
		/// index partValue, the month after the current one, and wrapping round. If nothing
		/// matches, it retries with only the new key; an already empty prefix ends that retry with
		/// false. Example: with June current and "J" typed, July is found before January.
		/// </summary>
		private bool ProcessMonthNameChar (char keyChar, DateTime date) 
		{
			string	text = this.typedText + keyChar;
			text = text.ToUpper();
			string[] monthNames;
			if(this.partType == PortionType.MonthAbbreviation)
			{
				monthNames = DateTimeFormatInfo.CurrentInfo.AbbreviatedMonthNames;
			}
			else
			{
				monthNames = DateTimeFormatInfo.CurrentInfo.MonthNames;
			}
			int start = this.partValue;
			if(start < 0)
			{
				start = 0;
			}
			int index;
			for(index = start; index < monthNames.Length; index++)
			{
				if(monthNames[index].ToUpper().StartsWith(text))
				{
					this.partValue = index + 1;
					this.displayText = monthNames[index];
					this.typedText = text;
					return true;
				}
			}
			for(index = 0; index < start; index++)
			{
				if(monthNames[index].ToUpper().StartsWith(text))
				{
					this.partValue = index + 1;
					this.displayText = monthNames[index];
					this.typedText = text;
					return true;
				}
			}
			if(this.typedText == "")
			{
				return false;
			}
			this.typedText = "";
			return this.ProcessMonthNameChar (keyChar, date);
		}

		/// <summary>
		/// Appends a digit; if the longer number is invalid, it starts over with only the new
		/// digit. Example for a month: "1" then "5" gives 15, which is invalid, so "5" selects May.
		/// Non-digits are rejected.
		/// </summary>
		private bool ProcessDigit (char keyChar, DateTime date) 
		{
			if(char.IsDigit(keyChar))
			{
				string	text = this.typedText + keyChar;
				if(!this.TrySetNumber (text))
				{
					text = keyChar.ToString();
					return this.TrySetNumber (text);
				}
			}
			else
			{
				return false;
			}
			return true;
		}

		private bool TrySetNumber (string text) 
		{
			// A lone "0" is held as a leading zero without changing partValue, so "0" then "7"
			// gives "07", which is 7.
			if(text == "0")
			{
				this.typedText = "0";
				this.displayText = "0";
				return true;
			}
			// If parsing fails, number keeps the current partValue.
			int number = this.partValue;
			try
			{
				number = int.Parse(text);
			}
			catch
			{
			}
			if(this.IsValidValue (number))
			{
				this.partValue = number;
				this.typedText = text;
				this.displayText = this.typedText;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The day limit comes from the month of the date passed to ResetValue. Designators and any
		/// unlisted part are never valid numbers.
		/// </summary>
		private bool IsValidValue (int number) 
		{
			switch(this.partType)
			{
			case PortionType.Day:
				if(number > 0 && number <= DateTime.DaysInMonth(this.currentDate.Year, this.currentDate.Month))
				{
					return true;
				}
				return false;
			case PortionType.Hour12:
				if(number > 0 && number < 13)
				{
					return true;
				}
				return false;
			case PortionType.Hour24:
				if(number >= 0 && number < 24)
				{
					return true;
				}
				return false;
			case PortionType.Minute:
			case PortionType.Second:
				if(number >= 0 && number <= 59)
				{
					return true;
				}
				return false;
			case PortionType.Month:
			case PortionType.MonthAbbreviation:
			case PortionType.MonthName:
				if(number > 0 && number < 13)
				{
					return true;
				}
				return false;
			case PortionType.Year:
				if(number > 0 && number < 10000)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Moves afternoon times back 12 hours; morning times are returned unchanged.
		/// </summary>
		private DateTime ToMorning (DateTime date) 
		{
			if(date.Hour > 11)
			{
				return date.AddHours(-12);
			}
			return date;
		}

		/// <summary>
		/// Moves morning times forward 12 hours; afternoon times are returned unchanged.
		/// </summary>
		private DateTime ToAfternoon (DateTime date) 
		{
			if(date.Hour < 12)
			{
				return date.AddHours(12);
			}
			return date;
		}

		/// <summary>
		/// Matches the prefix case-insensitively against the AM designator first, then PM, and
		/// shows the full designator. A failed prefix is retried with only the new key. Example
		/// with "AM" and "PM": typing "A" then "P" fails as "AP", then matches PM.
		/// </summary>
		private bool ProcessDesignatorChar (char keyChar, DateTime date) 
		{
			string	text = this.typedText + char.ToUpper (keyChar);
			if(DateTimeFormatInfo.CurrentInfo.AMDesignator.ToUpper().StartsWith(text))
			{
				this.partValue = 0;
				this.typedText = text;
				this.displayText = DateTimeFormatInfo.CurrentInfo.AMDesignator;
				return true;
			}
			if(DateTimeFormatInfo.CurrentInfo.PMDesignator.ToUpper().StartsWith(text))
			{
				this.partValue = 1;
				this.typedText = text;
				this.displayText = DateTimeFormatInfo.CurrentInfo.PMDesignator;
				return true;
			}
			if(this.typedText.Length > 0)
			{
				text = new string(char.ToUpper(keyChar), 1);
				if(DateTimeFormatInfo.CurrentInfo.AMDesignator.ToUpper().StartsWith(text))
				{
					this.partValue = 0;
					this.typedText = text;
					this.displayText = DateTimeFormatInfo.CurrentInfo.AMDesignator;
					return true;
				}
				if(DateTimeFormatInfo.CurrentInfo.PMDesignator.ToUpper().StartsWith(text))
				{
					this.partValue = 1;
					this.typedText = text;
					this.displayText = DateTimeFormatInfo.CurrentInfo.PMDesignator;
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
