/*
 * Decides whether a control type is licensed or in trial and returns a License, or null, for the
 * .NET licensing system. At run time, a key saved in the license context that equals GetName is
 * accepted. Otherwise the default value of a key under HKEY_CLASSES_ROOT\Components is compared
 * with the same text, and a mismatch builds a trial license. Building a trial license creates an
 * Info, which reads, updates and writes back an encoded trial record in a second registry key.
 * GetLicense then rejects expired design-time trials, reports remaining days on the first use of a
 * day, and saves the key for licensed design-time use so run-time checks can take the first path.
 */
namespace Janus.Windows.Ribbon
{
	using System;
	using System.ComponentModel;
	
	public class RibbonLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Shared by all provider instances and created lazily on the first AddLicensedType call.
		/// It only ensures that the notice is printed once per type. Access is not synchronized.
		/// </summary>
		private static System.Collections.ArrayList licensedTypes;
		#region Constructor
		
		public RibbonLicenseProvider()
		{
			
		}

		#endregion		
		#region Internal Methods

		
		/// <summary>
		/// Repeat calls with the same Type return early, so JNSBU prints its notice only for the
		/// first call per type.
		/// </summary>
		internal static void AddLicensedType(Type classType)
		{
			if(licensedTypes != null)
			{
				if(licensedTypes.Contains(classType))
					return;
			}
			else
			{
				licensedTypes = new System.Collections.ArrayList();
			}
			new Janus.Windows.Ribbon.Design.JNSBU().PrintLicenseInfo("{C6227AF7-5D12-470b-81EC-A609AB349F7A}: " + classType.Name + " control");
			licensedTypes.Add(classType);
		}
		
		internal static void ThrowLicenseException(Type type, object instance)
		{
			throw new LicenseException(type, instance,
				"" + type.FullName + " must be licensed to use.");
		}
#endregion
		#region Licensing

		/// <summary>
		/// The pieces are joined in the order p1, p3, p2, p4. This gives the same text that
		/// LicenseImpl.LicenseKey returns for non-trial licenses, so a key saved at design time
		/// compares equal here at run time.
		/// </summary>
		private String GetName()
		{
			string p1 = "JaNuS Ribbon";
			string p2 = "3.5 Release (Unlicensed)";
			string p3 = " v";
			string p4 = ".0";
			return p1 + p3 + p2 + p4;
		}
		private string GetInstallKey()
		{
			return "DA4B0CAE-CF6A-485c-ADF2" + "-40F9363052E9";
		}
		public override License GetLicense(LicenseContext context,
			Type type, object instance, bool allowExceptions)
		{
			// At design time the saved-key path is skipped and the registry is always consulted.
			bool designTime = (context.UsageMode == LicenseUsageMode.Designtime);
			LicenseImpl license	= null;

			if(!designTime)
			{
	
				String key = context.GetSavedLicenseKey(type, null);
				if(key != null )
				{
					// The comparison is exact string equality; any other saved key falls through
					// to the registry check.
					if ( key == this.GetName())
						license = new LicenseImpl(this, type, false, designTime);
				}
			}

			if(license == null)
			{
				Microsoft.Win32.RegistryKey registryKey = null;

				// Any exception while opening the key is swallowed and leaves registryKey null,
				// which leads to the trial branch.
				try
				{
					registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Components\" + GetInstallKey());
				}
				catch{}
				// The key's unnamed default value must be present and compare equal to GetName;
				// otherwise a trial license is built.
				if(registryKey != null && registryKey.GetValue("") != null && 
					this.GetName().CompareTo(registryKey.GetValue("")) == 0)
				{
					license = new LicenseImpl(this, type, false, designTime);
				}
				else
				{
					// Constructing a trial LicenseImpl also creates an Info, which reads and may
					// write the trial record in the registry.
					license = new LicenseImpl(this, type, true, designTime);
				}
			}
			if(license != null)
			{
				// Info is non-null exactly when Trial is true, because the LicenseImpl constructor
				// creates it only for trials.
				if(license.Trial)
				{
					if(designTime)
					{//in designmode
						if(license.Info.Restricted)
						{//expired
							// When allowExceptions is false, an expired design-time trial yields
							// null instead of an exception.
							if(allowExceptions)
								ThrowLicenseException(type, this);
							else
								license = null;
						}
						else if(license.Info.FirstTime)
						{
							new Janus.Windows.Ribbon.Design.JNSBU().PrintLicenseInfo(license.Info.TrialDaysRemainingMsg);
						}
					}
					else if(!license.Info.Trial || license.Info.Restricted || license.Info.FirstTime)
					{
						AddLicensedType(type);
					}
				}
			}
			// Only non-trial licenses reach this point, and their key is the GetName text, not the
			// empty trial key.
			if( designTime && license!=null && !license.Trial)
			{
				context.SetSavedLicenseKey(type, license.LicenseKey);
			}

			return license;
		}
		
	
		
