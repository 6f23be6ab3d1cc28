/*
 * Decides whether a ButtonBar may be created and with which license. At run time GetLicense first
 * compares a key saved in the license context with the product key. Failing that, it compares the
 * default value of a registry key under HKEY_CLASSES_ROOT. If neither matches, the license is a
 * trial. A trial license creates a TrialManager, whose constructor reads and rewrites an encoded
 * per-user registry value holding a start date, a last-read date, a day counter and an expiry
 * flag. GetLicense then acts on that state: at design time an expired trial throws or returns
 * null, and a new day shows a message. At run time a warning is shown at most once per app domain.
 * At design time a full license's key is saved into the context.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.ButtonBar.Design;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Janus.Windows.ButtonBar
{	
	public class ButtonBarLicenseProvider : LicenseProvider
	{
        /// <summary>
        /// Static, so the warning is shown at most once per app domain however many controls are
        /// created.
        /// </summary>
        private static bool warningDisplayed;

        #region Constructor
        public ButtonBarLicenseProvider()
        {
        }
        #endregion

        #region Warning message
        internal static void ShowWarning(Type type)
        {
            if (!warningDisplayed)
            {
                // ShowMessage is called with the type name appended to the text.
                new Janus.Windows.ButtonBar.Design.JNSD()
                    .ShowMessage("Janus.Windows.ButtonBar will reduce its functionality on June 3rd, 2007, when you will not be able to hide groups and items anymore. " + type.Name + ".");
                warningDisplayed = true;
            }
        }
        #endregion

        #region Exception message
        internal static void ShowException(Type type, object createdObject)
        {
            // Always throws; callers never get control back.
            throw new LicenseException(type, createdObject, "Unable to create instance of " + type.FullName + ". You must license this product to use it.");
        }
        #endregion

        #region License key

        /// <summary>
        /// Joins the parts in the order 1, 3, 2, 4; TrialLicense.LicenseKey uses the same order,
        /// and both the saved key and the registry value are compared with this result.
        /// </summary>
        private string GetLicenseKey()
        {
            string str1 = "LICENSE_KEY_PART_1";
            string str2 = "LICENSE_KEY_PART_2";
            string str3 = "LICENSE_KEY_PART_3";
            string str4 = "LICENSE_KEY_PART_4";
            return str1 + str3 + str2 + str4;
        }

        private string GetLicenseRegistryId()
        {
            return "LICENSE_REGISTRY_ID";
        }

        #endregion

        #region TrialLicense

		/// <summary>
		/// Used for both full and trial licenses, told apart by isTrial; the TrialManager exists
		/// only for trials, so Trial is null for a full license.
		/// </summary>
		internal class TrialLicense : License
		{
			ButtonBarLicenseProvider owner;
			Type type;
			TrialManager trialManager;
		    private bool isRuntime;

		    internal TrialManager Trial
			{
				get { return trialManager; }
			}

            private bool isTrial = true;

            public TrialLicense(ButtonBarLicenseProvider owner, Type type, bool trial, bool designTime)
			{
				this.owner = owner;
				this.type = type;
                this.isTrial = trial;
                // Holds the design-time flag passed in; IsDesignTime returns it.
                this.isRuntime = designTime;
                if (trial)
                  this.trialManager = new TrialManager(designTime);
			}

            internal bool IsDesignTime
            {
              get { return this.isRuntime; }
            }

			public override string LicenseKey
			{
				get 
                {
                    // A trial reports an empty key; GetLicense saves a key only for full licenses.
                    if (this.isTrial)
                        return string.Empty;

                    string str1 = "LICENSE_KEY_PART_1";
                    string str2 = "LICENSE_KEY_PART_2";
                    string str3 = "LICENSE_KEY_PART_3";
                    string str4 = "LICENSE_KEY_PART_4";
                    return str1 + str3 + str2 + str4;
                }
			}

			public override void Dispose()
			{
			}

            internal bool IsTrial
            {
              get { return this.isTrial; }
            }

            internal LicenseErrorType GetErrorType()
            {
                if (!this.isTrial)
                    return LicenseErrorType.None;
                // Only reached for trials, where trialManager was created in the constructor.
                return this.trialManager.Expired ? LicenseErrorType.Expired : LicenseErrorType.Trial;
            }
        }

        internal enum LicenseErrorType
        {
            None,
            Trial,
            Expired
        }

		#endregion

		#region TrialManager

		internal class TrialManager
		{
			private bool designTime;
			private bool alreadyExists;
			private bool expired;
			private DateTime startDate;
			private DateTime lastRead;
			private int trialDays;
			private int remainingDaysInSession;
			/// <summary>
			/// Starts true, so a manager that never decodes a stored value reports a new day.
			/// </summary>
			private bool dateChangedInSession = true;

			internal TrialManager(bool designTime)
			{
				this.designTime = designTime;
				this.alreadyExists = false;
				this.expired = false;
				this.startDate = DateTime.Today; 
				this.lastRead = DateTime.Today; 
				// Placeholder values kept only if Init leaves them untouched, e.g. at run time
				// when no registry key exists.
				this.trialDays = 45; 
				this.Init();	
			}

            private string GetTrialHashKey()
            {
                string str1 = "trialkeya";
                string str2 = "trialkeyb";
                string str3 = "trialkeyc";
                string str4 = "trialkeyd";
                return str1 + str3 + str2 + str4;
			}

			/// <summary>
			/// Opened under HKEY_CURRENT_USER in Init, so the trial state is kept per user.
			/// </summary>
			private string RegistryPath
			{
				get
				{
                    return @"SOFTWARE" + @"\" + "Microsoft" + @"\" + "Windows" + @"\" + "CurrentVersion" + @"\" + "Uninstall" + @"\" + "ButtonBar";
				}
			}

			internal string Message
			{
				get
				{
                    // The count shown is the fixed bound that Init uses for expiry minus the days
                    // stored in remainingDaysInSession.
                    return "This is a self-working evaluation version." + " " + "It will expire in " + (0x1f - this.remainingDaysInSession).ToString() + " days (31 since installation day).";
				}
			}

			internal bool DesignTime
			{
				get
				{
					return this.designTime;
				}
			}

			internal bool AlreadyExists
			{
				get
				{
					return this.alreadyExists;
				}
			}

			internal bool Expired
			{
				get
				{
					return this.expired;
				}
			}

			internal DateTime StartDate
			{
				get
				{
					return this.startDate;
				}
			}

			internal DateTime LastRead
			{
				get
				{
					return this.lastRead;
				}
			}

			internal int TrialDays
			{
				get
				{
					return this.trialDays;
				}
			}

			internal bool DateChangedInSession
			{
				get
				{
					return this.dateChangedInSession;
				}
			}

			internal int RemainingDaysInSession
			{
				get
				{
					return this.remainingDaysInSession;
				}
			}

			/// <summary>
			/// Reads back a value written by MakeKey: two dates from fixed character positions and
			/// offsets, a two-character counter, and a one-character expiry flag. The position
			/// tables and offsets must match those in MakeKey, or the dates will not decode.
			/// </summary>
			private void Init(string s)
            {
                this.startDate = this.DecodeDate(s, new int[]
        {
            12,
            0x19,
            3,
            8,
            0x21,
            11,
            0x1c,
            5
        }, 0x63);
                this.lastRead = this.DecodeDate(s, new int[]
        {
            0x22,
            0x16,
            6,
            4,
            15,
            0x1d,
            0x13,
            0x10
        }, 0x6d);
                // The counter is stored as two characters, tens then units, each shifted by the
                // same base value that MakeKey adds.
                string str = s.Substring(10, 1) + s.Substring(0x17, 1);
                char[] chArray2 = str.ToCharArray();
                this.trialDays = 0x2e;
                try
                {
                    int num = chArray2[0] - 0x66;
                    int num2 = chArray2[1] - 0x66;
                    this.trialDays = (num * 10) + num2;
                }
                catch
                {
                }
                // Only the exact "not expired" marker keeps the trial running; any other character
                // means expired.
                if (s.Substring(30, 1) == "w")
                {
                    this.expired = false;
                }
                else
                {
                    this.expired = true;
                }
                // A last-read date other than today marks the first use on this day.
                this.dateChangedInSession = this.lastRead != DateTime.Today;
                if (!this.expired)
                {
                    // remainingDaysInSession receives the whole days elapsed since the start date;
                    // past the bound, the trial expires.
                    TimeSpan span = DateTime.Today.Subtract(this.startDate);
                    this.remainingDaysInSession = 0x20;
                    try
                    {
                        this.remainingDaysInSession = (int)span.TotalDays;
                    }
                    catch
                    {
                    }
                    if (this.dateChangedInSession)
                    {
                        // The counter goes up once for each new day the trial is used.
                        this.trialDays++;
                    }
                    if (this.remainingDaysInSession > 0x1f)
                    {
                        this.expired = true;
                    }
                }
            }

            private string MakeKey(string s)
            {
                char[] chArray = s.ToCharArray();
                // Writes the start date back unchanged and stamps today as the last-read date, so
                // the next run compares against today.
                chArray = this.TranslateDate(chArray, this.startDate, new int[]
        {
            12,
            0x19,
            3,
            8,
            0x21,
            11,
            0x1c,
            5
        }, 0x63);
                chArray = this.TranslateDate(chArray, DateTime.Today, new int[]
        {
            0x22,
            0x16,
            6,
            4,
            15,
            0x1d,
            0x13,
            0x10
        }, 0x6d);
                int num = this.trialDays / 10;
                // Splits the counter into digits, e.g. 12 gives 1 and 2, each written at its fixed
                // position after adding the base value.
                int num2 = this.trialDays - (num * 10);
                chArray[10] = (char)(num + 0x66);
                chArray[0x17] = (char)(num2 + 0x66);
                if (this.expired)
                {
                    chArray[30] = 'm';
                }
                else
                {
                    chArray[30] = 'w';
                }
                return new string(chArray);
            }

            /// <summary>
            /// Collects the characters at the listed positions, subtracts the offset from each to
            /// get digits, and builds year as d0*1000+d1*100+d2*10+d3, then month from d4 and d5
            /// and day from d6 and d7.
            /// </summary>
            private DateTime DecodeDate(string s, int[] playNumbs, int decodeVal)
            {
                string str = "";
                for (int i = 0; i < playNumbs.Length; i++)
                {
                    str = str + s.Substring(playNumbs[i], 1);
                }
                char[] chArray = str.ToCharArray();
                for (int j = 0; j < chArray.Length; j++)
                {
                    chArray[j] = (char)(chArray[j] - decodeVal);
                }
                int year = 0;
                try
                {
                    int num3 = chArray[0];
                    int num4 = chArray[1];
                    int num5 = chArray[2];
                    int num6 = chArray[3];
                    year = (((num3 * 0x3e8) + (num4 * 100)) + (num5 * 10)) + num6;
                }
                catch
                {
                }
                int month = 0;
                try
                {
                    int num7 = chArray[4];
                    int num8 = chArray[5];
                    month = (num7 * 10) + num8;
                }
                catch
                {
                }
                int day = 0;
                try
                {
                    int num9 = chArray[6];
                    int num10 = chArray[7];
                    day = (num9 * 10) + num10;
                }
                catch
                {
                }
                try
                {
                    return new DateTime(year, month, day);
                }
                catch
                {
                    // An impossible year, month or day gives the minimum date, so a damaged value
                    // still yields a start date.
                    return new DateTime(1, 1, 1);
                }
            }

            /// <summary>
            /// The inverse of DecodeDate for the same table and offset: each yyyyMMdd digit is
            /// shifted by the offset and written at the next listed position; key is modified in
            /// place and returned.
            /// </summary>
            private char[] TranslateDate(char[] key, DateTime d, int[] yourOption, int encodeVal)
            {
                string str = d.ToString("yyyyMMdd");
                char[] chArray = str.ToCharArray();
                for (int i = 0; i < chArray.Length; i++)
                {
                    int num2 = int.Parse(chArray[i].ToString());
                    chArray[i] = (char)(num2 + encodeVal);
                }
                int index = 0;
                for (int j = 0; j < yourOption.Length; j++)
                {
                    key[yourOption[j]] = chArray[index];
                    index++;
                }
                return key;
            }

            private void Init()
            {
                string name = "wpnwttontdjndtdpobl";
                RegistryKey registryKey = null;
                // The plain base key doubles as the "fresh trial" value and as the template that
                // MakeKey fills in.
                string str = this.GetTrialHashKey();
                try
                {
                    registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(this.RegistryPath, true);
                }
                catch
                {
                }
                if (registryKey == null)
                {
                    // With no stored key at run time nothing is set up and nothing is written
                    // below.
                    if (!this.designTime)
                    {
                        this.alreadyExists = false;
                    }
                    else
                    {
                        this.expired = false;
                        this.startDate = DateTime.Today;
                        this.lastRead = DateTime.Today;
                        this.remainingDaysInSession = 1;
                        this.trialDays = 1;
                        this.dateChangedInSession = true;
                        this.alreadyExists = true;
                    }
                }
                else
                {
                    str = (string)registryKey.GetValue(name, this.GetTrialHashKey());
                    // A value of the wrong length cannot be decoded, so it is treated as expired.
                    if ((str == null) || (str.Length != 36))
                    {
                        this.expired = true;
                    }
                    else if (string.Compare(str, this.GetTrialHashKey(), true) == 0)
                    {
                        this.expired = false;
                        this.startDate = DateTime.Today;
                        this.lastRead = DateTime.Today;
                        this.remainingDaysInSession = 1;
                        this.trialDays = 1;
                        this.dateChangedInSession = true;
                        this.alreadyExists = true;
                    }
                    else
                    {
                        this.Init(str);
                        this.alreadyExists = true;
                    }
                }
                // Writes only at design time or when a value already existed, so run time alone
                // never creates the key; write errors are ignored and the key is always closed.
                if (this.designTime || this.alreadyExists)
                {
                    if (registryKey == null)
                    {
                        registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(this.RegistryPath);
                    }
                    if (registryKey != null)
                    {
                        try
                        {
                            registryKey.SetValue(name, this.MakeKey(str));
                            registryKey.Flush();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            registryKey.Close();
                        }
                    }
                }
            }
        }

		#endregion

		#region LicenseProvider Members
		/// <summary>
		/// Implements GetLicense method which provides a license for product. 
		/// </summary>
		public override License  GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// A saved key is checked only at run time; at design time only the registry check
			// below applies.
			bool designTime = context.UsageMode == LicenseUsageMode.Designtime;

			TrialLicense license = null;
			if(!designTime)
			{
				// A null assembly lets the context choose where to look, e.g. the license file or
				// loaded assemblies.
				string licenseKey = context.GetSavedLicenseKey(type, null);
				if( licenseKey != null )
				{
                    if (licenseKey == this.GetLicenseKey())
						license = new TrialLicense(this, type, false, designTime);
				}
			}
			
			if(license == null)
			{
				RegistryKey key = null;
				try
				{
					// Failure to open the key is ignored and treated as no key.
					key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"SOFTWARE\Janus\QWRCDC54O2" + this.GetLicenseRegistryId());
				}
				catch
				{
				}
				// A matching default value gives a full license; anything else, including a
				// missing key, gives a trial.
				if(key != null && key.GetValue( "" ) != null && this.GetLicenseKey().CompareTo( key.GetValue("") ) == 0)
					license = new TrialLicense(this, type, false, designTime);
				else
					license = new TrialLicense(this, type, true, designTime);
			}

            if (license != null && license.IsTrial)
			{
                if (designTime)
                {
                    if (license.Trial.Expired)
                    {
                        if (allowExceptions)
                        {
                            // An expired design-time trial throws when exceptions are allowed;
                            // otherwise a null license is returned.
                            ShowException(type, this);
                        }
                        else
                        {
                            license = null;
                        }
                    }
                    else if (license.Trial.DateChangedInSession)
                    {
                        // Shown only on the first design-time use of a day, when the stored
                        // last-read date differed from today.
                        JNSD designer = new JNSD();
                        designer.ShowMessage(license.Trial.Message);
                    }
                }
                else if (!license.Trial.AlreadyExists || license.Trial.Expired || license.Trial.DateChangedInSession)
                {
                    ShowWarning(type);
                }
            }

            if (designTime && license != null)
            {
                if (!license.IsTrial)
                {
                    // Only full licenses store a key in the design-time context; at run time
                    // GetSavedLicenseKey is then asked for a saved key.
                    context.SetSavedLicenseKey(type, license.LicenseKey);
                }
            }

			return license;
		}
		#endregion
	}
}
