// A column's settings in the grid's layout files and layouts.
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEXColumn : IJanusXmlLayoutsSupport
	{
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			info.AddValue("Key", this.Key);
			info.AddValue("DataMember", this.DataMember);
			info.AddValue("Caption", this.Caption);
			info.AddValue("Width", this.Width);
			info.AddValue("Visible", this.Visible);
			info.AddValue("Position", this.Position);
			info.AddValue("ColumnType", this.ColumnType);
			info.AddValue("EditType", this.EditType);
			if (this.FormatString.Length > 0)
				info.AddValue("FormatString", this.FormatString);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.Key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), this.Key);
			this.DataMember = (string)JanusLayoutReader.GetPropertyValue(info, "DataMember", typeof(string), this.DataMember);
			this.Caption = (string)JanusLayoutReader.GetPropertyValue(info, "Caption", typeof(string), this.Caption);
			this.Width = (int)JanusLayoutReader.GetPropertyValue(info, "Width", typeof(int), this.Width);
			this.Visible = (bool)JanusLayoutReader.GetPropertyValue(info, "Visible", typeof(bool), this.Visible);
			this.ColumnType = (ColumnType)JanusLayoutReader.GetPropertyValue(info, "ColumnType", typeof(ColumnType), this.ColumnType);
			this.EditType = (EditType)JanusLayoutReader.GetPropertyValue(info, "EditType", typeof(EditType), this.EditType);
			this.FormatString = (string)JanusLayoutReader.GetPropertyValue(info, "FormatString", typeof(string), this.FormatString);
		}

		// The place the layout gives the column, set once all the table's columns are read.
		internal int LayoutPosition(JanusLayoutReader info)
		{
			return (int)JanusLayoutReader.GetPropertyValue(info, "Position", typeof(int), this.Position);
		}
	}
}
