/*
 * Decides whether a component gets a full or a trial license. GetLicense first checks, outside
 * design time, the key saved in the license context against the key built by GetLicenseKey, and
 * then a value under a ClassesRoot subkey. If both fail, it makes a trial license whose TrialInfo
 * reads and rewrites an encoded 36-character string in another ClassesRoot subkey. At design time
 * a full license can still be refused by a product key read from LocalMachine, and a full
 * license's key is saved back into the context. FindLicense separately scans loaded assemblies for
 * an embedded key.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Microsoft.Win32;
using Janus.Web.UI.Design;
using System.Web.UI;

namespace Janus.Web.UI {
    public class UIBarsLicenseProvider : System.ComponentModel.LicenseProvider {
        /// <summary>默认构造函数
        /// </summary>
        public UIBarsLicenseProvider() {
        }
        /// <summary>获取显示信息
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        internal static string GetTrialMessage(Type objectType) {
            // The type's full name is filled into the format placeholder; GetLicense stores this
            // text on expired runtime trials.
            return string.Format(global::a.lh("ᒽᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓒᓜᒉᓞᓜᓒᓗᓐᒉᓊᒉᓗᓘᓗᒖᓕᓒᓌᓎᓗᓜᓎᓍᒉᓟᓎᓛᓜᓒᓘᓗᒉᓘᓏᒉᒐᓤᒙᓦᒉᒪᒼᒹᒗᒷᒮᒽᒉᒼᓎᓛᓟᓎᓛᒉᒬᓘᓗᓝᓛᓘᓕᒐᒉ"), objectType.FullName);
        }
        /// <summary>显示许可信息
        /// </summary>
        /// <param name="objectType"></param>
        internal static void ShowTrialMessage(Type objectType) {
            new LicenseNotice().ShowUIDlg(GetTrialMessage(objectType));
        }
        /// <summary>抛出许可异常信息
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="inst"></param>
        internal static void ThrowDesignTimeDisabled(Type objectType, Object inst) {
            throw new LicenseException(objectType, inst, global::a.lh("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓌᓛᓎᓊᓝᓎᒉᓝᓑᓎᒉᒾᒲᒉᓌᓘᓗᓝᓛᓘᓕᒉᓊᓝᒉᓍᓎᓜᓒᓐᓗᒉᓝᓒᓖᓎᒗᒉᒹᓕᓎᓊᓜᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᓞᓜᒉᓊᓝᒉᓜᓞᓙᓙᓘᓛᓝᒩᓓᓊᓗᓞᓜᓢᓜᒗᓌᓘᓖᒉᓠᓒᓝᓑᒉᓢᓘᓞᓛᒉᓜᓎᓛᓒᓊᓕᒉᓗᓞᓖᓋᓎᓛᒗ"));
        }
        /// <summary>抛出许可异常信息
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="inst"></param>
        internal static void ThrowTrialExpired(Type objectType, Object inst) {
            // The message is built from two literals placed around the type's full name.
            throw new LicenseException(objectType, inst, global::a.lh("ᒬᓘᓞᓕᓍᓗᒐᓝᒉᓐᓎᓝᒉᓍᓎᓜᓒᓐᓗᒖᓝᓒᓖᓎᒉᓕᓒᓌᓎᓗᓜᓎᒉᓏᓘᓛᒉᒐ") + objectType.FullName + global::a.lh("ᒐᑳᑶᒽᓛᓒᓊᓕᒉᓙᓎᓛᓒᓘᓍᒉᓑᓊᓜᒉᓎᓡᓙᓒᓛᓎᓍᒗ"));
        }
        /// <summary>获取许可密钥
        /// </summary>
        /// <returns></returns>
        private string GetLicenseKey() {
            // Joins the four parts in the order 1, 3, 2, 4. UIBarsLicense.LicenseKey joins the
            // same parts in the same order, so a key that GetLicense saves at design time equals
            // what it compares against at run time.
            string part1 = global::a.lh("ᓣᓌᓡᓟᓘᓒᓞᓊᓍ");
            string part2 = global::a.lh("ᓏᓕᓔᓓᓚᓠᓎᓛᓖ");
            string part3 = global::a.lh("ᓗᓋᓊᓍᓙᓠᓑᓞᓘ");
            string part4 = global::a.lh("ᓊᓝᓌᓠᓛᓟᓎᓢᓕ");
            return part1 + part3 + part2 + part4;
        }

        private string GetRegistryKeyName() {
            return global::a.lh("ᒭᒫᒬᒜᒬᒪᒢᒫᒖᒠᒢᒡᒡᒖᒝᒚᒢᓊᒖᒫᒮᒞᒯᒖᒪᒯᒮᒠᒟᒪᒭᒜᒚᒚᒞᒬ");
        }
        /// <summary>Check License Key
        /// </summary>
        /// <param name="strLicenseKey"></param>
        /// <returns></returns>
        private bool IsTrialDisabled(String strLicenseKey) {
            // Any one of the checks below sets the result to true; a key that passes all of them
            // returns false.
            bool result = false;
            if (strLicenseKey.IndexOf(global::a.lh("ᒚᒽᒮᒪᒶ")) >= 0 || strLicenseKey.IndexOf(global::a.lh("ᒱᒪᓃᒮ")) >= 0) {
                result = true;
            } else {
                // A key must split on '-' into exactly five parts; for example, "AB-CD-EF" gives
                // three parts and is refused.
                String[] keys = strLicenseKey.Split('-');
                if (keys == null || keys.Length == 0 || keys.Length != 5) {
                    result = true;
                } else if (String.Compare(keys[0].ToUpper(), global::a.lh("ᒰᓀᒛᒞᒝ")) == 0 && String.Compare(keys[1].ToUpper(), global::a.lh("ᒶᒢᒡᒠᓂ")) == 0) {
                    result = true;
                } else if (keys[0].ToUpper().IndexOf(global::a.lh("ᒰᓀ")) != 0 && keys[0].ToUpper().IndexOf(global::a.lh("ᒼᓀ")) != 0 && keys[0].ToUpper().IndexOf(global::a.lh("ᒾᓀ")) != 0) {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns a full, non-design-time license when an assembly's embedded key contains the
        /// built key, and returns null otherwise. Any exception, including one from the whole
        /// search, leaves the result null.
        /// </summary>
        internal License FindLicense(Type type) {
            UIBarsLicense license = null;
            try {
                string licenseKey = String.Empty;

                // The entry assembly, when there is one, is tried before every other loaded
                // assembly; a failing lookup counts as an empty key.
                Assembly assm = Assembly.GetEntryAssembly();
                if (assm != null) {
                    try {
                        licenseKey = new WebLicenseContext().GetAssemblyLicenseKey(type, assm);
                    } catch {
                        licenseKey = string.Empty;
                    }
                }
                if (!String.IsNullOrEmpty(licenseKey) && licenseKey.IndexOf(this.GetLicenseKey()) >= 0) {
                    license = new UIBarsLicense(this, type, false, false);
                } else {
                    // The scan stops at the first assembly whose key contains the built key.
                    Assembly[] aAssm = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (Assembly asm in aAssm) {
                        try {
                            licenseKey = new WebLicenseContext().GetAssemblyLicenseKey(type, asm);
                        } catch {
                            licenseKey = string.Empty;
                        }
                        if (!String.IsNullOrEmpty(licenseKey) && licenseKey.IndexOf(this.GetLicenseKey()) >= 0) {
                            license = new UIBarsLicense(this, type, false, false);
                            break;
                        }
                    }
                }
            } catch { }
            return license;
        }
        /// <summary>获取UIBarsLicenseProvider许可证信息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type"></param>
        /// <param name="instance"></param>
        /// <param name="allowExceptions"></param>
        /// <returns></returns>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
            // Only the context's usage mode decides design time; this flag also goes into each
            // license that is created.
            bool designTime = context.UsageMode == LicenseUsageMode.Designtime;
            UIBarsLicense lic = null;
            if (!designTime) {
                // 生成的代码中必须出现有许可证文件
                string key = context.GetSavedLicenseKey(type, null);
                // A saved key is accepted when it equals the built key, or when the built key
                // appears in it past its first character.
                if (!String.IsNullOrEmpty(key) && key == this.GetLicenseKey())
                    lic = new UIBarsLicense(this, type, false, designTime);
                else if (!String.IsNullOrEmpty(key) && key.IndexOf(this.GetLicenseKey()) > 0)
                    lic = new UIBarsLicense(this, type, false, designTime);
            }
            // 是否在注册文件中存在
            if (lic == null) {
                RegistryKey key = null;
                try {
                    // A failure to open the subkey is swallowed, which leaves key null and leads
                    // to a trial license.
                    key = Registry.ClassesRoot.OpenSubKey(global::a.lh("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + this.GetRegistryKeyName());
                } catch { }

                // The value read from the subkey must compare equal to the built key; a missing
                // value or a different value falls through to a trial license.
                if (key != null && key.GetValue(global::a.lh("")) != null && this.GetLicenseKey().CompareTo(key.GetValue(global::a.lh(""))) == 0)
                    lic = new UIBarsLicense(this, type, false, designTime);
                else {
                    // Constructing a trial license creates a TrialInfo, which reads the trial
                    // subkey and may rewrite it.
                    lic = new UIBarsLicense(this, type, true, designTime);
                }
            }
            // 如果是授权版，那么检查注册表中是否指定不允许开发时激活
            if (designTime && lic != null && !lic.IsTrial) {
                // 默认允许开发时激活
                bool bDisableTrial = false;
                // The versioned path under LocalMachine is tried first and a second path is tried
                // only when the first is absent. Any exception leaves bDisableTrial false, so
                // design-time use is allowed.
                try {
                    RegistryKey keyUI = Registry.LocalMachine.OpenSubKey(
                        String.Format(global::a.lh("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒪᒼᒹᒗᒷᒮᒽᒉᒼᓎᓛᓟᓎᓛᒉᒬᓘᓗᓝᓛᓘᓕᓜᓅᒾᒲᒉᓀᓎᓋᒉᓟᓤᒙᓦ"), Janus.Web.UI.Dock.UIPanelManager.GetMajorVersion()));
                    if (keyUI == null) {
                        keyUI = Registry.LocalMachine.OpenSubKey(
                            String.Format(global::a.lh("ᒼᒸᒯᒽᓀᒪᒻᒮᓅᓀᓘᓠᒟᒝᒜᒛᒷᓘᓍᓎᓅᒳᓊᓗᓞᓜᒉᒼᓢᓜᓝᓎᓖᓜᓅᒪᒼᒹᒗᒷᒮᒽᒉᒼᓎᓛᓟᓎᓛᒉᒬᓘᓗᓝᓛᓘᓕᓜᓅᒾᒲᒉᓀᓎᓋᒉᓟᓤᒙᓦ"), Janus.Web.UI.Dock.UIPanelManager.GetMajorVersion()));
                    }
                    if (keyUI != null) {
                        // The value is cast to string, so a value of another type throws and is
                        // swallowed by the catch.
                        string sProductKey = (string)keyUI.GetValue(global::a.lh("ᒹᓛᓘᓍᓞᓌᓝᒴᓎᓢ"));
                        if (sProductKey != null) {
                            bDisableTrial = IsTrialDisabled(sProductKey);
                        }
                    }
                } catch { }
                // A product key that IsTrialDisabled rejects makes the full license fail at design
                // time with a LicenseException.
                if (bDisableTrial)
                    ThrowDesignTimeDisabled(type, instance);
            }
            // lic is never null at this point, because the registry branch above always assigns
            // it.
            if (lic.IsTrial) {
                if (designTime) {
                    // At design time an exhausted trial throws when exceptions are allowed and
                    // otherwise returns null. A trial that is still running but whose TrialInfo
                    // reports IsTimeModified is flagged Disabled.
                    if (lic.TrialLicense.IsTimeOutOfLimit) {
                        if (allowExceptions) {
                            ThrowTrialExpired(type, this);
                        } else
                            lic = null;
                    } else if (lic.TrialLicense.IsTimeModified)
                        lic.TrialLicense.Disabled = true;
                } else if (!lic.TrialLicense.Loaded || lic.TrialLicense.IsTimeOutOfLimit) {
                    // At run time a trial whose TrialInfo did not load, or whose time is up, is
                    // still returned but is marked expired with the trial message.
                    lic.IsExpired = true;
                    lic.LicenseMessage = GetTrialMessage(type);
                }
            }

            if (designTime && lic != null && !lic.IsTrial) {
                // Saving the key lets a later run-time call find it through GetSavedLicenseKey and
                // skip the registry and trial checks.
                context.SetSavedLicenseKey(type, lic.LicenseKey);
            }
            return lic;
        }

        #region UIBarsLicense
        /// <summary>
        /// The IsTrial flag and TrialLicense travel together: TrialLicense is created only for a
        /// trial, so it is null on a full license and callers check IsTrial first.
        /// </summary>
        internal class UIBarsLicense : License {
            public UIBarsLicense(UIBarsLicenseProvider owner, System.Type type, bool trial, bool designTime) {
                this.m_owner = owner;
                this.m_type = type;
                this.m_trial = trial;
                this.m_designTime = designTime;
                if (trial)
                    this.m_info = new TrialInfo(designTime);
            }

            internal TrialInfo TrialLicense {
                get {
                    return this.m_info;
                }
            }

            internal bool IsDesignTime {
                get {
                    return this.m_designTime;
                }
            }

            private UIBarsLicenseProvider m_owner;

            private System.Type m_type;

            private TrialInfo m_info;

            private bool m_designTime;

            private bool m_trial = true;

            /// <summary>
            /// Set by GetLicense together with LicenseMessage when a run-time trial has no loaded
            /// data or has run out.
            /// </summary>
            public bool IsExpired;

            public string LicenseMessage = string.Empty;

            public override string LicenseKey {
                get {
                    // A trial license reports the literal below, not the built key, so GetLicense
                    // never saves a trial key into the context.
                    if (this.m_trial) {
                        return global::a.lh("");
                    }

                    string part1 = global::a.lh("ᓣᓌᓡᓟᓘᓒᓞᓊᓍ");
                    string part2 = global::a.lh("ᓏᓕᓔᓓᓚᓠᓎᓛᓖ");
                    string part3 = global::a.lh("ᓗᓋᓊᓍᓙᓠᓑᓞᓘ");
                    string part4 = global::a.lh("ᓊᓝᓌᓠᓛᓟᓎᓢᓕ");
                    return part1 + part3 + part2 + part4;
                }
            }

            public override void Dispose() {
            }

            internal bool IsTrial {
                get {
                    return this.m_trial;
                }
            }
        }
        #endregion UIBarsLicense

        #region TrialInfo

        /// <summary>
        /// Holds a trial's start date, the date of the last write, a counter of new-day uses and
        /// the days elapsed. The constructor loads this state from the registry and writes it back.
        /// </summary>
        internal class TrialInfo {

            private bool m_DesignTime;

            private bool m_Disabled;

            private bool m_Loaded;

            private bool m_IsTimeOver;

            private System.DateTime m_Date_Start;

            private System.DateTime m_Date_End;

            /// <summary>
            /// Counter read from the trial string; Init_Date adds one on each load from a day other
            /// than the last write, and above 20 the trial ends.
            /// </summary>
            private int m_Date_Invalid;

            /// <summary>
            /// Whole days from the start date to today; above 30 the trial ends.
            /// </summary>
            private int m_OffDays;

            internal bool LoadFailed;

            /// <summary>
            /// True when the stored last-write date is not today. A fresh or missing entry also
            /// leaves it true.
            /// </summary>
            private bool m_IsEndDateChanged = true;

            internal TrialInfo(bool designTime) {
                this.m_DesignTime = designTime;

                this.m_Loaded = false;
                this.m_IsTimeOver = false;
                this.m_Date_Start = System.DateTime.Today;
                this.m_Date_End = System.DateTime.Today;
                // These defaults stand only until Load_EndDateEx, called next, replaces them from
                // the registry or with fresh-trial values.
                this.m_Date_Invalid = 20;
                this.Load_EndDateEx();
            }

            /// <summary>
            /// Fallback value for a missing registry value, and also the marker for a fresh trial:
            /// a stored string equal to it, ignoring case, restarts the counters.
            /// </summary>
            private string DefaultKey() {
                string part1 = global::a.lh("ᓢᓑᓗᓛᓎᓝᓡᓊᓏ");
                string part2 = global::a.lh("ᓣᓗᓍᓡᓙᓛᓚᓜᓒ");
                string part3 = global::a.lh("ᓓᓠᓟᓚᓕᓔᓐᓊᓎ");
                string part4 = global::a.lh("ᓖᓌᓋᓎᓊᓍᓏᓘᓞ");
                return part1 + part3 + part2 + part4;
            }

            internal string Message {
                get {
                    // Shows the days left. For example, a counter of 5 and 12 elapsed days give 15
                    // and 18.
                    string result = string.Format(global::a.lh("ᓂᓘᓞᒉᓑᓊᓟᓎᒉᓤᒙᓦᒉᓞᓜᓊᓐᓎᒉᓍᓊᓢᓜᒉᓘᓛᒉᓤᒚᓦᒉᓌᓊᓕᓎᓗᓍᓊᓛᒉᓍᓊᓢᓜᒉᓕᓎᓏᓝᒉᓝᓘᒉᓝᓎᓜᓝᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕᒗ"), 20 - this.m_Date_Invalid, 30 - this.m_OffDays);

                    string retShareInfo = string.Empty;
                    // At run time the formatted text is discarded and a fixed message is returned
                    // instead.
                    if (!this.m_DesignTime) {
                        retShareInfo = global::a.lh("ᒽᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓒᓜᒉᓞᓜᓒᓗᓐᒉᓊᒉᓗᓘᓗᒖᓕᓒᓌᓎᓗᓜᓎᓍᒉᓟᓎᓛᓜᓒᓘᓗᒉᓘᓏᒉᒐᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒾᒲᒐᒉᒪᒼᒹᒗᒷᒮᒽᒉᒼᓎᓛᓟᓎᓛᒉᒬᓘᓗᓝᓛᓘᓕᒗ");
                    } else {
                        retShareInfo = result;
                    }
                    return retShareInfo;
                }
            }

            internal bool DesignTime {
                get {
                    return this.m_DesignTime;
                }
            }

            internal bool Disabled {
                get {
                    return this.m_Disabled;
                }
                set {
                    this.m_Disabled = value;
                }
            }

            internal bool Loaded {
                get {
                    return this.m_Loaded;
                }
            }

            internal bool IsTimeOutOfLimit {
                get {
                    return this.m_IsTimeOver;
                }
            }

            internal System.DateTime StartDate {
                get {
                    return this.m_Date_Start;
                }
            }

            internal System.DateTime EndDate {
                get {
                    return this.m_Date_End;
                }
            }

            internal int InvalidDays {
                get {
                    return this.m_Date_Invalid;
                }
            }

            internal bool IsTimeModified {
                get {
                    return this.m_IsEndDateChanged;
                }
            }

            internal int OffDays {
                get {
                    return this.m_OffDays;
                }
            }

            private void Init_Date(string sKey) {
                // The start date comes from eight fixed positions with 99 subtracted from each
                // character, and the last-write date from eight other positions with 109
                // subtracted. These are the same positions and offsets that Encode writes.
                this.m_Date_Start = this.ReadDate(sKey, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);

                this.m_Date_End = this.ReadDate(sKey, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);

                // Two characters hold the counter as tens and units, each offset by 102. For
                // example, characters 103 and 105 give 1*10 + 3 = 13.
                string tmpArr = sKey.Substring(10, 1) + sKey.Substring(23, 1);
                char[] cArr = tmpArr.ToCharArray();
                this.m_Date_Invalid = 21;
                try {
                    int n1 = cArr[0] - 102;
                    int n2 = cArr[1] - 102;
                    this.m_Date_Invalid = n1 * 10 + n2;
                } catch { }

                // The character at position 30 must match the literal for the trial to still be
                // running; any other character marks the time as over.
                if (sKey.Substring(30, 1) == global::a.lh("ᓠ"))
                    this.m_IsTimeOver = false;
                else
                    this.m_IsTimeOver = true;
                // Encode always writes today as the last-write date, so a mismatch here means the
                // first load on a new day.
                this.m_IsEndDateChanged = this.m_Date_End != System.DateTime.Today;
                if (!this.m_IsTimeOver) {
                    // A start date that ReadDate could not parse becomes 1 January of year 1,
                    // which makes the day count far above 30 and ends the trial.
                    TimeSpan ts = System.DateTime.Today.Subtract(this.m_Date_Start);
                    this.m_OffDays = 31;
                    try {
                        this.m_OffDays = (int)ts.TotalDays;
                    } catch { }
                    // For example, a counter of 20 that is loaded on a new day becomes 21, which
                    // is above 20 and ends the trial. Later loads on the same day read back the
                    // date just written and do not add one again.
                    if (this.m_IsEndDateChanged)
                        this.m_Date_Invalid++;
                    if (this.m_Date_Invalid > 20 || this.m_OffDays > 30)
                        this.m_IsTimeOver = true;
                }
            }
            /// <summary>
            /// Writes the state back into a copy of the loaded string's characters. The string must
            /// reach at least index 34, and every position not listed below keeps its old
            /// character.
            /// </summary>
            private string Encode(string strContent) {
                char[] cArr = strContent.ToCharArray();
                cArr = this.WriteDate(cArr, this.m_Date_Start, new int[] { 12, 25, 3, 8, 33, 11, 28, 5 }, 99);

                cArr = this.WriteDate(cArr, System.DateTime.Today, new int[] { 34, 22, 6, 4, 15, 29, 19, 16 }, 109);
                // Splits the counter into digits. For example, 7 gives ten 0 and five 7, which are
                // written as characters 102 and 109.
                int ten = this.m_Date_Invalid / 10;
                int five = this.m_Date_Invalid - ten * 10;
                cArr[10] = (char)(ten + 102);
                cArr[23] = (char)(five + 102);
                // Init_Date treats the character at position 30 as the running mark only when it
                // matches its literal.
                if (this.m_IsTimeOver)
                    cArr[30] = 'm';
                else
                    cArr[30] = 'w';
                return new string(cArr);
            }

            /// <summary>
            /// Each digit is read back by subtracting the offset. For example, character 101 with
            /// offset 99 gives digit 2. The first four digits form the year, then two form the
            /// month and two the day.
            /// </summary>
            private System.DateTime ReadDate(string sSrcDateTime, int[] nIndexs, int tmpNum) {
                string tmpStr = global::a.lh("");
                for (int i = 0; i < nIndexs.Length; i++) {
                    tmpStr = tmpStr + sSrcDateTime.Substring(nIndexs[i], 1);
                }
                char[] tmpArr = tmpStr.ToCharArray();
                for (int i = 0; i < tmpArr.Length; i++) {
                    tmpArr[i] = (char)(tmpArr[i] - tmpNum);
                }
                // Each part is built in its own try block, so a short index list leaves that part
                // at 0. The DateTime constructor then throws, and the result falls back to 1
                // January of year 1.
                int nYear = 0;
                try {
                    int a1 = tmpArr[0];
                    int a2 = tmpArr[1];
                    int a3 = tmpArr[2];
                    int a4 = tmpArr[3];
                    nYear = a1 * 1000 + a2 * 100 + a3 * 10 + a4;
                } catch { }
                int nMonth = 0;
                try {
                    int m1 = tmpArr[4];
                    int m2 = tmpArr[5];
                    nMonth = m1 * 10 + m2;
                } catch { }
                int nDay = 0;
                try {
                    int d1 = tmpArr[6];
                    int d2 = tmpArr[7];
                    nDay = d1 * 10 + d2;
                } catch { }
                try {
                    return new DateTime(nYear, nMonth, nDay);
                } catch {
                    return new DateTime(1, 1, 1);
                }
            }

            /// <summary>
            /// Changes the passed array in place and returns that same array.
            /// </summary>
            private char[] WriteDate(char[] sSrcDateTime, System.DateTime dt, int[] nIndexs, int intVal) {
                string tmpStr = dt.ToString(global::a.lh("ᓢᓢᓢᓢᒶᒶᓍᓍ"));
                char[] tmpArr = tmpStr.ToCharArray();
                for (int i = 0; i < tmpArr.Length; i++) {
                    // Each character of the formatted date must be a digit, or int.Parse throws;
                    // inside Load_EndDateEx that exception is swallowed and nothing is written.
                    int tmpNum = int.Parse(tmpArr[i].ToString());
                    tmpArr[i] = (char)(tmpNum + intVal);
                }
                int n = 0;
                // Only the first eight formatted characters are placed, one per position in the
                // index list.
                for (int i = 0; i < nIndexs.Length; i++) {
                    sSrcDateTime[nIndexs[i]] = tmpArr[n];
                    n++;
                }
                return sSrcDateTime;
            }
            private string GetTrialKeyName() {
                return global::a.lh("ᒚᒡᒟᒭᒙᒭᒮᒮᒖᒭᒚᒠᒟᒖᒝᒝᒚᒞᒖᒢᒮᒙᒬᒖᒞᒚᒝᒜᒙᒮᒟᒞᒪᒙᒮᒚ");
            }
            /// <summary>
            /// Loads the trial state from a writable ClassesRoot subkey. Then, at design time or
            /// after a successful load, it writes the state back re-encoded with today as the
            /// last-write date.
            /// </summary>
            private void Load_EndDateEx() {

                string CKey = this.GetTrialKeyName();

                RegistryKey key = null;
                string ShareInfo = DefaultKey();

                try {
                    // A failure to open the subkey sets LoadFailed and leaves key null, which
                    // follows the missing-key path below.
                    key = Registry.ClassesRoot.OpenSubKey(global::a.lh("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + CKey, true);
                } catch {
                    this.LoadFailed = true;
                }

                // With no subkey, design time starts a fresh trial, while run time leaves Loaded
                // false, which makes GetLicense mark the license expired.
                if (key == null) {
                    // 没有生成文件
                    if (this.m_DesignTime) {
                        this.m_IsTimeOver = false;
                        this.m_Date_Start = System.DateTime.Today;
                        this.m_Date_End = System.DateTime.Today;
                        this.m_Date_Invalid = 1;
                        this.m_OffDays = 1;
                        this.m_IsEndDateChanged = true;
                        this.m_Loaded = true;
                    } else
                        this.m_Loaded = false;
                } else {
                    // A missing value reads as DefaultKey and so counts as a fresh trial.
                    ShareInfo = (string)key.GetValue(global::a.lh(""), DefaultKey());
                    // A value with the wrong length ends the trial but leaves Loaded false, so
                    // nothing is written back at run time.
                    if (ShareInfo == null || ShareInfo.Length != 36) {
                        this.m_IsTimeOver = true;
                    }
                    else if (string.Compare(ShareInfo, DefaultKey(), true) == 0) {
                        // Fresh-trial values: counter and day count both start at 1.
                        this.m_IsTimeOver = false;
                        this.m_Date_Start = System.DateTime.Today;
                        this.m_Date_End = System.DateTime.Today;
                        this.m_Date_Invalid = 1;
                        this.m_OffDays = 1;
                        this.m_IsEndDateChanged = true;
                        this.m_Loaded = true;
                    } else {
                        this.Init_Date(ShareInfo);
                        this.m_Loaded = true;
                    }
                }
                // At run time a missing subkey is never created, because Loaded is false in that
                // case.
                if (this.m_DesignTime || this.m_Loaded) {
                    //如果是开发时修改授权，那么仅仅修改版本文件（这样必须每台运行的计算机上均生成文件）
                    try {
                        // 重新生成文件
                        if (key == null)
                            key = Registry.ClassesRoot.CreateSubKey(global::a.lh("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + CKey);
                        if (key != null) {
                            // A null value name writes the key's default value. When the subkey
                            // was just created, the stored text is the encoded DefaultKey. Any
                            // exception while writing is swallowed.
                            key.SetValue(null, this.Encode(ShareInfo));
                            key.Flush();
                            key.Close();
                        }
                    } catch { }
                }
            }
        }
        #endregion TrialInfo
    }
}
