/*
 * Wraps one docking panel so that a property grid sees only a named subset of its properties. The
 * filter string picks the subset in filterPanel, which both GetProperties overloads call. The
 * other descriptor queries are forwarded to TypeDescriptor for the same panel. GetPropertyOwner
 * hands back the panel, so edits made through the filtered descriptors are applied to the panel
 * itself.
 */
using System;
using System.ComponentModel;
using Janus.Windows.UI.Dock;
using System.Windows.Forms;
namespace Janus.Windows.UI.Design
{
    internal class UIPanelCustomTypeDescriptor : ICustomTypeDescriptor
    {
        /// <summary>
        /// Source of all forwarded metadata; it is also returned as the owner of every property, so
        /// the grid reads and writes values on this panel.
        /// </summary>
        private UIPanelBase panel;
        /// <summary>
        /// Compared by exact, case-sensitive string: "StaticMode", "AutoHideMode" or
        /// "ObjectSpesific"; any other value, null included, gives an empty property list.
        /// </summary>
        private string filter;

        internal UIPanelCustomTypeDescriptor(UIPanelBase panel, string filter)
        {
            this.panel = panel;
            this.filter = filter;
        }

        #region ICustomTypeDescriptor Members

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(panel);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            // A fixed name is reported instead of the panel's own type name.
            return "UIPanelCustomTypeDescriptor";
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return panel.Name;
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(panel);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(panel);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            // No default property is reported, even if the panel's type declares one.
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(panel, editorBaseType);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(panel, attributes);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(panel);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so both overloads return the same name-based
            // subset.
            return this.filterPanel();
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return this.filterPanel();
        }

        private PropertyDescriptorCollection filterPanel()
        {
            // The panel's full property set, from which the subsets below are picked by name.
            PropertyDescriptorCollection propColl1 = TypeDescriptor.GetProperties(this.panel);

            // Starts empty, and an unrecognised filter returns it unchanged.
            PropertyDescriptorCollection propColl2 = new PropertyDescriptorCollection(null);
            if (this.filter == "StaticMode")
            {
                // Any exception while this subset is being built is shown in a message box rather
                // than thrown; names added before the failure stay in the result.
                try
                {
                    propColl2.Add(propColl1["AlwaysDisplayCaptionInWindowCaption"]);
                    propColl2.Add(propColl1["Caption"]);
                    propColl2.Add(propColl1["CaptionVisible"]);
                    propColl2.Add(propColl1["MarkHiddenTextOnCaption"]);
                    propColl2.Add(propColl1["MaximizedButtonVisible"]);
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            else if (this.filter == "AutoHideMode")
            {
                // Unlike the static subset, this list has no try block, so an exception here
                // reaches the caller.
                propColl2.Add(propColl1["ShowAutoHideInWindowCaption"]);
                propColl2.Add(propColl1["AutoHide"]);
                propColl2.Add(propColl1["AutoHideWhenDocked"]);
                propColl2.Add(propColl1["AllowChangeAutoHideMode"]);
                propColl2.Add(propColl1["CloseButtonVisible"]);
                propColl2.Add(propColl1["MinimizedButtonVisible"]);
                propColl2.Add(propColl1["AllowClose"]);
                propColl2.Add(propColl1["EnableCustomizeButton"]);
                propColl2.Add(propColl1["EnableDisableShadows"]);
                propColl2.Add(propColl1["EnableRestorePanelLocation"]);
                propColl2.Add(propColl1["MaximizeFormOnDoubleClick"]);
                propColl2.Add(propColl1["DimResizeCursorOnSplitterHover"]);
                propColl2.Add(propColl1["DrawInvertedCaptionButton"]);
                propColl2.Add(propColl1["CaptionButtonStyle"]);
                propColl2.Add(propColl1["CaptionButtonSize"]);
                propColl2.Add(propColl1["CaptionButtonSpacing"]);
                propColl2.Add(propColl1["AutoHideCaptionHeight"]);
                propColl2.Add(propColl1["HideButtonVisible"]);
                propColl2.Add(propColl1["TransparencyEnabled"]);
                propColl2.Add(propColl1["TransparencyVisible"]);
                // These two names are added only for UIPanel instances, not for other UIPanelBase
                // types.
                if (this.panel is UIPanel)
                {
                    propColl2.Add(propColl1["DrawCaptionButtonAsCheckbox"]);
                    propColl2.Add(propColl1["DescriptionButtonVisible"]);
                }

            }
            else if (this.filter == "ObjectSpesific")
            {
                // The unfiltered collection is returned as is, so every property of the panel is
                // shown.
                propColl2 = propColl1;
            }
            return propColl2;
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this.panel;
        }

        #endregion
    }
}
