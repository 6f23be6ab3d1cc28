/*
 * Restores the GridEX control's settings from a saved layout by reading each one from a
 * JanusLayoutReader and assigning it to the matching property. Most settings are fetched with
 * JanusLayoutReader.GetPropertyValue, which takes a key, a target type and a fallback value, and
 * the result is cast to the property's type. Four composite objects are filled in place through
 * the reader's indexer. The built-in texts are handled last: first the whole collection, then five
 * individual entries that are written over it.
 */
namespace Janus.Web.GridEX
{
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;
    using Janus.Data;
    using System.Data;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
    {
        /// <summary>
        /// Assigns every layout-backed setting in a fixed order, one statement per setting. The
        /// reader is the only input and nothing is returned; the control's own properties receive
        /// the result. A stored value whose runtime type does not match the cast target makes the
        /// unboxing or reference cast throw InvalidCastException, which stops the method and leaves
        /// later properties unassigned.
        /// </summary>
        private void ReadLayoutProperties(JanusLayoutReader reader)
        {
            // Each simple setting follows one pattern: a key built by an a.asl call, the expected
            // type, and a fallback value as the last argument, with the returned object cast to
            // the property's type.
            this.AllowAddNew = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓕᓘᓠᒪᓍᓍᒷᓎᓠ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.AllowChildTableGroups = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓕᓘᓠᒬᓑᓒᓕᓍᒽᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), typeof(bool), false);
            this.AllowColumnDrag = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓕᓘᓠᒬᓘᓕᓞᓖᓗᒭᓛᓊᓐ"), typeof(bool), true);
            this.AllowDelete = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.AllowEdit = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), typeof(InheritableBoolean), InheritableBoolean.False);
            // Enum-typed settings are unboxed straight to their enum, so the stored value must
            // already be that enum type, not a plain integer or string.
            this.AllowPaging = (AllowPaging)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓕᓘᓠᒹᓊᓐᓒᓗᓐ"), typeof(AllowPaging), global::Janus.Web.GridEX.AllowPaging.Automatic);
            this.AllowUserInteraction = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓕᓘᓠᒾᓜᓎᓛᒲᓗᓝᓎᓛᓊᓌᓝᓒᓘᓗ"), typeof(bool), true);
            this.AlternatingColors = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒬᓘᓕᓘᓛᓜ"), typeof(bool), false);
            // The fallback here is the result of an a.asl call rather than string.Empty, unlike
            // the other image properties further down.
            this.AscendingSortImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓜᓌᓎᓗᓍᓒᓗᓐᒼᓘᓛᓝᒲᓖᓊᓐᓎ"), typeof(string), global::a.asl("ᓓᓜᓜᓘᓛᓝᓊᓜᓌᒗᓐᓒᓏ"));
            this.AutomaticSort = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒪᓞᓝᓘᓖᓊᓝᓒᓌᒼᓘᓛᓝ"), typeof(bool), true);
            this.BoundMode = (BoundMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒫᓘᓞᓗᓍᒶᓘᓍᓎ"), typeof(BoundMode), global::Janus.Web.GridEX.BoundMode.Bound);
            this.CallBackLoadingImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ"), typeof(string), global::a.asl("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"));
            this.CellToolTip = (CellToolTip)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"), typeof(CellToolTip), global::Janus.Web.GridEX.CellToolTip.UseCellToolTipText);
            this.CellToolTipText = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"), typeof(string), string.Empty);
            this.ChildLoadingMode = (ChildLoadingMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓑᓒᓕᓍᒵᓘᓊᓍᓒᓗᓐᒶᓘᓍᓎ"), typeof(ChildLoadingMode), global::Janus.Web.GridEX.ChildLoadingMode.OnDemand);
            this.ColumnAutoResize = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"), typeof(bool), false);
            this.ColumnHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.ColumnSetHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.ColumnSetNavigation = (ColumnSetNavigation)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒬᓘᓕᓞᓖᓗᒼᓎᓝᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗ"), typeof(ColumnSetNavigation), global::Janus.Web.GridEX.ColumnSetNavigation.Row);
            // Restores the data source identifier with an empty fallback, so the control's binding
            // target comes from the layout like any other string setting.
            this.DataSourceID = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒭᓊᓝᓊᒼᓘᓞᓛᓌᓎᒲᒭ"), typeof(string), string.Empty);
            this.DefaultFilterRowComparison = (FilterConditionOperator)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ"), typeof(FilterConditionOperator), FilterConditionOperator.Default);
            this.DescendingSortImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒭᓎᓜᓌᓎᓗᓍᓒᓗᓐᒼᓘᓛᓝᒲᓖᓊᓐᓎ"), typeof(string), global::a.asl("ᓓᓜᓜᓘᓛᓝᓍᓎᓜᓌᒗᓐᓒᓏ"));
            this.DropDownButtonPressedImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒹᓛᓎᓜᓜᓎᓍᒲᓖᓊᓐᓎ"), typeof(string), string.Empty);
            this.DropDownButtonImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒲᓖᓊᓐᓎ"), typeof(string), string.Empty);
            this.DropDownButtonHotImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒱᓘᓝᒲᓖᓊᓐᓎ"), typeof(string), string.Empty);
            // This fallback is also produced by an a.asl call; it is a longer string than the
            // image fallbacks.
            this.EditorsFrameUrl = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒮᓍᓒᓝᓘᓛᓜᒯᓛᓊᓖᓎᒾᓛᓕ"), typeof(string), global::a.asl("ᒘᓊᓜᓙᓗᓎᓝᓈᓌᓕᓒᓎᓗᓝᒘᓓᓊᓗᓞᓜᓈᓠᓎᓋᓈᓐᓛᓒᓍᓎᓡᒘᓒᓖᓊᓐᓎᓜᒘᓋᓕᓊᓗᓔᒗᓑᓝᓖᓕ"));
            this.ExpandableGroups = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒮᓡᓙᓊᓗᓍᓊᓋᓕᓎᒰᓛᓘᓞᓙᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.FilterMode = (FilterMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ"), typeof(FilterMode), global::Janus.Web.GridEX.FilterMode.None);
            this.FilterRowButtonStyle = (FilterRowButtonStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒫᓞᓝᓝᓘᓗᒼᓝᓢᓕᓎ"), typeof(FilterRowButtonStyle), global::Janus.Web.GridEX.FilterRowButtonStyle.ClearButton);
            this.GroupByBoxVisible = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒿᓒᓜᓒᓋᓕᓎ"), typeof(bool), true);
            // Unit is a struct, so the cast unboxes and needs an exact Unit value; the fallback is
            // Unit.Pixel(0x10), which is 16 pixels.
            this.GroupIndent = (Unit)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝ"), typeof(Unit), Unit.Pixel(0x10));
            this.GroupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒰᓛᓘᓞᓙᒶᓘᓍᓎ"), typeof(GroupMode), global::Janus.Web.GridEX.GroupMode.Expanded);
            this.GroupRowVisualStyle = (GroupRowVisualStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒰᓛᓘᓞᓙᒻᓘᓠᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), typeof(GroupRowVisualStyle), global::Janus.Web.GridEX.GroupRowVisualStyle.Standard);
            this.GroupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᓜ"), typeof(GroupTotals), global::Janus.Web.GridEX.GroupTotals.Never);
            this.GroupExpandImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒰᓛᓘᓞᓙᒮᓡᓙᓊᓗᓍᒲᓖᓊᓐᓎ"), typeof(string), string.Empty);
            this.GroupCollapseImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒰᓛᓘᓞᓙᒬᓘᓕᓕᓊᓙᓜᓎᒲᓖᓊᓐᓎ"), typeof(string), string.Empty);
            this.HeaderSelectorMode = (HeaderSelectorMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒱᓎᓊᓍᓎᓛᒼᓎᓕᓎᓌᓝᓘᓛᒶᓘᓍᓎ"), typeof(HeaderSelectorMode), global::Janus.Web.GridEX.HeaderSelectorMode.SelectAllRows);
            this.HideColumnsWhenGrouped = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.Hierarchical = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"), typeof(bool), false);
            // Same unboxing rule as above; the fallback is Unit.Pixel(0x12), which is 18 pixels.
            this.Indent = (Unit)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒲᓗᓍᓎᓗᓝ"), typeof(Unit), Unit.Pixel(0x12));
            this.InvalidValueAction = (InvalidValueAction)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒲᓗᓟᓊᓕᓒᓍᒿᓊᓕᓞᓎᒪᓌᓝᓒᓘᓗ"), typeof(InvalidValueAction), global::Janus.Web.GridEX.InvalidValueAction.DiscardChanges);
            this.KeepCurrentPage = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒴᓎᓎᓙᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎ"), typeof(bool), false);
            this.KeepSelectionOnSort = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒴᓎᓎᓙᒼᓎᓕᓎᓌᓝᓒᓘᓗᒸᓗᒼᓘᓛᓝ"), typeof(bool), true);
            this.NewRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒷᓎᓠᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), typeof(NewRowPosition), global::Janus.Web.GridEX.NewRowPosition.TopRow);
            this.OperationMode = (OperationMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ"), typeof(OperationMode), global::Janus.Web.GridEX.OperationMode.Server);
            // Composite settings are not replaced; the reader's indexer returns a PropertyValue,
            // or null when the layout has nothing under that key.
            PropertyValue value2 = reader[global::a.asl("ᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒼᓎᓝᓝᓒᓗᓐᓜ")];
            if (value2 != null)
            {
                // Deserializes into the existing PageNavigatorSettings object rather than
                // assigning a new one, so any state not covered by the stored data stays as it
                // was. When value2 is null nothing is done and the object keeps its current
                // values, because there is no reset branch here.
                value2.DeserializeObject(this.PageNavigatorSettings);
            }
            this.RepeatBrokenHierarchy = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓎᓙᓎᓊᓝᒫᓛᓘᓔᓎᓗᒱᓒᓎᓛᓊᓛᓌᓑᓢ"), typeof(bool), true);
            this.RepeatHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.True);
            this.RecordCollapseImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓎᓌᓘᓛᓍᒬᓘᓕᓕᓊᓙᓜᓎᒲᓖᓊᓐᓎ"), typeof(string), string.Empty);
            this.RecordExpandImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓎᓌᓘᓛᓍᒮᓡᓙᓊᓗᓍᒲᓖᓊᓐᓎ"), typeof(string), string.Empty);
            this.RenderGroupRowsInStrictMode = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒻᓘᓠᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ"), typeof(bool), true);
            this.RightToLeft = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓒᓐᓑᓝᒽᓘᒵᓎᓏᓝ"), typeof(bool), false);
            this.RowCheckStateBehavior = (RowCheckStateBehavior)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓘᓠᒬᓑᓎᓌᓔᒼᓝᓊᓝᓎᒫᓎᓑᓊᓟᓒᓘᓛ"), typeof(RowCheckStateBehavior), global::Janus.Web.GridEX.RowCheckStateBehavior.CheckIndividualRows);
            this.RowHeaderEditImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒮᓍᓒᓝᒲᓖᓊᓐᓎ"), typeof(string), global::a.asl("ᓎᓍᓒᓝᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ"));
            this.RowHeaderFilterImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓒᓕᓝᓎᓛᒲᓖᓊᓐᓎ"), typeof(string), global::a.asl("ᓓᓜᒯᓒᓕᓝᓎᓛᒗᓐᓒᓏ"));
            this.RowHeaderNewImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒷᓎᓠᒲᓖᓊᓐᓎ"), typeof(string), global::a.asl("ᓗᓎᓠᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ"));
            this.RowHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.RowHeaderContent = (RowHeaderContent)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ"), typeof(RowHeaderContent), global::Janus.Web.GridEX.RowHeaderContent.RowHeaderText);
            this.RowStateMode = (RowStateMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒻᓘᓠᒼᓝᓊᓝᓎᒶᓘᓍᓎ"), typeof(RowStateMode), global::Janus.Web.GridEX.RowStateMode.Complete);
            // Same in-place pattern as PageNavigatorSettings: a missing entry leaves
            // ScrollBarFormatStyle untouched.
            PropertyValue value3 = reader[global::a.asl("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
            if (value3 != null)
            {
                value3.DeserializeObject(this.ScrollBarFormatStyle);
            }
            // SchemeItems are deserialized into the existing collection object; a null lookup
            // skips the step entirely.
            PropertyValue value4 = reader[global::a.asl("ᒼᓌᓑᓎᓖᓎᒲᓝᓎᓖᓜ")];
            if (value4 != null)
            {
                value4.DeserializeObject(this.SchemeItems);
            }
            this.SelectionMode = (SelectionMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒼᓎᓕᓎᓌᓝᓒᓘᓗᒶᓘᓍᓎ"), typeof(SelectionMode), global::Janus.Web.GridEX.SelectionMode.SingleSelection);
            this.SendDataKeyValuesToClient = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒼᓎᓗᓍᒭᓊᓝᓊᒴᓎᓢᒿᓊᓕᓞᓎᓜᒽᓘᒬᓕᓒᓎᓗᓝ"), typeof(bool), false);
            this.SendHiddenColumnsToClient = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒼᓎᓗᓍᒱᓒᓍᓍᓎᓗᒬᓘᓕᓞᓖᓗᓜᒽᓘᒬᓕᓒᓎᓗᓝ"), typeof(bool), false);
            this.SelectOnExpand = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒼᓎᓕᓎᓌᓝᒸᓗᒮᓡᓙᓊᓗᓍ"), typeof(bool), true);
            this.TableHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ"), typeof(InheritableBoolean), InheritableBoolean.False);
            // Fallback spacing is Unit.Pixel(4), 4 pixels, with the same exact-type unboxing
            // requirement.
            this.TableSpacing = (Unit)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ"), typeof(Unit), Unit.Pixel(4));
            this.ToolTip = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒽᓘᓘᓕᒽᓒᓙ"), typeof(string), string.Empty);
            this.TotalImage = (string)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒽᓘᓝᓊᓕᒲᓖᓊᓐᓎ"), typeof(string), global::a.asl("ᓜᓞᓖᒗᓐᓒᓏ"));
            this.TotalRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.TotalRowPosition = (TotalRowPosition)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ"), typeof(TotalRowPosition), global::Janus.Web.GridEX.TotalRowPosition.BottomScrollable);
            this.TreeLines = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒽᓛᓎᓎᒵᓒᓗᓎᓜ"), typeof(bool), true);
            this.UpdateMode = (UpdateMode)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"), typeof(UpdateMode), global::Janus.Web.GridEX.UpdateMode.RowUpdate);
            this.UpdateOnLeave = (bool)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"), typeof(bool), true);
            this.UseGroupRowSelector = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"), typeof(InheritableBoolean), InheritableBoolean.False);
            this.VisualStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(reader, global::a.asl("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), typeof(VisualStyle), global::Janus.Web.GridEX.VisualStyle.Office2003Blue);
            // BuiltInTexts is the only composite object that is reset when the layout lacks it, so
            // its state after this block always reflects the layout rather than earlier values.
            PropertyValue value5 = reader[global::a.asl("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜ")];
            if (value5 != null)
            {
                value5.DeserializeObject(this.BuiltInTexts);
            }
            else
            {
                // Reset runs before the five individual text overrides below; reversing the order
                // would wipe those overrides.
                this.BuiltInTexts.Reset();
            }
            // value6 is reused for five separate lookups; each reassignment replaces the previous
            // result, and the initial null is overwritten at once.
            PropertyValue value6 = null;
            value6 = reader[global::a.asl("ᒬᓊᓕᓎᓗᓍᓊᓛᒷᓘᓗᓎᒽᓎᓡᓝ")];
            // The && short-circuits, so GetValue is never called on a null value6. string.Compare
            // with ignoreCase true returns 0 for strings that differ only in case, and it treats
            // two nulls as equal. For example, with a current entry of "None" and a stored "NONE",
            // Compare returns 0, no assignment happens, and the existing casing is kept.
            if ((value6 != null) && (string.Compare(this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton], (string)value6.GetValue(typeof(string)), true) != 0))
            {
                // GetValue is called a second time here instead of reusing the result from the
                // condition, so the stored string is converted twice.
                this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton] = (string)value6.GetValue(typeof(string));
            }
            // Same override pattern for the calendar's today-button text: it is written only when
            // it is present and differs from the current entry, ignoring case.
            value6 = reader[global::a.asl("ᒬᓊᓕᓎᓗᓍᓊᓛᒽᓘᓍᓊᓢᒽᓎᓡᓝ")];
            if ((value6 != null) && (string.Compare(this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton], (string)value6.GetValue(typeof(string)), true) != 0))
            {
                this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton] = (string)value6.GetValue(typeof(string));
            }
            // Override for the text shown when the grid has no rows, using the same presence and
            // case-insensitive difference check.
            value6 = reader[global::a.asl("ᒮᓖᓙᓝᓢᒰᓛᓒᓍᒽᓎᓡᓝ")];
            if ((value6 != null) && (string.Compare(this.BuiltInTexts[GridEXBuiltInText.EmptyGridInfo], (string)value6.GetValue(typeof(string)), true) != 0))
            {
                this.BuiltInTexts[GridEXBuiltInText.EmptyGridInfo] = (string)value6.GetValue(typeof(string));
            }
            // Override for the group-by box information text; it is applied after the whole
            // BuiltInTexts collection was deserialized or reset, so it wins over that collection's
            // entry.
            value6 = reader[global::a.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒽᓎᓡᓝ")];
            if ((value6 != null) && (string.Compare(this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo], (string)value6.GetValue(typeof(string)), true) != 0))
            {
                this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo] = (string)value6.GetValue(typeof(string));
            }
            // Last override, for the down-level-browser variant of the group-by box text. It is
            // checked independently of the previous entry, so either one can be present without
            // the other.
            value6 = reader[global::a.asl("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒽᓎᓡᓝᒯᓘᓛᒭᓘᓠᓗᒵᓎᓟᓎᓕᒫᓛᓘᓠᓜᓎᓛᓜ")];
            if ((value6 != null) && (string.Compare(this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfoTextForDownLevelBrowsers], (string)value6.GetValue(typeof(string)), true) != 0))
            {
                this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfoTextForDownLevelBrowsers] = (string)value6.GetValue(typeof(string));
            }
        }
    }
}
