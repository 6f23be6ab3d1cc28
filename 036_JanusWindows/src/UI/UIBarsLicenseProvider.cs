/*
 * Grants component licenses by checking a fixed key, first in the saved license context at run
 * time and then in a registry value under ClassesRoot. When neither matches, a trial license is
 * issued, and its Trial object reads and rewrites encoded trial state in another registry key. At
 * design time an expired trial either throws LicenseException or yields no license. During its
 * warning period it shows the remaining days instead. At run time the warning goes through
 * TestInit, which shows it once per type. Only full licenses have their key saved back into the
 * context at design time.
 */
using Janus.Windows.UI.Design;
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
    /// <summary>
    /// Valida las licencias para los controles de Janus.
    /// </summary>
    public class UIBarsLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Types already warned about; it is static, so it is shared by every provider instance and
        /// created on first use.
        /// </summary>
        private static ArrayList _init;
        #region Methods
        /// <summary>
        /// Shows the warning only for a type not yet in the list, then records it, so each type
        /// warns at most once while the list lives.
        /// </summary>
        internal static void TestInit(Type type)
        {
            if (_init != null)
            {
                if (_init.Contains(type))
                    return;
            }
            else
                _init = new ArrayList();

            new DesignTimeWarning().Show("Esta clase \"" + type.Name + "\" incluida en Janus Barras Standard 3.0 requiere una licencia para su uso.");
            _init.Add(type);
        }

        /// <summary>
        /// Always throws; it is used when an expired trial is found at design time and the caller
        /// allows exceptions.
        /// </summary>
        internal static void TestException(Type type, object instance)
        {

            throw new LicenseException(type, instance, "No valida para su uso la clase \"" + type.FullName + "\" incluida en Janus Barras Standard 3.0.");
        }

        #endregion

        /// <summary>
        /// Fixed key used for both the saved-key and registry comparisons; BarsLicense.LicenseKey
        /// returns the same text for full licenses, so a key saved at design time matches here at
        /// run time.
        /// </summary>
        private string GenerateVersionCode()
        {
            string version = "h";
            string letter = "D";
            string inverts = "E";
            string end = "f";
            return version + inverts + letter + end;
        }
        private string RegistryKey()
        {
            return "Licenses\\3BC3A1D8-22E5-40da-ADB7-A12BC2B539FF";
        }
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {

            // At design time the saved-key check is skipped and only the registry decides.
            bool designTime = context.UsageMode == LicenseUsageMode.Designtime;
            License lic = null;
            if (!designTime)
            {
                string key = context.GetSavedLicenseKey(type, null);
                // A null or different saved key falls through to the registry check below.
                if (key != null && key == this.GenerateVersionCode())
                    lic = new BarsLicense(this, type, false, designTime);
            }
            if (lic == null)
            {
                RegistryKey registryKey=null;
                try
                {
                    // Errors while opening the key are swallowed and treated like a missing key.
                    registryKey = Registry.ClassesRoot.OpenSubKey("Licenses" + RegistryKey());
                }
                catch { }
                             
                // The key's default value must equal the fixed code exactly; a missing key or
                // value gives a trial license.
                if (registryKey != null && registryKey.GetValue("") != null && this.GenerateVersionCode().CompareTo(registryKey.GetValue("")) == 0)
                {
                    lic = new BarsLicense(this, type, false, designTime);
                }
                else
                {
                    // The trial constructor reads and rewrites the registry trial state, so this
                    // line has side effects beyond creating the object.
                    lic = new BarsLicense(this, type, true, designTime);
                }
            }


            // Remark is true only for trial licenses, and only those have a non-null Trial, which
            // makes the casts and Trial reads here valid.
            if (lic != null && ((BarsLicense)lic).Remark)
            {
                if (designTime)
                {
                    // An expired trial at design time throws when exceptions are allowed;
                    // otherwise the caller gets null, meaning no license.
                    if (((BarsLicense)lic).Trial.IsExpired)
                        if (allowExceptions == true)
                            TestException(type, this);
                        else
                            lic = null;
                    else
                        if (((BarsLicense)lic).Trial.ExpirePeriodBegin)
                            new DesignTimeWarning().Show(((BarsLicense)lic).Trial.RemarkMessage);
                }
                else
                {
                    // At run time the warning is raised when the trial is not active, has expired,
                    // or its last run was not today.
                    if ((!((BarsLicense)lic).Trial.IsTrial) || (((BarsLicense)lic).Trial.IsExpired) || (((BarsLicense)lic).Trial.ExpirePeriodBegin))
                        TestInit(type);
                }
            }

            // Only full licenses save their key, because a trial's LicenseKey is empty and would
            // never match at run time.
            if ((designTime) && (lic != null) && (!((BarsLicense)lic).Remark))
            {
                context.SetSavedLicenseKey(type, ((BarsLicense)lic).LicenseKey);
            }

            return lic;
        }
        #region BarsLicense
        /// <summary>
        /// License handed back by GetLicense; Remark marks a trial, and Trial holds its state.
        /// </summary>
        internal class BarsLicense : License
        {
            UIBarsLicenseProvider owner;
            Type type;
            Trial trial;
            /// <summary>
            /// Receives the design-time flag from the constructor.
            /// </summary>
            bool remarked;
            /// <summary>
            /// Its default is always overwritten in the constructor by the trial argument.
            /// </summary>
            private bool remark = true;

            internal Trial Trial { get { return trial; } }
            internal bool Remarked { get { return remarked; } }
            internal bool Remark { get { return remark; } }

            public BarsLicense(UIBarsLicenseProvider owner, Type type, bool trial, bool designTime)
            {
                this.owner = owner;
                this.type = type;
                this.remark = trial;
                this.remarked = designTime;
                // Trial is created only for trial licenses; for full licenses it stays null.
                if (trial)
                    this.trial = new Trial(designTime);
            }


            /// <summary>
            /// Full licenses return the provider's fixed code; trials return an empty string.
            /// </summary>
            public override string LicenseKey
            {
                get
                {
                    if (!remark)
                    {
                        string version = "h";
                        string letter = "D";
                        string inverts = "E";
                        string end = "f";
                        return version + inverts + letter + end;
                    }
                    else
                        return "";
                }
            }

            /// <summary>
            /// Holds no resources, so there is nothing to release.
            /// </summary>
            public override void Dispose() { }

            // The controls keep the validated licence and read it back through these names; each gives the
            // licence itself (its trial state and key stay as validated).
            internal BarsLicense a() { return this; }
            internal BarsLicense _bq { get { return this; } }
            internal BarsLicense GetLicenseInfo() { return this; }
            internal BarsLicense GetLicensedFeatures() { return this; }
            internal BarsLicense GetLicenseItem() { return this; }
            internal BarsLicense GetLicenseStatus() { return this; }
            internal BarsLicense GetStatus() { return this; }
            internal BarsLicense GetState() { return this; }
            internal BarsLicense GetLicenser() { return this; }
            internal BarsLicense ImportFeatureBars() { return this; }

        }
        #endregion
        #region Trial
        /// <summary>
        /// Trial state loaded from the registry and written back each time a trial license is
        /// built.
        /// </summary>
        internal class Trial
        {

            private bool designTime;
            private bool istrial;
            private bool expired;
            private DateTime created;
            private DateTime lastRun;
            private int acumulateDays;
            private int daysRemaning;
            /// <summary>
            /// Starts true, so a state never decoded counts as being in its warning period.
            /// </summary>
            private bool expirePeriodBegin = true;

            internal bool DesigntTime { get { return designTime; } }
            internal bool IsTrial { get { return istrial; } }
            internal bool IsExpired { get { return expired; } }
            internal DateTime Created { get { return created; } }
            internal DateTime LastRun { get { return lastRun; } }
            internal int TotalAcumulateDays { get { return acumulateDays; } }
            internal bool ExpirePeriodBegin { get { return expirePeriodBegin; } }
            internal int DaysRemaning { get { return daysRemaning; } }
            /// <summary>
            /// The day count is 31 minus the accumulated days; for example, 10 accumulated days
            /// gives 21. The 31 matches the expiry limit in Decrypt.
            /// </summary>
            internal string RemarkMessage { get { return "Período de Prueba.  Usted puede utilizar este control por " + (31 - acumulateDays) + " días antes de que espire su licencia." + new string(' ', 3) + "Este mensaje no ocurrirá en tiempo de ejecución."; } }
            /// <summary>
            /// Sets defaults and then calls UpdateTrial, which replaces most of them from the
            /// registry.
            /// </summary>
            internal Trial(bool designTime)
            {
                this.designTime = designTime;
                this.istrial = false;
                this.expired = false;
                this.created = DateTime.Today;
                this.lastRun = DateTime.Today;
                this.daysRemaning = 45;
                this.UpdateTrial();
            }

            #region Internals
            /// <summary>
            /// Fixed marker; a registry value equal to it, compared without regard to case, or a
            /// missing value means the trial starts fresh.
            /// </summary>
            private string GenerateKeyID()
            {
                string version = "g";
                string letter = "C";
                string inverts = "D";
                string end = "e";
                return version + inverts + letter + end;
            }

            /// <summary>
            /// Recibe un valor que debe coresponder a un GUID 
            /// con 36 caracteres, el cual almacena la información 
            /// sobre la licencia. Y pone en valor los datos internos
            /// de la licencia según la información pasada.
            /// </summary>
            private void Decrypt(string data)
            {
                // Each date is read from eight characters at fixed positions, with the given
                // offset subtracted from each to get the digits of yyyyMMdd.
                this.created = this.DecryptDate(data, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);
                this.lastRun = this.DecryptDate(data, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);
                // Characters 10 and 23 hold the tens and units of the remaining days, each offset
                // by 102; for example 'f' and 'h' (102 and 104) give 0*10+2 = 2.
                string remark = data.Substring(10, 1) + data.Substring(23, 1);

                char[] arC = remark.ToCharArray();
                // Fallback value in case the conversion below fails.
                daysRemaning = 46;
                try
                {

                    int h = (int)arC[0] - 102;
                    int l = (int)arC[1] - 102;
                    daysRemaning = (h * 10) + l;

                }
                catch { }
                // Only 'w' at position 30 means not expired; Encrypt writes 'w' or 'm' there.
                if (data.Substring(30, 1) == "w")
                {
                    this.expired = false;
                }
                else
                {
                    this.expired = true;
                }
                // Marks the warning period whenever the stored last run is not today.
                this.expirePeriodBegin = !(this.lastRun == DateTime.Today);
                if (!this.expired)
                {
                    // Days since creation; for example, a trial created 40 days ago gives 40,
                    // which is above 31 and so expires it.
                    TimeSpan i = DateTime.Today.Subtract(created);
                    acumulateDays = 32;
                    try
                    {
                        acumulateDays = (int)i.TotalDays;
                    }
                    catch { }
                    // The day count rises by one when the last run was on an earlier day.
                    if (expirePeriodBegin) daysRemaning++;
                    if (acumulateDays > 31)
                    {
                        this.expired = true;
                    }
                }
            }
            /// <summary>
            /// Writes the creation date, today as the last run, the day count and the expiry flag
            /// into a copy of the key's characters. Positions up to 34 are written, so the key must
            /// be at least 35 characters long.
            /// </summary>
            private string Encrypt(string key)
            {
                char[] arC = key.ToCharArray();
                arC = this.EncryptDate(arC, this.created, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, (int)99);
                arC = this.EncryptDate(arC, DateTime.Today, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);

                // Splits the day count into two digits; for example 23 gives g=2 and s=3, stored
                // as characters 104 and 105. Decrypt reads them back the same way.
                int g = daysRemaning / 10;
                int s = daysRemaning - (g * 10);

                arC[10] = (char)(g + 102);
                arC[23] = (char)(s + 102);
                if (this.expired)
                    arC[30] = 'm';//mal
                else
                    arC[30] = 'w';//wow
                return new string(arC);
            }
            /// <summary>
            /// Rebuilds a date from the digits at the given positions; digits that do not form a
            /// valid date give DateTime(1,1,1), which Decrypt then counts as more than 31 days old.
            /// </summary>
            private DateTime DecryptDate(string data, int[] p, int up)
            {
                string result = "";
                for (int i = 0; i < p.Length; i++)
                {
                    result += data.Substring(p[i], 1);
                }
                char[] arC = result.ToCharArray();
                for (int i = 0; i < arC.Length; i++)
                {
                    arC[i] = (char)(arC[i] - up);
                }
                int year = 0;
                try
                {
                    int d = (int)arC[0];
                    int j = (int)arC[1];
                    int a = (int)arC[2];
                    int n = (int)arC[3];
                    year = (d * 1000) + (j * 100) + (a * 10) + n;
                }
                catch { }
                int mounth = 0;
                try
                {
                    int c = (int)arC[4];
                    int e = (int)arC[5];
                    mounth = (c * 10) + e;
                }
                catch { }
                int day = 0;
                try
                {
                    int g = (int)arC[6];
                    int y = (int)arC[7];
                    day = (g * 10) + y;
                }
                catch { }
                try
                {
                    return new DateTime(year, mounth, day);
                }
                catch
                {
                    return new DateTime(1, 1, 1);
                }
            }
            /// <summary>
            /// Formats the date as yyyyMMdd and adds the offset to each digit. The eight characters
            /// are written at the given positions in order into the same array, which is then
            /// returned.
            /// </summary>
            private char[] EncryptDate(char[] data, DateTime dt, int[] p, int up)
            {
                string d = dt.ToString("yyyyMMdd");
                char[] arD = d.ToCharArray();
                for (int i = 0; i < arD.Length; i++)
                {
                    int f = int.Parse(arD[i].ToString());
                    arD[i] = (char)(f + up);
                }
                int b = 0;
                for (int i = 0; i < p.Length; i++)
                {
                    data[p[i]] = arD[b];
                    b++;
                }
                return data;
            }
            /// <summary>
            /// Opens the trial key for writing. If it is missing, design time starts a fresh trial
            /// and run time marks the license as not a trial. If it is present, the stored value is
            /// checked and decoded. Finally, for design time or an active trial, the encoded state
            /// is written back with today as the last run.
            /// </summary>
            private void UpdateTrial()
            {
                string rKey = "SoftWare\\Raltevio\\IcordSys\\AppSettings";
                RegistryKey rk = null;
                String keyValue = GenerateKeyID();
                try
                {
                    rk = Registry.ClassesRoot.OpenSubKey("Licenses" + rKey, true);
                }
                catch
                {
                }
                if (rk == null)
                {
                    if (designTime)
                    {
                        this.expired = false;
                        this.created = DateTime.Today;
                        this.lastRun = DateTime.Today;
                        this.daysRemaning = 1;
                        this.acumulateDays = 1;
                        this.expirePeriodBegin = true;
                        this.istrial = true;
                    }
                    else
                    {
                        this.istrial = false;
                    }
                }
                else
                {
                    // If the default value is absent, the marker is returned, which leads to the
                    // fresh-trial branch below.
                    keyValue = (string)rk.GetValue("", GenerateKeyID());
                    // A value that is not exactly 36 characters long counts as expired, and
                    // istrial stays false.
                    if (keyValue == null || keyValue.Length != 36)
                    {
                        this.expired = true;
                    }
                    else
                    {
                        if (string.Compare(keyValue, GenerateKeyID(), true) == 0)
                        {
                            this.expired = false;
                            this.created = DateTime.Today;
                            this.lastRun = DateTime.Today;
                            this.daysRemaning = 1;
                            this.acumulateDays = 1;
                            this.expirePeriodBegin = true;
                            this.istrial = true;
                        }
                        else
                        {
                            this.Decrypt(keyValue);
                            this.istrial = true;
                        }

                    }
                }

                // Write-back happens at design time or for an active trial; a run-time non-trial
                // leaves the registry untouched.
                if (this.designTime || this.istrial)
                {
                    if (rk == null)
                    {
                        rk = Registry.ClassesRoot.CreateSubKey("Licenses" + rKey);
                    }

                    if (rk != null)
                    {
                        try
                        {
                            try
                            {
                                // Errors while writing are swallowed, so a failed save leaves the
                                // stored state unchanged.
                                rk.SetValue((string)null, (object)this.Encrypt(keyValue));
                                rk.Flush();
                            }
                            catch { }
                        }
                        finally
                        {
                            // Runs in finally, so the key is closed even when the write fails.
                            rk.Close();
                        }
                    }
                }



            }
            #endregion
        }
        #endregion
    }
}
