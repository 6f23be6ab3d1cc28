/*
 * Runs a four-step dialog that edits a GridEXDropDown's data binding, columns and members on a
 * working copy held in ln.DropDownList. The entry method a(dropDown, container) copies the
 * drop-down into that copy and lists the container's DataSets, tables and lists as data sources.
 * It then shows the dialog modally and, on OK, copies the result back. The Step setter drives the
 * wizard: LeaveStep saves the current page into ln, and EnterStep fills and shows the next panel.
 * The selected source and member live in dataSource and dataMember, and every change to them
 * re-evaluates the buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace Janus.Windows.GridEX.Design
{
	internal class JNSP : System.Windows.Forms.Form
	{
		private System.Data.OleDb.OleDbDataAdapter dataAdapter;
		private System.Data.OleDb.OleDbCommand selectCommand;
		private System.Data.OleDb.OleDbCommand insertCommand;
		private System.Data.OleDb.OleDbCommand updateCommand;
		private System.Data.OleDb.OleDbCommand deleteCommand;
		private System.Data.OleDb.OleDbConnection connection;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Source chosen on step 1; written through a() so that a change re-runs UpdateButtons.
		/// </summary>
		private object dataSource;
		/// <summary>
		/// Starts empty rather than null so comparisons and Length checks never see null; an empty
		/// value means the source itself, not a child list.
		/// </summary>
		private string dataMember = "";
		
		internal JNSP()
		{
			InitializeComponent();
		}
		
		

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Diseño del Diseñador

		/// <summary>
		/// The four step panels share one location and size and all start hidden, so nothing shows
		/// until a() sets Step to 1. The tree's "/" PathSeparator matches the separator GetNodePath
		/// and FindNode use.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSP));
			this.columnsDesigner = new Janus.Windows.GridEX.Design.Designer.JNSC();
			this.dataAdapter = new System.Data.OleDb.OleDbDataAdapter();
			this.deleteCommand = new System.Data.OleDb.OleDbCommand();
			this.connection = new System.Data.OleDb.OleDbConnection();
			this.insertCommand = new System.Data.OleDb.OleDbCommand();
			this.selectCommand = new System.Data.OleDb.OleDbCommand();
			this.updateCommand = new System.Data.OleDb.OleDbCommand();
			this.treeDataMember = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.labelDataMember = new System.Windows.Forms.Label();
			this.labelDataSource = new System.Windows.Forms.Label();
			this.comboDataSource = new System.Windows.Forms.ComboBox();
			this.panelDataSource = new System.Windows.Forms.Panel();
			this.labelNote = new System.Windows.Forms.Label();
			this.radioDataSource = new System.Windows.Forms.RadioButton();
			this.radioNoDataSource = new System.Windows.Forms.RadioButton();
			this.panelColumns = new System.Windows.Forms.Panel();
			this.gridColumns = new Janus.Windows.GridEX.GridEX();
			this.labelColumns = new System.Windows.Forms.Label();
			this.ln = new Janus.Windows.GridEX.EditControls.MultiColumnCombo();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonBack = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.panelColumnDefinition = new System.Windows.Forms.Panel();
			this.labelColumnDefinition = new System.Windows.Forms.Label();
			this.panelMembers = new System.Windows.Forms.Panel();
			this.panelMemberSettings = new System.Windows.Forms.Panel();
			this.labelValueMemberNote = new System.Windows.Forms.Label();
			this.comboImageColumn = new System.Windows.Forms.ComboBox();
			this.labelImageColumnNote = new System.Windows.Forms.Label();
			this.labelImageColumn = new System.Windows.Forms.Label();
			this.labelValueMember = new System.Windows.Forms.Label();
			this.comboValueMember = new System.Windows.Forms.ComboBox();
			this.labelDisplayMember = new System.Windows.Forms.Label();
			this.labelDisplayMemberNote = new System.Windows.Forms.Label();
			this.comboDisplayMember = new System.Windows.Forms.ComboBox();
			this.panelKey = new System.Windows.Forms.Panel();
			this.textKey = new System.Windows.Forms.TextBox();
			this.labelKey = new System.Windows.Forms.Label();
			this.comboKeyColumn = new System.Windows.Forms.ComboBox();
			this.labelKeyColumn = new System.Windows.Forms.Label();
			this.panelDataSource.SuspendLayout();
			this.panelColumns.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridColumns)).BeginInit();
			this.panelColumnDefinition.SuspendLayout();
			this.panelMembers.SuspendLayout();
			this.panelMemberSettings.SuspendLayout();
			this.panelKey.SuspendLayout();
			this.SuspendLayout();
			// 
			// columnsDesigner
			// 
			this.columnsDesigner.Location = new System.Drawing.Point(8, 24);
			this.columnsDesigner.Name = "lf";
			this.columnsDesigner.Size = new System.Drawing.Size(432, 216);
			this.columnsDesigner.TabIndex = 16;
			// 
			// dataAdapter
			// 
			this.dataAdapter.DeleteCommand = this.deleteCommand;
			this.dataAdapter.InsertCommand = this.insertCommand;
			this.dataAdapter.SelectCommand = this.selectCommand;
			this.dataAdapter.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
																						 new System.Data.Common.DataTableMapping("Table", "Columns", new System.Data.Common.DataColumnMapping[] {
																																																	new System.Data.Common.DataColumnMapping("Index", "Index"),
																																																	new System.Data.Common.DataColumnMapping("VisibleIndex", "VisibleIndex"),
																																																	new System.Data.Common.DataColumnMapping("Width", "Width"),
																																																	new System.Data.Common.DataColumnMapping("PickSize", "PickSize"),
																																																	new System.Data.Common.DataColumnMapping("Visible", "Visible"),
																																																	new System.Data.Common.DataColumnMapping("MinWidth", "MinWidth"),
																																																	new System.Data.Common.DataColumnMapping("MaxWidth", "MaxWidth"),
																																																	new System.Data.Common.DataColumnMapping("HeaderFormatStyle", "HeaderFormatStyle"),
																																																	new System.Data.Common.DataColumnMapping("EditTemplate", "EditTemplate"),
																																																	new System.Data.Common.DataColumnMapping("FormatString", "FormatString"),
																																																	new System.Data.Common.DataColumnMapping("FilterEditType", "FilterEditType"),
																																																	new System.Data.Common.DataColumnMapping("AllowFilter", "AllowFilter"),
																																																	new System.Data.Common.DataColumnMapping("AllowEdit", "AllowEdit"),
																																																	new System.Data.Common.DataColumnMapping("AllowSort", "AllowSort"),
																																																	new System.Data.Common.DataColumnMapping("AllowSizeRow", "AllowSizeRow")})});
			this.dataAdapter.UpdateCommand = this.updateCommand;
			// 
			// deleteCommand
			// 
			this.deleteCommand.CommandText = "DELETE FROM [Columns] WHERE ([Index] = ?) AND ([Caption] = ? OR ? IS NULL AND [Ca" +
				"ption] IS NULL) AND ([ColumnType] = ? OR ? IS NULL AND [ColumnType] IS NULL) AND" +
				" ([DataMember] = ? OR ? IS NULL AND [DataMember] IS NULL) AND ([EditType] = ? OR" +
				" ? IS NULL AND [EditType] IS NULL) AND ([FormatString] = ? OR ? IS NULL AND [For" +
				"matString] IS NULL) AND ([HeaderFormatStyle] = ? OR ? IS NULL AND [HeaderFormatS" +
				"tyle] IS NULL) AND ([MaxWidth] = ? OR ? IS NULL AND [MaxWidth] IS NULL) AND ([Mi" +
				"nWidth] = ? OR ? IS NULL AND [MinWidth] IS NULL) AND ([Width] = ? OR ? IS NULL AN" +
				"D [Width] IS NULL) AND ([VisibleIndex] = ? OR ? IS NULL AND [VisibleIndex] IS NUL" +
				"L)";
			this.deleteCommand.Connection = this.connection;
			
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Index", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "Index", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Caption", System.Data.OleDb.OleDbType.VarWChar, 5, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Caption", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Caption1", System.Data.OleDb.OleDbType.VarWChar, 5, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Caption", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ColumnType", System.Data.OleDb.OleDbType.Currency, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(19)), ((System.Byte)(0)), "ColumnType", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ColumnType1", System.Data.OleDb.OleDbType.Currency, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(19)), ((System.Byte)(0)), "ColumnType", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DataMember", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DataMember", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DataMember1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DataMember", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Width", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Width", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditType", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditType", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditType1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditType", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatString", System.Data.OleDb.OleDbType.VarWChar, 60, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatString", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatString1", System.Data.OleDb.OleDbType.VarWChar, 60, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatString", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderFormatStyle", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderFormatStyle", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderFormatStyle1", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderFormatStyle", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderAlignment", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderAlignment", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderAlignment1", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderAlignment", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterEditType", System.Data.OleDb.OleDbType.VarWChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterEditType", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterEditType1", System.Data.OleDb.OleDbType.VarWChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterEditType", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatStringHeader", System.Data.OleDb.OleDbType.VarWChar, 10, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatStringHeader", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatStringHeader1", System.Data.OleDb.OleDbType.VarWChar, 10, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatStringHeader", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditTemplate", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditTemplate", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditTemplate1", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditTemplate", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_SortIndicator", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "SortIndicator", System.Data.DataRowVersion.Original, null));
			this.deleteCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_SortIndicator1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "SortIndicator", System.Data.DataRowVersion.Original, null));
			// 
			// connection
			// 
			this.connection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=|DataDirectory|\\ConfigGridEX.mdb;Per" +
				"sist Security Info=True;Jet OLEDB:Database Password=YOUR_PASSWORD";
			// 
			// insertCommand
			// 
			this.insertCommand.CommandText = "INSERT INTO [Columns] ([Index], [Caption], [ColumnType], [DataMember], [EditType]" +
				", [FormatString], [HeaderFormatStyle], [HeaderAlignment], [FilterEditType], [For" +
				"matStringHeader], [EditTemplate], [SortIndicator], [MinWidth], [Width], [MaxWidt" +
				"h], [VisibleIndex]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
			this.insertCommand.Connection = this.connection;
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Index", System.Data.OleDb.OleDbType.VarWChar, 5, "Index"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Caption", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "Caption", System.Data.DataRowVersion.Current, null));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ColumnType", System.Data.OleDb.OleDbType.Currency, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(19)), ((System.Byte)(0)), "ColumnType", System.Data.DataRowVersion.Current, null));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("DataMember", System.Data.OleDb.OleDbType.DBDate, 0, "DataMember"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Width", System.Data.OleDb.OleDbType.Boolean, 2, "Width"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("EditType", System.Data.OleDb.OleDbType.DBDate, 0, "EditType"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("HeaderFormatStyle", System.Data.OleDb.OleDbType.VarWChar, 60, "HeaderFormatStyle"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("FormatString", System.Data.OleDb.OleDbType.VarWChar, 15, "FormatString"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("HeaderAlignment", System.Data.OleDb.OleDbType.VarWChar, 15, "HeaderAlignment"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterEditType", System.Data.OleDb.OleDbType.VarWChar, 40, "FilterEditType"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("FormatStringHeader", System.Data.OleDb.OleDbType.DBDate, 0, "FormatStringHeader"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("EditTemplate", System.Data.OleDb.OleDbType.VarWChar, 10, "EditTemplate"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("SortIndicator", System.Data.OleDb.OleDbType.VarWChar, 15, "SortIndicator"));
			this.insertCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("MaxWidth", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "MaxWidth", System.Data.DataRowVersion.Current, null));
			// 
			// selectCommand
			// 
			this.selectCommand.CommandText = "SELECT [Index], [Caption], [ColumnType], [DataMember], [Width], [EditType], [Head" +
				"erFormatStyle], [FormatString], [HeaderAlignment], [FilterEditType], [FormatStri" +
				"ngHeader], [EditTemplate], [SortIndicator] FROM [Columns] WHERE ([Index] = ?) OR" +
				"DER BY [ColumnType] DESC";
			this.selectCommand.Connection = this.connection;
			// 
			// updateCommand
			// 
			this.updateCommand.CommandText = "UPDATE [Columns] SET [Index] = ?, [Caption] = ?, [ColumnType] = ?, [DataMember] = " +
				"?, [EditType] = ?, [FormatString] = ?, [HeaderFormatStyle] = ?, [HeaderAlignment" +
				"] = ?, [FilterEditType] = ?, [FormatStringHeader] = ?, [EditTemplate] = ?, [Sort" +
				"Indicator] = ?, [MinWidth] = ?, [Width] = ?, [MaxWidth] = ?, [VisibleIndex] = ? " +
				"WHERE ([Index] = ?) AND ([Caption] = ? OR ? IS NULL AND [Caption] IS NULL) AND ([" +
				"ColumnType] = ? OR ? IS NULL AND [ColumnType] IS NULL) AND ([DataMember] = ? OR " +
				"? IS NULL AND [DataMember] IS NULL) AND ([EditType] = ? OR ? IS NULL AND [EditTyp" +
				"e] IS NULL) AND ([FormatString] = ? OR ? IS NULL AND [FormatString] IS NULL) AND" +
				" ([HeaderFormatStyle] = ? OR ? IS NULL AND [HeaderFormatStyle] IS NULL) AND ([Max" +
				"Width] = ? OR ? IS NULL AND [MaxWidth] IS NULL) AND ([MinWidth] = ? OR ? IS NULL " +
				"AND [MinWidth] IS NULL) AND ([Width] = ? OR ? IS NULL AND [Width] IS NULL) AND ([" +
				"VisibleIndex] = ? OR ? IS NULL AND [VisibleIndex] IS NULL)";
			this.updateCommand.Connection = this.connection;
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Index", System.Data.OleDb.OleDbType.VarWChar, 5, "Index"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Caption", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "Caption", System.Data.DataRowVersion.Current, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("ColumnType", System.Data.OleDb.OleDbType.Currency, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(19)), ((System.Byte)(0)), "ColumnType", System.Data.DataRowVersion.Current, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("DataMember", System.Data.OleDb.OleDbType.DBDate, 0, "DataMember"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Width", System.Data.OleDb.OleDbType.Boolean, 2, "Width"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("EditType", System.Data.OleDb.OleDbType.DBDate, 0, "EditType"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("HeaderFormatStyle", System.Data.OleDb.OleDbType.VarWChar, 60, "HeaderFormatStyle"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("FormatString", System.Data.OleDb.OleDbType.VarWChar, 15, "FormatString"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("HeaderAlignment", System.Data.OleDb.OleDbType.VarWChar, 15, "HeaderAlignment"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("FilterEditType", System.Data.OleDb.OleDbType.VarWChar, 40, "FilterEditType"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("FormatStringHeader", System.Data.OleDb.OleDbType.DBDate, 0, "FormatStringHeader"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("EditTemplate", System.Data.OleDb.OleDbType.VarWChar, 10, "EditTemplate"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("SortIndicator", System.Data.OleDb.OleDbType.VarWChar, 15, "SortIndicator"));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("MaxWidth", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "MaxWidth", System.Data.DataRowVersion.Current, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Index", System.Data.OleDb.OleDbType.Integer, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "Index", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Caption", System.Data.OleDb.OleDbType.VarWChar, 5, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Caption", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Caption1", System.Data.OleDb.OleDbType.VarWChar, 5, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Caption", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ColumnType", System.Data.OleDb.OleDbType.Currency, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(19)), ((System.Byte)(0)), "ColumnType", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_ColumnType1", System.Data.OleDb.OleDbType.Currency, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(19)), ((System.Byte)(0)), "ColumnType", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DataMember", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DataMember", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_DataMember1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "DataMember", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_Width", System.Data.OleDb.OleDbType.Boolean, 2, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "Width", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditType", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditType", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditType1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditType", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatString", System.Data.OleDb.OleDbType.VarWChar, 60, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatString", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatString1", System.Data.OleDb.OleDbType.VarWChar, 60, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatString", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderFormatStyle", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderFormatStyle", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderFormatStyle1", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderFormatStyle", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderAlignment", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderAlignment", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_HeaderAlignment1", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "HeaderAlignment", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterEditType", System.Data.OleDb.OleDbType.VarWChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterEditType", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FilterEditType1", System.Data.OleDb.OleDbType.VarWChar, 40, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FilterEditType", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatStringHeader", System.Data.OleDb.OleDbType.VarWChar, 10, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatStringHeader", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_FormatStringHeader1", System.Data.OleDb.OleDbType.VarWChar, 10, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "FormatStringHeader", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditTemplate", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditTemplate", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_EditTemplate1", System.Data.OleDb.OleDbType.VarWChar, 15, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "EditTemplate", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_SortIndicator", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "SortIndicator", System.Data.DataRowVersion.Original, null));
			this.updateCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("Original_SortIndicator1", System.Data.OleDb.OleDbType.DBDate, 0, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "SortIndicator", System.Data.DataRowVersion.Original, null));
			// 
			// treeDataMember
			// 
			this.treeDataMember.HideSelection = false;
			this.treeDataMember.ImageList = this.imageList;
			this.treeDataMember.Location = new System.Drawing.Point(136, 96);
			this.treeDataMember.Name = "lh";
			this.treeDataMember.PathSeparator = "/";
			this.treeDataMember.Size = new System.Drawing.Size(296, 80);
			this.treeDataMember.TabIndex = 7;
			this.treeDataMember.VisibleChanged += new System.EventHandler(this.treeDataMember_VisibleChanged);
			this.treeDataMember.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeDataMember_AfterSelect);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lo.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Empty;
			// 
			// labelDataMember
			// 
			this.labelDataMember.AutoSize = true;
			this.labelDataMember.Location = new System.Drawing.Point(48, 96);
			this.labelDataMember.Name = "li";
			this.labelDataMember.Size = new System.Drawing.Size(72, 14);
			this.labelDataMember.TabIndex = 6;
			this.labelDataMember.Text = "DataMember";
			// 
			// labelDataSource
			// 
			this.labelDataSource.AutoSize = true;
			this.labelDataSource.Location = new System.Drawing.Point(48, 72);
			this.labelDataSource.Name = "lj";
			this.labelDataSource.Size = new System.Drawing.Size(66, 14);
			this.labelDataSource.TabIndex = 4;
			this.labelDataSource.Text = "Data Source";
			// 
			// comboDataSource
			// 
			this.comboDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDataSource.Location = new System.Drawing.Point(136, 72);
			this.comboDataSource.Name = "lm";
			this.comboDataSource.Size = new System.Drawing.Size(296, 21);
			this.comboDataSource.TabIndex = 5;
			this.comboDataSource.SelectedIndexChanged += new System.EventHandler(this.comboDataSource_SelectedIndexChanged);
			// 
			// panelDataSource
			// 
			this.panelDataSource.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.labelNote,
																			 this.radioDataSource,
																			 this.radioNoDataSource,
																			 this.comboDataSource,
																			 this.treeDataMember,
																			 this.labelDataMember,
																			 this.labelDataSource});
			this.panelDataSource.Location = new System.Drawing.Point(8, 0);
			this.panelDataSource.Name = "lk";
			this.panelDataSource.Size = new System.Drawing.Size(448, 240);
			this.panelDataSource.TabIndex = 8;
			this.panelDataSource.Visible = false;
			// 
			// labelNote
			// 
			this.labelNote.Location = new System.Drawing.Point(16, 184);
			this.labelNote.Name = "mn";
			this.labelNote.Size = new System.Drawing.Size(408, 40);
			this.labelNote.TabIndex = 10;
			this.labelNote.Text = "Note: DataMember is used to populate the column collection of the DropDown object" +
				" and the possible values for the ValueMember and DisplayMember properties.";
			// 
			// radioDataSource
			// 
			this.radioDataSource.Checked = true;
			this.radioDataSource.Location = new System.Drawing.Point(16, 32);
			this.radioDataSource.Name = "lz";
			this.radioDataSource.Size = new System.Drawing.Size(376, 40);
			this.radioDataSource.TabIndex = 9;
			this.radioDataSource.TabStop = true;
			this.radioDataSource.Text = "DataSource is specified on a GridEX object (a TableGridEX object, which is used t" +
				"o draw the child grid is filled using a relation with the parent TableGridEX obj" +
				"ect)";
			// 
			// radioNoDataSource
			// 
			this.radioNoDataSource.Location = new System.Drawing.Point(16, 16);
			this.radioNoDataSource.Name = "ly";
			this.radioNoDataSource.Size = new System.Drawing.Size(240, 16);
			this.radioNoDataSource.TabIndex = 8;
			this.radioNoDataSource.Text = "DataSource is assigned to a dataset:";
			this.radioNoDataSource.CheckedChanged += new System.EventHandler(this.radioNoDataSource_CheckedChanged);
			// 
			// panelColumns
			// 
			this.panelColumns.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.gridColumns,
																			 this.labelColumns});
			this.panelColumns.Location = new System.Drawing.Point(8, 0);
			this.panelColumns.Name = "ll";
			this.panelColumns.Size = new System.Drawing.Size(448, 240);
			this.panelColumns.TabIndex = 9;
			this.panelColumns.Visible = false;
			// 
			// gridColumns
			// 
			this.gridColumns.ColumnAutoResize = true;
			this.gridColumns.GridLineStyle = Janus.Windows.GridEX.GridLineStyle.Solid;
			this.gridColumns.GroupByBoxVisible = false;
			this.gridColumns.Location = new System.Drawing.Point(8, 32);
			this.gridColumns.Name = "ma";
			this.gridColumns.Size = new System.Drawing.Size(432, 200);
			this.gridColumns.TabIndex = 1;
			this.gridColumns.ThemedAreas = Janus.Windows.GridEX.ThemedArea.None;
			this.gridColumns.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
			// 
			// labelColumns
			// 
			this.labelColumns.Location = new System.Drawing.Point(8, 8);
			this.labelColumns.Name = "ls";
			this.labelColumns.Size = new System.Drawing.Size(352, 24);
			this.labelColumns.TabIndex = 0;
			this.labelColumns.Text = "Note: All the columns of the GridEX control will be displayed if nothing is speci" +
				"fied in this page.";
			// 
			// ln
			// 
			this.ln.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.ln.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.ln.Location = new System.Drawing.Point(8, 256);
			this.ln.Name = "ln";
			this.ln.Size = new System.Drawing.Size(176, 21);
			this.ln.TabIndex = 10;
			this.ln.TextAlignment = Janus.Windows.GridEX.TextAlignment.Near;
			this.ln.Visible = false;
			// 
			// buttonNext
			// 
			this.buttonNext.Enabled = false;
			this.buttonNext.Location = new System.Drawing.Point(288, 248);
			this.buttonNext.Name = "lp";
			this.buttonNext.Size = new System.Drawing.Size(80, 24);
			this.buttonNext.TabIndex = 12;
			this.buttonNext.Text = "Next >";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonBack
			// 
			this.buttonBack.Enabled = false;
			this.buttonBack.Location = new System.Drawing.Point(200, 248);
			this.buttonBack.Name = "lq";
			this.buttonBack.Size = new System.Drawing.Size(80, 24);
			this.buttonBack.TabIndex = 13;
			this.buttonBack.Text = "< Back";
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(376, 248);
			this.buttonOk.Name = "lr";
			this.buttonOk.Size = new System.Drawing.Size(80, 24);
			this.buttonOk.TabIndex = 14;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// panelColumnDefinition
			// 
			this.panelColumnDefinition.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.labelColumnDefinition,
																			 this.columnsDesigner});
			this.panelColumnDefinition.Location = new System.Drawing.Point(8, 0);
			this.panelColumnDefinition.Name = "mb";
			this.panelColumnDefinition.Size = new System.Drawing.Size(448, 240);
			this.panelColumnDefinition.TabIndex = 15;
			this.panelColumnDefinition.Visible = false;
			// 
			// labelColumnDefinition
			// 
			this.labelColumnDefinition.Location = new System.Drawing.Point(8, 8);
			this.labelColumnDefinition.Name = "mo";
			this.labelColumnDefinition.Size = new System.Drawing.Size(344, 16);
			this.labelColumnDefinition.TabIndex = 17;
			this.labelColumnDefinition.Text = "Define columns for the joined DataSet:";
			// 
			// panelMembers
			// 
			this.panelMembers.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.panelMemberSettings,
																			 this.panelKey});
			this.panelMembers.Location = new System.Drawing.Point(8, 0);
			this.panelMembers.Name = "mc";
			this.panelMembers.Size = new System.Drawing.Size(448, 240);
			this.panelMembers.TabIndex = 16;
			this.panelMembers.Visible = false;
			// 
			// panelMemberSettings
			// 
			this.panelMemberSettings.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.labelValueMemberNote,
																			 this.comboImageColumn,
																			 this.labelImageColumnNote,
																			 this.labelImageColumn,
																			 this.labelValueMember,
																			 this.comboValueMember,
																			 this.labelDisplayMember,
																			 this.labelDisplayMemberNote,
																			 this.comboDisplayMember});
			this.panelMemberSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMemberSettings.Location = new System.Drawing.Point(0, 88);
			this.panelMemberSettings.Name = "mp";
			this.panelMemberSettings.Size = new System.Drawing.Size(448, 152);
			this.panelMemberSettings.TabIndex = 9;
			// 
			// labelValueMemberNote
			// 
			this.labelValueMemberNote.AutoSize = true;
			this.labelValueMemberNote.Location = new System.Drawing.Point(8, 8);
			this.labelValueMemberNote.Name = "mk";
			this.labelValueMemberNote.Size = new System.Drawing.Size(310, 14);
			this.labelValueMemberNote.TabIndex = 6;
			this.labelValueMemberNote.Text = "Specify the columns to be used to populate the DropDown\'s column collection:";
			// 
			// comboImageColumn
			// 
			this.comboImageColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboImageColumn.Location = new System.Drawing.Point(112, 124);
			this.comboImageColumn.Name = "mi";
			this.comboImageColumn.Size = new System.Drawing.Size(192, 21);
			this.comboImageColumn.TabIndex = 5;
			// 
			// labelImageColumnNote
			// 
			this.labelImageColumnNote.AutoSize = true;
			this.labelImageColumnNote.Location = new System.Drawing.Point(8, 104);
			this.labelImageColumnNote.Name = "mm";
			this.labelImageColumnNote.Size = new System.Drawing.Size(323, 14);
			this.labelImageColumnNote.TabIndex = 8;
			this.labelImageColumnNote.Text = "Specify the column to be used to display images in the DropDown, if any:";
			// 
			// labelImageColumn
			// 
			this.labelImageColumn.Location = new System.Drawing.Point(8, 124);
			this.labelImageColumn.Name = "mj";
			this.labelImageColumn.Size = new System.Drawing.Size(96, 16);
			this.labelImageColumn.TabIndex = 4;
			this.labelImageColumn.Text = "Images column:";
			// 
			// labelValueMember
			// 
			this.labelValueMember.Location = new System.Drawing.Point(8, 28);
			this.labelValueMember.Name = "md";
			this.labelValueMember.Size = new System.Drawing.Size(96, 16);
			this.labelValueMember.TabIndex = 0;
			this.labelValueMember.Text = "ValueMember:";
			// 
			// comboValueMember
			// 
			this.comboValueMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboValueMember.Location = new System.Drawing.Point(112, 28);
			this.comboValueMember.Name = "mf";
			this.comboValueMember.Size = new System.Drawing.Size(192, 21);
			this.comboValueMember.TabIndex = 1;
			// 
			// labelDisplayMember
			// 
			this.labelDisplayMember.Location = new System.Drawing.Point(8, 76);
			this.labelDisplayMember.Name = "mh";
			this.labelDisplayMember.Size = new System.Drawing.Size(96, 16);
			this.labelDisplayMember.TabIndex = 2;
			this.labelDisplayMember.Text = "DisplayMember:";
			// 
			// labelDisplayMemberNote
			// 
			this.labelDisplayMemberNote.AutoSize = true;
			this.labelDisplayMemberNote.Location = new System.Drawing.Point(8, 56);
			this.labelDisplayMemberNote.Name = "ml";
			this.labelDisplayMemberNote.Size = new System.Drawing.Size(272, 14);
			this.labelDisplayMemberNote.TabIndex = 7;
			this.labelDisplayMemberNote.Text = "Specify the columns to be used to populate the DropDown:";
			// 
			// comboDisplayMember
			// 
			this.comboDisplayMember.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDisplayMember.Location = new System.Drawing.Point(112, 76);
			this.comboDisplayMember.Name = "mg";
			this.comboDisplayMember.Size = new System.Drawing.Size(192, 21);
			this.comboDisplayMember.TabIndex = 3;
			// 
			// panelKey
			// 
			this.panelKey.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.labelKeyColumn,
																			 this.comboKeyColumn,
																			 this.textKey,
																			 this.labelKey});
			this.panelKey.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelKey.Name = "mr";
			this.panelKey.Size = new System.Drawing.Size(448, 88);
			this.panelKey.TabIndex = 10;
			// 
			// textKey
			// 
			this.textKey.Location = new System.Drawing.Point(112, 8);
			this.textKey.Name = "ms";
			this.textKey.Size = new System.Drawing.Size(192, 21);
			this.textKey.TabIndex = 8;
			this.textKey.Text = "";
			// 
			// labelKey
			// 
			this.labelKey.Location = new System.Drawing.Point(8, 10);
			this.labelKey.Name = "mq";
			this.labelKey.Size = new System.Drawing.Size(32, 16);
			this.labelKey.TabIndex = 7;
			this.labelKey.Text = "Key:";
			// 
			// comboKeyColumn
			// 
			this.comboKeyColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboKeyColumn.Location = new System.Drawing.Point(112, 64);
			this.comboKeyColumn.Name = "mt";
			this.comboKeyColumn.Size = new System.Drawing.Size(192, 21);
			this.comboKeyColumn.TabIndex = 9;
			// 
			// labelKeyColumn
			// 
			this.labelKeyColumn.AutoSize = true;
			this.labelKeyColumn.Location = new System.Drawing.Point(8, 40);
			this.labelKeyColumn.Name = "mu";
			this.labelKeyColumn.Size = new System.Drawing.Size(238, 14);
			this.labelKeyColumn.TabIndex = 11;
			this.labelKeyColumn.Text = "Specify the main column to be used by the drop-down:";
			// 
			// JNSP
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(466, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonOk,
																		  this.buttonBack,
																		  this.buttonNext,
																		  this.ln,
																		  this.panelMembers,
																		  this.panelColumns,
																		  this.panelDataSource,
																		  this.panelColumnDefinition});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JanusDropDownDataSourceEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Drop-Down DataSource Editor";
			this.panelDataSource.ResumeLayout(false);
			this.panelColumns.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridColumns)).EndInit();
			this.panelColumnDefinition.ResumeLayout(false);
			this.panelMembers.ResumeLayout(false);
			this.panelMemberSettings.ResumeLayout(false);
			this.panelKey.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#region Campos y Propiedades
		private System.Windows.Forms.TreeView treeDataMember;
		private System.Windows.Forms.Label labelDataMember;
		private System.Windows.Forms.Label labelDataSource;
		private System.Windows.Forms.Panel panelDataSource;
		private System.Windows.Forms.Panel panelColumns;
		private System.Windows.Forms.ComboBox comboDataSource;
		/// <summary>
		/// Working copy edited by the wizard: a() copies the caller's drop-down into
		/// ln.DropDownList before showing, and copies it back only on OK.
		/// </summary>
		internal Janus.Windows.GridEX.EditControls.MultiColumnCombo ln;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonBack;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label labelColumns;
		private System.Windows.Forms.RadioButton radioNoDataSource;
		private System.Windows.Forms.RadioButton radioDataSource;
		private Janus.Windows.GridEX.Design.Designer.JNSC columnsDesigner;
		private Janus.Windows.GridEX.GridEX gridColumns;
		private System.Windows.Forms.Panel panelColumnDefinition;
		private System.Windows.Forms.Panel panelMembers;
		private System.Windows.Forms.Label labelValueMember;
		private System.Windows.Forms.ComboBox comboValueMember;
		private System.Windows.Forms.ComboBox comboDisplayMember;
		private System.Windows.Forms.Label labelDisplayMember;
		private System.Windows.Forms.ComboBox comboImageColumn;
		private System.Windows.Forms.Label labelImageColumn;
		private System.Windows.Forms.Label labelValueMemberNote;
		private System.Windows.Forms.Label labelDisplayMemberNote;
		private System.Windows.Forms.Label labelImageColumnNote;
		private System.Windows.Forms.Label labelNote;
		private System.Windows.Forms.Label labelColumnDefinition;
		private System.Windows.Forms.Panel panelMemberSettings;
		private System.Windows.Forms.Label labelKey;
		private System.Windows.Forms.Panel panelKey;
		private System.Windows.Forms.TextBox textKey;
		private System.Windows.Forms.ComboBox comboKeyColumn;
		private System.Windows.Forms.Label labelKeyColumn;
		/// <summary>
		/// Read only by FillKeyColumns; a() calls that method only when this is non-null.
		/// </summary>
		internal Janus.Windows.GridEX.GridEX my;
		/// <summary>
		/// Set on OK to the column picked in comboKeyColumn; left unchanged when nothing is picked.
		/// </summary>
		internal Janus.Windows.GridEX.GridEXColumn mz;
		/// <summary>
		/// Stays 0 until a() sets it to 1; the pages use values 1 to 4.
		/// </summary>
		private int step;

		/// <summary>
		/// Getter paired with a(object) for the selected source.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal object b()
		{
			return this.dataSource;
		}

		/// <summary>
		/// The comparison is by reference, so assigning the same object again does not re-run
		/// UpdateButtons.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal void a(object Value)
		{
			if (this.dataSource != Value)
			{
				this.dataSource = Value;
				this.OnSourceChanged();
			}
		}

		/// <summary>
		/// String comparison here is by value, so reselecting the same path does nothing.
		/// </summary>
		private string SelectedDataMember
		{
			get
			{
				return this.dataMember;
			}
			set
			{
				if (this.dataMember != value)
				{
					this.dataMember = value;
					this.OnSourceChanged();
				}
			}
		}

		private void OnSourceChanged()
		{
			this.UpdateButtons();
		}
		#endregion
		#region Métodos de Utilidad

		/// <summary>
		/// Builds the label shown for a DataSet table, for example "dataSet1/Customers"; the
		/// component must be sited.
		/// </summary>
		private string GetTableName(System.ComponentModel.IComponent component, string tableName)
		{
			return component.Site.Name + "/" + tableName;
		}

		/// <summary>
		/// Binds first, then round-trips the layout through a memory stream so the target gets the
		/// source's columns and settings. The image column is looked up by key in the target's own
		/// columns after the layout load, because the source's column object belongs to the source.
		/// </summary>
		private void CopyDropDown(Janus.Windows.GridEX.GridEXDropDown source, Janus.Windows.GridEX.GridEXDropDown target)
		{
			target.SetDataBinding(source.DataSource, source.DataMember);
			System.IO.Stream stream = new System.IO.MemoryStream();
			source.SaveLayoutFile(stream);
			stream.Position = 0;
			target.LoadLayoutFile(stream);
			stream.Close();
			target.ValueMember = source.ValueMember;
			target.DisplayMember = source.DisplayMember;
			if (source.ImageColumn != null)
			{
				target.ImageColumn = target.Columns[source.ImageColumn.Key];
				return;
			}
			target.ImageColumn = null;
		}

		/// <summary>
		/// Each item shows "tableKey/columnKey" and carries the column itself as its value, which
		/// a() reads back into mz on OK.
		/// </summary>
		private void FillKeyColumns()
		{
			this.comboKeyColumn.Items.Clear();
			this.comboKeyColumn.ValueMember = "Value";
			this.comboKeyColumn.DisplayMember = "Text";
			Janus.Windows.GridEX.GridEXValueListItem item;
			foreach (Janus.Windows.GridEX.GridEXTable table in this.my.Tables)
			{
				foreach (Janus.Windows.GridEX.GridEXColumn column in table.Columns)
				{
					item = new Janus.Windows.GridEX.GridEXValueListItem(column, table.Key + "/" + column.Key);
					this.comboKeyColumn.Items.Add(item);
				}
			}
		}
		#endregion
		#region Métodos Generales de Recursos (ms, ewl, hml)
		/// <summary>
		/// Returns the dialog result; the caller's drop-down is only modified when the result is
		/// OK. Item 0 of comboDataSource is always the "(none)" entry with a null value, which
		/// radioNoDataSource_CheckedChanged relies on.
		/// </summary>
		internal System.Windows.Forms.DialogResult a(Janus.Windows.GridEX.GridEXDropDown dropDown, System.ComponentModel.IContainer container)
		{
			this.CopyDropDown(dropDown, this.ln.DropDownList);
			this.comboDataSource.DisplayMember = "Text";
			this.comboDataSource.Items.Add(new GridEXValueListItem(null, "(none)"));
			// Key editing is offered only when bng is null; the same test guards writing Key and
			// mz after OK.
			if (dropDown.bng == null)
			{
				this.panelKey.Visible = true;
				this.textKey.Text = dropDown.Key;
				if (this.my != null)
				{
					this.FillKeyColumns();
				}
			}
			else
			{
				this.panelKey.Visible = false;
			}
			foreach (System.ComponentModel.IComponent component in container.Components)
			{
				if (component is System.ComponentModel.IListSource)
				{
					// A DataSet contributes one entry per DataTable-typed property, sorted by
					// name, followed by an entry for the DataSet itself.
					if (typeof(System.Data.DataSet).IsAssignableFrom(component.GetType()))
					{
						System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(component);
						properties.Sort();
						foreach (System.ComponentModel.PropertyDescriptor property in properties)
						{
							if (typeof(System.Data.DataTable).IsAssignableFrom(property.PropertyType))
							{
								this.comboDataSource.Items.Add(new GridEXValueListItem(property.GetValue(component), this.GetTableName(component, property.Name)));
							}
						}
					}
					this.comboDataSource.Items.Add(new GridEXValueListItem(component, component.Site.Name));
				}
				else if (component is System.Collections.IList)
				{
					this.comboDataSource.Items.Add(new GridEXValueListItem(component, component.Site.Name));
				}
			}
			// Matching is by reference. A null DataSource matches "(none)". Selecting an item
			// fires comboDataSource_SelectedIndexChanged, which rebuilds the tree before the
			// member path is looked up below.
			foreach (GridEXValueListItem item in this.comboDataSource.Items)
			{
				if (item.Value == dropDown.DataSource)
				{
					this.comboDataSource.SelectedItem = item;
					break;
				}
			}
			if (dropDown.DataMember.Length > 0)
			{
				System.Windows.Forms.TreeNode node = this.FindNode(this.treeDataMember.Nodes, dropDown.DataMember);
				if (node != null)
				{
					this.treeDataMember.SelectedNode = node;
				}
			}
			// Written to the fields directly, so this restore does not trigger OnSourceChanged a
			// second time.
			this.dataSource = dropDown.DataSource;
			this.dataMember = dropDown.DataMember;
			this.BindPreview(dropDown);
			UpdateButtons();
			// Moving from 0 to 1 runs LeaveStep with no matching case, then shows the data source
			// page.
			this.Step = 1;
			System.Windows.Forms.DialogResult result = this.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				this.CopyDropDown(this.ln.DropDownList, dropDown);
				// Index 0 is the "(none)" entry. The member combos are filled only on step 4, and
				// OK is enabled only there, so they are populated by the time this runs.
				if (this.comboValueMember.SelectedIndex == 0)
				{
					dropDown.ValueMember = "";
				}
				else
				{
					dropDown.ValueMember = this.comboValueMember.Text;
				}
				if (this.comboDisplayMember.SelectedIndex == 0)
				{
					dropDown.DisplayMember = "";
				}
				else
				{
					dropDown.DisplayMember = this.comboDisplayMember.Text;
				}
				// The "(none)" image item carries a null value, which clears ImageColumn.
				// Otherwise the column is found by key in the caller's columns after CopyDropDown
				// has rebuilt them.
				Janus.Windows.GridEX.GridEXColumn imageColumn = (Janus.Windows.GridEX.GridEXColumn)((GridEXValueListItem) comboImageColumn.SelectedItem).Value;
				if (imageColumn != null)
				{
					dropDown.ImageColumn = dropDown.Columns[imageColumn.Key];
				}
				else
				{
					dropDown.ImageColumn = null;
				}
				if (dropDown.bng == null)
				{
					dropDown.Key = this.textKey.Text;
					if (this.comboKeyColumn.SelectedIndex != -1)
					{
						Janus.Windows.GridEX.GridEXValueListItem keyItem = (Janus.Windows.GridEX.GridEXValueListItem)this.comboKeyColumn.SelectedItem;
						this.mz = (Janus.Windows.GridEX.GridEXColumn)keyItem.Value;
					}
				}
			}
			return result;
		}

		private void BindPreview(Janus.Windows.GridEX.GridEXDropDown dropDown)
		{
			this.ln.DataSource = dropDown.DataSource;
			this.ln.DataMember = dropDown.DataMember;
		}
		#endregion
		#region Métodos Code Behind

		/// <summary>
		/// Depth-first search comparing each node's full "/"-joined path case-insensitively;
		/// returns the first match or null.
		/// </summary>
		private System.Windows.Forms.TreeNode FindNode(System.Windows.Forms.TreeNodeCollection nodes, string path)
		{
			foreach (System.Windows.Forms.TreeNode node in nodes)
			{
				if (string.Compare(node.FullPath, path, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return node;
				}
				System.Windows.Forms.TreeNode found = FindNode(node.Nodes, path);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the tree for the new source and then selects an appended "(none)" node. Its
		/// empty Tag resets SelectedDataMember to "", so every source change starts at the
		/// top-level list.
		/// </summary>
		private void comboDataSource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.treeDataMember.Nodes.Clear();
			if (this.comboDataSource.SelectedItem != null)
			{
				object source = ((GridEXValueListItem)this.comboDataSource.SelectedItem).Value;
				this.a(source);
				if (source != null)
				{
					this.FillTree(this.treeDataMember.Nodes, source);
				}
				System.Windows.Forms.TreeNode noneNode = this.CreateNode("", "(none)", 1);
				this.treeDataMember.Nodes.Add(noneNode);
				this.treeDataMember.SelectedNode = noneNode;
			}
			else
			{
				this.a((object)null);
			}
		}

		/// <summary>
		/// Joins the Tags from the root down, for example "Customers/Orders" for an Orders node
		/// under Customers; the "(none)" node yields "".
		/// </summary>
		private string GetNodePath(System.Windows.Forms.TreeNode node)
		{
			string path = "";
			while (node != null)
			{
				if (path.Length == 0)
				{
					path = (string)node.Tag;
				}
				else
				{
					path = node.Tag + "/" + path;
				}
				node = node.Parent;
			}
			return path;
		}

		private System.Windows.Forms.TreeNode CreateNode(string member, string text, int imageIndex)
		{
			System.Windows.Forms.TreeNode node = new System.Windows.Forms.TreeNode(text, imageIndex, imageIndex);
			node.Tag = member;
			return node;
		}

		/// <summary>
		/// Only lists that implement ITypedList are explored. Each top-level property that is
		/// itself a list or list source becomes a node, with image index 0, and is expanded
		/// recursively.
		/// </summary>
		private void FillTree(System.Windows.Forms.TreeNodeCollection nodes,  object source)
		{
			System.Collections.IList list = null;
			if (source is System.ComponentModel.IListSource)
			{
				System.ComponentModel.IListSource listSource = ((System.ComponentModel.IListSource)source);
				list = listSource.GetList();
			}
			else if (source is System.Collections.IList)
			{
				list = (System.Collections.IList)source;
			}
			if (list != null)
			{
				if (list is System.ComponentModel.ITypedList)
				{
					System.ComponentModel.ITypedList typedList = (System.ComponentModel.ITypedList)list;
					System.ComponentModel.PropertyDescriptorCollection properties = typedList.GetItemProperties(null);
					foreach (System.ComponentModel.PropertyDescriptor property in properties)
					{
						if (typeof(System.Collections.IList).IsAssignableFrom(property.PropertyType) || typeof(System.ComponentModel.IListSource).IsAssignableFrom(property.PropertyType))
						{
							System.Windows.Forms.TreeNode node = this.CreateNode(property.Name, property.Name, 0);
							nodes.Add(node);
							this.FillChildNodes(node, typedList, new System.ComponentModel.PropertyDescriptor[] {property});
						}
					}
				}
			}
		}

		/// <summary>
		/// Asks for the item properties reached through the accessor chain. Each list-valued
		/// property adds a child and extends the chain by one descriptor. A property with the same
		/// name as its parent node is skipped.
		/// </summary>
		private void FillChildNodes(System.Windows.Forms.TreeNode parent, System.ComponentModel.ITypedList typedList, System.ComponentModel.PropertyDescriptor[] accessors)
		{
			System.ComponentModel.PropertyDescriptorCollection properties = typedList.GetItemProperties(accessors);
			foreach (System.ComponentModel.PropertyDescriptor property in properties)
			{
				if (typeof(System.Collections.IList).IsAssignableFrom(property.PropertyType) || typeof(System.ComponentModel.IListSource).IsAssignableFrom(property.PropertyType))
				{
					if (parent.Text != property.Name)
					{
						System.Windows.Forms.TreeNode node = this.CreateNode(property.Name, property.Name, 0);
						parent.Nodes.Add(node);
						System.ComponentModel.PropertyDescriptor[] childAccessors = new System.ComponentModel.PropertyDescriptor[accessors.Length + 1];
						accessors.CopyTo(childAccessors, 0);
						childAccessors[childAccessors.Length - 1] = property;
						this.FillChildNodes(node, typedList, childAccessors);
					}
				}
			}
		}

		/// <summary>
		/// Setting the width to 0 and back makes the tree go through a resize each time its
		/// visibility changes, while ending at the same width.
		/// </summary>
		private void treeDataMember_VisibleChanged(object sender, System.EventArgs e)
		{
			int width = this.treeDataMember.Width;
			this.treeDataMember.Width = 0;
			this.treeDataMember.Width = width;
		}

		/// <summary>
		/// Next is offered on steps 1 to 3 and OK only on step 4; both are off when CanContinue
		/// fails. Back is off only on step 1.
		/// </summary>
		private void UpdateButtons()
		{
			if (this.CanContinue())
			{
				this.buttonNext.Enabled = this.Step != 4;
				this.buttonOk.Enabled = this.Step == 4;
			}
			else
			{
				this.buttonNext.Enabled = false;
				this.buttonOk.Enabled = false;
			}
			this.buttonBack.Enabled = this.Step != 1;
		}

		/// <summary>
		/// Leaving runs before the step number changes and entering runs after it. An exception is
		/// shown in a message box. If LeaveStep throws, the old step stays; if EnterStep throws,
		/// the new step is kept with its panel possibly hidden.
		/// </summary>
		private int Step
		{
			get
			{
				return this.step;
			}
			set
			{
				if (this.step != value)
				{
					try
					{
						this.LeaveStep(this.step < value);
						this.step = value;
						this.EnterStep();
					}
					catch (System.Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.ToString());
					}
				}
			}
		}

		private void LeaveStep(bool forward)
		{
			switch (this.step)
			{
				case 1:
					this.ln.DataSource = this.b();
					this.ln.DataMember = this.SelectedDataMember;
					this.panelDataSource.Visible = false;
					break;
				// Checked columns are applied only when moving forward, so going Back from the
				// column list discards changes to the checks.
				case 2:
					if (forward)
						this.ApplyCheckedColumns();
					this.panelColumns.Visible = false;
					break;
				case 3:
					((Janus.Windows.GridEX.Design.Designer.JNSA)this.columnsDesigner).CommitChanges();
					this.panelColumnDefinition.Visible = false;
					break;
				// Step 4 is left only by Back, since OK does not change the step, so member
				// choices are kept in the working copy when returning to earlier pages.
				case 4:
					this.ApplyMembers();
					this.panelMembers.Visible = false;
					break;
			}
		}

		/// <summary>
		/// ValueMember takes the selected item's Text while DisplayMember takes the combo's Text,
		/// which the editable DropDown style used in dataset mode can also supply.
		/// </summary>
		private void ApplyMembers()
		{
			if (this.comboValueMember.SelectedIndex == 0)
			{
				this.ln.ValueMember = "";
			}
			else
			{
				this.ln.ValueMember = ((GridEXValueListItem)this.comboValueMember.SelectedItem).Text;
			}
			if (this.comboDisplayMember.SelectedIndex == 0)
			{
				this.ln.DisplayMember = "";
			}
			else
			{
				this.ln.DisplayMember = this.comboDisplayMember.Text;
			}
			GridEXValueListItem imageItem = (GridEXValueListItem)this.comboImageColumn.SelectedItem;
			if (imageItem != null)
			{
				this.ln.DropDownList.ImageColumn = (Janus.Windows.GridEX.GridEXColumn)imageItem.Value;
				return;
			}
			this.ln.DropDownList.ImageColumn = null;
		}

		/// <summary>
		/// Adds checked members that have no bound column yet and removes bound columns that are no
		/// longer checked; unbound columns are never touched. For example, bound A and B with B and
		/// C checked ends with B and C.
		/// </summary>
		private void ApplyCheckedColumns()
		{
			Janus.Windows.GridEX.GridEXRow[] checkedRows = this.gridColumns.GetCheckedRows();
			System.Collections.ArrayList newMembers = new System.Collections.ArrayList();
			foreach (GridEXRow row in checkedRows)
			{
				string member = (string)row.Cells["DataMember"].Value;
				if (!this.ContainsColumn(member))
				{
					newMembers.Add(member);
				}
			}
			// Walks backwards so RemoveAt does not shift the indices still to be visited.
			for (int index = ln.DropDownList.Columns.Count - 1; index >= 0; index--)
			{
				Janus.Windows.GridEX.GridEXColumn column = ln.DropDownList.Columns[index];
				if (column.Bound)
				{
					bool isChecked = false;
					foreach (GridEXRow row in checkedRows)
					{
						string member = (string) row.Cells["DataMember"].Value;
						if (string.Compare(member, column.DataMember, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							isChecked = true;
						}
					}
					if (!isChecked)
					{
						ln.DropDownList.Columns.RemoveAt(index);
					}
				}
			}
			if (newMembers.Count > 0)
			{
				// A throwaway grid bound to the same source and member builds the default columns.
				// Each new column is detached from that grid's table before being added to the
				// drop-down.
				Janus.Windows.GridEX.GridEX structureGrid = new Janus.Windows.GridEX.GridEX();
				structureGrid.SetDataBinding(this.b(), this.SelectedDataMember);
				structureGrid.RetrieveStructure();
				foreach (string member in newMembers)
				{
					if (structureGrid.RootTable.Columns.Contains(member))
					{
						Janus.Windows.GridEX.GridEXColumn column = structureGrid.RootTable.Columns[member];
						structureGrid.RootTable.Columns.Remove(column);
						ln.DropDownList.Columns.Add(column);
					}
				}
			}
		}

		private void EnterStep()
		{
			switch (this.step)
			{
				case 1:
					this.panelDataSource.Visible = true;
					break;
				case 2:
					this.FillColumns();
					this.panelColumns.Visible = true;
					break;
				case 3:
					this.ShowColumnDefinition();
					this.panelColumnDefinition.Visible = true;
					break;
				case 4:
					this.FillMembers();
					this.panelMembers.Visible = true;
					break;
			}
			this.UpdateButtons();
		}

		/// <summary>
		/// Every list starts with a "(none)" entry at index 0, which ApplyMembers and the OK path
		/// treat as empty. In dataset mode the choices come from the drop-down's bound columns and
		/// can be typed. Otherwise they come from the selected source's item properties and are
		/// restricted to the list.
		/// </summary>
		private void FillMembers()
		{
			System.Collections.ArrayList displayItems = new System.Collections.ArrayList();
			System.Collections.ArrayList valueItems = new System.Collections.ArrayList();
			System.Collections.ArrayList imageItems = new System.Collections.ArrayList();
			imageItems.Add(new GridEXValueListItem(null, "(none)"));
			displayItems.Add(new GridEXValueListItem("", "(none)"));
			valueItems.Add(new GridEXValueListItem("", "(none)"));
			if (this.radioNoDataSource.Checked)
			{
				this.comboDisplayMember.DropDownStyle = ComboBoxStyle.DropDown;
				this.comboValueMember.DropDownStyle = ComboBoxStyle.DropDown;
				foreach (Janus.Windows.GridEX.GridEXColumn column in this.ln.DropDownList.Columns)
				{
					if (column.Bound && column.DataMember.Length > 0)
					{
						displayItems.Add(new GridEXValueListItem(column.DataMember, column.DataMember));
						valueItems.Add(new GridEXValueListItem(column.DataMember, column.DataMember));
					}
				}
			}
			else
			{
				this.comboDisplayMember.DropDownStyle = ComboBoxStyle.DropDownList;
				this.comboValueMember.DropDownStyle = ComboBoxStyle.DropDownList;
				System.Windows.Forms.CurrencyManager manager = (System.Windows.Forms.CurrencyManager)this.BindingContext[this.b(), this.SelectedDataMember];
				System.ComponentModel.PropertyDescriptorCollection properties = manager.GetItemProperties();
				foreach (System.ComponentModel.PropertyDescriptor property in properties)
				{
					displayItems.Add(new GridEXValueListItem(property.Name, property.Name));
					valueItems.Add(new GridEXValueListItem(property.Name, property.Name));
				}
			}
			// Remains 0, the "(none)" entry, unless an image-type column is the current
			// ImageColumn.
			int imageIndex = 0;
			foreach (Janus.Windows.GridEX.GridEXColumn column in this.ln.DropDownList.Columns)
			{
				if (column.ColumnType == Janus.Windows.GridEX.ColumnType.BoundImage || column.ColumnType == Janus.Windows.GridEX.ColumnType.Image || column.ColumnType ==  Janus.Windows.GridEX.ColumnType.ImageAndText)
				{
					imageItems.Add(new GridEXValueListItem(column, column.DataMember));
					if (column == ln.DropDownList.ImageColumn)
					{
						imageIndex = imageItems.Count - 1;
					}
				}
			}
			this.comboDisplayMember.DisplayMember = "Text";
			this.comboDisplayMember.DataSource = displayItems;
			if (ln.DisplayMember == "")
			{
				this.comboDisplayMember.SelectedIndex = 0;
			}
			else
			{
				// FindString returns -1 when nothing starts with the stored member, which leaves
				// no selection.
				this.comboDisplayMember.SelectedIndex = this.comboDisplayMember.FindString(ln.DisplayMember);
			}
			this.comboValueMember.DisplayMember = "Text";
			this.comboValueMember.DataSource = valueItems;
			if (ln.ValueMember == "")
			{
				this.comboValueMember.SelectedIndex = 0;
			}
			else
			{
				this.comboValueMember.SelectedIndex = this.comboValueMember.FindString(ln.ValueMember);
			}
			this.comboImageColumn.DisplayMember = "Text";
			this.comboImageColumn.DataSource = imageItems;
			this.comboImageColumn.SelectedIndex = imageIndex;
		}

		private void ShowColumnDefinition()
		{
			Janus.Windows.GridEX.Design.Designer.JNSA designer = ((Janus.Windows.GridEX.Design.Designer.JNSA)this.columnsDesigner);
			// Clearing first means the designer receives a change from null even when the same
			// collection was shown before.
			designer.SelectedObject = null;
			designer.SelectedObject = this.ln.DropDownList.Columns;
		}

		/// <summary>
		/// Lists each property of the selected source and member as a row. A selector column
		/// "IsChecked" carries the checks, and a "DataMember" column shows the item Text. Rows
		/// start checked when the drop-down already has a bound column for that member.
		/// </summary>
		private void FillColumns()
		{
			System.Windows.Forms.CurrencyManager manager = (System.Windows.Forms.CurrencyManager)this.BindingContext[this.b(), this.SelectedDataMember];
			System.ComponentModel.PropertyDescriptorCollection properties = manager.GetItemProperties();
			System.Collections.ArrayList items = new System.Collections.ArrayList();
			foreach (System.ComponentModel.PropertyDescriptor property in properties)
			{
				GridEXValueListItem item = new GridEXValueListItem(property.Name, property.Name);
				items.Add(item);
			}
			this.gridColumns.DataSource = items;
			this.gridColumns.GroupByBoxVisible = false;
			GridEXTable table = new GridEXTable();
			Janus.Windows.GridEX.GridEXColumn column = table.Columns.Add("IsChecked");
			column.ActAsSelector = true;
			column.AllowSize = false;
			column.Caption = "";
			column.bkg = 24;
			column = table.Columns.Add("DataMember");
			column.DataMember = "Text";
			column.Selectable = false;
			gridColumns.RootTable = table;
			Janus.Windows.GridEX.GridEXRow[] rows = gridColumns.GetRows();
			foreach (Janus.Windows.GridEX.GridEXRow row in rows)
			{
				if (this.ContainsColumn((string)row.Cells["DataMember"].Value))
				{
					row.IsChecked = true;
				}
			}
		}

		/// <summary>
		/// Case-insensitive and limited to bound columns, so an unbound column never counts as
		/// present.
		/// </summary>
		private bool ContainsColumn(string member)
		{
			foreach (Janus.Windows.GridEX.GridEXColumn column in ln.DropDownList.Columns)
			{
				if (column.Bound && string.Compare(column.DataMember, member, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only step 1 can block progress: it needs either dataset mode or a non-null selected
		/// source.
		/// </summary>
		private bool CanContinue()
		{
			switch (this.step)
			{
				case 1:
					if (this.radioNoDataSource.Checked)
					{
						return true;
					}
					if (this.b() == null)
					{
						return false;
					}
					break;
			}
			return true;
		}

		private void treeDataMember_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node != null)
			{
				this.SelectedDataMember = this.GetNodePath(e.Node);
			}
			else
			{
				this.SelectedDataMember = "";
			}
		}

		private void buttonBack_Click(object sender, System.EventArgs e)
		{
			// Mirrors the skip in buttonNext_Click: dataset mode never visits step 2, so Back from
			// step 3 returns to 1.
			if (this.step == 3 && this.radioNoDataSource.Checked)
			{
				this.Step = 1;
			}
			else
			{
				this.Step = this.Step - 1;
			}
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			// In dataset mode there is no source to list columns from, so step 2 is skipped.
			if (this.step == 1 && this.radioNoDataSource.Checked)
			{
				this.Step = 3;
			}
			else
			{
				this.Step = this.Step + 1;
			}
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Fires whenever the checked state changes. It resets the source to "(none)", whose item
		/// is always at index 0, and enables the source controls only when radioDataSource is
		/// checked.
		/// </summary>
		private void radioNoDataSource_CheckedChanged(object sender, System.EventArgs e)
		{
			this.comboDataSource.SelectedIndex = 0;
			this.comboDataSource.Enabled = this.radioDataSource.Checked;
			this.treeDataMember.Enabled = this.radioDataSource.Checked;
			UpdateButtons();
		}
		#endregion
	}
}
