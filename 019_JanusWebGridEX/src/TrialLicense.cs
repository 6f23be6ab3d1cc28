/*
 * Tracks a trial period in a registry value under HKEY_CLASSES_ROOT. The constructor sets default
 * fields and then calls Process, which reads the stored string, decodes an install date, a
 * last-run date, a usage counter and a status character through ReadData, and writes an updated
 * string back through WriteData. The results are exposed as read-only properties, and Msg formats
 * them into text. Dates and the counter are stored as digits shifted by fixed offsets at fixed
 * character positions, so ReadData and WriteData must use the same positions and offsets.
 */
namespace Janus.Web.GridEX {
    using System;
    using Janus.Web.GridEX;
    using Microsoft.Win32;

    internal class JNSAV {
        private bool designTime;
        private bool validated;
        private bool corrupt;
        private bool flag;
        private System.DateTime InstallDate;
        private System.DateTime ExpireDate;
        private int currentUtilizationNumber;
        private int remainingDays;
        private bool checkLastDate = true;
        /// <summary>
        /// Set when opening the registry key throws.
        /// </summary>
        internal bool registryError;

        internal JNSAV(bool designTime) {
            this.designTime = designTime;
            this.validated = false;
            this.corrupt = false;
            this.InstallDate = System.DateTime.Today;
            this.ExpireDate = System.DateTime.Today;
            // Stays at 20 when Process finds no key at run time, because ReadData is never called
            // in that case.
            this.currentUtilizationNumber = 20;
            this.Process();
        }

        /// <summary>
        /// The parts are joined in the order s1, s3, s2, s4; Process compares stored data to this
        /// result case-insensitively to spot a fresh entry.
        /// </summary>
        private string DefaultData() {
            string s1 = a.asl("ᓚᓠᓘᓎᓜᓙᓑᓒᓖ");
            string s2 = a.asl("ᓊᓡᓢᓌᓝᓕᓔᓓᓟ");
            string s3 = a.asl("ᓞᓋᓣᓗᓍᓐᓛᓚᓌ");
            string s4 = a.asl("ᓒᓣᓙᓕᓘᓍᓞᓎᓜ");
            return s1 + s3 + s2 + s4;
        }

        internal string Msg {
            get {
                // The placeholders get the usage and days left: a counter of 5 with 12 days
                // elapsed gives 15 and 18.
                string text1 = string.Format(a.asl("ᓂᓘᓞᒉᓑᓊᓟᓎᒉᓤᒙᓦᒉᓞᓜᓊᓐᓎᒉᓍᓊᓢᓜᒉᓘᓛᒉᓤᒚᓦᒉᓌᓊᓕᓎᓗᓍᓊᓛᒉᓍᓊᓢᓜᒉᓕᓎᓏᓝᒉᓝᓘᒉᓝᓎᓜᓝᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕ"), (20 - this.currentUtilizationNumber), (30 - this.remainingDays));
                string text2 = string.Empty;
                // Outside design time the text names the grid's full type name in place of the
                // counts.
                if (this.designTime == false) {
                    text2 = string.Format(a.asl("ᒽᓑᓒᓜᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒉᓒᓜᒉᓞᓜᓒᓗᓐᒉᓊᒉᓗᓘᓗᒖᓕᓒᓌᓎᓗᓜᓎᓍᒉᓟᓎᓛᓜᓒᓘᓗᒉᓘᓏᒉᒐᓤᒙᓦᒐᒉᒪᒼᒹᒗᒷᒮᒽᒉᒼᓎᓛᓟᓎᓛᒉᒬᓘᓗᓝᓛᓘᓕᒗ"), typeof(GridEX).FullName);
                } else {
                    text2 = text1;
                }
                return text2;
            }
        }

        internal bool DesignTime {
            get {
                return this.designTime;
            }
        }

        internal bool Flag {
            get {
                return this.flag;
            }
            set {
                this.flag = value;
            }
        }

        internal bool Corrupt {
            get {
                return this.corrupt;
            }
        }

        internal bool Valid {
            get {
                return this.validated;
            }
        }

