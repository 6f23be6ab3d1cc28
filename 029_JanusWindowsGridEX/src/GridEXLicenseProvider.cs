using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Implements licensing of the grid and its edit controls. Every licence it makes is a trial licence whose
	/// trial is kept in a record of the current user's registry: at design time an expired trial is refused, at
	/// run time a trial that has not started, has expired or was used on another day shows the trial notice.
	/// </summary>
	public class GridEXLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Types whose trial notice was already shown, so each is shown once.
		/// </summary>
		private static ArrayList daysRemainingWarnings;

		/// <summary>
		/// Shows the trial notice for a type, once per type.
		/// </summary>
		/// <param name="type">Type that the user is attempting to obtain a license for</param>
		internal static void ShowTrialWarning(Type type)
		{
			if (daysRemainingWarnings != null)
			{
				if (daysRemainingWarnings.Contains(type))
					return;
			}
			else
				daysRemainingWarnings = new ArrayList();

			new JNSDM().a(global::a.ciu("ᒽᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓒᓜᒉᓞᓜᓒᓗᓐᒉᓊᓗᒉᓞᓗᓊᓞᓝᓑᓘᓛᓒᓣᓎᓍᒉᓌᓘᓙᓢᒉᓘᓏᒉᒳᓊᓗᓞᓜᒉ") + type.Name + global::a.ciu("ᒉᓌᓘᓗᓝᓛᓘᓕᒗ"));

			daysRemainingWarnings.Add(type);
		}

		/// <summary>
		/// Throws a <see cref="LicenseException"/> to notify the caller that the license could not be found
		/// </summary>
		/// <param name="type">Type that the user is attempting to obtain a license for</param>
		/// <param name="instance">Object that is requesting the license</param>
		internal static void ThrowLicenseException(Type type, object instance)
		{
			throw new LicenseException(type, instance, global::a.ciu("ᒬᓘᓞᓕᓍᓗᒐᓝᒉᓐᓎᓝᒉᓍᓎᓜᓒᓐᓗᒖᓝᓒᓖᓎᒉᓕᓒᓌᓎᓗᓜᓎᒉᓏᓘᓛᒉᒐ") + type.FullName + global::a.ciu("ᒐᑳᑶᒽᓛᓒᓊᓕᒉᓙᓎᓛᓒᓘᓍᒉᓑᓊᓜᒉᓎᓡᓙᓒᓛᓎᓍᒗ"));
		}

		/// <summary>
		/// Creates the trial licence for a type. At design time an expired trial is refused (with a
		/// <see cref="LicenseException"/> when allowExceptions is true, else with no licence) and a trial used
		/// on another day shows how many days are left; at run time the trial notice is shown.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			bool designTime = (context.UsageMode == LicenseUsageMode.Designtime);
			GridEXLicense license = new GridEXLicense(new TrialInfo(designTime));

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
					new JNSDM().a(license.Trial.Message);
				}
			}
			else if (!license.Trial.Active || license.Trial.Expired || license.Trial.EndChanged)
			{
				ShowTrialWarning(type);
			}

			return license;
		}

		/// <summary>
		/// The trial licence that LicenseManager.Validate returns for the grid; the grid's about box shows its
		/// message.
		/// </summary>
		public class GridEXLicense : License
		{
			/// <summary>
			/// The trial this licence runs under.
			/// </summary>
			private TrialInfo trial;

			internal GridEXLicense(TrialInfo trial)
			{
				this.trial = trial;
			}

			internal TrialInfo Trial
			{
				get { return this.trial; }
			}

			/// <summary>
			/// A trial licence carries no key.
			/// </summary>
			public override string LicenseKey
			{
				get { return global::a.ciu(""); }
			}

			/// <summary>
			/// The notice with the days left of the trial.
			/// </summary>
			internal string GetMessage()
			{
				return this.trial.Message;
			}

			public override void Dispose()
			{
			}
		}

		/// <summary>
		/// The state of the trial, read from and written back to the trial record: a 36-character string
		/// holding the start date, the date of the last use, a day count and the expired flag.
		/// </summary>
		internal class TrialInfo
		{
			private bool designMode;
			private bool active;
			private bool expired;
			private DateTime start;
			private DateTime end;
			private int dayCount;
			private bool endChanged = true;
			private int endOffset;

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

			private string GetHashString()
			{
				string first = global::a.ciu("ᓛᓎᓑᓜᓋᓊᓜᓗᓍ");
				string second = global::a.ciu("ᓑᓓᓚᓎᓠᓑᓋᓌᓡ");
				string third = global::a.ciu("ᓜᓓᓔᓍᓒᓙᓘᓒᓊ");
				string fourth = global::a.ciu("ᓗᓐᓑᓏᓓᓜᓊᓔᓒ");
				return first + third + second + fourth;
			}

			/// <summary>
			/// Gets the notice with the days left of the trial.
			/// </summary>
			internal string Message
			{
				get
				{
					return global::a.ciu("ᓂᓘᓞᒉᓑᓊᓟᓎᒉ") + (31 - endOffset) + global::a.ciu("ᒉᓌᓊᓕᓎᓗᓍᓊᓛᒉᓍᓊᓢᓜᒉᓕᓎᓏᓝᒉᓝᓘᒉᓝᓎᓜᓝᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕᒗ");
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
				catch { }

				// 'w' at offset 30 marks a running trial; anything else an expired one.
				expired = hashString.Substring(30, 1) != global::a.ciu("ᓠ");

				endChanged = (end != DateTime.Today);

				if (!expired)
				{
					TimeSpan span = DateTime.Today.Subtract(start);
					endOffset = 32;
					try
					{
						endOffset = (int)span.TotalDays;
					}
					catch { }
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
				ch[30] = expired ? 'm' : 'w';
				return new string(ch);
			}

			private DateTime ReadDate(string hashString, int[] offsets, int sub)
			{
				char[] ch = new char[offsets.Length];
				for (int i = 0; i < offsets.Length; i++)
				{
					ch[i] = (char)((int)hashString[offsets[i]] - sub);
				}
				try
				{
					int year = ch[0] * 1000 + ch[1] * 100 + ch[2] * 10 + ch[3];
					int month = ch[4] * 10 + ch[5];
					int day = ch[6] * 10 + ch[7];
					return new DateTime(year, month, day);
				}
				catch
				{
					return new DateTime(1, 1, 1);
				}
			}

			private char[] WriteDate(char[] ch, DateTime time, int[] offsets, int add)
			{
				string strDate = time.ToString(global::a.ciu("ᓢᓢᓢᓢᒶᒶᓍᓍ"));
				for (int f = 0; f < offsets.Length; f++)
				{
					ch[offsets[f]] = (char)(int.Parse(strDate[f].ToString()) + add);
				}
				return ch;
			}

			/// <summary>
			/// Reads the trial record of the current user and writes it back with today's date. With no
			/// record, a design-time request starts the trial; a run-time request leaves it not started.
			/// </summary>
			private void ReadTrialState()
			{
				string subKey = global::a.ciu("ᒠᒫᒟᒫᒛᒟᒚᒪᒖᒮᒠᒝᒞᒖᒝᒞᒙᒠᒖᒫᒪᒪᒠᒖᒠᒙᒙᒙᒞᒫᒟᒡᒢᒡᒛᒙ");
				RegistryKey userKey = null;
				string hashString = GetHashString();
				try
				{
					userKey = Registry.CurrentUser.OpenSubKey(global::a.ciu("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᓀᓒᓗᒯᓘᓛᓖᓜᒉᓟᒝᓅ"), true);
				}
				catch { }
				if (userKey == null)
				{
					if (designMode)
					{
						StartTrial();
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
					else if (string.Compare(hashString, GetHashString(), true) == 0)
					{
						StartTrial();
					}
					else
					{
						ParseHashString(hashString);
						active = true;
					}
				}

				if (designMode || active)
				{
					if (userKey == null)
					{
						userKey = Registry.CurrentUser.CreateSubKey(global::a.ciu("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᓀᓒᓗᒯᓘᓛᓖᓜᒉᓟᒝᓅ"));
					}
					if (userKey != null)
					{
						try
						{
							userKey.SetValue(subKey, BuildHashString(hashString));
							userKey.Flush();
						}
						catch { }
						finally
						{
							userKey.Close();
						}
					}
				}
			}

			/// <summary>
			/// Starts the trial today.
			/// </summary>
			private void StartTrial()
			{
				expired = false;
				start = DateTime.Today;
				end = DateTime.Today;
				dayCount = 1;
				endOffset = 1;
				endChanged = true;
				active = true;
			}
		}
	}
}
