/*
 * A modal dialog for picking or typing an input mask or a numeric display format, with a live
 * preview. BindData fills the grid from the ItemList string array. Choosing a row either copies
 * its mask into txtFormat or switches to the numeric panel. FormatChange then pushes the current
 * mask, prompt character and literal setting into the preview MaskEdit, or the format letter and
 * decimal digits into the NumericEdit. The caller must set SwitchToNavigateMode before Initialize
 * and call Initialize before setting DisplayFormat, because the setter searches ItemList.
 */
namespace Janus.Windows.GridEX.Design 
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using global::Janus.Windows.GridEX;
	using Janus.Windows.GridEX.EditControls;
    using Janus.Windows.GridEX.Internal;

	internal class InputMaskDialog : System.Windows.Forms.Form
	{
		private GridEX grdOptions;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.GridEX.EditControls.MaskEdit txtMaskEdit;
		private Button btnOK;
		private GroupBox grpMaskEdit;
		private Janus.Windows.GridEX.EditControls.NumericEdit numValueNumericEdit;
		private Button btnCancel;
		private GroupBox groupBox1;
		private TextBox txtFormat;
		private CheckBox chkLiteral;
		private ComboBox cmbPrompt;
		private Label label4;
		private Label label2;
		private GroupBox grpNumericEdit;
		private Label lblFormatInformation;
		private Janus.Windows.GridEX.EditControls.IntegerUpDown numDecimalDigits;
		private Label label7;
		private Label label9;
		private ImageList imageList1;
		private ToolTip toolTip1;
		private Button cmdNine;
		private Button cmdDelete;
		private Button cmdAD;
		private Button cmdAA;
		private Button cmdAZ;
		private Button cmdInsert;
		private Button cmdDel;
		private Button cmdApostrophe;
		private Button cmdHash;
		private Button Button11;
		private Button Button12;
		private Button Button13;
		private Button Button14;
		private Button Button15;
		private Button Button16;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#region Constructors


		internal InputMaskDialog()
		{
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Read by BindData to add four extra preset rows, and by the DisplayFormat setter to route
		/// date formats to the numeric panel.
		/// </summary>
		internal bool SwitchToNavigateMode
		{
			get
			{
				return switchToNavigateMode;
			}
			set
			{
				switchToNavigateMode = value;
			}
		}

		internal bool IncludeLiterals
		{
			get
			{
				return chkLiteral.Checked;
			}
			set
			{
				chkLiteral.Checked = value;
			}
		}

		/// <summary>
		/// Converts between the combo's display items and a prompt string: empty text gives
		/// "(Null)" and the "(space)" item gives " ". Callers pass the result to char.Parse, so a
		/// multi-character result such as "(Null)" falls back to '_'.
		/// </summary>
		internal string PromptChar
		{
			get
			{
				if (cmbPrompt.Text.Length == 0)
					return "(Null)";
				if (cmbPrompt.Text == (string)cmbPrompt.Items[1])
					return " ";
				return cmbPrompt.Text;
			}
			set
			{
				if (value == " ")
				{
					cmbPrompt.SelectedIndex = 1;
					return;
				}
				cmbPrompt.Text = value;
			}
		}

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Janus.Windows.GridEX.GridEXLayout grdOptions_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			this.grdOptions = new Janus.Windows.GridEX.GridEX();
			this.grpMaskEdit = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtMaskEdit = new Janus.Windows.GridEX.EditControls.MaskEdit();
			this.numValueNumericEdit = new Janus.Windows.GridEX.EditControls.NumericEdit();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cmdApostrophe = new System.Windows.Forms.Button();
			this.cmdHash = new System.Windows.Forms.Button();
			this.Button11 = new System.Windows.Forms.Button();
			this.Button12 = new System.Windows.Forms.Button();
			this.Button13 = new System.Windows.Forms.Button();
			this.Button14 = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdAD = new System.Windows.Forms.Button();
			this.cmdAA = new System.Windows.Forms.Button();
			this.cmdAZ = new System.Windows.Forms.Button();
			this.cmdInsert = new System.Windows.Forms.Button();
			this.cmdDel = new System.Windows.Forms.Button();
			this.Button15 = new System.Windows.Forms.Button();
			this.Button16 = new System.Windows.Forms.Button();
			this.chkLiteral = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbPrompt = new System.Windows.Forms.ComboBox();
			this.txtFormat = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmdNine = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.grpNumericEdit = new System.Windows.Forms.GroupBox();
			this.lblFormatInformation = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.numDecimalDigits = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grdOptions)).BeginInit();
			this.grpMaskEdit.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.grpNumericEdit.SuspendLayout();
			this.SuspendLayout();
			// 
			// grdOptions
			// 
			this.grdOptions.BuiltInTextsData = "<LocalizableData ID=\"GridEXBuiltInUIText\" Collection=\"true\"><CollectionItems><Loc" +
				"alizableData ID=\"0\"><Property ID=\"ChildLevelColumnWidth\" Value=\"30\" /><Proper" +
				"ty ID=\"EmptyCriteriaText\" Value=\"(none)\" /><Property ID=\"ExpandButtonToolTip" +
				"Text\" Value=\"Expand\" /><Property ID=\"FilterRowButtonToolTipText\" Value=\"FilterE" +
				"ditorClear: Clear\nEscape: Close\" /><Property ID=\"CollapseButtonToolTipText\" V" +
				"alue=\"Collapse\" /><Property ID=\"GroupByBoxText\" Value=\"Drag a column header he" +
				"re to group by that column.\" /><Property ID=\"FilterEditorRemoveConditionToolTip" +
				"Text\" Value=\"Remove condition\" /><Property ID=\"FilterEditorRemoveGroupToolTipT" +
				"ext\" Value=\"Remove group\" /><Property ID=\"FilterEditorOrGroupToolTipText\" Valu" +
				"e=\"Or\" /><Property ID=\"FilterEditorAndGroupToolTipText\" Value=\"And\" /><Property" +
				" ID=\"FilterMenuOperatorEquals\" Value=\"Equals\" /><Property ID=\"FilterEditorOptio" +
				"nsToolTipText\" Value=\"Save/Open/Clear Condition\" /><Property ID=\"FilterMenuAdvan" +
				"cedItem\" Value=\"Show Builder...\" /><Property ID=\"FilterMenuClearFilterItem\" Valu" +
				"e=\"Clear Filter\" /><Property ID=\"FilterMenuEditFilterItem\" Value=\"Edit Filter...\"" +
				" /><Property ID=\"DesignTimeLayoutFileFilter\" Value=\"GridEX 2007 layout files (.s" +
				"ldr)|*.sldr|All files (*.*)|*.*\" /><Property ID=\"GroupsFalseText\" Value=\"Higher V" +
				"alues First\" /><Property ID=\"GroupsTrueText\" Value=\"Lower Values First\" /><Prope" +
				"rty ID=\"RowTypeRecordNavigatorText\" Value=\"Records\" /><Property ID=\"RowTypeGro" +
				"upRecordNavigatorText\" Value=\"Groups\" /><Property ID=\"RowTypeChildTableRecordNa" +
				"vigatorText\" Value=\"Child Records\" /><Property ID=\"RowIndicatorGroupInnerRow\" V" +
				"alue=\"\u0014\" /><Property ID=\"RowIndicatorGroupCollapsedRow\" Value=\"\u005f \" /><Property" +
				" ID=\"RowIndicatorGroupExpandedRow\" Value=\"\u005e\" /><Property ID=\"RowIndicatorCur" +
				"rentRow\" Value=\"\u0007\" /><Property ID=\"RowIndicatorEditingRow\" Value=\"\u0010\" /><Prope" +
				"rty ID=\"RowIndicatorNewRow\" Value=\"*\" /><Property ID=\"RowIndicatorNewRowInEdit\"" +
				" Value=\"\u0012\" /><Property ID=\"RowIndicatorNewRowSelected\" Value=\"\u0013\" /><Property I" +
				"D=\"ColumnHeaderDragGroups\" Value=\"Drag a column header here to group by that co" +
				"lumn\" /><Property ID=\"ColumnHeaderShowGroups\" Value=\"Show groups in Field Chooser" +
				"\" /><Property ID=\"ColumnHeaderShowFields\" Value=\"Show fields in Field Chooser\" /" +
				"><Property ID=\"ColumnHeaderHideFieldList\" Value=\"Hide Field Chooser\" /><Property" +
				" ID=\"ColumnMenuGroupByThisField\" Value=\"Group By \"{0}\"\" /><Property ID=\"Column" +
				"MenuHideThisField\" Value=\"Hide \"{0}\"\" /><Property ID=\"ColumnMenuRemoveThisColu" +
				"mn\" Value=\"Remove \"{0}\"\" /><Property ID=\"ColumnMenuShowFieldChooser\" Value=\"S" +
				"how Field Chooser\" /><Property ID=\"ColumnMenuBestFit\" Value=\"Best Fit\" /><Proper" +
				"ty ID=\"ColumnMenuBestFitAllColumns\" Value=\"Best Fit (All columns)\" /><Property I" +
				"D=\"ChildTableDefaultCaptionFormat\" Value=\"Records for \"{0}\"\" /><Property ID=\"" +
				"RowTypeGroupCaptionFormat\" Value=\"{0}: {1}\" (Count = {2}, {3})\" /><Property ID=" +
				"\"RowTypeGroupCaptionCountColumnFormat\" Value=\"{0}: {1}, {2}\" /><Property ID=\"Rec" +
				"ordsNavigator\" Value=\"Record {0}|of {1} total|The element has the focus|{2} selec" +
				"ted of {3} loaded|{4}|{5} total\" /><Property ID=\"FilteredBy\" Value=\"Filtered by" +
				" User\" /><Property ID=\"Groups\" Value=\"Groups|The elements is selected|is collapse" +
				"d|is expanded\" /><Property ID=\"TotalRecords\" Value=\"Fetching records: {0}...|Loa" +
				"ded {0} total records|Loading...|No Records\" /><Property ID=\"EmptyRowText\" Valu" +
				"e=\"Type here to add a new filter condition\" /><Property ID=\"ColumnSetColumnsMino" +
				"rText\" Value=\"There are {0} descendant elements selected\" /><Property ID=\"FilterE" +
				"ditorAddCondition\" Value=\"Add Condition...\" /><Property ID=\"FilterEditorAddGroup" +
				"\" Value=\"Add Group\" /><Property ID=\"FilterEditorApply\" Value=\"Apply\" /><Property" +
				" ID=\"FilterEditorFormCaption\" Value=\"Filter Editor\" /><Property ID=\"FilterEditor" +
				"GroupFormat\" Value=\"{0}:\" /><Property ID=\"FilterEditorGroupCondition\" Value=\"Con" +
				"ditions {0}:\" /><Property ID=\"FilterEditorInvalidDateMessage\" Value=\"You entered" +
				" a date that is not valid for column {0}.\" /><Property ID=\"FilterEditorInvalidFil" +
				"terExpression\" Value=\"Invalid filter expression.\" /><Property ID=\"FilterEditor" +
				"InvalidNumericMessage\" Value=\"You have entered an invalid value for column {0}.\" " +
				"/><Property ID=\"FilterEditorInvalidTimeMessage\" Value=\"You entered a date that is" +
				" not valid for column {0}.\" /><Property ID=\"FilterEditorNewOption\" Value=\"New...\"" +
				" /><Property ID=\"FilterEditorMenuAndGroup\" Value=\"New And Group...\" /><Property I" +
				"D=\"FilterEditorMenuOrGroup\" Value=\"New Or Group...\" /><Property ID=\"FilterEditorA" +
				"llCondition\" Value=\"All conditions must be met\" /><Property ID=\"FilterEditorAndCo" +
				"ndition\" Value=\"And\" /><Property ID=\"FilterEditorAnyCondition\" Value=\"At least o" +
				"ne of the conditions must be met\" /><Property ID=\"FilterEditorOrCondition\" Value=" +
				"\"Or\" /><Property ID=\"FilterEditorOpen\" Value=\"Open...\" /><Property ID=\"FilterEdi" +
				"torOption\" Value=\"...\" /><Property ID=\"FilterEditorClearConditionsMessage\" Value" +
				"=\"Are you sure you want to clear the rows contained in this group?\" /><Property ID" +
				"=\"FilterEditorClearCondition\" Value=\"Clear rows\" /><Property ID=\"FilterEditorRem" +
				"oveCondition\" Value=\"Remove condition\" /><Property ID=\"FilterEditorClear\" Value=" +
				"\"Clear all\" /><Property ID=\"FilterEditorClearMessage\" Value=\"Are you sure you wa" +
				"nt to clear the filter?\" /><Property ID=\"FilterEditorClearGroupMessage\" Value=\"Ar" +
				"e you sure you want to clear the conditions in this group?\" /><Property ID=\"Filter" +
				"EditorHelpTip\" Value=\"You can add new conditions or groups.\" /><Property ID=\"Fil" +
				"terEditorRemoveGroupMessage\" Value=\"Are you sure you want to remove this group?\" " +
				"/><Property ID=\"FilterEditorSaveAs\" Value=\"Save As...\" /><Property ID=\"ListEdit" +
				"orContainsNoItemsText\" Value=\"Container does not contain any item.\" /><Property I" +
				"D=\"NullFormatCriteriaText\" Value=\"No {0}\" /><Property ID=\"DateType\" Value=\"Date" +
				" (Date)\" /><Property ID=\"FilterEditorMenuContainsFilterSeparator\" Value=\"Contains" +
				" \"{0}\"\" /><Property ID=\"FilterEditorMenuContainsSubFilter\" Value=\"Contains subf" +
				"ilter...\" /><Property ID=\"FilterEditorMenuContainsSubFilterSeparator\" Value=\"Cont" +
				"ains subfilter \"{0}\"\" /><Property ID=\"FilterEditorMenuDoesNotContainFilterSepara" +
				"tor\" Value=\"Does not contain \"{0}\"\" /><Property ID=\"FilterEditorNewLimitOption\"" +
				" Value=\"Top/Bottom {0}...\" /><Property ID=\"SelectAllText\" Value=\"(Select All)\" /" +
				"><Property ID=\"FilterEditorTopColumnSelected\" Value=\"are in Top\" /><Property ID=" +
				"\"FilterEditorBottomColumnSelected\" Value=\"are in Bottom\" /><Property ID=\"FilterE" +
				"ditorMenuDoesNotContainSubFilterSeparator\" Value=\"Does not contain subfilter \"{0}" +
				"\"\" /><Property ID=\"FilterEditorMenuSeparatorServerModeTemplate\" Value=\"{0} \"{1}\"" +
				"\" /><Property ID=\"ColumnAutoSizeColumn\" Value=\"Autosize (All data)\" /><Property " +
				"ID=\"ColumnAutoSizeColumns\" Value=\"Autosize (All data, All columns)\" /><Property " +
				"ID=\"FormatStringEditorAddCategory\" Value=\"Add Category\" /><Property ID=\"FormatSt" +
				"ringEditorCategory\" Value=\"Category:\" /><Property ID=\"FormatStringEditorClearCon" +
				"ditionsMessage\" Value=\"Are you sure you want to clear this category?\" /><Property " +
				"ID=\"FormatStringEditorClearConditions\" Value=\"Clear category\" /><Property ID=\"Fo" +
				"rmatStringEditorDefault\" Value=\"Other\" /><Property ID=\"FormatStringEditorFormCapt" +
				"ion\" Value=\"Format Editor\" /><Property ID=\"FormatStringEditorInvalidNumericMessag" +
				"e\" Value=\"You entered an invalid value for this format.\" /><Property ID=\"FormatStr" +
				"ingEditorNumericCondition\" Value=\"Category {0}:\" /><Property ID=\"FormatStringEdit" +
				"orRemoveCategoryMessage\" Value=\"Are you sure you want to remove this category?\" />" +
				"<Property ID=\"FormatStringEditorMenuConditionMessage\" Value=\"Remove this category" +
				"|You can have maximum 3 format categories\" /><Property ID=\"FormatStringEditorRemov" +
				"eCategory\" Value=\"Remove category\" /><Property ID=\"FormatStringEditorRemoveCatego" +
				"ryInfoMessage\" Value=\"You cannot remove the only format category defined.\" /><Prop" +
				"erty ID=\"GridEXFilterEditControlButtonMessage\" Value=\"Edit condition\" /></Localiz" +
				"ableData></CollectionItems></LocalizableData>";
			this.grdOptions.ColumnAutoResize = true;
			grdOptions_DesignTimeLayout.LayoutString = "<GridEXLayoutData><RootTable><Columns Collection=\"true\"><Column0><ID>F1</ID><Key>Column1" +
				"</Key><Caption>Caption</Caption><CellStyle><BackColor>Window</BackColor><Backgrou" +
				"ndGradientMode>None</BackgroundGradientMode><ImageHorizontalAlignment>Near</Image" +
				"HorizontalAlignment><TextAlignment>Near</TextAlignment></CellStyle><ColumnType>Te" +
				"xt</ColumnType><Position>1</Position></Column0><Column1><ID>F2</ID><Key>Column2</" +
				"Key><Caption>Mask</Caption><CellStyle><ForeColor>MidnightBlue</ForeColor><ImageHor" +
				"izontalAlignment>Near</ImageHorizontalAlignment><TextAlignment>Near</TextAlignmen" +
				"t></CellStyle><ColumnType>Text</ColumnType><EditType>TextBox</EditType><MinColWid" +
				"th>100</MinColWidth><Position>2</Position></Column1><Column2><ID>F3</ID><Key>Colu" +
				"mn3</Key><Caption>Type</Caption><CellStyle><ImageHorizontalAlignment>Near</ImageH" +
				"orizontalAlignment><TextAlignment>Near</TextAlignment></CellStyle><ColumnType>Tex" +
				"t</ColumnType><Position>3</Position></Column2></Columns><RowCount>1</RowCount><Re" +
				"flectOverChanges>False</ReflectOverChanges></RootTable><FormatStyle fontSize=\"8.25\" />" +
				"<SelectedFormatStyle><BackgroundGradientMode>None</BackgroundGradientMode></Selec" +
				"tedFormatStyle><FilterRowFormatStyle><BackgroundGradientMode>None</BackgroundGrad" +
				"ientMode></FilterRowFormatStyle><ParentRowFormatStyle><BackgroundGradientMode>Non" +
				"e</BackgroundGradientMode></ParentRowFormatStyle></GridEXLayoutData>";
			this.grdOptions.DesignTimeLayout = grdOptions_DesignTimeLayout;
			this.grdOptions.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
			this.grdOptions.EmptyRows = true;
			this.grdOptions.ExpandableGroups = Janus.Windows.GridEX.InheritableBoolean.False;
			this.grdOptions.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
			this.grdOptions.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.grdOptions.GridLineColor = System.Drawing.SystemColors.Control;
			this.grdOptions.GridLines = Janus.Windows.GridEX.GridLines.None;
			this.grdOptions.GridLineStyle = Janus.Windows.GridEX.GridLineStyle.Solid;
			this.grdOptions.GroupByBoxFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this.grdOptions.GroupByBoxInfoFormatStyle.BackColor = System.Drawing.SystemColors.Info;
			this.grdOptions.GroupByBoxInfoFormatStyle.ForeColor = System.Drawing.SystemColors.InfoText;
			this.grdOptions.GroupByBoxVisible = false;
			this.grdOptions.GroupRowFormatStyle.FontBold = Janus.Windows.GridEX.TriState.True;
			this.grdOptions.HeaderFormatStyle.Appearance = Janus.Windows.GridEX.Appearance.Flat;
			this.grdOptions.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
			this.grdOptions.Location = new System.Drawing.Point(7, 26);
			this.grdOptions.Name = "grdOptions";
			this.grdOptions.ScrollBars = Janus.Windows.GridEX.ScrollBars.Vertical;
			this.grdOptions.Size = new System.Drawing.Size(300, 150);
			this.grdOptions.TabIndex = 0;
			this.grdOptions.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlNavigation;
			this.grdOptions.ThemedAreas = Janus.Windows.GridEX.ThemedArea.ScrollBars | Janus.Windows.GridEX.ThemedArea.ControlBorder;
			this.grdOptions.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grdOptions_FormattingRow);
			this.grdOptions.DoubleClick += new System.EventHandler(this.grdOptions_SelectionChanged);
			this.grdOptions.SelectionChanged += new System.EventHandler(this.grdOptions_SelectionChanged);
			this.grdOptions.LoadingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.grdOptions_LoadingRow);
			// 
			// grpMaskEdit
			// 
			this.grpMaskEdit.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.label1,
																					  this.txtMaskEdit,
																					  this.numValueNumericEdit});
			this.grpMaskEdit.Location = new System.Drawing.Point(7, 267);
			this.grpMaskEdit.Name = "grpMaskEdit";
			this.grpMaskEdit.Size = new System.Drawing.Size(301, 36);
			this.grpMaskEdit.TabIndex = 2;
			this.grpMaskEdit.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(42, 20);
			this.label1.TabIndex = 3;
			this.label1.Text = "Value:";
			// 
			// txtMaskEdit
			// 
			this.txtMaskEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMaskEdit.Location = new System.Drawing.Point(50, 13);
			this.txtMaskEdit.Name = "txtMaskEdit";
			this.txtMaskEdit.Size = new System.Drawing.Size(245, 21);
			this.txtMaskEdit.TabIndex = 4;
			this.txtMaskEdit.Text = "";
			this.txtMaskEdit.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaskEdit_Validating);
			// 
			// numValueNumericEdit
			// 
			this.numValueNumericEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.numValueNumericEdit.Location = new System.Drawing.Point(50, 11);
			this.numValueNumericEdit.Name = "numValueNumericEdit";
			this.numValueNumericEdit.Size = new System.Drawing.Size(245, 21);
			this.numValueNumericEdit.TabIndex = 4;
			this.numValueNumericEdit.Text = "0";
			this.numValueNumericEdit.Value = new System.Decimal(new int[] {
																			  0,
																			  0,
																			  0,
																			  0});
			this.numValueNumericEdit.Visible = false;
			this.numValueNumericEdit.WordWrap = false;
			this.numValueNumericEdit.Validating += new System.ComponentModel.CancelEventHandler(this.numValueNumericEdit_Validating);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(316, 28);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.cmdApostrophe,
																						 this.cmdHash,
																						 this.Button11,
																						 this.Button12,
																						 this.Button13,
																						 this.Button14,
																						 this.cmdDelete,
																						 this.cmdAD,
																						 this.cmdAA,
																						 this.cmdAZ,
																						 this.cmdInsert,
																						 this.cmdDel,
																						 this.Button15,
																						 this.Button16,
																						 this.chkLiteral,
																						 this.label4,
																						 this.cmbPrompt,
																						 this.txtFormat,
																						 this.label2,
																						 this.cmdNine});
			this.groupBox1.Location = new System.Drawing.Point(7, 175);
			this.groupBox1.Name = "grpNumericEdit";
			this.groupBox1.Size = new System.Drawing.Size(301, 92);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// cmdApostrophe
			// 
			this.cmdApostrophe.Location = new System.Drawing.Point(210, 37);
			this.cmdApostrophe.Name = "cmdApostrophe";
			this.cmdApostrophe.Size = new System.Drawing.Size(72, 22);
			this.cmdApostrophe.TabIndex = 22;
			this.cmdApostrophe.TabStop = false;
			this.cmdApostrophe.Text = "Apostrophe";
			this.cmdApostrophe.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// cmdHash
			// 
			this.cmdHash.Location = new System.Drawing.Point(264, 10);
			this.cmdHash.Name = "cmdHash";
			this.cmdHash.Size = new System.Drawing.Size(20, 20);
			this.cmdHash.TabIndex = 21;
			this.cmdHash.TabStop = false;
			this.cmdHash.Tag = "#";
			this.cmdHash.Text = "#";
			this.toolTip1.SetToolTip(this.cmdHash, "Number. Represents one digit.\r\nAny digit placeholders in the \"Input mask\" that a" +
				"re set\r\nto a pound sign (#) will be handled like the number placeholder charact" +
				"er.");
			this.cmdHash.Click += new System.EventHandler(this.cmdClick);
			this.cmdHash.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// Button11
			// 
			this.Button11.Location = new System.Drawing.Point(244, 10);
			this.Button11.Name = "Button11";
			this.Button11.Size = new System.Drawing.Size(20, 20);
			this.Button11.TabIndex = 20;
			this.Button11.TabStop = false;
			this.Button11.Tag = "O";
			this.Button11.Text = "O";
			this.toolTip1.SetToolTip(this.Button11, "Zero. Required entry. Any digit placeholders in the Mask \r\nthat are set to zero (" +
				"0) make entry of a value in that position required.\r\n");
			this.Button11.Click += new System.EventHandler(this.cmdAnos_Click);
			this.Button11.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// Button12
			// 
			this.Button12.Location = new System.Drawing.Point(224, 10);
			this.Button12.Name = "Button12";
			this.Button12.Size = new System.Drawing.Size(20, 20);
			this.Button12.TabIndex = 19;
			this.Button12.TabStop = false;
			this.Button12.Tag = "a";
			this.Button12.Text = "a";
			this.toolTip1.SetToolTip(this.Button12, "Alphanumeric, required. Valid values include the letters A-Z, the letters a-z, th" +
				"e   numbers 0-9, or a space.");
			this.Button12.Click += new System.EventHandler(this.cmdClick);
			this.Button12.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// Button13
			// 
			this.Button13.Location = new System.Drawing.Point(204, 10);
			this.Button13.Name = "Button13";
			this.Button13.Size = new System.Drawing.Size(20, 20);
			this.Button13.TabIndex = 18;
			this.Button13.TabStop = false;
			this.Button13.Tag = "A";
			this.Button13.Text = "A";
			this.toolTip1.SetToolTip(this.Button13, "Alphanumeric, optional. Valid values include the letters A-Z, the letters a-z, th" +
				"e   numbers 0-9, or a space. If you do not enter a value for this part of the ma" +
				"sk, you will not receive a validation error.\r\n");
			this.Button13.Click += new System.EventHandler(this.cmdClick);
			this.Button13.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// Button14
			// 
			this.Button14.Location = new System.Drawing.Point(184, 10);
			this.Button14.Name = "Button14";
			this.Button14.Size = new System.Drawing.Size(20, 20);
			this.Button14.TabIndex = 17;
			this.Button14.TabStop = false;
			this.Button14.Tag = "L";
			this.Button14.Text = "L";
			this.toolTip1.SetToolTip(this.Button14, "Letter, required. Valid values include the letters A-Z and the letters a-z.\r\nAny" +
				" digit placeholders in the \"Input mask\" that are set to the letter \"L\"\r\nwill h" +
				"andle any letter, but will not allow any numbers to be entered.");
			this.Button14.Click += new System.EventHandler(this.cmdClick);
			this.Button14.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// cmdDelete
			// 
			this.cmdDelete.Location = new System.Drawing.Point(164, 10);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new System.Drawing.Size(20, 20);
			this.cmdDelete.TabIndex = 16;
			this.cmdDelete.TabStop = false;
			this.cmdDelete.Tag = "V";
			this.cmdDelete.Text = "V";
			this.toolTip1.SetToolTip(this.cmdDelete, "Letter, required, converted to lowercase. Valid values include the letters A-Z a" +
				"nd the letters a-z. \r\nAny digit placeholders in the \"Input mask\" that are set to" +
				" the letter \">\"\r\nwill handle any lowercase letter, but will not allow any num" +
				"bers to be entered.\r\n");
			this.cmdDelete.Click += new System.EventHandler(this.cmdClick);
			this.cmdDelete.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// cmdAD
			// 
			this.cmdAD.Location = new System.Drawing.Point(144, 10);
			this.cmdAD.Name = "cmdAD";
			this.cmdAD.Size = new System.Drawing.Size(20, 20);
			this.cmdAD.TabIndex = 15;
			this.cmdAD.TabStop = false;
			this.cmdAD.Tag = "L";
			this.cmdAD.Text = ">";
			this.toolTip1.SetToolTip(this.cmdAD, "Letter, required, converted to uppercase. Valid values include the letters A-Z" +
				" and the letters a-z.\r\nAny digit placeholders in the \"Input mask\" that are set" +
				" to the letter \">\"\r\nwill handle any uppercase letter, but will not allow any n" +
				"umbers to be entered.");
			this.cmdAD.Click += new System.EventHandler(this.cmdClick);
			this.cmdAD.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// cmdAA
			// 
			this.cmdAA.Location = new System.Drawing.Point(124, 10);
			this.cmdAA.Name = "cmdAA";
			this.cmdAA.Size = new System.Drawing.Size(20, 20);
			this.cmdAA.TabIndex = 14;
			this.cmdAA.TabStop = false;
			this.cmdAA.Tag = "\\";
			this.cmdAA.Text = "\\\\";
			this.toolTip1.SetToolTip(this.cmdAA, "Escape Character. One digit placeholder character to return the character in the" +
				"   \"Input mask\" \r\nfollowing the escape character as a literal character that can not" +
				" change.");
			this.cmdAA.Click += new System.EventHandler(this.cmdClick);
			this.cmdAA.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// cmdAZ
			// 
			this.cmdAZ.Location = new System.Drawing.Point(104, 10);
			this.cmdAZ.Name = "cmdAZ";
			this.cmdAZ.Size = new System.Drawing.Size(20, 20);
			this.cmdAZ.TabIndex = 13;
			this.cmdAZ.TabStop = false;
			this.cmdAZ.Tag = "&";
			this.cmdAZ.Text = "&";
			this.toolTip1.SetToolTip(this.cmdAZ, "Character, required. Valid values include the letters A-Z, the letters a-z, the" +
				"   numbers 0-9, or a space. \r\nAny digit placeholders in the \"Input mask\" that are" +
				" set to an ampersand (&) will handle any character, but will not allow any punc" +
				"tuation to be entered." +
				"");
			this.cmdAZ.Click += new System.EventHandler(this.cmdClick);
			this.cmdAZ.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// cmdInsert
			// 
			this.cmdInsert.Location = new System.Drawing.Point(84, 10);
			this.cmdInsert.Name = "cmdInsert";
			this.cmdInsert.Size = new System.Drawing.Size(20, 20);
			this.cmdInsert.TabIndex = 12;
			this.cmdInsert.TabStop = false;
			this.cmdInsert.Tag = "C";
			this.cmdInsert.Text = "C";
			this.toolTip1.SetToolTip(this.cmdInsert, @"Character or space, optional. Valid values include the letters A-Z, the letters a-z, the numbers 0-9, or a space. If you do not enter a value for this part of the Mask, you will not receive a validation error.
");
			this.cmdInsert.Click += new System.EventHandler(this.cmdClick);
			this.cmdInsert.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// cmdDel
			// 
			this.cmdDel.Location = new System.Drawing.Point(64, 10);
			this.cmdDel.Name = "cmdDel";
			this.cmdDel.Size = new System.Drawing.Size(20, 20);
			this.cmdDel.TabIndex = 11;
			this.cmdDel.TabStop = false;
			this.cmdDel.Tag = "D";
			this.cmdDel.Text = "D";
			this.toolTip1.SetToolTip(this.cmdDel, "Digit, optional. Valid values include the numbers 0-9.\r\nAny digit placeholders in" +
				" the \"Input mask\" that are set to the \r\nletter \"D\" will accept any number be" +
				"tween 0 and 9");
			this.cmdDel.Click += new System.EventHandler(this.cmdClick);
			this.cmdDel.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// Button15
			// 
			this.Button15.Location = new System.Drawing.Point(44, 10);
			this.Button15.Name = "Button15";
			this.Button15.Size = new System.Drawing.Size(20, 20);
			this.Button15.TabIndex = 10;
			this.Button15.TabStop = false;
			this.Button15.Tag = "?";
			this.Button15.Text = "?";
			this.toolTip1.SetToolTip(this.Button15, "Inserts this character into the mask.");
			this.Button15.Click += new System.EventHandler(this.cmdClick);
			this.Button15.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// Button16
			// 
			this.Button16.Location = new System.Drawing.Point(24, 10);
			this.Button16.Name = "Button16";
			this.Button16.Size = new System.Drawing.Size(20, 20);
			this.Button16.TabIndex = 9;
			this.Button16.TabStop = false;
			this.Button16.Tag = "_";
			this.Button16.Text = "_";
			this.toolTip1.SetToolTip(this.Button16, "Inserts this character into the mask.");
			this.Button16.Click += new System.EventHandler(this.cmdClick);
			this.Button16.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// chkLiteral
			// 
			this.chkLiteral.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkLiteral.Checked = true;
			this.chkLiteral.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkLiteral.Location = new System.Drawing.Point(187, 66);
			this.chkLiteral.Name = "chkLiteral";
			this.chkLiteral.Size = new System.Drawing.Size(109, 21);
			this.chkLiteral.TabIndex = 3;
			this.chkLiteral.Text = "Maintain Literals";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(5, 66);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 14);
			this.label4.TabIndex = 3;
			this.label4.Text = "Prompt Mask";
			// 
			// cmbPrompt
			// 
			this.cmbPrompt.Items.AddRange(new object[] {
														   "(Null)",
														   "(space)",
														   "#",
														   "_"});
			this.cmbPrompt.Location = new System.Drawing.Point(80, 64);
			this.cmbPrompt.MaxLength = 1;
			this.cmbPrompt.Name = "cmbPrompt";
			this.cmbPrompt.Size = new System.Drawing.Size(103, 21);
			this.cmbPrompt.TabIndex = 2;
			this.cmbPrompt.TextChanged += new System.EventHandler(this.cmbPrompt_TextChanged);
			// 
			// txtFormat
			// 
			this.txtFormat.Location = new System.Drawing.Point(50, 37);
			this.txtFormat.Name = "txtFormat";
			this.txtFormat.Size = new System.Drawing.Size(157, 21);
			this.txtFormat.TabIndex = 1;
			this.txtFormat.Text = "";
			this.txtFormat.TextChanged += new System.EventHandler(this.txtFormat_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(7, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(34, 14);
			this.label2.TabIndex = 0;
			this.label2.Text = "Mask";
			// 
			// cmdNine
			// 
			this.cmdNine.Location = new System.Drawing.Point(4, 10);
			this.cmdNine.Name = "cmdNine";
			this.cmdNine.Size = new System.Drawing.Size(20, 20);
			this.cmdNine.TabIndex = 8;
			this.cmdNine.TabStop = false;
			this.cmdNine.Tag = "9";
			this.cmdNine.Text = "9";
			this.toolTip1.SetToolTip(this.cmdNine, "Digit, optional. Valid values include the numbers 0-9.\r\nOptional. Valid values i" +
				"nclude the numbers 0-9. If you do not enter a value for this part of the mask, y" +
				"ou will not receive a validation error.");
			this.cmdNine.Click += new System.EventHandler(this.cmdClick);
			this.cmdNine.Enter += new System.EventHandler(this.cmdEnter);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(316, 55);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(1, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// grpNumericEdit
			// 
			this.grpNumericEdit.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.lblFormatInformation,
																						 this.label7,
																						 this.numDecimalDigits});
			this.grpNumericEdit.Location = new System.Drawing.Point(7, 175);
			this.grpNumericEdit.Name = "grpNumericEdit";
			this.grpNumericEdit.Size = new System.Drawing.Size(301, 92);
			this.grpNumericEdit.TabIndex = 6;
			this.grpNumericEdit.TabStop = false;
			this.grpNumericEdit.Visible = false;
			// 
			// lblFormatInformation
			// 
			this.lblFormatInformation.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
			this.lblFormatInformation.Location = new System.Drawing.Point(7, 39);
			this.lblFormatInformation.Name = "lblFormatInformation";
			this.lblFormatInformation.Size = new System.Drawing.Size(287, 43);
			this.lblFormatInformation.TabIndex = 2;
			this.lblFormatInformation.Text = "This is a NumericEdit. You can set the decimal digits and the format of the displ" +
				"ayed value that will be displayed when the control loses focus.";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(10, 17);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(79, 14);
			this.label7.TabIndex = 1;
			this.label7.Text = "Decimal Digits:";
			// 
			// numDecimalDigits
			// 
			this.numDecimalDigits.BorderStyle = Janus.Windows.GridEX.BorderStyle.SunkenLight3D;
			this.numDecimalDigits.Location = new System.Drawing.Point(96, 14);
			this.numDecimalDigits.Maximum = 20;
			this.numDecimalDigits.Minimum = -1;
			this.numDecimalDigits.Name = "numDecimalDigits";
			this.numDecimalDigits.Size = new System.Drawing.Size(48, 21);
			this.numDecimalDigits.TabIndex = 0;
			this.numDecimalDigits.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
			this.numDecimalDigits.UpDownStyle = Janus.Windows.GridEX.UpDownStyle.UpDownList;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(9, 5);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(242, 18);
			this.label9.TabIndex = 7;
			this.label9.Text = "Select a format from the list below:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toolTip1
			// 
			this.toolTip1.ShowAlways = true;
			// 
			// InputMaskDialog
			// 
			this.ClientSize = new System.Drawing.Size(402, 308);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label9,
																		  this.btnCancel,
																		  this.btnOK,
																		  this.grdOptions,
																		  this.grpMaskEdit,
																		  this.groupBox1,
																		  this.grpNumericEdit});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "InputMaskDialog";
			this.Text = "Format Editor";
			((System.ComponentModel.ISupportInitialize)(this.grdOptions)).EndInit();
			this.grpMaskEdit.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.grpNumericEdit.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Editor form handling

		/// <summary>
		/// מספקת גישה ל<see cref="SwitchToNavigateMode"/>  
		/// </summary>
		private bool switchToNavigateMode;

        /// <summary>
        /// Gives the form its own BindingContext, then binds the preset list to the grid.
        /// </summary>
        internal void Initialize()
		{
			BindingContext = new BindingContext();
			BindData();
		}

		/// <summary>
		/// Each row holds, in order, a caption, a format string, a sample or flag, and a type code
		/// of "1", "2" or "3". Code "3" marks rows that use the numeric panel.
		/// </summary>
		private string[][] ItemList;
		/// <summary>
		/// Backing field for ShowNumericEditSettings. When true, the numeric panels are visible.
		/// </summary>
		private bool mask;
		private string selectedFormat = "";
		private void BindData()
		{
			string typeText = "1";
			string typeMask = "2";
			string typeNumeric = "3";

			// Attaches a value list that maps the type codes to readable captions.
			GridEXColumn colType = grdOptions.RootTable.Columns["ValueListType"];
			colType.HasValueList = true;
			colType.ValueList.Add(new GridEXValueListItem("1", "Strings"));
			colType.ValueList.Add(new GridEXValueListItem("2", "Numerics"));
			colType.ValueList.Add(new GridEXValueListItem("3", "Calendar"));
			if (SwitchToNavigateMode)
				ItemList = new string[11][];
			else
				ItemList = new string[7][];

			ItemList[0] = new string[] { "Blank", "", "-", typeText };
			ItemList[1] = new string[] { "Text - (Standard)", "", "-", typeText };
			ItemList[2] = new string[] { "Dollars", "", "-", typeText };
			ItemList[3] = new string[] { "###,000", "###,000", "True", typeMask };
			ItemList[4] = new string[] { "#,000.00", "#,000.00", "True", typeMask };
			ItemList[5] = new string[] { "#,##0%", "#,##0%", "True", typeMask };
			ItemList[6] = new string[] { "##/##/####", "##/##/####", "-", typeMask };
			
			if (SwitchToNavigateMode)
			{
				// In this column, the sample is 1450 (or 0.25) formatted with G, N, C or P under
				// the current culture. For example, 1450f.ToString("G") gives "1450".
				ItemList[7] = new string[] { "##:##:##", "##:##:##", 1450f.ToString("G"), typeNumeric };
				ItemList[8] = new string[] { "##/##/#### ##:##:##", "##/##/#### ##:##:##", 1450f.ToString("N"), typeNumeric };
				ItemList[9] = new string[] { "##/##/#### ##:ss", "##/##/#### ##:ss", 1450f.ToString("C"), typeNumeric };
				ItemList[10] = new string[] { "Percent", "Percent", 0.25f.ToString("P"), typeNumeric };
			}
			grdOptions.DataSource = ItemList;
		}

		/// <summary>
		/// Shows the caption, the sample and the type code. The format string at index 1 is not
		/// displayed, but it is read back from DataRow when a row is selected.
		/// </summary>
		private void grdOptions_LoadingRow(object sender, RowLoadEventArgs e)
		{
			string[] row = (string[])e.Row.DataRow;
			e.Row.Cells[0].Value = row[0];
			e.Row.Cells[1].Value = row[2];
			e.Row.Cells[2].Value = row[3];
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			this.Hide();
		}

		/// <summary>
		/// Double-click and selection both run this handler. The panel switch happens before
		/// selectedFormat changes, so the setter's own FormatChange still sees the old format. The
		/// FormatChange at the end applies the new one.
		/// </summary>
		private void grdOptions_SelectionChanged(object sender, System.EventArgs e)
		{
			GridEXRow row = grdOptions.GetRow();
			if (row != null && row.RowType == RowType.Record)
			{
				string[] list = (string[])row.DataRow;
				if (list[3] == "3")
				{
					ShowNumericEditSettings = true;
				}
				else
				{
					ShowNumericEditSettings = false;
					// Writing txtFormat fires txtFormat_TextChanged, which also updates
					// selectedFormat and the preview.
					txtFormat.Text = list[1];
				}
				selectedFormat = list[1];
			}
			else
			{
				ShowNumericEditSettings = false;
				txtFormat.Text = "";	
			}
			FormatChange();
		}

		
		/// <summary>
		/// Gets or sets the NumericEdit DisplayFormat.
		/// </summary>
		internal string DisplayFormat
		{
			// In numeric mode, appends the decimal digits unless they are -1. For example, "N"
			// with 2 digits gives "N2", and with -1 it gives "N".
			get
			{
				if (ShowNumericEditSettings)
				{
					if (numDecimalDigits.Value != -1)
						return selectedFormat + numDecimalDigits.Value;
					else
						return selectedFormat;
				}
				else
					return selectedFormat;
			}

			set
			{
				// A date format in navigate mode only shows the numeric panel. selectedFormat and
				// the grid position stay as they were.
				if(switchToNavigateMode && JNSCK.IsDateFormat(value))
				{					
					ShowNumericEditSettings = true;
					return;
				}
				ShowNumericEditSettings = false;
				selectedFormat = value;
                if(!string.IsNullOrEmpty(selectedFormat))
                {
                    bool found = false;
                    // Looks for a preset whose format string equals the value and moves the grid
                    // to it. If the grid has no row for that entry, the method returns without
                    // touching txtFormat.
                    for (int i = 0; i < ItemList.Length; i++)
                    {
                        string[] list = (string[])ItemList[i];
                        if (list[1] == value)
                        {
                            found = true;
                            GridEXRow row = grdOptions.GetRow(list);
                            if (row == null)
                                return;
                            grdOptions.MoveTo(row);
                            break;
                        }
                    }
                    // For a custom format, the grid row is set to -3 and the value is placed in
                    // txtFormat, whose TextChanged handler reapplies it.
                    if(!found)
                    {
                        grdOptions.Row = -3;
                        selectedFormat = value;
                        txtFormat.Text = selectedFormat;
                    }
                }
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether show the Numeric Edit format settings.
		/// </summary>
		internal bool ShowNumericEditSettings
		{
			get { return mask;}
			set
			{
				// Acts only on an actual change. Turning numeric mode on resets the digits to -1,
				// so DisplayFormat returns the bare format letter until the user picks digits.
				if (mask != value)
				{
					mask = value;
					if (mask)
					{
						groupBox1.Visible = false;
						grpNumericEdit.Visible = true;
						txtMaskEdit.Visible = false;
						numValueNumericEdit.Visible = true;
						numDecimalDigits.Value = -1;
					}
					else
					{
						groupBox1.Visible = true;
						grpNumericEdit.Visible = false;
						numValueNumericEdit.Visible = false;
						txtMaskEdit.Visible = true;
					}
					FormatChange();
				}
			}
		}

		/// <summary>
		/// Applies format property settings depending of the current state.
		/// </summary>
		private void FormatChange()
		{
			if (ShowNumericEditSettings)
			{
				// Matches single format letters without regard to case. Any other string leaves
				// the current FormatMask unchanged, but the decimal digits are still copied.
				switch (selectedFormat.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
					case "G":
						numValueNumericEdit.FormatMask = NumericEditFormatMask.General;
						break;
					case "C":
						numValueNumericEdit.FormatMask = NumericEditFormatMask.Currency;
						break;
					case "N":
						numValueNumericEdit.FormatMask = NumericEditFormatMask.Number;
						break;
					case "P":
						numValueNumericEdit.FormatMask = NumericEditFormatMask.Percent;
						break;
				}
				numValueNumericEdit.DecimalDigits = numDecimalDigits.Value;
			}
			else
			{
				// Clears the preview before changing the mask. Parsing failures of any kind fall
				// back to '_' as the prompt character.
				txtMaskEdit.Text = "";
				try
				{
					txtMaskEdit.PromptChar = char.Parse(PromptChar);
				}
				catch
				{
					txtMaskEdit.PromptChar = '_';
				}
				txtMaskEdit.IncludeLiterals = IncludeLiterals;
				txtMaskEdit.Mask = txtFormat.Text;
			}
		}

		/// <summary>
		/// Applies the format typed in the Format textbox.
		/// </summary>
		private void txtFormat_TextChanged(object sender, System.EventArgs e)
		{
			selectedFormat = txtFormat.Text;
			FormatChange();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Hide();
		}

		private void grdOptions_FormattingRow(object sender, RowLoadEventArgs e)
		{
		}


		/// <summary>
		/// Updates only the prompt character. A change to the literals checkbox takes effect at the
		/// next FormatChange.
		/// </summary>
		private void cmbPrompt_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				txtMaskEdit.PromptChar = char.Parse(PromptChar);
			}
			catch (FormatException)
			{
				txtMaskEdit.PromptChar = '_';
			}
		}

		#endregion

		/// <summary>
		/// Applies the click event to append the text to the Format textbox.
		/// </summary>
		private void cmdClick(object sender, System.EventArgs e)
		{
			// Inserts the button's Tag, not its Text, replacing any selected text at the caret in
			// txtFormat.
			Button cmdButton = (Button)sender;
			txtFormat.SelectedText = (string)cmdButton.Tag;
		}

		/// <summary>
		/// Adds a leading backslash only once, so repeated clicks leave the mask unchanged.
		/// </summary>
		private void cmdAnos_Click(object sender, System.EventArgs e)
		{
			if (!(txtFormat.Text.StartsWith("\\")))
				txtFormat.Text = "\\" + txtFormat.Text;
		}

		/// <summary>
		/// The symbol buttons have TabStop false and hand focus straight back to txtFormat, so its
		/// caret stays the insertion point.
		/// </summary>
		private void cmdEnter(object sender, System.EventArgs e)
		{
			txtFormat.Focus();
		}

		/// <summary>
		/// Clearing the text fires TextChanged, which applies an empty mask to the preview.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			txtFormat.Text = "";
			txtFormat.Focus();
		}

		private void numValueNumericEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Reports an invalid value but leaves e.Cancel unset, so focus can still leave the
		/// control.
		/// </summary>
		private void txtMaskEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!txtMaskEdit.IsTextValid())
			{
				string[] message ={"Mask Text", txtMaskEdit.Text, "is not valid for mask", txtMaskEdit.Mask, "."};
				MessageBox.Show(string.Concat(message));
			}
		}
	}
}