        internal System.DateTime IDate {
            get {
                return this.InstallDate;
            }
        }

        internal System.DateTime EDate {
            get {
                return this.ExpireDate;
            }
        }

        internal int UtilizationNumber {
            get {
                return this.currentUtilizationNumber;
            }
        }

        internal bool CheckLastDate {
            get {
                return this.checkLastDate;
            }
        }

        internal int RemainingDays {
            get {
                return this.remainingDays;
            }
        }

        private void ReadData(string data) {
            this.InstallDate = this.DecodeDate(data, new int[] {
                        12,
                        25,
                        3,
                        8,
                        33,
                        11,
                        28,
                        5}, 99);
            this.ExpireDate = this.DecodeDate(data, new int[] {
                        34,
                        22,
                        6,
                        4,
                        15,
                        29,
                        19,
                        16}, 109);
            // The counter is two characters, each holding a digit plus 102: codes 103 and 104 give
            // 1*10 + 2 = 12. If the try fails, the preset value 21 is kept.
            string s = data.Substring(10, 1) + data.Substring(23, 1);
            char[] chars = s.ToCharArray();
            this.currentUtilizationNumber = 21;
            try {
                int n1 = (chars[0] - 102);
                int n2 = (chars[1] - 102);
                this.currentUtilizationNumber = (n1 * 10 + n2);
            } catch {
            }
            if (data.Substring(30, 1) == a.asl("ᓠ"))
                this.validated = false;
            else
                this.validated = true;
            // The second stored date is the last-run date, since WriteData fills that slot with
            // today, so checkLastDate is false when the data was already written earlier today.
            this.checkLastDate = (this.ExpireDate != System.DateTime.Today);
            if (this.validated == false) {
                System.TimeSpan ts = System.DateTime.Today.Subtract(this.InstallDate);
                this.remainingDays = 31;
                try {
                    this.remainingDays = (int) ts.TotalDays;
                } catch {
                }
                // Bumps the counter only on the first run of a day, so it grows by at most one per
                // calendar day.
                if (this.checkLastDate)
                    this.currentUtilizationNumber = (this.currentUtilizationNumber + 1);
                // Once more than 20 counted days or more than 30 days since install have passed,
                // validated becomes true and stays true in the written data.
                if (this.currentUtilizationNumber > 20 || this.remainingDays > 30)
                    this.validated = true;
            }
        }

        /// <summary>
        /// Fills the template string: install date, today's date, the counter's tens and ones
        /// digits plus 102 at positions 10 and 23, and a status character at position 30 from
        /// validated. ReadData decodes the same layout.
        /// </summary>
        private string WriteData(string siginalString) {
            char[] chars = siginalString.ToCharArray();
            chars = this.EncodeDate(chars, this.InstallDate, new int[] {
                        12,
                        25,
                        3,
                        8,
                        33,
                        11,
                        28,
                        5}, 99);
            chars = this.EncodeDate(chars, System.DateTime.Today, new int[] {
                        34,
                        22,
                        6,
                        4,
                        15,
                        29,
                        19,
                        16}, 109);
            int second = currentUtilizationNumber / 10;
            int last = currentUtilizationNumber - (second * 10);
            chars[10] = (char) (second + 102);
            chars[23] = (char) (last + 102);
            if (this.validated)
                chars[30] = (char) 109;
            else
                chars[30] = (char) 119;
            
            return new string(chars);
        }

