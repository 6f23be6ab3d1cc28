/*
 * Groups five format styles, one for each drawing state of an item: normal, hot, disabled,
 * selected and pressed. Each style is created the first time its property is read and is bound to
 * the shared owner, so states that are never read stay null. The layout reader and writer,
 * ShouldSerialize and Reset work on the fields directly, so they touch only styles that already
 * exist. Merge builds an ownerless copy and overlays another set state by state. Dispose and
 * DetachStyles pass cleanup to each style that has been created.
 */
using System.ComponentModel;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI
{
    /// <summary>
    /// Represents the format styles used to draw an item when it is in different states.
    /// </summary>
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public partial class UIStateStyles : IJanusXmlLayoutsSupport
    {
        #region Private Members

        /// <summary>
        /// Given to every style that the getters create or that deserialization loads, and notified
        /// by Reset. It stays null when the parameterless or copy constructor is used.
        /// </summary>
        internal IFormatStyleOwner _owner;

        /// <summary>
        /// Null until FormatStyle is first read or a layout is deserialized; the four state styles
        /// below follow the same rule.
        /// </summary>
        private UIFormatStyle _formatStyle;

        private UIFormatStyle _hotFormatStyle;

        private UIFormatStyle _disabledFormatStyle;

        private UIFormatStyle _selectedFormatStyle;

        private UIFormatStyle _pressedFormatStyle;

        #endregion

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Returns null, so this object reports no identifier of its own to the layout reader and
        /// writer.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        /// <summary>
        /// Reports a single object rather than a collection, and the collection element name below
        /// is left null to match.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Each field is replaced by what the reader returns for its element name. If the result is
        /// null, the field stays null and its getter builds a fresh style on the next read.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            this._disabledFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader, "DisabledFormatStyle", typeof(UIFormatStyle), null);
            if (this._disabledFormatStyle != null)
            {
                // Loaded styles are given this object's owner, the same one the getters give to
                // styles they create; a null result is skipped.
                this._disabledFormatStyle._owner = this._owner;
            }
            this._formatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader, "FormatStyle", typeof(UIFormatStyle), null);
            if (this._formatStyle != null)
            {
                this._formatStyle._owner = this._owner;
            }
            this._hotFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader, "HotFormatStyle", typeof(UIFormatStyle), null);
            if (this._hotFormatStyle != null)
            {
                this._hotFormatStyle._owner = this._owner;
            }
            this._pressedFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader, "PressedFormatStyle", typeof(UIFormatStyle), null);
            if (this._pressedFormatStyle != null)
            {
                this._pressedFormatStyle._owner = this._owner;
            }
            this._selectedFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader, "SelectedFormatStyle", typeof(UIFormatStyle), null);
            if (this._selectedFormatStyle != null)
            {
                this._selectedFormatStyle._owner = this._owner;
            }
        }

        /// <summary>
        /// Writes only the styles that exist and are not empty, under the same five element names
        /// Deserialize reads; unread or empty states add nothing to the layout.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this._disabledFormatStyle != null && !this._disabledFormatStyle.IsEmpty())
            {
                info.AddValue("DisabledFormatStyle", this._disabledFormatStyle);
            }
            if (this._formatStyle != null && !this._formatStyle.IsEmpty())
            {
                info.AddValue("FormatStyle", this._formatStyle);
            }
            if (this._hotFormatStyle != null && !this._hotFormatStyle.IsEmpty())
            {
                info.AddValue("HotFormatStyle", this._hotFormatStyle);
            }
            if (this._pressedFormatStyle != null && !this._pressedFormatStyle.IsEmpty())
            {
                info.AddValue("PressedFormatStyle", this._pressedFormatStyle);
            }
            if (this._selectedFormatStyle != null && !this._selectedFormatStyle.IsEmpty())
            {
                info.AddValue("SelectedFormatStyle", this._selectedFormatStyle);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Used when the styles belong to an owner; every style the getters create later shares it.
        /// </summary>
        internal UIStateStyles(IFormatStyleOwner owner)
        {
            this._owner = owner;
        }

        /// <summary>
        /// Leaves the owner null, so styles created through the getters have no owner and Reset
        /// notifies no one.
        /// </summary>
        public UIStateStyles()
        {
        }

        /// <summary>
        /// Creates a copy of the specified styles without an owner.
        /// </summary>
        internal UIStateStyles(UIStateStyles baseStyles)
        {
            this._owner = null;
            // Reads the source through its public properties, so any state style the source had
            // not yet created is created on the source first. Each field then holds a new
            // UIFormatStyle built from the matching source style.
            this._selectedFormatStyle = new UIFormatStyle(baseStyles.SelectedFormatStyle);
            this._disabledFormatStyle = new UIFormatStyle(baseStyles.DisabledFormatStyle);
            this._formatStyle = new UIFormatStyle(baseStyles.FormatStyle);
            this._hotFormatStyle = new UIFormatStyle(baseStyles.HotFormatStyle);
            this._pressedFormatStyle = new UIFormatStyle(baseStyles.PressedFormatStyle);
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Gets the default style applied to all items.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represent the format style used to draw the items.")]
        public UIFormatStyle FormatStyle
        {
            get
            {
                // Created on demand with this object's owner, and later reads return the same
                // instance. The other four state properties follow the same pattern.
                if (this._formatStyle == null)
                {
                    this._formatStyle = new UIFormatStyle(this._owner);
                }

                return this._formatStyle;
            }
        }

        /// <summary>
        /// Gets the style applied to an item when it is hot.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represent the format style used to draw the items when the mouse is over them.")]
        public UIFormatStyle HotFormatStyle
        {
            get
            {
                if (this._hotFormatStyle == null)
                {
                    this._hotFormatStyle = new UIFormatStyle(this._owner);
                }

                return this._hotFormatStyle;
            }
        }

        /// <summary>
        /// Gets the style applied to a disabled item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represent the format style used to draw the disabled items.")]
        public UIFormatStyle DisabledFormatStyle
        {
            get
            {
                if (this._disabledFormatStyle == null)
                {
                    this._disabledFormatStyle = new UIFormatStyle(this._owner);
                }

                return this._disabledFormatStyle;
            }
        }

        /// <summary>
        /// Gets the style applied to a selected item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represent the format style used to draw the selected items.")]
        public UIFormatStyle SelectedFormatStyle
        {
            get
            {
                if (this._selectedFormatStyle == null)
                {
                    this._selectedFormatStyle = new UIFormatStyle(this._owner);
                }

                return this._selectedFormatStyle;
            }
        }

        /// <summary>
        /// Gets the style applied to a pressed or a selected item when the mouse is over the item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represent the format style used to draw the items when they are pressed or when the item is selected and the mouse is over them.")]
        public UIFormatStyle PressedFormatStyle
        {
            get
            {
                if (this._pressedFormatStyle == null)
                {
                    this._pressedFormatStyle = new UIFormatStyle(this._owner);
                }

                return this._pressedFormatStyle;
            }
        }
        #endregion

        #region Reset&Serialization

        /// <summary>
        /// Returns true if any property differs from the default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerialize()
        {
            // Tests the fields rather than the properties, so the check never creates a style. It
            // returns true at the first style that exists and is not empty, and false when all
            // five are null or empty.
            if (this._disabledFormatStyle != null && !this._disabledFormatStyle.IsEmpty())
            {
                return true;
            }
            if (this._formatStyle != null && !this._formatStyle.IsEmpty())
            {
                return true;
            }
            if (this._hotFormatStyle != null && !this._hotFormatStyle.IsEmpty())
            {
                return true;
            }
            if (this._pressedFormatStyle != null && !this._pressedFormatStyle.IsEmpty())
            {
                return true;
            }
            if (this._selectedFormatStyle != null && !this._selectedFormatStyle.IsEmpty())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Reset()
        {
            // Clearing all five references returns every state to its defaults, because each
            // getter builds a new style on its next read.
            this._disabledFormatStyle = null;
            this._formatStyle = null;
            this._hotFormatStyle = null;
            this._pressedFormatStyle = null;
            this._selectedFormatStyle = null;
            // The owner hears about the reset only when one was given; without an owner the fields
            // are cleared silently.
            if (this._owner != null)
            {
                this._owner.PropertyChange();
            }
        }

        #endregion

        #region Other Members

        /// <summary>
        /// New styles with each state's style overlaid by the same state's style of the others
        /// (the values the others set win).
        /// </summary>
        internal UIStateStyles Merge(UIStateStyles stateStyles)
        {
            // The result starts as an ownerless copy built by the copy constructor, so ApplyTo
            // works on the copy's new styles. When the argument is null, that copy is returned
            // unchanged.
            UIStateStyles res = new UIStateStyles(this);
            if (stateStyles == null)
                return res;
            // Each line reads the argument through its getter, which creates that state's style on
            // the argument if it is missing. What ApplyTo returns becomes the result's style for
            // the same state.
            res._formatStyle = res.FormatStyle.ApplyTo(stateStyles.FormatStyle);
            res._hotFormatStyle = res.HotFormatStyle.ApplyTo(stateStyles.HotFormatStyle);
            res._pressedFormatStyle = res.PressedFormatStyle.ApplyTo(stateStyles.PressedFormatStyle);
            res._selectedFormatStyle = res.SelectedFormatStyle.ApplyTo(stateStyles.SelectedFormatStyle);
            res._disabledFormatStyle = res.DisabledFormatStyle.ApplyTo(stateStyles.DisabledFormatStyle);
            return res;
        }

        internal UIStateStyles GetUpdatedStateStyles(UIStateStyles stateStyles)
        {
            // Delegates straight to Merge, so both methods return the same merged copy for the
            // same argument.
            return this.Merge(stateStyles);
        }

        /// <summary>
        /// Frees the brushes and fonts the state styles hold.
        /// </summary>
        internal void Dispose()
        {
            // Only styles that already exist are disposed; the fields are read directly, so
            // cleanup never creates a style.
            if (this._formatStyle != null)
                this._formatStyle.DisposeInternal();
            if (this._hotFormatStyle != null)
                this._hotFormatStyle.DisposeInternal();
            if (this._pressedFormatStyle != null)
                this._pressedFormatStyle.DisposeInternal();
            if (this._selectedFormatStyle != null)
                this._selectedFormatStyle.DisposeInternal();
            if (this._disabledFormatStyle != null)
                this._disabledFormatStyle.DisposeInternal();
        }

        internal void DetachStyles()
        {
            // Calls Detach on each existing style but keeps the references in the fields, so the
            // same style objects are still returned by the getters afterward.
            if (this._formatStyle != null)
            {
                this._formatStyle.Detach();
            }
            if (this._hotFormatStyle != null)
            {
                this._hotFormatStyle.Detach();
            }
            if (this._selectedFormatStyle != null)
            {
                this._selectedFormatStyle.Detach();
            }
            if (this._disabledFormatStyle != null)
            {
                this._disabledFormatStyle.Detach();
            }
            if (this._pressedFormatStyle != null)
            {
                this._pressedFormatStyle.Detach();
            }
        }
        #endregion
    }
}
