/*
 * Holds the grid's built-in interface texts, one slot per GridEXBuiltInText member. Overrides live
 * in texts, where null means "use the default". The defaults live in a separate array filled once
 * from JNSA. The indexer reads and writes overrides and falls back to the default on read. View
 * state, layout XML and stored collections all save and restore only the override array, so
 * defaults are never persisted.
 */
namespace Janus.Web.GridEX {
    using System;
    using Janus.Web.GridEX;
    using System.Web.UI;
    using System.ComponentModel;
    using Janus.Windows.Common.Layouts;
    using Janus.Web.Common;

    public class GridEXBuiltInTextList : IJanusXmlLayoutsSupport, IDesignerBuiltInTextList, IStateManager {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        /// <summary>
        /// The slot count equals the number of enum names; every loop here treats the enum as
        /// numbered 0 to count - 1.
        /// </summary>
        private int builTextListCount = Enum.GetNames(typeof(GridEXBuiltInText)).GetLength(0);
        private string[] defaultTexts;
        private GridEX gridOwner;
        /// <summary>
        /// A null slot means no custom text; Reset() replaces the whole array with nulls.
        /// </summary>
        private string[] texts;
        private bool isTrackingViewState = false;

        internal GridEXBuiltInTextList(GridEX gridOwner) { 
            this.gridOwner = gridOwner;
            // Defaults are filled before Reset creates the override array, so the indexer has both
            // arrays ready after construction.
            InitializeDefaultTexts();
            Reset();
        }

        public string this[Janus.Web.GridEX.GridEXBuiltInText textID] {
            get {
                if (!Enum.IsDefined(typeof(GridEXBuiltInText), textID))
                    throw new InvalidEnumArgumentException();

                int id = (int)textID;
                string s = texts[id];
                // A set value wins even when it is the empty string; only null falls back to the
                // default.
                return s == null ? defaultTexts[id] : s;
            }
            set {
                if (!Enum.IsDefined(typeof(GridEXBuiltInText), textID))
                    throw new InvalidEnumArgumentException();

                texts[(int)textID] = value;
            }
        }

        /// <summary>
        /// True as soon as any slot holds an override.
        /// </summary>
        internal bool IsValueSetted() {
            int count = this.texts.Length;
            for (int i = 0; i < count; i++)
                if (texts[i] != null)
                    return true;

            return false;
        }

        /// <summary>
        /// Adds one stored entry for each override, keyed by the enum value at its index.
        /// </summary>
        internal void SaveCustomizedText(GridEXStoredBuiltInTextCollection coll) {
            int count = this.texts.Length;

            for (int i = 0; i < count; i++)
                if (this.texts[i] != null)
                    coll.Add(new GridEXStoredBuiltInText((GridEXBuiltInText)i, texts[i]));
        }
                        
        string IDesignerBuiltInTextList.GetDefaultValue(GridEXBuiltInText textID) {
            return this.GetDefaultValue(textID);
        }

        /// <summary>
        /// Unlike the indexer, this and GetCustomizedValue do not validate textID; an out-of-range
        /// value fails at the array index.
        /// </summary>
        internal string GetDefaultValue(GridEXBuiltInText textID) {
            int id = (int)textID;
            return this.defaultTexts[id];
        }

        string IDesignerBuiltInTextList.GetCustomizedValue(GridEXBuiltInText textID) {
            return this.GetCustomizedValue(textID);
        }

        internal string GetCustomizedValue(GridEXBuiltInText textID) {
            int id = (int)textID;
            string value = this.texts[id];
            
            return value;
        }

        /// <summary>
        /// Clears one override so that reads return the default again.
        /// </summary>
        public void Reset(Janus.Web.GridEX.GridEXBuiltInText textID) {
            if (!Enum.IsDefined(typeof(GridEXBuiltInText), textID))
                throw new InvalidEnumArgumentException();

            int id = (int)textID;
            this.texts[id] = null;
        }