        /// <summary>
        /// Gathers the characters at the positions in pss and subtracts offset from each: the first
        /// four form the year (digits 1, 2, 3, 4 give 1234), the next two the month and the last
        /// two the day. A date that can't be built gives DateTime(1, 1, 1).
        /// </summary>
        private System.DateTime DecodeDate(string data, int[] pss, int offset) {
            string val = a.asl("");
            int i;
            for (i = 0; i < pss.Length; i++) {
                val = val + data.Substring(pss[i], 1);
            }
            char[] chars = val.ToCharArray();
            for (i = 0; i < chars.Length; i++) {
                chars[i] = (char) (chars[i] - offset);
            }
            int y = 0;
            try {
                int first = (int) chars[0];
                int second = (int) chars[1];
                int third = (int) chars[2];
                int last = (int) chars[3];
                y = first * 1000 + second * 100 + third * 10 + last;
            } catch {
            }
            int m = 0;
            try {
                int tf = (int) chars[4];
                int tl = (int) chars[5];
                m = tf * 10 + tl;
            } catch {
            }
            int d = 0;
            try {
                int tf = (int) chars[6];
                int tl = (int) chars[7];
                d = tf * 10 + tl;
            } catch {
            }
            try {
                return new System.DateTime(y, m, d);
            } catch {
                return new System.DateTime(1, 1, 1);
            }
        }

        /// <summary>
        /// Formats dt, turns each formatted character into its digit plus offset, and writes these
        /// in order into qwd at the positions in pss, changing the array passed in. A non-digit
        /// character makes int.Parse throw, and the catch in Process absorbs it.
        /// </summary>
        private char[] EncodeDate(char[] qwd, System.DateTime dt, int[] pss, int offset) {
            string sqd = dt.ToString(a.asl("ᓢᓢᓢᓢᒶᒶᓍᓍ"));
            char[] chars = sqd.ToCharArray();
            int i;
            for (i = 0; i < chars.Length; i++) {
                int cd = int.Parse(chars[i].ToString());
                chars[i] = (char) (cd + offset);
            }
            int x = 0;
            for (int si = 0; si < pss.Length; si++) {
                qwd[pss[si]] = chars[x];
                x++;
            }
            return qwd;
        }

        private string KeyPath() {
            return a.asl("ᒠᒠᒪᒫᒙᒮᒪᒟᒖᒜᒢᒠᒫᒖᒝᒙᓏᓎᒖᒪᒭᒢᒟᒖᒠᒙᒢᒞᒪᒯᒚᒫᒚᒮᒯᒬ");
        }

        /// <summary>
        /// The key is opened for writing. When it is missing at design time, or when the stored
        /// value equals DefaultData, the fields are reset to a fresh state. A value whose length is
        /// not 36 gives validated = true. Any other value is decoded by ReadData.
        /// </summary>
        private void Process() {
            string subPathString = this.KeyPath();
            RegistryKey reg = null;
            string data = DefaultData();
            try {
                reg = Registry.ClassesRoot.OpenSubKey(a.asl("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + subPathString, true);
            } catch {
                this.registryError = true;
            }
            if (reg == null) {
                if (this.designTime) {
                    this.validated = false;
                    this.InstallDate = System.DateTime.Today;
                    this.ExpireDate = System.DateTime.Today;
                    this.currentUtilizationNumber = 1;
                    this.remainingDays = 1;
                    this.checkLastDate = true;
                    this.corrupt = true;
                } else {
                    this.corrupt = false;
                }
            } else {
                data = (string) reg.GetValue(a.asl(""), DefaultData());
                if (data == null || data.Length != 36) {
                    this.validated = true;
                } else {
                    if (string.Compare(data, DefaultData(), true) == 0) {
                        this.validated = false;
                        this.InstallDate = System.DateTime.Today;
                        this.ExpireDate = System.DateTime.Today;
                        this.currentUtilizationNumber = 1;
                        this.remainingDays = 1;
                        this.checkLastDate = true;
                        this.corrupt = true;
                    } else {
                        this.ReadData(data);
                        this.corrupt = true;
                    }
                }
            }
            // Writes back only at design time or when corrupt is set, creating the key if needed;
            // any registry failure here is swallowed. At run time with no key, nothing is written.
            if (this.designTime || this.corrupt) {
                try {
                    if (reg == null) {
                        reg = Registry.ClassesRoot.CreateSubKey(a.asl("ᒵᓒᓌᓎᓗᓜᓎᓜᓅ") + subPathString);
                    }
                    if (reg != null) {
                        reg.SetValue(null, this.WriteData(data));
                        reg.Flush();
                        reg.Close();
                    }
                } catch {
                }
            }
        }
    }
}
