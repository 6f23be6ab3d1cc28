/*
 * Holds the ribbon's built-in interface texts in two arrays indexed by RibbonBuiltInText: fixed
 * English defaults and application overrides, where null means no override. The indexer returns
 * the override when present and the default otherwise, and setting a text invalidates the ribbon
 * layout. Overrides can be reset one at a time or all at once. They round-trip through the layout
 * serializer, either through the interface members or as one string via TextList.
 */
using System;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a list of predefined Ribbon built-in texts
    /// </summary>
    [Localizable(true)]
    public class BuiltInTextList : IJanusXmlLayoutsSupport
    {
        #region Fields

        /// <summary>
        /// Filled once by InitializeFields; the rest of the class only reads it.
        /// </summary>
        private string[] defaultTexts;
        internal Ribbon ribbon;
        /// <summary>
        /// A null entry means the default text is used. Reset() replaces this with a new all-null
        /// array.
        /// </summary>
        private string[] applicationDefaultTexts;

        #endregion

        #region Constructors

        internal BuiltInTextList(Ribbon ribbon)
        {
            this.ribbon = ribbon;
            // Defaults are built first, then Reset creates the override array, so both arrays
            // exist before the indexer is used.
            this.InitializeFields();
            this.Reset();

        }

        #endregion        

        #region Public Methods

        /// <summary>
        /// Get or set the text associates with the RibbonBuiltInText
        /// </summary>
        public string this[RibbonBuiltInText textID]
        {
            get
            {
                // Undefined values are rejected before indexing. Both arrays are sized by the
                // number of enum names, so each defined value must be below that count.
                if (!Enum.IsDefined(typeof(RibbonBuiltInText), textID))
                {
                    throw new InvalidEnumArgumentException();
                }

                int index = (int)textID;

                string result = applicationDefaultTexts[index];

                // With no override, the built-in text is returned; for example, Close gives
                // "Close" until an application sets another.
                if (result == null)
                    return defaultTexts[index];

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof(RibbonBuiltInText), textID))
                {
                    throw new InvalidEnumArgumentException();
                }

                // Assigning null clears the override, like Reset(textID), but also refreshes the
                // layout.
                applicationDefaultTexts[(int)textID] = value;

                ribbon.InvalidateRibbonLayout();
            }
        }

        /// <summary>
        /// These internal helpers skip the enum check. GetRibbonText returns only the override,
        /// which may be null.
        /// </summary>
        internal string GetDefaultText(RibbonBuiltInText c)
        {
            int index = (int)c;

            return defaultTexts[index];

        }
        internal string GetRibbonText(RibbonBuiltInText c)
        {
            int index = (int)c;

            string result = applicationDefaultTexts[index];

            return result;
        }
        /// <summary>
        /// Reset the text associates with the RibbonBuiltInText to a default one
        /// </summary>
        public void Reset(RibbonBuiltInText textID)
        {
            if (!Enum.IsDefined(typeof(RibbonBuiltInText), textID))
            {
                throw new InvalidEnumArgumentException();
            }

            int index = (int)textID;

            // Unlike the indexer setter, this does not invalidate the ribbon layout.
            applicationDefaultTexts[index] = null;

        }

        /// <summary>
        /// Reset all the texts to their default ones
        /// </summary>
        public void Reset()
        {
            int enumSize = Enum.GetNames(typeof(RibbonBuiltInText)).Length;
            // Replaces the whole override array so every text returns to its default. No layout
            // refresh is requested.
            applicationDefaultTexts = new string[enumSize];
        }

        #endregion
        #region Private Methods

        private void InitializeFields()
        {
            int enumSize = Enum.GetNames(typeof(RibbonBuiltInText)).Length;

            defaultTexts = new string[enumSize];

            // One default per RibbonBuiltInText value: the caption buttons' tool tips (MdiChildControlBox) and the
            // entries of the quick access menus (Ribbon.ShowQuickCustomizeMenu and the customize
            // button's menu).
            defaultTexts[(int)RibbonBuiltInText.Minimize] = "Minimize";
            defaultTexts[(int)RibbonBuiltInText.Maximize] = "Maximize";
            defaultTexts[(int)RibbonBuiltInText.Close] = "Close";
            defaultTexts[(int)RibbonBuiltInText.Restore] = "Restore";
            defaultTexts[(int)RibbonBuiltInText.CustomizeQA] = "Customize Quick Access Toolbar";
            defaultTexts[(int)RibbonBuiltInText.AddToQA] = "Add to Quick Access Toolbar";
            defaultTexts[(int)RibbonBuiltInText.RemoveFromQA] = "Remove from Quick Access Toolbar";
            defaultTexts[(int)RibbonBuiltInText.ShowBelowRibbon] = "Show Quick Access Toolbar Below the Ribbon";
            defaultTexts[(int)RibbonBuiltInText.ShowAboveRibbon] = "Show Quick Access Toolbar Above the Ribbon";
            defaultTexts[(int)RibbonBuiltInText.MinimizeRibbon] = "Minimize the Ribbon";
            defaultTexts[(int)RibbonBuiltInText.CustomizeMoreCommands] = "More Commands...";
        }

        internal bool WasModified()
        {
            // True if any override is set.
            for (int i = 0; i < applicationDefaultTexts.Length; i++)
            {
                if (applicationDefaultTexts[i] != null) return true;
            }

            return false;
        }
      
        private string DeserializeFromString()
        {
            PropertyValue writer = new PropertyValue("JanusLayoutRoot", this);
            JanusLayoutWriter layoutWriter = new JanusLayoutWriter(writer, false);
            return layoutWriter.ToString();
        }

        /// <summary>
        /// Returns an empty string when nothing is overridden, and the overrides as a layout string
        /// otherwise.
        /// </summary>
        internal string TextList
        {
            get
            {
                if (this.WasModified() == false)
                    return "";

                return this.DeserializeFromString();
            }
            set
            {
                // Null or empty clears every override instead of being parsed.
                if (value == null || value.Length == 0)
                {
                    this.Reset();
                    return;
                }

                JanusLayoutReader reader = JanusLayoutReader.FromString(value);
                // Reading goes through the interface Deserialize below, which assigns every slot.
                reader["JanusLayoutRoot"].DeserializeObject(this);
            }
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return "RibbonTextList"; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int enumSize = Enum.GetNames(typeof(RibbonBuiltInText)).Length;
            for (int i = 0; i < enumSize; i++)
            {
                RibbonBuiltInText r = (RibbonBuiltInText)i;
                // Each text is read under its enum name with null as the fallback, so a name
                // missing from the layout clears that override.
                applicationDefaultTexts[i] = (string)JanusLayoutReader.GetPropertyValue(reader, r.ToString(), typeof(string), null);
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int enumSize = Enum.GetNames(typeof(RibbonBuiltInText)).Length;
            for (int i = 0; i < enumSize; i++)
            {
                // Only non-null overrides are written, under the enum name that Deserialize looks
                // up.
                if (applicationDefaultTexts[i] != null)
                {
                    RibbonBuiltInText r = (RibbonBuiltInText)i;
                    info.AddValue(r.ToString(), applicationDefaultTexts[i]);
                }
            }
        }

        #endregion
    }
}