        private void InitializeDefaultTexts() {
            this.defaultTexts = new string[this.builTextListCount];

            this.defaultTexts[0] = Design.JNSA.a();
            this.defaultTexts[1] = Design.JNSA.b();
            this.defaultTexts[2] = Design.JNSA.c();
            this.defaultTexts[3] = Design.JNSA.d();
            this.defaultTexts[4] = Design.JNSA.e();
            this.defaultTexts[20] = Design.JNSA.f();
            this.defaultTexts[8] = Design.JNSA.g();
            // Slots 5 and 2 share JNSA.c(), and slots 13 and 3 share JNSA.d(), so those pairs have
            // the same default text.
            this.defaultTexts[5] = Design.JNSA.c();
            this.defaultTexts[7] = Design.JNSA.h();
            this.defaultTexts[11] = Design.JNSA.i();
            this.defaultTexts[18] = Design.JNSA.j();
            this.defaultTexts[19] = Design.JNSA.k();
            this.defaultTexts[15] = Design.JNSA.l();
            this.defaultTexts[6] = Design.JNSA.m();
            this.defaultTexts[9] = Design.JNSA.n();
            this.defaultTexts[17] = Design.JNSA.o();
            this.defaultTexts[13] = Design.JNSA.d();
            this.defaultTexts[14] = Design.JNSA.p();
            this.defaultTexts[10] = Design.JNSA.q();
            this.defaultTexts[16] = Design.JNSA.r();
            this.defaultTexts[12] = Design.JNSA.s();
            this.defaultTexts[21] = Design.JNSA.t();
            this.defaultTexts[22] = Design.JNSA.u();
            this.defaultTexts[23] = Design.JNSA.v();
            this.defaultTexts[24] = Design.JNSA.w();
            this.defaultTexts[25] = Design.JNSA.x();
            this.defaultTexts[35] = Design.JNSA.y();
            this.defaultTexts[38] = Design.JNSA.z();
            this.defaultTexts[32] = Design.JNSA.za();
            this.defaultTexts[34] = Design.JNSA.zb();
            this.defaultTexts[26] = Design.JNSA.zc();
            this.defaultTexts[28] = Design.JNSA.zd();
            this.defaultTexts[29] = Design.JNSA.ze();
            this.defaultTexts[36] = Design.JNSA.zf();
            this.defaultTexts[30] = Design.JNSA.zg();
            this.defaultTexts[31] = Design.JNSA.zh();
            this.defaultTexts[33] = Design.JNSA.zi();
            this.defaultTexts[27] = Design.JNSA.zj();
            this.defaultTexts[37] = Design.JNSA.zk();
        }

        /// <summary>
        /// Allocates a fresh array rather than clearing the old one, so an array earlier handed out
        /// by SaveViewState no longer reflects later changes.
        /// </summary>
        public void Reset() {
            this.texts = new string[this.builTextListCount];
        }
    
        #region IStateManager Members

        bool IStateManager.IsTrackingViewState {
            get {
                return isTrackingViewState;
            }
        }

        void IStateManager.TrackViewState() {
            isTrackingViewState = true;
        }

        void IStateManager.LoadViewState(object state) {
            if (state == null) {
                this.Reset();
                return;
            }

            // The saved array is adopted by reference; state of any other type is ignored and the
            // current overrides stay.
            if (state is string[])
                this.texts = (string[])state; 
        }

        /// <summary>
        /// Returns null when no override is set, so unchanged text adds nothing to view state;
        /// otherwise it returns the live array itself.
        /// </summary>
        object IStateManager.SaveViewState() {
            if (this.texts == null || this.texts.Length == 0)
                return null;

            int count = this.texts.Length;
            for (int i = 0; i < count; i++)
                if (texts[i] != null)
                    return this.texts;

            return null;
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier {
            get {
                return Design.JNSA.a1();
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection {
            get {
                return true;
            }
        }

        /// <summary>
        /// Every slot is overwritten from the reader by its enum member name, with null passed as
        /// the fallback value.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader) {
            int length = builTextListCount;
            for (int i = 0; i < length; i++) {
                GridEXBuiltInText id = (GridEXBuiltInText)i;
                this.texts[i] = (string)JanusLayoutReader.GetPropertyValue(reader, id.ToString(), typeof(string), null);
            }
        }

        /// <summary>
        /// Only overrides are written, each under its enum member name, so defaults never appear in
        /// the layout.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info) {
            int length = builTextListCount;
            for (int i = 0; i < length; i++) {
                if (this.texts[i] != null) {
                    GridEXBuiltInText id = (GridEXBuiltInText)i; 
                    info.AddValue(id.ToString(), this.texts[i]);
                }
            }
        }

        #endregion
    }
}
