/*
 * Holds the commands and settings for a ribbon's control box menu: three command collections for
 * its left, right and bottom areas, two panel widths, a key tip and supertip settings. It saves
 * and restores itself through the layout interfaces. Serialize writes only values that differ from
 * their defaults, and Deserialize puts those same defaults back when an entry is missing. It also
 * serves as the image list provider for its own supertip settings, passing images through from the
 * owning ribbon.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Design;
using Janus.Windows.Common.Layouts;

#pragma warning disable 1591

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Defined a ControlBox menu.
    /// </summary>
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class ControlBoxMenu : IJanusXmlLayoutsSupport, IImageListProvider
    {
        /// <summary>
        /// Owning ribbon, passed to each command collection and used to find images for the
        /// supertip.
        /// </summary>
        private Ribbon _ribbon;
        private CommandCollection _leftCommands;
        private CommandCollection _rightCommands;
        private CommandCollection _bottomCommands;
        private SuperTipSettings _superTipSettings;
        private string _keyTip;
        /// <summary>
        /// -1 means no width has been set. Serialize skips the width in that case and Deserialize
        /// falls back to it.
        /// </summary>
        private int _leftPanelWidth;
        private int _rightPanelWidth;

        /// <summary>
        /// Constructor for ControlBoxMenu.
        /// </summary>
        /// <param name="ribbon"></param>
        internal ControlBoxMenu(Ribbon ribbon)
        {
            this._ribbon = ribbon;
            this._leftCommands = new CommandCollection(this._ribbon, false);
            this._rightCommands = new CommandCollection(this._ribbon, false);
            this._bottomCommands = new CommandCollection(this._ribbon, false);
            this._leftPanelWidth = -1;
            this._rightPanelWidth = -1;

            this._superTipSettings = new SuperTipSettings();
            // Pointing the settings at this object routes their image lookups through
            // IImageListProvider.ImageList below, which reads from the ribbon.
            this._superTipSettings.ImageListProvider = this;

            // Starts empty rather than null, since KeyTip rejects null and Serialize reads Length
            // without a null check.
            this._keyTip = "";
        }

        [Browsable(false)]
        public Ribbon Ribbon
        {
            get
            {
                return this._ribbon;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public CommandCollection LeftCommands
        {
            get
            {
                return this._leftCommands;
            }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommandCollection RightCommands
        {
            get
            {
                return this._rightCommands;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommandCollection BottomCommands
        {
            get
            {
                return this._bottomCommands;
            }
        }


        /// <summary>
        /// Represents the letter to press after the Alt key to activate the command.
        /// </summary>
        /// 
        [Description("Represents the letter to press after the Alt key to activate the command.")]
        [DefaultValue("")]
        public string KeyTip
        {
            get
            {
                return _keyTip;
            }
            set
            {
                // Null is refused with ArgumentNullException; an empty string is allowed and is
                // the default, which Serialize leaves out.
                if (value == null)
                    throw new ArgumentNullException("KeyTip can not be null.");
                if (this._keyTip != value)
                    _keyTip = value;
            }
        }

        /// <summary>
        /// The left panel's width
        /// </summary>
        [Description("Specifies the width of the left panel.")]
        [DefaultValue(-1)]
        public int LeftPanelWidth
        {
            get { return _leftPanelWidth; }
            set
            {
                if (_leftPanelWidth != value)
                    _leftPanelWidth = value;
            }
        }

        /// <summary>
        /// The right panel's width.
        /// </summary>
        [Description("Specifies the width of the right panel.")]
        [DefaultValue(-1)]
        public int RightPanelWidth
        {
            get { return _rightPanelWidth; }
            set
            {
                if (_rightPanelWidth != value)
                    _rightPanelWidth = value;
            }
        }

        /// <summary>
        /// Represents the SuperTip settings associated with the ControlBox.
        /// </summary>
        [Description("Represents the settings used to customize the supertip of the ControlBox's button.")]
        [Editor(typeof(SuperTipSettingsEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(SuperTipSettingsConverter))]
        public SuperTipSettings SuperTipSettings
        {
            get { return _superTipSettings; }
        }

        /// <summary>
        /// Takes the command out of every one of the three collections that holds it. Each
        /// collection is checked on its own, so a command listed in both the left and bottom areas
        /// is removed from both.
        /// </summary>
        internal void HandleRootAssignement(CommandBase command)
        {
            if (_leftCommands.Contains(command))
                _leftCommands.Remove(command);
            if (_rightCommands.Contains(command))
                _rightCommands.Remove(command);
            if (_bottomCommands.Contains(command))
                _bottomCommands.Remove(command);
        }


        /// <summary>
        /// A null element name and identifier, together with IsCollection returning false, mark the
        /// menu as a single object in the layout rather than a collection.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // Each scalar is read with the same default Serialize uses to skip it, so a width of
            // -1 or an empty key tip that was never written comes back unchanged.
            this._leftPanelWidth = (int) JanusLayoutReader.GetPropertyValue(reader, "LeftPanelWidth", typeof (int),
                                                                            (int) (-1));
            this._rightPanelWidth = (int) JanusLayoutReader.GetPropertyValue(reader, "RightPanelWidth", typeof (int),
                                                                             (int) (-1));
            this._keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "KeyTip", typeof(string), (string)"");

            // When the layout has supertip entries they are loaded into the existing settings
            // object. Otherwise the settings are replaced by a fresh one, and its provider is set
            // again so image lookups still reach this menu.
            PropertyValue obj = reader["SuperTipSettings"];
            if (obj != null)
                obj.DeserializeObject(this.SuperTipSettings);
            else
            {
                this._superTipSettings = new SuperTipSettings();
                this._superTipSettings.ImageListProvider = this;
            }

            obj = reader["LeftCommands"];
            if (obj != null)
                obj.DeserializeObject(this._leftCommands);
            else
            {
                // With no saved entry the current commands are disposed. Decrementing i after each
                // Dispose keeps the index at 0, so the loop only stops once Count reaches zero.
                for (int i = 0; i < this._leftCommands.Count; i++)
                {
                    this._leftCommands[i].Dispose();
                    i--;
                }
            }
            // Right and bottom commands follow the same rule: load from the saved entry if
            // present, otherwise dispose what is there.
            obj = reader["RightCommands"];
            if (obj != null)
                obj.DeserializeObject(this._rightCommands);
            else
            {
                for (int i = 0; i < this._rightCommands.Count; i++)
                {
                    this._rightCommands[i].Dispose();
                    i--;
                }
            }
            obj = reader["BottomCommands"];
            if (obj != null)
                obj.DeserializeObject(this._bottomCommands);
            else
            {
                for (int i = 0; i < this._bottomCommands.Count; i++)
                {
                    this._bottomCommands[i].Dispose();
                    i--;
                }
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            // Only non-default values are written: non-empty supertip settings, a non-empty key
            // tip, non-empty command collections and widths other than -1. Deserialize relies on
            // these omissions to restore the defaults.
            if (this._superTipSettings != null && !this._superTipSettings.IsEmpty)
                writer.AddValue("SuperTipSettings", this._superTipSettings);
            if (this._keyTip.Length > 0)
                writer.AddValue("KeyTip", this._keyTip);
            if (_leftCommands != null && _leftCommands.Count > 0)
                writer.AddValue("LeftCommands", this._leftCommands);
            if (_rightCommands != null && _rightCommands.Count > 0)
                writer.AddValue("RightCommands", this._rightCommands);
            if (_bottomCommands != null && _bottomCommands.Count > 0)
                writer.AddValue("BottomCommands", this._bottomCommands);
            if (this._leftPanelWidth != -1)
                writer.AddValue("LeftPanelWidth", this._leftPanelWidth);
            if (this._rightPanelWidth != -1)
                writer.AddValue("RightPanelWidth", this._rightPanelWidth);
        }

        /// <summary>
        /// Supertip images come from the ribbon's SuperTipComponent when it has an image list,
        /// otherwise from the ribbon's own ImageList. Without a ribbon there is none.
        /// </summary>
        System.Windows.Forms.ImageList IImageListProvider.ImageList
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
    }
}