		internal class LicenseImpl : License
		{
			private RibbonLicenseProvider owner;
			private Type type;
			private Info exceptionInfo;
			private bool designTime;
			
			internal Info Info
			{
				get
				{
					return this.exceptionInfo;
				}
			}
			
			/// <summary>
			/// Holds the trial flag. The initializer is always overwritten by the constructor.
			/// </summary>
			private bool exception = true;

			public LicenseImpl(RibbonLicenseProvider owner, Type type,
				bool trial, bool designTime)
			{
				this.owner = owner;
				this.type = type;
				this.exception = trial;
				this.designTime = designTime;

				if(trial)
					this.exceptionInfo = new Info(designTime);
			}

			internal bool Trial {get{return exception;}}
			
			internal bool DesignTime{get{return designTime;}}

			/// <summary>
			/// Trial licenses return an empty key, so a trial is never saved as a usable key.
			/// </summary>
			public override string LicenseKey
			{
				get
				{
					if(exception)
						return "";
					
					string p1 = "JaNuS Ribbon";
					string p2 = "3.5 Release (Unlicensed)";
					string p3 = " v";
					string p4 = ".0";
					return p1 + p3 + p2 + p4;
				}
			}

			public override void Dispose()
			{
			}
		}

		/// <summary>
		/// Holds the trial state. The constructor sets defaults and then calls PrepareTrial, which
		/// may replace every field from the registry record.
		/// </summary>
		internal class Info 
		{
			private bool licensed;
			private bool trial;
			private bool restricted;
			private System.DateTime trialStart;
			private System.DateTime trialLast;
			private int trialDays;
			private int trialDaysLeft;
			private bool isFirstTime = true;

			internal Info(bool designTime)
			{
				// Stores the design-time flag. PrepareTrial uses it to decide whether a missing
				// record starts a new trial.
				licensed = designTime;
				trial = false;
				restricted = false;
				trialStart = DateTime.Today;
				trialLast = DateTime.Today;
				trialDays = 45;
				PrepareTrial();
			}
			/// <summary>
			/// The result serves both as the registry subkey name and as the fallback value when
			/// the key has no default value.
			/// </summary>
			private String SaveString()
			{
				string p1 = "{58A76A24-459F-462";
				string p2 = "{82E0308A-585E-422";
				string p3 = "{B6528401-F067-455";
				string p4 = "{40E88BF3-1943-431";
				string p5 = "e";
				string p6 = "b";
				string p7 = "0";
				string p8 = "c";
				string p9 = "3";
				string p10 = "f";
				string p11 = "a";
				return p1 + p3 + p2 + p4 + p5 + p6 + p7 +
					p11 + p8 + p9 + p10 + p11 + "-A3DE71975D08}";
			}
#region Properties
			internal string TrialDaysRemainingMsg
			{
				get
				{
					string p0 = "You have ";
					string p1 = " day(s) remaining in your trial period.";
					// trialDaysLeft holds the days elapsed since trialStart. For example, 10
					// elapsed days gives "You have 21 day(s) remaining"; a fresh trial sets it to
					// 1, giving 30.
					return p0 + (31 - trialDaysLeft) + p1;
				}
			}

