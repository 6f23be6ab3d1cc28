using System;
using System.Collections;

namespace Janus.Web.GridEX.Design
{
    // Maps a table's format style tags to GridEXFormatStyle and names each style after its tag, by which the
    // table sets it (SetFormatStyle); the table's other children are found through the page's tag prefixes.
    internal class GridEXTableBuilder : FilteredPropertiesBuilder
    {
        private static readonly string[] styleTags = new string[] {
            "AlternatingRowFormatStyle", "GroupByBoxInfoFormatStyle", "GroupIndentFormatStyle", "GroupRowFormatStyle",
            "GroupRowIndentJunctionFormatStyle", "GroupTotalRowFormatStyle", "HeaderFormatStyle", "NewRowFormatStyle",
            "PreviewRowFormatStyle", "RowFormatStyle", "RowHotFormatStyle", "RowPressedFormatStyle",
            "TableHeaderFormatStyle", "TotalRowFormatStyle" };

        public GridEXTableBuilder() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            foreach (string tag in styleTags)
                filteredProperties.Add(tag, typeof(GridEXFormatStyle));
        }

        public override Type GetChildControlType(string tagName, IDictionary attribs)
        {
            Type type = FindProperty(ref tagName);
            if (type == null)
                return base.GetChildControlType(tagName, attribs);
            if (!attribs.Contains("NamingProperty"))
                attribs.Add("NamingProperty", tagName);
            return type;
        }
    }
}
