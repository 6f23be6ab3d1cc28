/*
 * Decides, when a component is licensed, whether it gets a full or a trial CalendarLicense, and
 * enforces the trial. GetLicense first accepts, at run time, a key saved into the license context;
 * failing that, it checks a value under a ClassesRoot registry entry. If neither matches the built
 * key, it makes a trial license, whose TrialInfo reads trial state from another ClassesRoot entry,
 * derives its flags and writes the state back re-encoded. GetLicense then acts on those flags, and
 * at design time it saves the key of a full license into the context.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace Janus.Windows.CalendarCombo
{
    /// <summary>
    /// Provides the design-time licensing mechanism.
    /// </summary>
	public class CalendarLicenseProvider : LicenseProvider
	{
        /// <summary>
        /// Static, so it is shared by every licensed type in the process; once set, ValidateLicense
        /// returns at once and JNSF.a is called at most once per process from this path.
        /// </summary>
        private static bool messageInvalid = false;
        internal static void ValidateLicense(Type T)
		{
			if (messageInvalid) return;
            new JNSF().a(global::a.nj("ᒽᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓒᓜᒉᓞᓜᓒᓗᓐᒉᓊᓗᒉᓞᓗᓊᓞᓝᓑᓘᓛᓒᓣᓎᓍᒉᓌᓘᓙᓢᒉᓘᓏᒉᒳᓊᓗᓞᓜᒉ")+T.Name + global::a.nj("ᒉᓌᓘᓗᓝᓛᓘᓕᒗ"));
			messageInvalid = true;
		}
        /// <summary>
        /// Never returns normally; GetLicense relies on this when it calls it for an expired
        /// design-time trial.
        /// </summary>
        internal static void LicenseException(Type T, Object instance)
		{
			throw new LicenseException(T, instance, global::a.nj("ᒬᓘᓞᓕᓍᓗᒐᓝᒉᓐᓎᓝᒉᓍᓎᓜᓒᓐᓗᒖᓝᓒᓖᓎᒉᓕᓒᓌᓎᓗᓜᓎᒉᓏᓘᓛᒉᒐ")+T.FullName+global::a.nj("ᒐᑳᑶᒽᓛᓒᓊᓕᒉᓙᓎᓛᓒᓘᓍᒉᓑᓊᓜᒉᓎᓡᓙᓒᓛᓎᓍᒗ"));
        }

        /// <summary>
        /// The same four pieces, joined in the order 1, 3, 2, 4, are compared with the saved key
        /// and the registry value, and returned by LicenseKey, so all three uses must stay in step.
        /// </summary>
        private String getLicenseKey()
        {
            String sp = global::a.nj("ᓓᓠᓊᓗᓔᓖᓒᓠᓊ");
            String sp12345 = global::a.nj("ᓊᓜᓗᓓᓔᓠᓔᓐᓏ");
            String spRevert = global::a.nj("ᓣᓡᓌᓋᓗᓕᓙᓛᓠ");
            String sp54321 = global::a.nj("ᓊᓜᓋᓗᓠᓝᓛᓒᓠ");
            return sp + spRevert + sp12345 + sp54321;
        }

        private String getRegLic()
        {
            return global::a.nj("ᒮᒠᒟᒠᒛᒬᒝᒜᒖᒛᒭᒯᒜᒖᒝᓋᓍᒝᒖᒫᒭᒡᒚᒖᒯᒡᒪᒠᒫᒬᒬᒫᒮᒫᒢᒚ");
        }

        /// <summary>
        /// Full license if the saved key (run time only) or the registry value matches
        /// getLicenseKey; otherwise trial. Building a trial license already reads and rewrites the
        /// trial registry entry before the checks below run.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, Object instance, bool allowExceptions)
        {
            bool designTime = context.UsageMode == LicenseUsageMode.Designtime;
            CalendarLicense license = null;

            if (!designTime)
            {
                // Only reached at run time; design-time calls always fall through to the registry
                // check, so the saved key never short-circuits them.
                String sKey = context.GetSavedLicenseKey(type, null);
                if (sKey != null && sKey == getLicenseKey())
                {
                    license = new CalendarLicense(this, type, false, designTime);
                }
                
            }
            if (license == null)
            {
                RegistryKey rk = null;
                // Any failure to open the entry is swallowed and treated like a missing entry,
                // which leads to a trial license.
                try
                {
                    rk = Registry.ClassesRoot.OpenSubKey(global::a.nj("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + getRegLic());
                }catch{}
                
                // A missing value, or any value that CompareTo does not rank equal to the built
                // key, gives a trial.
                if (rk != null && rk.GetValue(global::a.nj("")) != null && getLicenseKey().CompareTo(rk.GetValue(global::a.nj(""))) == 0)
                {
                    license = new CalendarLicense(this, type, false, designTime);
                }
                else
                {
                    license = new CalendarLicense(this, type, true, designTime);
                }
            }

            if(license!=null)
            {
                // Full licenses skip every trial check below.
                if (license.IsTrial())
            	{
                    if(designTime)
                    {
                        if(license.GetTrialInfo().IsExpired())
                        {
                            // With allowExceptions the call throws; without it the caller gets
                            // null instead of a license.
                            if(allowExceptions)
                            {
                                LicenseException(type, this);
                            }
                            else
                            {
                                license = null;
                            }
                        }
                        else if(license.GetTrialInfo().IsNewDay())
                        {
                            new JNSF().a(license.GetTrialInfo().TrialMessage());
                        }
                        
                    }
                    else if (!license.GetTrialInfo().IsTrialStarted() || license.GetTrialInfo().IsExpired() || license.GetTrialInfo().IsNewDay())
                    {
                    	ValidateLicense(type);
                    }
            	}
            }
            // Trial licenses are never saved, so later run-time calls for such a type go back to
            // the registry each time.
            if (designTime && license != null  && !license.IsTrial())
            {
                context.SetSavedLicenseKey(type, license.LicenseKey);
            }
            
            return license;
        }

		internal class CalendarLicense : License
		{
			private CalendarLicenseProvider provider;
			private Type type;
            private TrialInfo trialInfo;
            private bool designTime;

            internal TrialInfo GetTrialInfo()
            {
                return trialInfo;
            }

            /// <summary>
            /// The constructor always overwrites this default.
            /// </summary>
            private bool trial = true;
            public CalendarLicense(CalendarLicenseProvider owner, Type type, bool trial, bool designTime)
            {
                provider = owner;
				this.type = type;
				this.trial=trial;
				this.designTime=designTime;
                // Only trial licenses get a TrialInfo; GetTrialInfo returns null for a full one,
                // so callers check IsTrial first.
                if (trial)
				{
					trialInfo=new TrialInfo(designTime);
				}
            }

            internal bool IsDesignTime()
            {
                return designTime;
            }

			public override string LicenseKey
			{
				get {
					if(trial) return global::a.nj("");
					return provider.getLicenseKey();
				}
			}
            public override void Dispose()
            {
            }

            internal bool IsTrial()
            {
                return trial;
            }

            internal LicenseKind GetLicenseKind()
            {
                if (trial)
                    return LicenseKind.Trial;
                return LicenseKind.Licensed;
            }
		}

        internal enum LicenseKind
        {
            Trial,
            Licensed
        }

		/// <summary>
		/// Holds trial state decoded by LoadTrial from a registry string; the constructor sets
		/// defaults and then calls LoadTrial, which may overwrite them, write the re-encoded state
		/// back, or both.
		/// </summary>
		internal class TrialInfo
		{
			private bool designTimeMode;
			private bool trialStarted;
			private bool expired;
			private DateTime firstDate;
			private DateTime lastDate;
			private int usageCount;
			private bool newDay=true;
			private int daysUsed;

            internal TrialInfo(bool designTimeMode)
			{
				this.designTimeMode=designTimeMode;
				trialStarted=false;
				expired=false;
				firstDate=DateTime.Today;
				lastDate=DateTime.Today;
				// Stays 45 only when the entry is missing at run time, the one LoadTrial path that
				// sets no count.
				usageCount=45;
				LoadTrial();
			}

			private String getRegLic()
			{
				String spOne = global::a.nj("ᓎᓠᓚᓊᓗᓓᓊᓔᓜ");
				String spTwo = global::a.nj("ᓎᓛᓝᓢᓓᓜᓗᓔᓕ");
				String spThr = global::a.nj("ᓏᓍᓐᓌᓋᓡᓟᓣᓙ");
				String spFou = global::a.nj("ᓙᓔᓊᓜᓍᓋᓌᓖᓗ");
				return spOne + spThr + spTwo + spFou;
			}

            internal String TrialMessage()
            {
                // The number shown is 31 minus daysUsed; for example, after 10 days it reads 21.
                return String.Concat(global::a.nj("ᓂᓘᓞᒉᓑᓊᓟᓎᒉ"), 31 - daysUsed, global::a.nj("ᒉᓌᓊᓕᓎᓗᓍᓊᓛᒉᓍᓊᓢᓜᒉᓕᓎᓏᓝᒉᓝᓘᒉᓝᓎᓜᓝᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕᒗ"));
            }

            internal bool IsDesignTimeMode()
            {
                return designTimeMode;
            }

            internal bool IsTrialStarted()
            {
                return trialStarted;
            }

            internal bool IsExpired()
            {
                return expired;
            }

            internal DateTime FirstDate()
            {
                return firstDate;
            }

            internal DateTime LastDate()
            {
                return lastDate;
            }

            internal int UsageCount()
            {
                return usageCount;
            }

            internal bool IsNewDay()
            {
                return newDay;
            }

            internal int DaysUsed()
            {
                return daysUsed;
            }

            /// <summary>
            /// Reads fixed positions of the stored string: two dates through DecodeDate, a usage
            /// count from positions 10 and 23, and the expiry marker at position 30. It then
            /// derives newDay and daysUsed from today.
            /// </summary>
            private void ParseKey(String s)
            {
                firstDate = 
					DecodeDate(s,
					new int[]{12,25,3,8,33,11,28,5},99);
				lastDate = 
					DecodeDate(s,
					new int[]{34,22,6,4,15,29,19,16},109);
				String ss;
				ss=s.Substring(10,1)+s.Substring(23,1);
				char[] chTime;
				chTime=ss.ToCharArray();
				usageCount=46;
				try
				{
					int iHours;
					int iMinutes;
					// Each character is read as its code minus 102; codes 105 and 109 give 3 and
					// 7, so usageCount becomes 37.
					iHours=chTime[0]-102;
					iMinutes=chTime[1]-102;
					usageCount=(iHours*10)+iMinutes;
				}
				catch{}
				if (s.Substring(30,1)==global::a.nj("ᓠ"))
				{
					expired=false;
				}
				else
				{
					expired=true;
				}
				// A new day means the last recorded date differs from today.
				if(lastDate!=DateTime.Today)
				{
					newDay =true;
				}
				else
				{
					newDay =false;
				}
				if (!expired)
				{
					TimeSpan tsDiff;
					// Whole days since the first date; more than 31 marks the trial expired. A
					// date that failed to decode becomes 1/1/0001, which gives a very large count
					// and so always expires.
					tsDiff=DateTime.Today.Subtract(firstDate);
					daysUsed =32;
					try{
						daysUsed =(int)tsDiff.TotalDays;						
					}catch{}
					// The count rises once for each new day on which the trial is loaded.
					if (newDay ) usageCount++;
					if (daysUsed >31) expired=true;
				}
			}

            /// <summary>
            /// Writes into a copy of s, so positions not listed keep their old characters; s must
            /// be at least 35 characters long. The last date is always stored as today.
            /// </summary>
            private String EncodeKey(String s)
            {
                char[] c = s.ToCharArray();
                c = EncodeDate(c, firstDate, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);
                c = EncodeDate(c, DateTime.Today, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);
                int iHigh;
                int iLow;
                // Example: 37 gives 3 and 7, written as codes 105 and 109. For 123, the high part
                // is 12 (code 114), and ParseKey reads it back as 12*10+3 = 123.
                iHigh = usageCount / 10;
                iLow = usageCount - iHigh * 10;
                c[10] = (char)(iHigh + 102);
                c[23] = (char)(iLow + 102);
                if (expired)
                {
                    c[30] = 'm';
                }
                else
                {
                    c[30] = 'w';
                }
                return new String(c);
            }

            /// <summary>
            /// Takes the characters at aIndex in order and subtracts iSubtract from each. The first
            /// four form the year (d1*1000+d2*100+d3*10+d4), the next two the month and the last
            /// two the day.
            /// </summary>
            private DateTime DecodeDate(String s, int[] aIndex, int iSubtract)
            {
                String sParam = global::a.nj("");
                int i;
                char[] c;
                int iLoop;
                for (i = 0; i < aIndex.Length; i++)
                {
                    sParam += s.Substring(aIndex[i], 1);
                }
                c = sParam.ToCharArray();

                for (iLoop = 0; iLoop < c.Length; iLoop++)
                {
                    c[iLoop] = (char)(c[iLoop] - iSubtract);
                }
                int num1=0;
                int d1,d2,d3,d4;
                try
                {
                    d1 = c[0];
                    d2 = c[1];
                    d3 = c[2];
                    d4 = c[3];
                    num1 = (d1 * 1000) + (d2 * 100) + (d3 * 10) + d4;
                }
                catch { }
                int num2=0;
                int d5,d6;
                
                try
                {
                    d5 = c[4];
                    d6 = c[5];
                    num2 = (d5 * 10) + d6;
                }
                catch { }
                int num3=0;
                int d7,d8;
                try
                {
                    d7 = c[6];
                    d8 = c[7];
                    num3 = (d7 * 10) + d8;
                }
                catch
                { }

                try
                {
                    return new DateTime(num1, num2, num3);
                }
                catch
                {
                    // An impossible year, month or day falls back to this minimum date rather than
                    // throwing.
                    return new DateTime(1, 1, 1);
                }
            }

            /// <summary>
            /// Each character of the formatted date must be a single digit, or int.Parse throws.
            /// Each digit is shifted by iChange, so with 109 a digit 4 becomes code 113. Only the
            /// first aIndex.Length characters are placed.
            /// </summary>
            private char[] EncodeDate(char[] sWork, DateTime dtNow, int[] aIndex, int iChange)
            {
                String sNow = dtNow.ToString(global::a.nj("ᓢᓢᓢᓢᒶᒶᓍᓍ"));
                char[] c = sNow.ToCharArray();
                int i;
                int iCharInt;
                for (i = 0; i < c.Length; i++)
                {
                    iCharInt = int.Parse(c[i].ToString());
                    c[i] = (char)(iCharInt + iChange);
                }
                int iCounter = 0;
                int iLoop;
                for (iLoop = 0; iLoop < aIndex.Length; iLoop++)
                {
                    sWork[aIndex[iLoop]] = c[iCounter];
                    iCounter++;
                }

                return sWork;
            }

            /// <summary>
            /// The entry is opened writable so the state can be stored back. A missing entry starts
            /// a fresh trial at design time but leaves the trial unstarted at run time.
            /// </summary>
            private void LoadTrial()
            {
                String sKeySub = global::a.nj("ᒜᒡᒮᒠᒝᒫᒛᒢᒖᒭᒮᒛᒝᒖᒝᒢᒙᒡᒖᒡᒢᒮᒞᒖᒮᒮᒛᒪᒯᒚᒟᒜᒟᒮᒝᒠ");
                RegistryKey rkKey = null;
                String sKey = getRegLic();
                try
                {
                    rkKey = Registry.ClassesRoot.OpenSubKey(global::a.nj("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + sKeySub, true);
                }catch{}
                
                if (rkKey == null)
                {
                    if (designTimeMode)
                    {
                        expired = false;
                        firstDate = DateTime.Today;
                        lastDate = DateTime.Today;
                        usageCount = 1;
                        daysUsed = 1;
                        newDay = true;
                        trialStarted = true;
                    }
                    else
                    {
                        trialStarted = false;
                    }
                }
                else
                {
                    // getRegLic is the default, so a missing value is handled like the fresh-trial
                    // marker below.
                    sKey = (String)rkKey.GetValue(global::a.nj(""), (getRegLic()));
                    // Any length other than 36 marks the trial expired, but trialStarted stays
                    // false.
                    if (sKey == null || sKey.Length != 36)
                    {
                        expired=true;
                    }
                    else if (String.Compare(sKey, getRegLic(), true) == 0)
                    {
                        expired = false;
                        firstDate = DateTime.Today;
                        lastDate = DateTime.Today;
                        usageCount = 1;
                        daysUsed = 1;
                        newDay = true;
                        trialStarted = true;
                    }
                    else
                    {
                        ParseKey(sKey);
                        trialStarted = true;
                    }
                }

                // Writes back at design time or whenever a trial has started. If sKey is null or
                // too short for EncodeKey's positions, the inner catch swallows the error and the
                // stored value is left unchanged.
                if (designTimeMode || trialStarted)
                {
                    if (rkKey == null)
                    {
                        rkKey = Registry.ClassesRoot.CreateSubKey(global::a.nj("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + sKeySub);
                    }
                    if (rkKey != null)
                    {

                        try
                        {
                            try
                            {
                                rkKey.SetValue(null, EncodeKey(sKey));
                                rkKey.Flush();
                            }
                            catch
                            {
                            }
                        }
                        finally
                        {
                            // In the finally block, so the key is closed even if encoding or
                            // writing failed.
                            rkKey.Close();
                        }
                        
                    }
                }
            }
        }
	}
}
