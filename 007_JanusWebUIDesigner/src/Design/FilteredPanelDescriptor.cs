/*
 * Exposes a docking panel to property tools through a descriptor that forwards attributes,
 * converter, editor, events and component name to the panel, but returns a filtered property list
 * chosen by a filter string given at construction. GetProperties builds that list by picking named
 * descriptors from the panel's full collection, so the values shown are still read and written on
 * the panel itself.
 */
using System;
using System.ComponentModel;
using Janus.Web.UI.Dock;

namespace Janus.Web.UI.Designer.Design
{
    internal class FilteredPanelDescriptor : ICustomTypeDescriptor
    {
        /// <summary>
        /// Source of every forwarded call and of the full property collection that gets filtered.
        /// </summary>
        private UIPanelBase mOwnerPanel;
        /// <summary>
        /// Compared by exact, case-sensitive string equality, so a value matching no branch yields
        /// an empty property list.
        /// </summary>
        private string mFilter;

        internal FilteredPanelDescriptor(UIPanelBase panel, string filter)
        {
            this.mOwnerPanel = panel;
            this.mFilter = filter;
        }

        #region ICustomTypeDescriptor Members

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(mOwnerPanel);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            // Fixed class name, independent of the wrapped panel's actual type.
            return global::a.jd("ᒾᒲᒹᓊᓗᓎᓕ");
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            // The panel's Key is used as the component name.
            return mOwnerPanel.Key;
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(mOwnerPanel);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(mOwnerPanel);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            // No default property is reported, whatever the filter.
            return null;
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(mOwnerPanel, editorBaseType);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(mOwnerPanel, attributes);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(mOwnerPanel);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so both overloads return the same filter-based
            // selection.
            return this.GetProperties();
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return this.GetProperties();
        }

        /// <summary>
        /// Each call rebuilds the selection from the panel's current descriptors.
        /// </summary>
        private PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection col = TypeDescriptor.GetProperties(mOwnerPanel);
            PropertyDescriptorCollection newCol = new PropertyDescriptorCollection(null);
            // Smallest selection: only two named descriptors.
            if (this.mFilter == global::a.jd("ᒫᓎᓑᓊᓟᓒᓘᓛ"))
            {
                // Any exception here is swallowed, so the method returns whatever had been added
                // before the failure.
                try
                {
                    newCol.Add(col[global::a.jd("ᒪᓕᓕᓘᓠᒻᓎᓜᓒᓣᓎ")]);
                    newCol.Add(col[global::a.jd("ᒾᓜᓎᒪᓌᓝᓒᓟᓎᒬᓊᓙᓝᓒᓘᓗᒼᓝᓢᓕᓎ")]);
                }
                catch { }
            }
            else if (this.mFilter == global::a.jd("ᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"))
            {
                // Unlike the branch above, these lookups have no try block, so an exception here
                // propagates to the caller.
                newCol.Add(col[global::a.jd("ᒬᓊᓙᓝᓒᓘᓗᒿᓒᓜᓒᓋᓕᓎ")]);
                newCol.Add(col[global::a.jd("ᒲᓗᓏᓘᒽᓎᓡᓝ")]);
                newCol.Add(col[global::a.jd("ᒽᓎᓡᓝᒪᓕᓒᓐᓗᓖᓎᓗᓝ")]);
                newCol.Add(col[global::a.jd("ᒲᓖᓊᓐᓎᒪᓕᓒᓐᓗᓖᓎᓗᓝ")]);
                newCol.Add(col[global::a.jd("ᒲᓗᓏᓘᒽᓎᓡᓝᒪᓕᓒᓐᓗᓖᓎᓗᓝ")]);
                newCol.Add(col[global::a.jd("ᒬᓊᓙᓝᓒᓘᓗᒭᓒᓜᓙᓕᓊᓢᒶᓘᓍᓎ")]);
                newCol.Add(col[global::a.jd("ᒬᓊᓙᓝᓒᓘᓗᒱᓎᓒᓐᓑᓝ")]);
                newCol.Add(col[global::a.jd("ᒪᓞᓝᓘᒱᓒᓍᓎᒽᓊᓋᒭᓒᓜᓙᓕᓊᓢ")]);
                newCol.Add(col[global::a.jd("ᒪᓞᓝᓘᒱᓒᓍᓎᒫᓞᓝᓝᓘᓗᒿᓒᓜᓒᓋᓕᓎ")]);
                newCol.Add(col[global::a.jd("ᒬᓕᓘᓜᓎᒫᓞᓝᓝᓘᓗᒿᓒᓜᓒᓋᓕᓎ")]);
                newCol.Add(col[global::a.jd("ᒲᓖᓊᓐᓎ")]);
                newCol.Add(col[global::a.jd("ᒵᓊᓛᓐᓎᒲᓖᓊᓐᓎ")]);
                newCol.Add(col[global::a.jd("ᒫᓘᓛᓍᓎᓛᒬᓊᓙᓝᓒᓘᓗ")]);
                newCol.Add(col[global::a.jd("ᒫᓘᓛᓍᓎᓛᒬᓊᓙᓝᓒᓘᓗᒬᓘᓕᓘᓛ")]);
                newCol.Add(col[global::a.jd("ᒫᓘᓛᓍᓎᓛᒹᓊᓗᓎᓕ")]);
                newCol.Add(col[global::a.jd("ᒫᓘᓛᓍᓎᓛᒹᓊᓗᓎᓕᒬᓘᓕᓘᓛ")]);
                newCol.Add(col[global::a.jd("ᒬᓊᓙᓝᓒᓘᓗᒼᓝᓢᓕᓎ")]);
                newCol.Add(col[global::a.jd("ᒬᓊᓙᓝᓒᓘᓗᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")]);
                newCol.Add(col[global::a.jd("ᒪᓌᓝᓒᓟᓎᒬᓊᓙᓝᓒᓘᓗᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")]);
                newCol.Add(col[global::a.jd("ᒲᓗᓏᓘᒽᓎᓡᓝᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")]);
                // Only panels of type UIPanel get these two extra entries, after the common list.
                if (this.mOwnerPanel is UIPanel)
                {
                    newCol.Add(col[global::a.jd("ᒲᓗᓗᓎᓛᒪᓛᓎᓊᒼᓝᓢᓕᓎ")]);
                    newCol.Add(col[global::a.jd("ᒲᓗᓗᓎᓛᒬᓘᓗᓝᓊᓒᓗᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")]);
                }
            }
            else if (this.mFilter == global::a.jd("ᒪᓕᓕ"))
            {
                // The panel's own collection is returned as is instead of the new one.
                newCol = col;
            }
            // The order of Add calls above is the order of the returned collection.
            return newCol;
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            // Makes property descriptors act on the panel, not on this wrapper.
            return mOwnerPanel;
        }

        #endregion
    }
}
