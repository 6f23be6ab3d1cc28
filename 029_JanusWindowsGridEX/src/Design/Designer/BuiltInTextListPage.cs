/*
 * Shows every GridEXBuiltInText entry in a grid and writes the user's edits back into a
 * GridEXBuiltInTextList. The constructor fills a DataTable with one row per enum value (its
 * number, name, default text and current text) and binds it to the grid. Users type new text in
 * the "value" column or press the button column to clear it. CommitChanges copies each row's
 * "value" back into the list, so edits reach the list only when it is called.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Design.Designer
{
	internal class BuiltInTextListPage : UserControl, IDesignerPage
	{
		private System.ComponentModel.Container components=null;
		private GridEXBuiltInTextList builtInTextList ;
		private DataTable dataTable;
		private GridEX gridEX1;
		private object selectedObject;

		public BuiltInTextListPage(GridEXBuiltInTextList textList)
		{
			InitializeComponent();
			builtInTextList = textList;

			this.FillData();
			gridEX1.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this._onColumnButtonClick);
            // column3Name0 is the button column from the design-time layout; it shows the same
            // "value" field and is placed first.
            gridEX1.RootTable.Columns["column3Name0"].AllowSize = false;
            gridEX1.RootTable.Columns["column3Name0"].Width = 45;
            gridEX1.RootTable.Columns["column3Name0"].TextAlignment = TextAlignment.Center;
            gridEX1.RootTable.Columns[0].Width = 100;
	        // (the original also drew this list's edit controls in the Office 2003 style through per-area visual
	        // styles, which 029's grid does not hold)
            gridEX1.ThemedAreas ^= ThemedArea.EditControls;
            gridEX1.CellToolTip = CellToolTip.TruncatedText;
		}

		private void _onColumnButtonClick(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
		{
			// Clears the current row's new value; CommitChanges turns DBNull into null for that
			// entry.
			gridEX1.SetValue("value", DBNull.Value);
		}

		private void FillData()
		{
			//Create a datatable used to fill the grid
			dataTable = new DataTable("InternationalText");
			DataColumn dcType = new DataColumn("Type", typeof(int));
			dataTable.Columns.Add(dcType);
			DataColumn dcName = new DataColumn("Name", typeof(string));
			dcName.ReadOnly=true;
			dataTable.Columns.Add(dcName);
			DataColumn dcDefaultValue = new DataColumn("DefaultValue", typeof(string));
			dcDefaultValue.ReadOnly=true;
			dataTable.Columns.Add(dcDefaultValue);
			// The only editable column; Name and DefaultValue are read-only, so edits can only
			// change this field.
			DataColumn dcNewValue = new DataColumn("value", typeof(string));
			dataTable.Columns.Add(dcNewValue);

			//Fill in the table rows
			GridEXBuiltInText type;
			DataRow row;
			// Casting 0..count-1 to the enum assumes its values are contiguous from zero; a gap
			// would give rows with numeric names.
			int iNumTypes = Enum.GetNames(typeof(GridEXBuiltInText)).Length;
			for (int n=0; n<iNumTypes; n++)
			{
				type = (GridEXBuiltInText)n;
				row = dataTable.NewRow();
				// Stores the enum's number so CommitChanges can cast it back and find the entry to
				// update.
				row[dcType] = (int)n;
				row[dcName] = type.ToString();
				row[dcDefaultValue] = builtInTextList.GetDefaultValue(type);
				row[dcNewValue] = builtInTextList.GetCurrentValue(type);
				dataTable.Rows.Add(row);
			}
			
			//Load data into the grid
			gridEX1.DataSource=dataTable;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
			this.gridEX1 = new Janus.Windows.GridEX.GridEX();
            ((System.ComponentModel.ISupportInitialize)(this.gridEX1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridEX1
			// 
			this.gridEX1.ColumnAutoResize = true;
			gridEXLayout1.LayoutString = "<GridEXLayoutData><RootTable><Columns Collection=\"true\"><Column0><AllowSize>Fal" +
				"se</AllowSize><AllowSort>False</AllowSort><DataMember>Name</DataMember><SortInd" +
				"ex>-1</SortIndex><AutoSizeMode>None</AutoSizeMode><HorizontalAlignment>Left</Hor" +
				"izontalAlignment><Caption>Name</Caption><Key>column0Name0</Key><Position>1</Posi" +
				"tion></Column0><Column1><AllowEdit>False</AllowEdit><DataMember>DefaultValue</DataMembe" +
				"r><ErrorMessage /><SortIndex>-1</SortIndex><CellStyle><BackColor>STRC:White</Bac" +
				"kColor><BorderColor>STRC:DimGray</BorderColor><FontSize>8.25</FontSize></CellStyl" +
				"e><CellToolTip>DefaultValue</CellToolTip><Caption>DefaultValue</Caption><Key>col" +
				"umn1Name0</Key><Position>2</Position><AutoSizeMode>None</AutoSizeMode></Column1>" +
				"<Column2><AllowEdit>Yes</AllowEdit><DataMember>value</DataMember><SortIndex>-1</" +
				"SortIndex><EditType>TextBox</EditType><TextAlignment>Far</TextAlignment><CellTool" +
				"Tip>New Value</CellToolTip><CellButtonPosition>Inside</CellButtonPosition><Key>co" +
				"lumn2Name0</Key><Position>3</Position></Column2><Column3><FilterEditType>None</Fi" +
				"lterEditType><AllowEdit>False</AllowEdit><AllowSort>False</AllowSort><DataMember" +
				">value</DataMember><EditType>Button</EditType><SortIndex>-1</SortIndex><CellStyle" +
				"><BackColor>#FAF3D6</BackColor><BorderColor>STRC:DimGray</BorderColor><FontSize>" +
				"8.25</FontSize></CellStyle><ButtonImage><ImageList Images=\"AAADAQAC/f///wEBAAIBAP/////////" +
				"/////////////////////////8BAAAAAAACAAAA////AAD//////AAAACAaAAEAAAAA/v//AAAAAAD//w" +
				"AAAAAAAAAAAAQEA/////wD///////////////8AAAAA////////////////////////////////////" +
				"/3oJcFwAAAABdFJOUwBA5thmAAAAIPSURBVEiJdZRNiBxVEMf/rz7m7WZm0umZzPR8xWQnu+sEV" +
				"xAiWVgVdiFKOgpZw5esBlhyExbCiih4MSqCFwkkR5GAIhgkik+V50IQXchB0V2EddzZ/UDIZjKZ6Z15" +
				"77tpPLgToqeq+f6Veq/UAw9gFEAEIIuiKFUwmpnY2vqk2+0+6/v+d8w8KaY+IIpiPxTvCO5WhLyLiITsP" +
				"M+Lcw+KYr6ehUH1s998iGX9Z4T1nfsw9A6Aa6vwVx7E8KcfIBXMZJYxAzBWIWpI2P74CuQ9QRDftNYeU" +
				"0RgRwAif9/DlkCQxCvM2A8Fw5oaXAQwD+Ap88BFmVixkZ55EXtu+sVjkAONVFEUpABgmIspkMr8ppapL" +
				"eESlLMKkWyGl3wIA+gF8CpQNMn5K5+0ZeMozHSEpDDweESYiBQC+Mea8AFBum7/YlC6Q7R7n+xEANHY8C" +
				"gAUWqh/9wU6U3chdxhml0A4SEQSgNsAPGNMxwuC+GapVHo6VFo5I0xjnMULfPjVqxAArEWQzyHoLcNUiT" +
				"4B6Byf03n7BJQyUiUA5+I4XhRCNBzHeSmXy+0kCZFEEYx5sVZ50+fz8TQ0T0PI6iU/CACQn4c9NwdxW3zS" +
				"WnsQwBCAJequ/h5tAuVyuW/3rsnN69aN1UtTMISW5eZS7unpWQaAsFaDmVkAyH8FWJHNZr0IFLz9yvVo4" +
				"9AtUo2WK4GUK/rnpXR0dCwJITy3nLPxMQCQ52F6emKEAdWspzcRQtgfqoQAsLi4+ON/cqFQ6JubmwMAKA" +
				"W12FgCgH/O/bT6xz+tVkplMpk4n88fJiIGgNtuvx1Eq9PsSxmDMAx9ImoCUESk20PD2UKhcOCq7+Ngb8VD" +
				"dzmdgFZSkkROux3AwtVEsc0u59ZSQ8PfVTwMKGUhhACwINOQ5HK5tal0+q2hoaEth/t7HyxWKnKx3mYBwGk" +
				"m5rm9NXztyq+p6amaZVkFYA4AqdbWVm3fYwAwxrAfYBoA8BintzHGu/8D0UUfEG1k+DIAAAAASUVORK5C" +
				"YII=\" /></ButtonImage><DataMember>value</DataMember><EditType>TextBox</EditType><Se" +
				"lectAllOnMouseFocus>True</SelectAllOnMouseFocus><TextAlignment>Far</TextAlignment" +
				"><Key>column3Name0</Key><Position>0</Position></Column3></Columns><GroupCondition" +
				" /></RootTable></GridEXLayoutData>";
			this.gridEX1.DesignTimeLayout = gridEXLayout1;
			this.gridEX1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridEX1.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
			this.gridEX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.gridEX1.GroupByBoxVisible = false;
			this.gridEX1.Name = "Grid";
			this.gridEX1.Size = new System.Drawing.Size(432, 360);
			this.gridEX1.TabIndex = 0;
			this.Controls.Add(this.gridEX1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "InternationalTextEditor";
			this.Size = new System.Drawing.Size(432, 360);
			((System.ComponentModel.ISupportInitialize)(this.gridEX1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region IDesignerPage members

		object IDesignerPage.SelectedObject
		{
			get
			{
				return selectedObject;
			}
			set
			{
				selectedObject = value;
			}
		}

		public event EventHandler DataChanged;

		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, e);
		}

		bool IDesignerPage.CommitChanges()
		{
			// Pushes any cell still being edited into the DataTable first; otherwise the last
			// typed value would not be in the rows read below.
			gridEX1.UpdateData() ;
			GridEXBuiltInText type ;
			object newValue ;
			foreach (DataRow dr in dataTable.Rows)
			{
				type = (GridEXBuiltInText)dr["Type"] ;
				newValue = dr["value"] ;
				// A DBNull cell (an empty or cleared value) is written as null rather than as a
				// string.
				if (newValue==null || newValue==DBNull.Value)
					builtInTextList[type] = null ;
				else
					builtInTextList[type] = (string)newValue ;
			}
			return true ;
		}

		void IDesignerPage.SetSite(ISite site)
		{
		}

		System.Drawing.Image IDesignerPage.ItemImage
		{
			get
			{
				return null ;
			}
			set
			{
			}
		}

		/// <summary>
		/// Key object for this event's handlers in the inherited Events list; it is static so every
		/// instance uses the same key.
		/// </summary>
		private static object selectedObjectChangedEvent = new object() ;

		event EventHandler IDesignerPage.SelectedObjectChanged
		{
			add
			{
				this.Events.AddHandler(selectedObjectChangedEvent, value) ;
			}
			remove
			{
				this.Events.RemoveHandler(selectedObjectChangedEvent, value) ;
			}
		}

        private static object refreshTreeEvent = new object();

		event EventHandler IDesignerPage.RefreshTree
		{
			add
			{
				this.Events.AddHandler(refreshTreeEvent, value) ;
			}
			remove
			{
				this.Events.RemoveHandler(refreshTreeEvent, value) ;
			}
		}

		public event EventHandler DisableCancel;

		protected virtual void OnDisableCancel(EventArgs e)
		{
			if (this.DisableCancel != null)
				DisableCancel(this, e) ;
		}

		bool IDesignerPage.Support(ToolbarOptions option)
		{
			return false ;
		}

		#endregion
	}
}
