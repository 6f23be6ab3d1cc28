// A column of a grid table, a field of Janus.Data. No part holds this class; written from its callers
// (begun: the settings the layout and painters read most; the data member, key and table come from the field).
using System.Drawing;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXColumn : JanusFieldBase
	{
		private bool visible = true;
		private int width = 100;
		private ColumnType columnType = ColumnType.Text;
		private EditType editType = EditType.TextBox;
		private int leftMargin;
		private int topMargin;
		private int rightMargin;
		private int bottomMargin;
		private bool wordWrap;
		private bool actAsSelector;
		private Size boundImageSize = Size.Empty;

		public GridEXColumn()
		{
		}

		public GridEXColumn(string dataMember) : base(dataMember)
		{
		}

		public GridEXTable Table
		{
			get { return this.BaseTable as GridEXTable; }
		}

		public string DataMember
		{
			get { return this.BaseDataMember; }
			set { this.BaseDataMember = value; }
		}

		public string Key
		{
			get { return this.BaseKey; }
			set { this.BaseKey = value; }
		}

		public string Caption
		{
			get { return this.BaseDisplayName; }
			set { this.BaseDisplayName = value; }
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; this.OnSettingsChanged(); }
		}

		public int Width
		{
			get { return this.width; }
			set { this.width = value; this.OnSettingsChanged(); }
		}

		public ColumnType ColumnType
		{
			get { return this.columnType; }
			set { this.columnType = value; this.OnSettingsChanged(); }
		}

		public EditType EditType
		{
			get { return this.editType; }
			set { this.editType = value; }
		}

		public int LeftMargin
		{
			get { return this.leftMargin; }
			set { this.leftMargin = value; this.OnSettingsChanged(); }
		}

		public int TopMargin
		{
			get { return this.topMargin; }
			set { this.topMargin = value; this.OnSettingsChanged(); }
		}

		public int RightMargin
		{
			get { return this.rightMargin; }
			set { this.rightMargin = value; this.OnSettingsChanged(); }
		}

		public int BottomMargin
		{
			get { return this.bottomMargin; }
			set { this.bottomMargin = value; this.OnSettingsChanged(); }
		}

		public bool WordWrap
		{
			get { return this.wordWrap; }
			set { this.wordWrap = value; this.OnSettingsChanged(); }
		}

		public bool ActAsSelector
		{
			get { return this.actAsSelector; }
			set { this.actAsSelector = value; this.OnSettingsChanged(); }
		}

		public Size BoundImageSize
		{
			get { return this.boundImageSize; }
			set { this.boundImageSize = value; this.OnSettingsChanged(); }
		}
	}
}
