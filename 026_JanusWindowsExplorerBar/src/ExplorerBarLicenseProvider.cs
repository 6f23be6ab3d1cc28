/*
 * Decides whether a licensed component may be used and returns a License describing that decision
 * to the component model licensing system. GetLicense first accepts a key saved in the run-time
 * license context, then a registry value under HKEY_CLASSES_ROOT compared with GetValidKey;
 * anything else yields a trial license. A trial license builds a LicenseData, which reads, updates
 * and rewrites an encoded registry record of first use date, last use date, use count and an
 * expired flag. Expired design-time trials throw or return null, run-time trials show a notice
 * once per process, and full design-time licenses save their key in the context.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
	/// Provides the Licensing functionality of the assembly.
	/// </summary>
    public class ExplorerBarLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Static and shared by every type this provider checks, so the run-time notice in
        /// CheckLicensed appears at most once per process.
        /// </summary>
        private static bool _licensed;
        
        /// <summary>
        /// Shows a notice naming the type through NoLicense, then sets _licensed so later calls
        /// return at once.
        /// </summary>
        internal static void CheckLicensed(Type type)
		{
			if (_licensed)
				return;
            
			new Janus.Windows.ExplorerBar.Design.NoLicense().Start(Sec.L + "100,108,105,99,101,110,115,101,32,110,111,116,32,102,111,117,110,100,32,102,111,114,32" + type.Name + "\n");
			_licensed = true;
		}

        /// <summary>
        /// Always throws; GetLicense calls it only when allowExceptions is true.
        /// </summary>
        internal static void ThrowException(Type type, object thisObject)
		{
			throw new LicenseException(type, thisObject, "Cannot find a valid license of type " + type.FullName + " for your program.  Contact Janus Systems Inc.");
		}

        /// <summary>
        /// Joins the four parts in the order 1, 3, 2, 4; the same string is matched against the
        /// saved context key and the registry value, and returned as LicenseKey for full licenses.
        /// </summary>
        private string GetValidKey()
		{
			string str1 = "YE43XVDPIO";
			string str2 = "694E7JIU7V";
			string str3 = "YVL413ETSE";
			string str4 = "SIA883DCON";
			return str1 + str3 + str2 + str4;
		}

        /// <summary>
        /// Suffix appended to the subkey path for the full-license registry check in GetLicense.
        /// </summary>
        private string GetReferenceKey()
		{
			return "595ca3da68f38a5bb6e4a568f769a7bf12bd8acc";
		}


        /// <summary>
        /// Returns a full license when a matching key is saved in the context (run time only) or
        /// found in the registry, otherwise a trial license; the result is null only for an expired
        /// design-time trial when allowExceptions is false.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
            bool isDesignTime = context.UsageMode == LicenseUsageMode.Designtime;
			ExplorerBarLicense lic = null;
			
			if (!isDesignTime)
			{
				// Saved keys are trusted only at run time; at design time the registry is always
				// checked so the key can be saved again below.
				string s = context.GetSavedLicenseKey(type, null);
                
				if (s != null && s == GetValidKey())
				{
					lic = new ExplorerBarLicense(this, type, false, isDesignTime);
				}
			}
			
			if (lic == null)
			{
				RegistryKey key = null;
				
				// OpenSubKey yields null for a missing key, and the empty catch leaves key null on
				// a failed read, so both cases fall through to a trial license.
				try
				{
					key = Registry.ClassesRoot.OpenSubKey(Sec.L + "105,117,115,63,116,112,124,124,122,122,122,98,122,99,121,122,35,121,108,119,102,104,109,110,97,101,122,101,103,104,110,100,118,105,100,104,101,103,122,99,119,98,102,105,98,118,122,100,100,122" + GetReferenceKey());
				}
				catch{} // catch any exception here -- could be a problem with regitry permissions
				
				// A missing key, a missing default value or any mismatch with GetValidKey produces
				// a trial license.
				if (key != null && key.GetValue("") != null && GetValidKey().CompareTo(key.GetValue("")) == 0)
				{
					lic = new ExplorerBarLicense(this, type, false, isDesignTime);
				}
				else
				{
					lic = new ExplorerBarLicense(this, type, true, isDesignTime);
				}
			}
			
            // At run time a trial shows the once-per-process notice if it is unregistered,
            // expired, or on its first use of a new day.
            if (lic != null && lic.IsTrial)
            {
                // At design time an expired trial blocks use, while an active one shows the
                // remaining-days message on the first use of each new day.
                if (isDesignTime)
                {
                    if (lic.LicenseData.TimeExpired)
                    {
                        if (allowExceptions)
                            ThrowException(type, this);
                        else
                            lic = null;
                    }
                    else if (lic.LicenseData.DisplayLicenseMessage)
                    {
                        new  Janus.Windows.ExplorerBar.Design.NoLicense().Start(lic.LicenseData.LicenseMessage);
                    }
                }
                else if (!lic.LicenseData.Licensed || lic.LicenseData.TimeExpired || lic.LicenseData.DisplayLicenseMessage)
                    CheckLicensed(type);
            }
			
			// Only full licenses store their key in the context, so a built application can pass
			// the saved-key check at run time; trial keys are empty and never saved.
			if (isDesignTime && lic != null && !lic.IsTrial)
				context.SetSavedLicenseKey(type, lic.LicenseKey);
				
			return lic;
		}
        /// <summary>
        /// The trial flag decides both IsTrial and LicenseKey; only trial licenses create
        /// LicenseData, so LicenseData is null for full licenses.
        /// </summary>
        internal class ExplorerBarLicense : License
		{
			private ExplorerBarLicenseProvider owner;
			private Type type;
			private LicenseData licenseData;
            public LicenseData LicenseData { get { return licenseData; } }
            private bool designTime;
			private bool allowUse = true;
            
			public ExplorerBarLicense(ExplorerBarLicenseProvider owner, Type type, bool trial, bool designTime)
			{
				this.owner = owner;
				this.type = type;
				// allowUse holds the trial flag: true means IsTrial and an empty LicenseKey.
				allowUse = trial;
                this.designTime = designTime;
                if (trial)
				    licenseData = new LicenseData(designTime);
			}
            public bool DesignTime { get { return designTime; } }
			public override string LicenseKey { get { return allowUse ? "" : owner.GetValidKey(); } }
			public override void Dispose() {}
            public bool IsTrial { get { return allowUse; } }
		}

        /// <summary>
        /// Trial state loaded from the registry and written back during construction; the trial
        /// lasts 31 days counted from firstDate.
        /// </summary>
        internal class LicenseData
        {
            private bool designTime;
            private bool licensed;
            private bool timeExpired;
            private DateTime firstDate;
            private DateTime lastDate;
            private int execCount;
            private int days;
            private bool displayLicenseMessage = true;


            internal LicenseData(bool designTime)
            {
                this.designTime = designTime;
                licensed = false;
                timeExpired = false;
                firstDate = DateTime.Today;
                lastDate = DateTime.Today;
                execCount = 45;
                ReadRegistry();
            }

            /// <summary>
            /// Starting string that EncryptDate overwrites at fixed positions, and the value read
            /// when the key has no default value.
            /// </summary>
            private string GetRegistryKey()
            {
                string v1 = "10l81621256543132097";
                string v2 = "54971450230739250";
                string v3 = "96322082555761329";
                string v4 = "54866608443200389";

                return v1 + v3 + v2 + v4;
            }
            /// <summary>
            /// Remaining days are 31 minus days, e.g. days = 10 gives 21.
            /// </summary>
            public string LicenseMessage { get { return "License not registered.\n\nEvaluation period expires in " + (31 - days) + " days."; } }
            public bool DesignTime { get { return designTime; } }
            public bool Licensed { get { return licensed; } }
            public bool TimeExpired { get { return timeExpired; } }
            public DateTime FirstDateExecution { get { return firstDate; } }
            public DateTime LastDateExecution { get { return lastDate; } }
            public int ExecutionCount { get { return execCount; } }
            public bool DisplayLicenseMessage { get { return displayLicenseMessage; } }
            public int DaysCount { get { return days; } }

            /// <summary>
            /// Reverses EncryptDate, then recomputes days and expiry from today's date.
            /// </summary>
            private void DecryptDate(string key)
            {
                firstDate = ExtractDate(key, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);
                lastDate = ExtractDate(key, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);

                // The count is stored as two digits at positions 10 and 23, each plus 102, so
                // characters 103 and 104 decode to 1 * 10 + 2 = 12.
                string s = key.Substring(10, 1) + key.Substring(23, 1);
                char[] c = s.ToCharArray();
                execCount = 46;
                try
                {
                    int c1 = c[0] - 102;
                    int c2 = c[1] - 102;

                    execCount = c1 * 10 + c2;
                }
                catch
                {
                }

                // Only 'w' at position 30 means not expired; any other character, including the
                // 'm' EncryptDate writes, marks the trial expired.
                if (key.Substring(30, 1) == "w")
                {
                    timeExpired = false;
                }
                else
                {
                    timeExpired = true;
                }

                // lastDate equals today only if the record was already written today, so the
                // message appears on the first use of each new day.
                displayLicenseMessage = (lastDate != DateTime.Today);

                if (!timeExpired)
                {
                    TimeSpan t0 = DateTime.Today.Subtract(firstDate);

                    days = 32;
                    try
                    {
                        days = (int) t0.TotalDays;
                    }
                    catch
                    {
                    }
                    // The count rises only on the first use of a new day, in step with the
                    // message.
                    if (displayLicenseMessage)
                        execCount++;

                    // E.g. a first date 40 days ago gives days = 40, which ends the trial.
                    if (days > 31)
                    {
                        timeExpired = true;
                    }
                }

            }

            /// <summary>
            /// Writes the first date, today as the last date, two count digits and the expired flag
            /// into a copy of registryKey's characters; storing today is what lets DecryptDate
            /// detect a repeat use on the same day.
            /// </summary>
            private string EncryptDate(string registryKey)
            {
                char[] ch = registryKey.ToCharArray();
                ch = EncryptDate(ch, firstDate, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);
                ch = EncryptDate(ch, DateTime.Today, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);

                // Splits the count into tens and units, e.g. 37 gives 3 and 7, written as
                // characters 105 and 109.
                int ex1 = execCount / 10;
                int ex0 = execCount - (ex1 * 10);

                ch[10] = (char)(ex1 + 102);
                ch[23] = (char)(ex0 + 102);

                if (timeExpired)
                {
                    ch[30] = 'm';
                }
                else
                {
                    ch[30] = 'w';
                }

                return new string(ch);

            }

            /// <summary>
            /// Reads the characters at the eight positions, subtracts asciiPos to get digits and
            /// reads them as yyyyMMdd; e.g. with asciiPos 99 the year characters 101, 99, 101, 103
            /// give 2024. An impossible date falls back to 1 January of year 1 instead of throwing.
            /// </summary>
            private DateTime ExtractDate(string key, int[] positions, int asciiPos)
            {
                string sp6 = "";
                int a;

                for (a = 0; a < positions.Length; a++)
                {
                    sp6 += key.Substring(positions[a], 1);
                }

                char[] ch = sp6.ToCharArray();

                for (a = 0; a < ch.Length; a++)
                {
                    ch[a] = (char)(ch[a] - asciiPos);
                }

                int yy = 0;
                try
                {
                    int a1 = ch[0];
                    int a2 = ch[1];
                    int a3 = ch[2];
                    int a4 = ch[3];
                    yy = a1 * 1000 + a2 * 100 + a3 * 10 + a4;
                }
                catch
                {
                }
                int mm = 0;
                try
                {
                    int a1 = ch[4];
                    int a2 = ch[5];
                    mm = a1 * 10 + a2;
                }
                catch
                {
                }

                int dd = 0;
                try
                {
                    int a1 = ch[6];
                    int a2 = ch[7];
                    dd = a1 * 10 + a2;
                }
                catch
                {
                }

                try
                {
                    return new DateTime(yy, mm, dd);
                }
                catch
                {
                    return new DateTime(1, 1, 1);
                }

            }

            /// <summary>
            /// Stores each yyyyMMdd digit plus asciiPos at the matching position, so a 9 with
            /// asciiPos 109 becomes character 118; the passed array itself is modified and
            /// returned.
            /// </summary>
            private char[] EncryptDate(char[] appendTo, DateTime date, int[] positions, int asciiPos)
            {
                string temp = date.ToString("yyyyMMdd");
                char[] b = temp.ToCharArray();
                int a;
                int temD;
                for (a = 0; a < b.Length; a++)
                {
                    temD = int.Parse(b[a].ToString());
                    b[a] = (char)(temD + asciiPos);
                }

                int index = 0;
                for (int a2 = 0; a2 < positions.Length; a2++)
                {
                    appendTo[positions[a2]] = b[index];
                    index++;
                }

                return appendTo;
            }

            /// <summary>
            /// Opens the trial record for writing, classifies it as absent, wrong length, default
            /// or encoded, then writes the updated record back, so each construction also moves the
            /// stored last date to today.
            /// </summary>
            private void ReadRegistry()
            {
                string subKey = Sec.L + "24,29,23,2,23,30,26,2,18,21,25,30,33,6,20,16,13,17,30,23,24,17,19,16,30,31,16,13,14,16,19,24,17,16,6,17,18,21,6,2,21,24,22,27,23,31,30,15,23,14,14,23,14,30,29,6,16,20,15,19,16,33,23,32";

                RegistryKey key = null;
                string registryKey = GetRegistryKey();

                try
                {
                    key = Registry.ClassesRoot.OpenSubKey(Sec.L + "105,117,115,63,116,112,124,124,122,122,122,98,122,99,121,122,35,121,108,119,102,104,109,110,97,101,122,101,103,104,110,100,118,105,100,104,101,103,122,99,119,98,102,105,98,118,122,100,100,122" + subKey, true);
                }
                catch{} // catch any exception here -- could be a problem with regitry permissions

                // With no record, a design-time trial starts fresh today; at run time the trial is
                // unlicensed and nothing is written.
                if (key == null)
                {
                    if (designTime)
                    {
                        timeExpired = false;
                        firstDate = DateTime.Today;
                        lastDate = DateTime.Today;
                        execCount = 1;
                        days = 1;
                        displayLicenseMessage = true;
                        licensed = true;
                    }
                    else
                    {
                        licensed = false;
                    }

                }
                else
                {
                    registryKey = (string)key.GetValue("", GetRegistryKey());
                    // A value of the wrong length counts as expired and leaves licensed false, so
                    // only design time rewrites it.
                    if (registryKey == null || registryKey.Length != 36)
                    {
                        timeExpired = true;
                    }
                    else if (string.Compare(registryKey, GetRegistryKey(), true) == 0)
                    {
                        timeExpired = false;
                        firstDate = DateTime.Today;
                        lastDate = DateTime.Today;
                        execCount = 1;
                        days = 1;
                        displayLicenseMessage = true;
                        licensed = true;
                    }
                    else
                    {
                        DecryptDate(registryKey);
                        licensed = true;
                    }
                }

                // Run time only rewrites a record it could read; design time also creates the
                // subkey when it is missing.
                if (designTime || licensed)
                {
                    if (key == null)
                    {
                        key = Registry.ClassesRoot.CreateSubKey(Sec.L + "105,117,115,63,116,112,124,124,122,122,122,98,122,99,121,122,35,121,108,119,102,104,109,110,97,101,122,101,103,104,110,100,118,105,100,104,101,103,122,99,119,98,102,105,98,118,122,100,100,122" + subKey);
                    }

                    if (key != null)
                    {
                        // Disposes the key after writing, including a key opened by the earlier
                        // read; a failed write is ignored and leaves the old record in place.
                        using (key)
                        {
                            try
                            {
                                key.SetValue(null, EncryptDate(registryKey));
                                key.Flush();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

    }
}
