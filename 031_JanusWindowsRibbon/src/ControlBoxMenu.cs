/*
 * Holds the ribbon's control box menu: left, right and bottom command lists, the two panel widths,
 * a key tip and supertip settings. All three lists are CommandCollections parented by the owning
 * Ribbon, so their commands follow the same ownership and notification rules as other ribbon
 * commands. Layout persistence writes only values that differ from their defaults (-1 widths,
 * empty key tip, empty lists, empty supertip), and reading applies those defaults back, disposing
 * the commands of any list the layout omits. It also supplies the image list for its own supertip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.Ribbon
{
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class ControlBoxMenu : IJanusXmlLayoutsSupport, IImageListProvider
    {
        private CommandCollection leftCommands;
        private CommandCollection rightCommands;
        private CommandCollection bottomCommands;
        private Ribbon ribbon;
        private SuperTipSettings superTipSettings;
        private string keyTip;
        private int leftPanelWidth;
        private int rightPanelWidth;

        /// <summary>
        /// The lists are ordinary (non-quick-access) collections whose parent is the ribbon passed
        /// in.
        /// </summary>
        internal ControlBoxMenu(Ribbon ribbon)
        {
            this.ribbon = ribbon;

            this.leftCommands = new CommandCollection(this.ribbon, false);
            this.rightCommands = new CommandCollection(this.ribbon, false);
            this.bottomCommands = new CommandCollection(this.ribbon, false);

            // -1 is the default width, and Serialize writes a width only when it differs from -1.
            this.leftPanelWidth = -1;
            this.rightPanelWidth = -1;

            this.superTipSettings = new SuperTipSettings();
            // The settings resolve their images through this object's IImageListProvider
            // implementation.
            this.superTipSettings.ImageListProvider = this;

            this.keyTip = "";
        }
        [Browsable(false)]
        public Ribbon Ribbon
        {
            get
            {
                return ribbon;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public CommandCollection LeftCommands
        {
            get
            {
                return this.leftCommands;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommandCollection RightCommands
        {
            get
            {
                return this.rightCommands;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public CommandCollection BottomCommands
        {
            get
            {
                return this.bottomCommands;
            }
        }
        /// <summary>
        /// A null value throws ArgumentNullException; the empty default is not written to the
        /// layout.
        /// </summary>
        [Description("Represents the letter to press after the Alt key to activate the command.")]
        [DefaultValue("")]
        public string KeyTip
        {
            get
            {
                return this.keyTip;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("The key tip cannot be null!");
                }
                if (keyTip != value)
                {
                    keyTip = value;
                }
            }
        }
        /// <summary>
        /// No range check: any value is stored, and only -1 is left out of the layout.
        /// </summary>
        [Description("Specifies the width of the left panel.")]
        [DefaultValue(-1)]
        public int LeftPanelWidth
        {
            get
            {
                return this.leftPanelWidth;
            }
            set
            {
                if (leftPanelWidth != value)
                {
                    leftPanelWidth = value;
                }
            }
        }
        [DefaultValue(-1)]
        [Description("Specifies the width of the right panel.")]
        public int RightPanelWidth
        {
            get
            {
                return this.rightPanelWidth;
            }
            set
            {
                if (rightPanelWidth != value)
                {
                    rightPanelWidth = value;
                }
            }
        }
        [Description("Represents the settings used to customize the supertip of the ControlBox's button.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter("Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
        [Editor("Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", typeof(UITypeEditor))]
        public SuperTipSettings SuperTipSettings
        {
            get
            {
                return this.superTipSettings;
            }
        }
        /// <summary>
        /// The getter writes the supertip settings as a layout string; the setter applies such a
        /// string back to the existing settings object. Any exception while reading is swallowed,
        /// and a string without a SuperTipSettings entry leaves the settings unchanged.
        /// </summary>
        [Browsable(false)]
        [Localizable(true)]
        public string SupertipSettingsData
        {
            get
            {
                PropertyValue v = new PropertyValue("SuperTipSettings", superTipSettings);
                JanusLayoutWriter w = new JanusLayoutWriter(v, true);
                return w.ToString();
            }
            set
            {
                try
                {
                    JanusLayoutReader r = JanusLayoutReader.FromString(value);
                    PropertyValue v = r["SuperTipSettings"];
                    if (v != null)
                    {
                        v.DeserializeObject(superTipSettings);
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// True as soon as any setting differs from the values ResetSupertipSettingsData writes; a
        /// null and an empty key or text both count as unset.
        /// </summary>
        public bool ShouldSerializeSupertipSettingsData()
        {
            if (superTipSettings.FooterImage != null) return true;
            if (superTipSettings.FooterImageIndex != -1) return true;
            if (superTipSettings.FooterImageKey != null && superTipSettings.FooterImageKey.Length > 0) return true;
            if (superTipSettings.FooterText != null && superTipSettings.FooterText.Length > 0) return true;
            if (superTipSettings.HeaderImage != null) return true;
            if (superTipSettings.HeaderImageIndex != -1) return true;
            if (superTipSettings.HeaderImageKey != null && superTipSettings.HeaderImageKey.Length > 0) return true;
            if (superTipSettings.HeaderText != null && superTipSettings.HeaderText.Length > 0) return true;
            if (superTipSettings.Image != null) return true;
            if (superTipSettings.ImageIndex != -1) return true;
            if (superTipSettings.ImageKey != null && superTipSettings.ImageKey.Length > 0) return true;
            if (superTipSettings.Text != null && superTipSettings.Text.Length > 0) return true;
            if (superTipSettings.ToolTipStyle != ToolTipStyle.Office2007) return true;
            if (superTipSettings.WordWrap) return true;
            return false;
        }
        /// <summary>
        /// Restores every setting checked by ShouldSerializeSupertipSettingsData, so afterwards
        /// that method returns false.
        /// </summary>
        public void ResetSupertipSettingsData()
        {
            superTipSettings.FooterImage = null;
            superTipSettings.FooterImageIndex = -1;
            superTipSettings.FooterImageKey = "";
            superTipSettings.FooterText = "";
            superTipSettings.HeaderImage = null;
            superTipSettings.HeaderImageIndex = -1;
            superTipSettings.HeaderImageKey = "";
            superTipSettings.HeaderText = "";
            superTipSettings.Image = null;
            superTipSettings.ImageIndex = -1;
            superTipSettings.ImageKey = "";
            superTipSettings.Text = "";
            superTipSettings.ToolTipStyle = ToolTipStyle.Office2007;
            superTipSettings.WordWrap = false;
        }
        #region Internal methods.
        /// <summary>
        /// Removes the command from each list holding it through Remove, so the removal hook runs
        /// for every list involved.
        /// </summary>
        internal void CleanupCommand(CommandBase command)
        {
            if (leftCommands.Contains(command))
            {
                leftCommands.Remove(command);
            }
            if (rightCommands.Contains(command))
            {
                rightCommands.Remove(command);
            }
            if (bottomCommands.Contains(command))
            {
                bottomCommands.Remove(command);
            }
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members
        string IJanusXmlLayoutsSupport.CollectionElementName {
            get { return null; }
        }

        /// <summary>
        /// Missing values fall back to the same defaults Serialize omits, so a layout written with
        /// untouched settings restores them unchanged.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            leftPanelWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "LeftPanelWidth", typeof(int), -1);
            rightPanelWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "RightPanelWidth", typeof(int), -1);
            keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "Key_Tip", typeof(string), "");

            PropertyValue stspv = reader["SuperTipSettings"];
            if (stspv != null)
            {
                stspv.DeserializeObject(this.SuperTipSettings);
            }
            else
            {
                // Without a supertip entry a fresh settings object replaces the current one, so a
                // reference taken earlier from SuperTipSettings no longer belongs to this menu.
                superTipSettings = new SuperTipSettings();
                superTipSettings.ImageListProvider = this;
            }

            PropertyValue lcpv = reader["LeftCommands"];
            if (lcpv != null)
            {
                // A present entry goes through CommandCollection's layout reading, which reuses,
                // adds and drops commands in this list.
                lcpv.DeserializeObject(leftCommands);
            }
            else
            {
                // The increment clause leaves i at 0, so the loop keeps disposing the first
                // command while the list is non-empty.
                for (int i = 0; i < leftCommands.Count; i--, i++)
                {
                    leftCommands[i].Dispose();
                }
            }
            PropertyValue rcpv = reader["RightCommands"];
            if (rcpv != null)
            {
                rcpv.DeserializeObject(rightCommands);
            }
            else
            {
                for (int i = 0; i < rightCommands.Count; i--, i++)
                {
                    rightCommands[i].Dispose();
                }
            }
            PropertyValue bcpv = reader["BottomCommands"];
            if (bcpv != null)
            {
                bcpv.DeserializeObject(bottomCommands);
            }
            else
            {
                for (int i = 0; i < bottomCommands.Count; i--, i++)
                {
                    bottomCommands[i].Dispose();
                }
            }
        }
        string IJanusXmlLayoutsSupport.Identifier {
            get { return null; }
        }
        bool IJanusXmlLayoutsSupport.IsCollection {
            get { return false; }
        }
        /// <summary>
        /// Writes only non-default values, in the keys Deserialize reads, including the key tip
        /// under "Key_Tip".
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (superTipSettings != null)
            {
                if (!superTipSettings.IsEmpty)
                {
                    writer.AddValue("SuperTipSettings", superTipSettings);
                }
            }
            if (keyTip.Length > 0)
            {
                writer.AddValue("Key_Tip", keyTip);
            }
            if (leftCommands != null && leftCommands.Count > 0)
            {
                writer.AddValue("LeftCommands", leftCommands);
            }
            if (rightCommands != null && rightCommands.Count > 0)
            {
                writer.AddValue("RightCommands", rightCommands);
            }
            if (bottomCommands != null && bottomCommands.Count > 0)
            {
                writer.AddValue("BottomCommands", bottomCommands);
            }
            if (leftPanelWidth != -1)
            {
                writer.AddValue("LeftPanelWidth", leftPanelWidth);
            }
            if (rightPanelWidth != -1)
            {
                writer.AddValue("RightPanelWidth", rightPanelWidth);
            }
        }
        #endregion
        #region IImageListProvider Members
        /// <summary>
        /// Prefers the image list of the ribbon's supertip component, falls back to the ribbon's
        /// own ImageList, and gives null when there is no ribbon.
        /// </summary>
        ImageList IImageListProvider.ImageList
        {
            get
            {
                if (this.Ribbon != null)
                {
                    if (this.Ribbon.SuperTipComponent != null && this.Ribbon.SuperTipComponent.ImageList != null)
                        return this.Ribbon.SuperTipComponent.ImageList;

                    return this.Ribbon.ImageList;
                }

                return null;
            }
        }
        #endregion
    }
}