			internal bool Licensed {get{return licensed;}}
			
			internal bool Trial {get{return trial;}}
			
			internal bool Restricted {get{return restricted;}}
			
			internal DateTime TrialStart {get{return trialStart;}}
			
			internal DateTime TrialLast {get{return trialLast;}}
			
			internal int TrialDays {get{return trialDays;}}

			internal bool FirstTime {get{return isFirstTime;}}
			
			internal int TrialDaysLeft {get{return trialDaysLeft;}}
#endregion
#region Parsing
			/// <summary>
			/// Reads two dates from fixed index sets with fixed offsets, a two-digit day count from
			/// positions 10 and 23 (each character minus 102), and the expiry flag from position
			/// 30. The length check in PrepareTrial guarantees index 34 exists.
			/// </summary>
			private void LoadFromString(String key)
			{
				trialStart = ParseDate(key, 
						new int[] { 12, 25, 3, 8, 33, 11, 28, 5},
						35 + 64);
				trialLast = ParseDate(key, 
						new int[] { 34, 22, 6, 4, 15, 29, 19, 16},
						20 + 89);

				string sd = key.Substring(10, 1) + key.Substring(23,1);
				char[] dayss = sd.ToCharArray ();
				trialDays = 101 - 55;
				try
				{
					int d1 = dayss[0] - 102;
					int d2 = dayss[1] - 102;
					trialDays = d1*10 + d2;
				}
				catch{}
				if(key.Substring(30, 1) == "T")
					restricted = false;
				else
					restricted = true;

				// True when the stored last-use date is not today, so only the first load on a
				// given day counts as first time.
				isFirstTime = (trialLast != DateTime.Today);

				if(!restricted)
				{
					System.TimeSpan trialDaysSpan = DateTime.Today.Subtract(trialStart);
				
					// This fallback of 32 is used only if the cast throws; 32 is above the 31-day
					// limit.
					trialDaysLeft = 37-1-4;
					try
					{
						trialDaysLeft = (int)trialDaysSpan.TotalDays;
					}
					catch{}

					//add trial days
					if(isFirstTime)
						trialDays+=1;

					// enforce trial days
					if(trialDaysLeft > 42 - 11)
						restricted = true;
				}
			}
			
			/// <summary>
			/// Writes into a copy of the loaded string: trialStart goes into the first index set
			/// and today, as the new last-use date, into the second. The day count takes two
			/// characters; for example, 46 gives high 4 stored as char 106 and low 6 stored as char
			/// 108. Counts outside 0 to 99 do not fit.
			/// </summary>
			private String SaveToString(String key)
			{
				char[] result = key.ToCharArray();
				result = SetDate(result, trialStart, new int[] { 12, 25, 3, 8, 33, 11, 28, 5}, 35 + 64);
				result = SetDate(result, DateTime.Today, new int[] { 34, 22, 6, 4, 15, 29, 19, 16}, 20 + 89);

				int high = trialDays / 10;
				int low = trialDays - high*10;
				result[10] = (char)(high+102);
				result[23] = (char)(low+102);

				if(restricted)
					result[30] = 'm';
				else
					result[30] = 'w';

				return new string(result);
			}

