namespace Janus.Web.GridEX {
    using System;
    using Janus.Web.GridEX;
    using System.Web.UI;
    using System.ComponentModel;
    using Janus.Windows.Common.Layouts;
    using Janus.Web.Common;

    public class GridEXBuiltInTextList : IJanusXmlLayoutsSupport, IDesignerBuiltInTextList, IStateManager {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        private int builTextListCount = Enum.GetNames(typeof(GridEXBuiltInText)).GetLength(0);
        private string[] defaultTexts;
        private GridEX gridOwner;
        private string[] texts;
        private bool isTrackingViewState = false;

        internal GridEXBuiltInTextList(GridEX gridOwner) { 
            this.gridOwner = gridOwner;
            InitializeDefaultTexts();
            Reset();
        }

        public string this[Janus.Web.GridEX.GridEXBuiltInText textID] {
            get {
                if (!Enum.IsDefined(typeof(GridEXBuiltInText), textID))
                    throw new InvalidEnumArgumentException();

                int id = (int)textID;
                string s = texts[id];
                return s == null ? defaultTexts[id] : s;
            }
            set {
                if (!Enum.IsDefined(typeof(GridEXBuiltInText), textID))
                    throw new InvalidEnumArgumentException();

                texts[(int)textID] = value;
            }
        }

        internal bool IsValueSetted() {
            int count = this.texts.Length;
            for (int i = 0; i < count; i++)
                if (texts[i] != null)
                    return true;

            return false;
        }

        internal void SaveCustomizedText(GridEXStoredBuiltInTextCollection coll) {
            int count = this.texts.Length;

            for (int i = 0; i < count; i++)
                if (this.texts[i] != null)
                    coll.Add(new GridEXStoredBuiltInText((GridEXBuiltInText)i, texts[i]));
        }
                        
        string IDesignerBuiltInTextList.GetDefaultValue(GridEXBuiltInText textID) {
            return this.GetDefaultValue(textID);
        }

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

        public void Reset(Janus.Web.GridEX.GridEXBuiltInText textID) {
            if (!Enum.IsDefined(typeof(GridEXBuiltInText), textID))
                throw new InvalidEnumArgumentException();

            int id = (int)textID;
            this.texts[id] = null;
        }

        private void InitializeDefaultTexts() {
            this.defaultTexts = new string[this.builTextListCount];

            this.defaultTexts[0] = JNSA.a();
            this.defaultTexts[1] = JNSA.b();
            this.defaultTexts[2] = JNSA.c();
            this.defaultTexts[3] = JNSA.d();
            this.defaultTexts[4] = JNSA.e();
            this.defaultTexts[20] = JNSA.f();
            this.defaultTexts[8] = JNSA.g();
            this.defaultTexts[5] = JNSA.c();
            this.defaultTexts[7] = JNSA.h();
            this.defaultTexts[11] = JNSA.i();
            this.defaultTexts[18] = JNSA.j();
            this.defaultTexts[19] = JNSA.k();
            this.defaultTexts[15] = JNSA.l();
            this.defaultTexts[6] = JNSA.m();
            this.defaultTexts[9] = JNSA.n();
            this.defaultTexts[17] = JNSA.o();
            this.defaultTexts[13] = JNSA.d();
            this.defaultTexts[14] = JNSA.p();
            this.defaultTexts[10] = JNSA.q();
            this.defaultTexts[16] = JNSA.r();
            this.defaultTexts[12] = JNSA.s();
            this.defaultTexts[21] = JNSA.t();
            this.defaultTexts[22] = JNSA.u();
            this.defaultTexts[23] = JNSA.v();
            this.defaultTexts[24] = JNSA.w();
            this.defaultTexts[25] = JNSA.x();
            this.defaultTexts[35] = JNSA.y();
            this.defaultTexts[38] = JNSA.z();
            this.defaultTexts[32] = JNSA.za();
            this.defaultTexts[34] = JNSA.zb();
            this.defaultTexts[26] = JNSA.zc();
            this.defaultTexts[28] = JNSA.zd();
            this.defaultTexts[29] = JNSA.ze();
            this.defaultTexts[36] = JNSA.zf();
            this.defaultTexts[30] = JNSA.zg();
            this.defaultTexts[31] = JNSA.zh();
            this.defaultTexts[33] = JNSA.zi();
            this.defaultTexts[27] = JNSA.zj();
            this.defaultTexts[37] = JNSA.zk();
        }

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

            if (state is string[])
                this.texts = (string[])state; 
        }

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
                return JNSA.a1();
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection {
            get {
                return true;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader) {
            int length = builTextListCount;
            for (int i = 0; i < length; i++) {
                GridEXBuiltInText id = (GridEXBuiltInText)i;
                this.texts[i] = (string)JanusLayoutReader.GetPropertyValue(reader, id.ToString(), typeof(string), null);
            }
        }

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
