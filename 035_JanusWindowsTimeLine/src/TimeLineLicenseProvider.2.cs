using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using Janus.Windows.TimeLine.Design;


namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Implements licensing at design time. At design time, the licenses are checked;
	/// at runtime, only the existence of the license is verified
	/// </summary>
	public class TimeLineLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Constructor for the LicenseProvider. Because the type created by the LicenseProvider
		/// is used in several contexts, the constructor does nothing.
		/// </summary>
		public TimeLineLicenseProvider()
		{
		}

		/// <summary>
		/// List of types already checked (to avoid extra messages)
		/// </summary>
		private static ArrayList daysRemainingWarnings;

		/// <summary>
		/// Shows the trial message for a type, once per type.
		/// </summary>
		/// <param name="type">Type that the user is attempting to obtain a license for</param>
		internal static void ShowTrialWarning(Type type)
		{
			if(daysRemainingWarnings != null)
			{
				if(daysRemainingWarnings.Contains(type))
					return;
			}
			else
				daysRemainingWarnings = new ArrayList();

			new JNSM().a(global::a.apr("ᒽᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓒᓜᒉᓞᓜᓒᓗᓐᒉᓊᓗᒉᓞᓗᓊᓞᓝᓑᓘᓛᓒᓣᓎᓍᒉᓌᓘᓙᓢᒉᓘᓏᒉᒳᓊᓗᓞᓜᒉ") + type.Name + global::a.apr("ᒉᓌᓘᓗᓝᓛᓘᓕᒗ")); 

			daysRemainingWarnings.Add(type);
		}

		/// <summary>
		/// Throws a <see cref="LicenseException"/> to notify the caller that the license could not be found
		/// </summary>
		/// <param name="type">Type that the user is attempting to obtain a license for</param>
		/// <param name="instance">Object that is requesting the license</param>
		internal static void ThrowLicenseException(Type type, object instance)
		{
			throw new LicenseException(type, instance, global::a.apr("ᒬᓘᓞᓕᓍᓗᒐᓝᒉᓐᓎᓝᒉᓍᓎᓜᓒᓐᓗᒖᓝᓒᓖᓎᒉᓕᓒᓌᓎᓗᓜᓎᒉᓏᓘᓛᒉᒐ") + type.FullName + global::a.apr("ᒐᑳᑶᒽᓛᓒᓊᓕᒉᓙᓎᓛᓒᓘᓍᒉᓑᓊᓜᒉᓎᓡᓙᓒᓛᓎᓍᒗ")); 
		}
	
		/// <summary>
		/// A special key to inform that it is actually editing the design time
		/// </summary>
		private string Key
		{
			get
			{
				string first = global::a.apr("ᓝᓛᓑᓎᓗᓊᓓᓖᓜ");
				string second = global::a.apr("ᓠᓎᓍᓌᓔᓍᓒᓙᓘ");
				string third = global::a.apr("ᓗᓡᓋᓌᓑᓐᓊᓚᓏ");
				string fourth = global::a.apr("ᓔᓊᓗᓓᓍᓜᓕᓊᓗ");
				return first + third + second + fourth;
			}
		}

		private string GetClassId()
		{
			return global::a.apr("ᒭᒟᒪᒮᒡᒟᒟᒬᒖᒚᒛᒟᒞᒖᒝᒭᒞᒛᒖᒢᒡᒠᒝᒖᒬᒢᒮᒡᒝᒚᒬᒢᒛᒢᒙᒚ");
		}

		/// <summary>
		/// Creates a license for a specified type.  In design mode, checks the registry for the existence of
		/// a key that grants a license for the assembly.
		/// </summary>
		/// <param name="context">A LicenseContext that specifies where you can use the licensed object.</param>
		/// <param name="type">A Type that represents the component requesting the license.</param>
		/// <param name="instance">An Object that is requesting the license.</param>
		/// <param name="allowExceptions">true if a LicenseException should be thrown when the component cannot be granted a license; otherwise, false.</param>
		/// <returns>The type of the license granted.</returns>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			//check to see if we are in runtime mode at design time
			bool designTime = (context.UsageMode == LicenseUsageMode.Designtime);
			TimeLineLicense license = null;

			//if not desing time, check to see if we have a saved key for this type
			//this speeds up the loading process; if we have a saved key, don't bother
			//checking the registry
			if(!designTime)
			{
				string savedKey = context.GetSavedLicenseKey(type, null);
				//if saved key is same as the key we would have put in the registry,
				//return a new TimeLineLicense
				if(savedKey != null && savedKey == Key)
				{
					license = new TimeLineLicense(this, type, false, designTime);
				}
			}

			//we don't have a saved key so let's see if we can find 
			//one in the registry
			if (license == null)
			{
				object key = null;
				try
				{
					key = Registry.ClassesRoot.OpenSubKey(global::a.apr("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + GetClassId());
				}
				catch{}
				if(key != null && ((RegistryKey)key).GetValue("") != null && Key.CompareTo((((RegistryKey)key).GetValue("")))==0)
				{
					//license exists
					license = new TimeLineLicense(this, type, false, designTime);
				}
				else
				{
					license = new TimeLineLicense(this, type, true, designTime);
				}
			}

			if (license != null && license.IsTrial)
			{
				if (designTime)
				{
					if (license.Trial.Expired)
					{
						if (allowExceptions)
						{
							ThrowLicenseException(type, this);
						}
						else
						{
							license = null;
						}
					}
					else if (license.Trial.EndChanged)
					{
						new JNSM().a(license.Trial.Message);
					}
				}
				else if (!license.Trial.Active || license.Trial.Expired || license.Trial.EndChanged)
				{
					ShowTrialWarning(type);
				}
			}

			if (designTime && license != null && !license.IsTrial)
			{
				context.SetSavedLicenseKey(type, license.LicenseKey);
			}

			return license;
		}

		/// <summary>
		/// Actual License implementation for the TimeLineLicenseProvider. This type is here
		/// to be able to distinguish between no license found and actually generating a license.
		/// </summary>
		internal class TimeLineLicense : License
		{
			/// <summary>
			/// TimeLineLicenseProvider that called this object.
			/// </summary>
			private TimeLineLicenseProvider owner;
			/// <summary>
			/// Type to check for.
			/// </summary>
			private Type type;
			/// <summary>
			/// A trial helper that allows tracking of trials
			/// </summary>
			private TrialInfo trialHelper;
			private bool designMode;

			internal TrialInfo Trial
			{
				get { return trialHelper; }
			}

			/// <summary>
			/// Creates a new license instance.
			/// </summary>
			/// <param name="owner">Object that created this instance</param>
			/// <param name="type">Class type to be licensed</param>
			/// <param name="trial">Whether the license is a trial license</param>
			/// <param name="designTime">Whether the license is requested at design time</param>
			public TimeLineLicense(TimeLineLicenseProvider owner, Type type, bool trial, bool designTime)
			{
				this.owner = owner;
				this.type = type;
				this.trialMode = trial;
				this.designMode = designTime;
				if (trial)
					trialHelper = new TrialInfo(designTime);
			}

			internal bool DesignMode
			{
				get { return designMode; }
			}

			/// <summary>
			/// Overridable. Gets the license key granted to this component.
			/// </summary>
			public override string LicenseKey
			{
				get
				{
					if(trialMode)
						return global::a.apr("");

					string first = global::a.apr("ᓝᓛᓑᓎᓗᓊᓓᓖᓜ");
					string second = global::a.apr("ᓠᓎᓍᓌᓔᓍᓒᓙᓘ");
					string third = global::a.apr("ᓗᓡᓋᓌᓑᓐᓊᓚᓏ");
					string fourth = global::a.apr("ᓔᓊᓗᓓᓍᓜᓕᓊᓗ");
					return first + third + second + fourth;
				}
			}

			/// <summary>
			/// Releases all resources used by this object.
			/// </summary>
			public override void Dispose()
			{
			}

			private bool trialMode = true;

			internal bool IsTrial
			{
				get { return trialMode; }
			}
		}

		#region Analysis disable

		internal class TrialInfo
		{
			#region Fields

			private bool designMode;
			private bool active;
			private bool expired;
			private DateTime start;
			private DateTime end;
			private int dayCount;
			private bool endChanged = true;

			#endregion

			#region Constructors

			internal TrialInfo(bool designTime)
			{
				designMode = designTime;
				active = false;
				expired = false;
				start = DateTime.Today;
				end = DateTime.Today;
				dayCount = 45;
				ReadTrialState();
			}

			#endregion

			#region Private methods

			private string GetHashString()
			{
				string first = global::a.apr("ᓛᓎᓑᓜᓋᓊᓜᓗᓍ");
				string second = global::a.apr("ᓑᓓᓚᓎᓠᓑᓋᓌᓡ");
				string third = global::a.apr("ᓜᓓᓔᓍᓒᓙᓘᓒᓊ");
				string fourth = global::a.apr("ᓗᓐᓑᓏᓓᓜᓊᓔᓒ");
				return first + third + second + fourth;
			}

			#endregion

			#region Properties

			/// <summary>
			/// Gets the error message for displaying.
			/// </summary>
			internal string Message
			{
				get
				{
					return global::a.apr("ᓂᓘᓞᒉᓑᓊᓟᓎᒉ") + (31 - endOffset) + global::a.apr("ᒉᓌᓊᓕᓎᓗᓍᓊᓛᒉᓍᓊᓢᓜᒉᓕᓎᓏᓝᒉᓝᓘᒉᓝᓎᓜᓝᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕᒗ");
				}
			}

			internal bool DesignMode
			{
				get { return designMode; }
			}

			internal bool Active
			{
				get { return active; }
			}

			internal bool Expired
			{
				get { return expired; }
			}

			internal DateTime Start
			{
				get { return start; }
			}

			internal DateTime End
			{
				get { return end; }
			}

			internal int DayCount
			{
				get { return dayCount; }
			}

			internal bool EndChanged
			{
				get { return endChanged; }
			}

			internal int EndOffset
			{
				get { return endOffset; }
			}

			#endregion

			#region Internal interface

			private void ParseHashString(string hashString)
			{
				start = ReadDate(hashString, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);
				end = ReadDate(hashString, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);
				string strN = hashString.Substring(10, 1) + hashString.Substring(23, 1);
				char[] chN = strN.ToCharArray();
				dayCount = 46;
				try
				{
					int rem1 = ((int)chN[0] - 102);
					int rem2 = ((int)chN[1] - 102);
					dayCount = rem1 * 10 + rem2;
				}
				catch{}

				if (hashString.Substring(30, 1) == global::a.apr("ᓠ"))
				{
					expired = false;
				}
				else
				{
					expired = true;
				}

				endChanged = (end != DateTime.Today);

				if (!expired)
				{
					TimeSpan span = DateTime.Today.Subtract(start);
					endOffset = 32;
					try
					{
						endOffset = (int)span.TotalDays;
					}
					catch{}
					if (endChanged)
					{
						dayCount = dayCount + 1;
					}
					if (endOffset > 31)
					{
						expired = true;
					}
				}
			}

			private string BuildHashString(string hashString)
			{
				char[] ch = hashString.ToCharArray();
				ch = WriteDate(ch, start, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);
				ch = WriteDate(ch, DateTime.Today, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);
				int rem1 = dayCount / 10;
				int rem2 = dayCount - rem1 * 10;
				ch[10] = (char)(rem1 + 102);
				ch[23] = (char)(rem2 + 102);
				if (expired)
				{
					ch[30] = 'm';
				}
				else
				{
					ch[30] = 'w';
				}
				return new string(ch);
			}

			private DateTime ReadDate(string hashString, int[] offsets, int sub)
			{
				string str = global::a.apr("");
				int i;
				for (i = 0; i < offsets.Length; i++)
				{
					str += hashString.Substring(offsets[i], 1);
				}
				char[] ch = str.ToCharArray();
				//decrypt string
				for (i = 0; i < ch.Length; i++)
				{
					ch[i] = (char)((int)ch[i] - sub);
				}
				int year = 0;
				try
				{
					int h1 = (int)ch[0];
					int h2 = (int)ch[1];
					int h3 = (int)ch[2];
					int h4 = (int)ch[3];
					year = h1 * 1000 + h2 * 100 + h3 * 10 + h4;
				}
				catch{}
				int month = 0;
				try
				{
					int m1 = (int)ch[4];
					int m2 = (int)ch[5];
					month = m1 * 10 + m2;
				}
				catch{}
				int day = 0;
				try
				{
					int d1 = (int)ch[6];
					int d2 = (int)ch[7];
					day = d1 * 10 + d2;
				}
				catch{}
				try
				{
					return new DateTime(year, month, day);
				}
				catch
				{
					return new DateTime(1, 1, 1);
				}
			}

			private char[] WriteDate(char[] ch, DateTime time, int[] offsets, int add)
			{
				string strDate = time.ToString(global::a.apr("ᓢᓢᓢᓢᒶᒶᓍᓍ"));
				char[] tm = strDate.ToCharArray();
				int i, j;
				for (i = 0; i < tm.Length; i++)
				{
					j = int.Parse(tm[i].ToString());
					tm[i] = (char)(j + add);
				}
				int u = 0;
				for (int f = 0; f < offsets.Length; f++)
				{
					ch[ offsets[f] ] = tm[u];
					u++;
				}
				return ch;
			}

			private void ReadTrialState()
			{
				string subKey = global::a.apr("ᒠᒫᒟᒫᒛᒟᒚᒪᒖᒮᒠᒝᒞᒖᒝᒞᒙᒠᒖᒫᒪᒪᒠᒖᒠᒙᒙᒙᒞᒫᒟᒡᒢᒡᒛᒙ");
				RegistryKey userKey = null;
				string hashString = GetHashString();
				try
				{
					userKey = Registry.CurrentUser.OpenSubKey(global::a.apr("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᓀᓒᓗᒯᓘᓛᓖᓜᒉᓟᒝᓅ"), true);
				}
				catch{}
				if (userKey == null)
				{
					if (designMode)
					{
						expired = false;
						start = DateTime.Today;
						end = DateTime.Today;
						dayCount = 1;
						endOffset = 1;
						endChanged = true;
						active = true;
					}
					else
					{
						active = false;
					}
				}
				else
				{
					hashString = (string)userKey.GetValue(subKey, GetHashString());
					if ((hashString == null) || (hashString.Length != 36))
					{
						expired = true;
					}
					else
					{
						if (string.Compare(hashString, GetHashString(), true) == 0)
						{
							expired = false;
							start = DateTime.Today;
							end = DateTime.Today;
							dayCount = 1;
							endOffset = 1;
							endChanged = true;
							active = true;
						}
						else
						{
							ParseHashString(hashString);
							active = true;
						}
					}
				}

				if (designMode || active)
				{
					if (userKey == null)
					{
						userKey = Registry.CurrentUser.CreateSubKey(global::a.apr("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᓀᓒᓗᒯᓘᓛᓖᓜᒉᓟᒝᓅ"));
					}
					if (userKey != null)
					{
						try
						{
							userKey.SetValue(subKey, BuildHashString(hashString));
							userKey.Flush();
						}
						catch{}
						finally
						{
							userKey.Close();
						}
					}
				}
			}

			private int endOffset;

			#endregion
		}

		#endregion
    }
}