			/// <summary>
			/// Takes eight characters, subtracts code from each and reads the results as yyyyMMdd
			/// digits. Any combination that forms no valid date yields 1 January of year 1.
			/// </summary>
			private DateTime ParseDate(String key, int[] indexes, int code)
			{
				String ds = "";
				int i;
				for(i=0; i<indexes.Length; i++)
				{
					ds += key.Substring(indexes[i], 1);
				}
				char[] dayss = ds.ToCharArray ();
				for(i=0;i<dayss.Length; i++)
				{
					dayss[i] = (char)(dayss[i] - code);
				}
				int year=0;
				try
				{
					int d1 = dayss[0];
					int d2 = dayss[1];
					int d3 = dayss[2];
					int d4 = dayss[3];
					year = d1 * 1000 + d2*100 + d3*10 + d4;
				}
				catch{}
				int month=0;
				try
				{
					int d1 = dayss[4];
					int d2 = dayss[5];
					month = d1*10+d2;
				}
				catch{}
				int day=0;
				try
				{
					int d1 = dayss[6];
					int d2 = dayss[7];
					day = d1*10+d2;
				}
				catch{}
				
				try
				{
					return new DateTime(year, month, day);
				}
				catch{}

				return new DateTime(1, 1, 1);
			}

			/// <summary>
			/// Does the reverse of ParseDate: formats the date as yyyyMMdd, adds code to each digit
			/// and stores the characters at the given indexes. The passed array is changed in place
			/// and also returned.
			/// </summary>
			private char[] SetDate(char[] value, DateTime dd, int[] indexes, int code)
			{
				String ds = dd.ToString("yyyyMMdd");
				char[] dayss = ds.ToCharArray ();
				int i, num;
				for(i=0; i< dayss.Length; i++)
				{
					num = int.Parse(dayss[i].ToString());
					dayss[i] = (char)(num + code);
				}
				int dsIndex = 0;
				for(int index=0; index < indexes.Length; index++)
				{
					value[indexes[index]] = dayss[dsIndex];
					dsIndex++;
				}
				return value;
			}
#endregion
			/// <summary>
			/// Opens the record key for writing. If the key is missing, design-time use starts a
			/// fresh one-day trial and run-time use leaves trial false. If the key exists, a value
			/// that is not 36 characters marks the trial restricted, a value equal to the template
			/// restarts the trial, and any other value is parsed.
			/// </summary>
			private void PrepareTrial()
			{
				String key = SaveString();
				Microsoft.Win32.RegistryKey messageKey = null;
				string name = SaveString();
				try
				{
					messageKey = Microsoft.Win32.Registry.ClassesRoot.
						OpenSubKey(@"Components\" + key, true);
				}
				catch{}
				if(messageKey == null)
				{ // this message not found
					if(licensed)
					{
						restricted = false;
						trialStart = DateTime.Today;
						trialLast = DateTime.Today;
						trialDays = 1;
						trialDaysLeft = 1;
						isFirstTime = true;
						trial = true;
					}
					else
						trial = false;
				}
				else
				{
					// When the key has no default value, GetValue returns the SaveString text as
					// the fallback.
					name = (String)messageKey.GetValue("", SaveString());
					if(name == null || name.Length != 36)
					{	// not found
						restricted = true;
					}
					else
					{
						if(String.Compare(name, SaveString(), true)==0)
						{ // basic settings
							restricted = false;
							trialStart = DateTime.Today;
							trialLast = DateTime.Today;
							trialDays = 1;
							trialDaysLeft = 1;
							isFirstTime = true;
							trial = true;
						}
						else
						{
							LoadFromString(name);
							trial = true;
						}
					}
				}
				// Rewrites the record with today as the last-use date, creating the key if it is
				// missing. Write errors are swallowed, and the key is always closed.
				if(licensed || trial)
				{
					if(messageKey == null)
						messageKey = 
							Microsoft.Win32.Registry.ClassesRoot.
							CreateSubKey(@"Components\" + key);
					if(messageKey != null)
					{
						try
						{
							try
							{
								messageKey.SetValue(null, this.SaveToString(name));
								messageKey.Flush();
							}
							catch{}
						}
						finally
						{
							messageKey.Close();
						}
					}
				}
			}
		}
		#endregion
	}	
}
