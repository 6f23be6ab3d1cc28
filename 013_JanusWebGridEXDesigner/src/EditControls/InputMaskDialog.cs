/*
 * Lets a developer pick or build an input mask and try it before accepting it. MaskItems fills the
 * grid from a jagged string array whose rows hold a name, a mask, a sample and a category.
 * Selecting a row goes through GridDoubleClick, which sets AllowDecimals and currentMask. Text
 * masks use groupBox2, MaskTxt and the MaskEdit test box; numeric masks use groupBox3, the
 * Decimals spinner and the NumericEdit test box. UpdateDataControl pushes the current state into
 * whichever test box is visible. After the dialog hides, callers read Mask, MaskPromptCharacter
 * and IncludeLiteralsOption.
 */
namespace Janus.Web.GridEX.Designer.EditControls {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.GridEX.EditControls;
	using Janus.Windows.GridEX;

	internal class InputMaskDialog : System.Windows.Forms.Form {
		private Janus.Windows.GridEX.GridEX MaskItemsGrid;
		private System.Windows.Forms.Label label1;
		private Janus.Windows.GridEX.EditControls.MaskEdit TestControl;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.GroupBox groupBox1;
		private Janus.Windows.GridEX.EditControls.NumericEdit DecimalTestControl;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox MaskTxt;
		private System.Windows.Forms.CheckBox IncludeLiterals;
		private System.Windows.Forms.ComboBox PromptCharacter;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label9;
		private Janus.Windows.GridEX.EditControls.IntegerUpDown Decimals;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button button19;
		private System.Windows.Forms.Button button18;
		private System.Windows.Forms.Button button17;
		private System.Windows.Forms.Button button16;
		private System.Windows.Forms.Button button15;
		private System.Windows.Forms.Button button14;
		private System.Windows.Forms.Button button13;
		private System.Windows.Forms.Button button12;
		private System.Windows.Forms.Button button11;
		private System.Windows.Forms.Button button10;
		private System.Windows.Forms.Button button9;
		private System.Windows.Forms.Button button8;
		private System.Windows.Forms.Button button7;
		private System.Windows.Forms.Button button6;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button2;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Backs AllowDecimalTest; when set, numeric rows are offered and the Mask setter may
		/// switch to numeric mode.
		/// </summary>
		private bool decimalTest;
		/// <summary>
		/// Each row has four strings: display name, mask, sample text and category value.
		/// </summary>
		private string[][] maskItems;
		/// <summary>
		/// Current mode flag behind AllowDecimals: true means the numeric controls are showing.
		/// </summary>
		private bool decimalTest2 = false;
		/// <summary>
		/// Mask last chosen or typed; Mask returns it, with the decimal count appended in numeric
		/// mode.
		/// </summary>
		private string currentMask = "";

		internal InputMaskDialog() {
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// groupBox2 and groupBox3 share one location and size, as do TestControl and
		/// DecimalTestControl, so AllowDecimals must keep exactly one of each pair visible.
		/// SelectionChanged and DoubleClick both go to GridDoubleClick. The mask buttons are not
		/// tab stops, and their Enter handler returns focus to MaskTxt.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Janus.Windows.GridEX.GridEXLayout MaskItemsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			this.MaskItemsGrid = new Janus.Windows.GridEX.GridEX();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.TestControl = new Janus.Windows.GridEX.EditControls.MaskEdit();
			this.DecimalTestControl = new Janus.Windows.GridEX.EditControls.NumericEdit();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.button19 = new System.Windows.Forms.Button();
			this.button18 = new System.Windows.Forms.Button();
			this.button17 = new System.Windows.Forms.Button();
			this.button16 = new System.Windows.Forms.Button();
			this.button15 = new System.Windows.Forms.Button();
			this.button14 = new System.Windows.Forms.Button();
			this.button13 = new System.Windows.Forms.Button();
			this.button12 = new System.Windows.Forms.Button();
			this.button11 = new System.Windows.Forms.Button();
			this.button10 = new System.Windows.Forms.Button();
			this.button9 = new System.Windows.Forms.Button();
			this.button8 = new System.Windows.Forms.Button();
			this.button7 = new System.Windows.Forms.Button();
			this.button6 = new System.Windows.Forms.Button();
			this.IncludeLiterals = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.PromptCharacter = new System.Windows.Forms.ComboBox();
			this.MaskTxt = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.button2 = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.button3 = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.Decimals = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.MaskItemsGrid)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			//
			// MaskItemsGrid
			//
			this.MaskItemsGrid.BuiltInTextsData = global::a.adj("ᒥᒵᓘᓌᓊᓕᓒᓣᓊᓋᓕᓎᒭᓊᓝᓊᒉᒲᒭᒦᒋᒵᓘᓌᓊᓕᓒᓣᓊᓋᓕᓎᒼᓝᓛᓒᓗᓐᓜᒋᒉᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗᒦᒋᓝᓛᓞᓎᒋᒧᒥᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒧᓀᓑᓒᓌᓑᒉᓒᓗᓙᓞᓝᒉᓖᓊᓜᓔᒉᓖᓊᓝᓌᓑᓎᓜᒉᓑᓘᓠᒉᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓍᓊᓝᓊᒉᓝᓘᒉᓕᓘᓘᓔᒥᒘᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒲᓗᓏᓘᒧᒥᒘᒵᓘᓌᓊᓕᓒᓣᓊᓋᓕᓎᒭᓊᓝᓊᒧ");
			//
			// MaskItemsGrid
			//
			this.MaskItemsGrid.ColumnAutoResize = true;
			MaskItemsGrid_DesignTimeLayout.LayoutString = global::a.adj("ᒥᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊᒧᒥᒻᓘᓘᓝᒽᓊᓋᓕᓎᒧᒥᒬᓘᓕᓞᓖᓗᓜᒉᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗᒦᒋᓝᓛᓞᓎᒋᒧᒥᒬᓘᓕᓞᓖᓗᒙᒉᒲᒭᒦᒋᒲᓗᓙᓞᓝᒶᓊᓜᓔᒋᒧᒥᒫᓘᓞᓗᓍᒧᒯᓊᓕᓜᓎᒥᒘᒫᓘᓞᓗᓍᒧᒥᒬᓊᓙᓝᓒᓘᓗᒧᒲᓗᓙᓞᓝᒉᒶᓊᓜᓔᒣᒥᒘᒬᓊᓙᓝᓒᓘᓗᒧᒥᒮᓍᓒᓝᒽᓢᓙᓎᒧᒬᓊᓕᓎᓗᓍᓊᓛᒭᓛᓘᓙᒭᓘᓠᓗᒥᒘᒮᓍᓒᓝᒽᓢᓙᓎᒧᒥᒴᓎᓢᒧᒲᓗᓙᓞᓝᒶᓊᓜᓔᒥᒘᒴᓎᓢᒧᒥᒹᓘᓜᓒᓝᓒᓘᓗᒧᒙᒥᒘᒹᓘᓜᓒᓝᓒᓘᓗᒧᒥᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒯᓊᓕᓜᓎᒥᒘᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒥᓀᓒᓍᓝᓑᒧᒚᒞᒞᒥᒘᓀᓒᓍᓝᓑᒧᒥᒘᒬᓘᓕᓞᓖᓗᒙᒧᒥᒬᓘᓕᓞᓖᓗᒚᒉᒲᒭᒦᒋᒼᓊᓖᓙᓕᓎᒭᓊᓝᓊᒋᒧᒥᒫᓘᓞᓗᓍᒧᒯᓊᓕᓜᓎᒥᒘᒫᓘᓞᓗᓍᒧᒥᒬᓊᓙᓝᓒᓘᓗᒧᒼᓊᓖᓙᓕᓎᒉᒭᓊᓝᓊᒣᒥᒘᒬᓊᓙᓝᓒᓘᓗᒧᒥᒴᓎᓢᒧᒼᓊᓖᓙᓕᓎᒭᓊᓝᓊᒥᒘᒴᓎᓢᒧᒥᒹᓘᓜᓒᓝᓒᓘᓗᒧᒚᒥᒘᒹᓘᓜᓒᓝᓒᓘᓗᒧᒥᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒯᓊᓕᓜᓎᒥᒘᒼᓎᓕᓎᓌᓝᓊᓋᓕᓎᒧᒥᓀᓒᓍᓝᓑᒧᒚᒙᒡᒥᒘᓀᓒᓍᓝᓑᒧᒥᒘᒬᓘᓕᓞᓖᓗᒚᒧᒥᒬᓘᓕᓞᓖᓗᒛᒉᒲᒭᒦᒋᒬᓊᓝᓎᓐᓘᓛᓢᒋᒧᒥᒫᓘᓞᓗᓍᒧᒯᓊᓕᓜᓎᒥᒘᒫᓘᓞᓗᓍᒧᒥᒬᓊᓙᓝᓒᓘᓗᒧᒬᓊᓝᓎᓐᓘᓛᓢᒥᒘᒬᓊᓙᓝᓒᓘᓗᒧᒥᒭᓎᓏᓊᓞᓕᓝᒰᓛᓘᓞᓙᒹᓛᓎᓏᓒᓡᒉᒘᒧᒥᒴᓎᓢᒧᒬᓊᓝᓎᓐᓘᓛᓢᒥᒘᒴᓎᓢᒧᒥᒹᓘᓜᓒᓝᓒᓘᓗᒧᒛᒥᒘᒹᓘᓜᓒᓝᓒᓘᓗᒧᒥᒿᓒᓜᓒᓋᓕᓎᒧᒯᓊᓕᓜᓎᒥᒘᒿᓒᓜᓒᓋᓕᓎᒧᒥᒘᒬᓘᓕᓞᓖᓗᒛᒧᒥᒘᒬᓘᓕᓞᓖᓗᓜᒧᒥᒰᓛᓘᓞᓙᒬᓘᓗᓍᓒᓝᓒᓘᓗᒉᒲᒭᒦᒋᒋᒉᒘᒧᒥᒰᓛᓘᓞᓙᓜᒉᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗᒦᒋᓝᓛᓞᓎᒋᒧᒥᒰᓛᓘᓞᓙᒙᒉᒲᒭᒦᒋᒰᓛᓘᓞᓙᒙᒋᒧᒥᒬᓘᓕᒲᓗᓍᓎᓡᒧᒛᒥᒘᒬᓘᓕᒲᓗᓍᓎᓡᒧᒥᒰᓛᓘᓞᓙᒲᓗᓝᓎᓛᓟᓊᓕᒧᒿᓊᓕᓞᓎᒥᒘᒰᓛᓘᓞᓙᒲᓗᓝᓎᓛᓟᓊᓕᒧᒥᒘᒰᓛᓘᓞᓙᒙᒧᒥᒘᒰᓛᓘᓞᓙᓜᒧᒥᒘᒻᓘᓘᓝᒽᓊᓋᓕᓎᒧᒥᒘᒰᓛᓒᓍᒮᓁᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊᒧ");
			this.MaskItemsGrid.DesignTimeLayout = MaskItemsGrid_DesignTimeLayout;
			this.MaskItemsGrid.EditorsControlStyle.ButtonAppearance = (Janus.Windows.GridEX.ButtonAppearance) (0);
			this.MaskItemsGrid.EmptyRows = true;
			this.MaskItemsGrid.ExpandableGroups = (Janus.Windows.GridEX.InheritableBoolean) (2);
			this.MaskItemsGrid.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
			this.MaskItemsGrid.Font = new System.Drawing.Font(global::a.adj("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.MaskItemsGrid.GridLineColor = System.Drawing.SystemColors.Control;
			this.MaskItemsGrid.GridLines = (Janus.Windows.GridEX.GridLines) (1);
			this.MaskItemsGrid.GridLineStyle = (Janus.Windows.GridEX.GridLineStyle) (2);
			this.MaskItemsGrid.GroupByBoxFormatStyle.BackColor = System.Drawing.SystemColors.Control;
			this.MaskItemsGrid.GroupByBoxInfoFormatStyle.BackColor = System.Drawing.SystemColors.Info;
			this.MaskItemsGrid.GroupByBoxInfoFormatStyle.ForeColor = System.Drawing.SystemColors.InfoText;
			this.MaskItemsGrid.GroupByBoxVisible = false;
			this.MaskItemsGrid.GroupRowFormatStyle.FontBold = (Janus.Windows.GridEX.TriState) (2);
			this.MaskItemsGrid.HeaderFormatStyle.Appearance = (Janus.Windows.GridEX.Appearance) (1);
			this.MaskItemsGrid.HideSelection = (Janus.Windows.GridEX.HideSelection) (2);
			this.MaskItemsGrid.Location = new System.Drawing.Point(7, 26);
			this.MaskItemsGrid.Name = global::a.adj("ᓐᓛᓒᓍᒮᓁᒚ");
			this.MaskItemsGrid.ScrollBars = (Janus.Windows.GridEX.ScrollBars) (2);
			this.MaskItemsGrid.Size = new System.Drawing.Size(300, 150);
			this.MaskItemsGrid.TabIndex = 0;
			this.MaskItemsGrid.TabKeyBehavior = (Janus.Windows.GridEX.TabKeyBehavior) (1);
			this.MaskItemsGrid.ThemedAreas = (Janus.Windows.GridEX.ThemedArea) (65);
			this.MaskItemsGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.MaskItemsGrid_FormattingRow);
			this.MaskItemsGrid.DoubleClick += new System.EventHandler(this.GridDoubleClick);
			this.MaskItemsGrid.SelectionChanged += new System.EventHandler(this.GridDoubleClick);
			this.MaskItemsGrid.LoadingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.MaskItemsGrid_LoadingRow);
			//
			// groupBox1
			//
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {this.label1, this.TestControl, this.DecimalTestControl});
			this.groupBox1.Location = new System.Drawing.Point(7, 267);
			this.groupBox1.Name = global::a.adj("ᓐᓛᓙᒽᓛᓢᒲᓝ");
			this.groupBox1.Size = new System.Drawing.Size(301, 36);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(6, 10);
			this.label1.Name = global::a.adj("ᓕᓊᓋᓎᓕᒚ");
			this.label1.Size = new System.Drawing.Size(42, 20);
			this.label1.TabIndex = 3;
			this.label1.Text = global::a.adj("ᒽᓛᓢᒉᒲᓝᒣ");
			//
			// TestControl
			//
			this.TestControl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.TestControl.Location = new System.Drawing.Point(50, 13);
			this.TestControl.Name = global::a.adj("ᓖᓊᓜᓔᒮᓍᓒᓝᒚ");
			this.TestControl.Size = new System.Drawing.Size(245, 21);
			this.TestControl.TabIndex = 4;
			this.TestControl.Text = "";
			this.TestControl.Validating += new System.ComponentModel.CancelEventHandler(this.TestControl_Validating);
			//
			// DecimalTestControl
			//
			this.DecimalTestControl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.DecimalTestControl.Location = new System.Drawing.Point(50, 11);
			this.DecimalTestControl.Name = global::a.adj("ᓗᓞᓖᓎᓛᓒᓌᒮᓍᓒᓝᒚ");
			this.DecimalTestControl.Size = new System.Drawing.Size(245, 21);
			this.DecimalTestControl.TabIndex = 4;
			this.DecimalTestControl.Text = global::a.adj("ᒙᒗᒙᒙ");
			this.DecimalTestControl.Value = new decimal(new int[] {0, 0, 0, 0});
			this.DecimalTestControl.Visible = false;
			this.DecimalTestControl.WordWrap = false;
			this.DecimalTestControl.Validating += new System.ComponentModel.CancelEventHandler(this.DecimalTestControl_Validating);
			//
			// button1
			//
			this.button1.Location = new System.Drawing.Point(316, 28);
			this.button1.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚ");
			this.button1.Size = new System.Drawing.Size(80, 24);
			this.button1.TabIndex = 5;
			this.button1.Text = global::a.adj("ᒸᒴ");
			this.button1.Click += new System.EventHandler(this.OkClick);
			//
			// groupBox2
			//
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.button19,
																					this.button18,
																					this.button17,
																					this.button16,
																					this.button15,
																					this.button14,
																					this.button13,
																					this.button12,
																					this.button11,
																					this.button10,
																					this.button9,
																					this.button8,
																					this.button7,
																					this.button6,
																					this.IncludeLiterals,
																					this.label4,
																					this.PromptCharacter,
																					this.MaskTxt,
																					this.label8,
																					this.button2});
			this.groupBox2.Location = new System.Drawing.Point(7, 175);
			this.groupBox2.Name = global::a.adj("ᓐᓛᓙᒶᓊᓜᓔᒮᓍᓒᓝ");
			this.groupBox2.Size = new System.Drawing.Size(301, 92);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			//
			// button19
			//
			this.button19.Location = new System.Drawing.Point(210, 37);
			this.button19.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒠ");
			this.button19.Size = new System.Drawing.Size(72, 22);
			this.button19.TabIndex = 22;
			this.button19.TabStop = false;
			this.button19.Text = global::a.adj("ᒬᓕᓎᓊᓛ");
			this.button19.Click += new System.EventHandler(this.button20_Click);
			//
			// button18
			//
			this.button18.Location = new System.Drawing.Point(264, 10);
			this.button18.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒟ");
			this.button18.Size = new System.Drawing.Size(20, 20);
			this.button18.TabIndex = 21;
			this.button18.TabStop = false;
			this.button18.Tag = global::a.adj("ᓅ");
			this.button18.Text = global::a.adj("ᓅ");
			this.toolTip1.SetToolTip(this.button18, global::a.adj("ᒬᓊᓞᓜᓎᓜᒉᓝᓑᓎᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓝᓑᓊᓝᒉᓏᓘᓕᓕᓘᓠᓜᒉᓝᓘᒉᓋᓎᒉᓍᓒᓜᓙᓕᓊᓢᓎᓍᒉᓊᓜᒉᓊᒉᓕᓒᓝᓎᓛᓊᓕᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒗᒉᒾᓜᓎᓍᒉᓝᓘᒉᓍᓒᓜᓙᓕᓊᓢᒉᓊᓗᓢᒉᓘᓏᒉᓝᓑᓎᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᓜᒉᓕᓒᓜᓝᓎᓍᒉᓒᓗᒉᓝᓑᓒᓜᒉᓝᓊᓋᓕᓎᒉᓊᓜᒉᓕᓒᓝᓎᓛᓊᓕᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᓜᒉᒑᓏᓘᓛᒉᓎᓡᓊᓖᓙᓕᓎᒕᒉᓅᒬᒉᓒᓜᒉᓍᓒᓜᓙᓕᓊᓢᓎᓍᒉᓊᓜᒉᓓᓞᓜᓝᒉᒬᒒᒗ"));
			this.button18.Click += new System.EventHandler(this.InsertChar);
			this.button18.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button17
			//
			this.button17.Location = new System.Drawing.Point(244, 10);
			this.button17.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒞ");
			this.button17.Size = new System.Drawing.Size(20, 20);
			this.button17.TabIndex = 20;
			this.button17.TabStop = false;
			this.button17.Tag = global::a.adj("ᒊ");
			this.button17.Text = global::a.adj("ᒊ");
			this.toolTip1.SetToolTip(this.button17, global::a.adj("ᓂᓘᓞᒉᓌᓊᓗᒉᓒᓗᓌᓕᓞᓍᓎᒉᓝᓑᓎᒉᓎᓡᓌᓕᓊᓖᓊᓝᓒᓘᓗᒉᓙᓘᓒᓗᓝᒉᓊᓗᓢᓠᓑᓎᓛᓎᒉᓒᓗᒉᓝᓑᓎᒉᓒᓗᓙᓞᓝᒉᓖᓊᓜᓔᒗᒉᓀᓑᓎᓗᒉᓝᓑᓒᓜᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓒᓜᒉᓞᓜᓎᓍᒉᓒᓗᒉᓊᒉᓖᓊᓜᓔᒕᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᓜᒉᓊᓛᓎᒉᓍᓒᓜᓙᓕᓊᓢᓎᓍᒉᓏᓛᓘᓖᒉᓛᓒᓐᓑᓝᒉᓝᓘᒉᓕᓎᓏᓝᒕᒉᓛᓊᓝᓑᓎᓛᒉᓝᓑᓊᓗᒉᓏᓛᓘᓖᒉᓕᓎᓏᓝᒉᓝᓘᒉᓛᓒᓐᓑᓝᒉᓠᓑᓎᓗᒉᓛᓎᓊᓍᓒᓗᓐᒉᓊᒉᓝᓎᓡᓝᒉᓠᓒᓝᓑᒉᓗᓘᓗᒉᓛᓎᓚᓞᓒᓛᓎᓍᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᓜᒗᒉᒉᒓᒬᓑᓊᓛᓊᓌᓝᓎᓛᓜᒉᓝᓢᓙᓎᓍᒉᓒᓗᓝᓘᒉᓝᓑᓎᒉᓖᓊᓜᓔᒉᓊᓕᓠᓊᓢᓜᒉᓏᓒᓕᓕᒉᓏᓛᓘᓖᒉᓕᓎᓏᓝᒉᓝᓘᒉᓛᓒᓐᓑᓝᒗᒉ"));
			this.button17.Click += new System.EventHandler(this.InsertRestrictedChar);
			this.button17.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button16
			//
			this.button16.Location = new System.Drawing.Point(224, 10);
			this.button16.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒝ");
			this.button16.Size = new System.Drawing.Size(20, 20);
			this.button16.TabIndex = 19;
			this.button16.TabStop = false;
			this.button16.Tag = global::a.adj("ᒘ");
			this.button16.Text = global::a.adj("ᒘ");
			this.toolTip1.SetToolTip(this.button16, global::a.adj("ᒭᓊᓝᓎᒉᓜᓎᓙᓊᓛᓊᓝᓘᓛᒉᓙᓕᓊᓌᓎᓑᓘᓕᓍᓎᓛᒗᒉᒑᒽᓑᓎᒉᓊᓌᓝᓞᓊᓕᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓞᓜᓎᓍᒉᓍᓎᓙᓎᓗᓍᓜᒉᓘᓗᒉᓝᓑᓎᒉᓛᓎᓐᓒᓘᓗᓊᓕᒉᓜᓎᓝᓝᓒᓗᓐᓜᒗᒒ"));
			this.button16.Click += new System.EventHandler(this.InsertChar);
			this.button16.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button15
			//
			this.button15.Location = new System.Drawing.Point(204, 10);
			this.button15.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒜ");
			this.button15.Size = new System.Drawing.Size(20, 20);
			this.button15.TabIndex = 18;
			this.button15.TabStop = false;
			this.button15.Tag = global::a.adj("ᒣ");
			this.button15.Text = global::a.adj("ᒣ");
			this.toolTip1.SetToolTip(this.button15, global::a.adj("ᒽᓒᓖᓎᒉᓜᓎᓙᓊᓛᓊᓝᓘᓛᒉᓙᓕᓊᓌᓎᓑᓘᓕᓍᓎᓛᒗᒉᒑᒽᓑᓎᒉᓊᓌᓝᓞᓊᓕᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓞᓜᓎᓍᒉᓍᓎᓙᓎᓗᓍᓜᒉᓘᓗᒉᓝᓑᓎᒉᓛᓎᓐᓒᓘᓗᓊᓕᒉᓜᓎᓝᓝᓒᓗᓐᓜᒗᒒ"));
			this.button15.Click += new System.EventHandler(this.InsertChar);
			this.button15.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button14
			//
			this.button14.Location = new System.Drawing.Point(184, 10);
			this.button14.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒛ");
			this.button14.Size = new System.Drawing.Size(20, 20);
			this.button14.TabIndex = 17;
			this.button14.TabStop = false;
			this.button14.Tag = global::a.adj("ᒕ");
			this.button14.Text = global::a.adj("ᒕ");
			this.toolTip1.SetToolTip(this.button14, global::a.adj("ᒽᓑᓘᓞᓜᓊᓗᓍᓜᒉᓜᓎᓙᓊᓛᓊᓝᓘᓛᒉᓙᓕᓊᓌᓎᓑᓘᓕᓍᓎᓛᒗᒉᒑᒽᓑᓎᒉᓊᓌᓝᓞᓊᓕᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓞᓜᓎᓍᒉᓍᓎᓙᓎᓗᓍᓜᒉᓘᓗᒉᓝᓑᓎᒉᓛᓎᓐᓒᓘᓗᓊᓕᒉᓜᓎᓝᓝᓒᓗᓐᓜᒗᒒ"));
			this.button14.Click += new System.EventHandler(this.InsertChar);
			this.button14.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button13
			//
			this.button13.Location = new System.Drawing.Point(164, 10);
			this.button13.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒚ");
			this.button13.Size = new System.Drawing.Size(20, 20);
			this.button13.TabIndex = 16;
			this.button13.TabStop = false;
			this.button13.Tag = global::a.adj("ᒗ");
			this.button13.Text = global::a.adj("ᒗ");
			this.toolTip1.SetToolTip(this.button13, global::a.adj("ᒭᓎᓌᓒᓖᓊᓕᒉᓜᓎᓙᓊᓛᓊᓝᓘᓛᒉᓙᓕᓊᓌᓎᓑᓘᓕᓍᓎᓛᒗᒉᒑᒽᓑᓎᒉᓊᓌᓝᓞᓊᓕᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓞᓜᓎᓍᒉᓍᓎᓙᓎᓗᓍᓜᒉᓘᓗᒉᓝᓑᓎᒉᓛᓎᓐᓒᓘᓗᓊᓕᒉᓜᓎᓝᓝᓒᓗᓐᓜᒗᒒ"));
			this.button13.Click += new System.EventHandler(this.InsertChar);
			this.button13.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button12
			//
			this.button12.Location = new System.Drawing.Point(144, 10);
			this.button12.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒚᒙ");
			this.button12.Size = new System.Drawing.Size(20, 20);
			this.button12.TabIndex = 15;
			this.button12.TabStop = false;
			this.button12.Tag = global::a.adj("ᒬ");
			this.button12.Text = global::a.adj("ᒬ");
			this.toolTip1.SetToolTip(this.button12, global::a.adj("ᒪᓗᓢᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓘᓛᒉᓊᒉᓜᓙᓊᓌᓎᒗᒉᒑᒮᓗᓝᓛᓢᒉᓘᓙᓝᓒᓘᓗᓊᓕᒒ"));
			this.button12.Click += new System.EventHandler(this.InsertChar);
			this.button12.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button11
			//
			this.button11.Location = new System.Drawing.Point(124, 10);
			this.button11.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒢ");
			this.button11.Size = new System.Drawing.Size(20, 20);
			this.button11.TabIndex = 14;
			this.button11.TabStop = false;
			this.button11.Tag = global::a.adj("ᒏ");
			this.button11.Text = global::a.adj("ᒏᒏ");
			this.toolTip1.SetToolTip(this.button11, global::a.adj("ᒪᓗᓢᒉᓌᓑᓊᓛᓊᓌᓝᓎᓛᒉᓘᓛᒉᓊᒉᓜᓙᓊᓌᓎᒗᒉᒑᒮᓗᓝᓛᓢᒉᓛᓎᓚᓞᓒᓛᓎᓍᒒ"));
			this.button11.Click += new System.EventHandler(this.InsertChar);
			this.button11.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button10
			//
			this.button10.Location = new System.Drawing.Point(104, 10);
			this.button10.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒡ");
			this.button10.Size = new System.Drawing.Size(20, 20);
			this.button10.TabIndex = 13;
			this.button10.TabStop = false;
			this.button10.Tag = global::a.adj("ᓊ");
			this.button10.Text = global::a.adj("ᓊ");
			this.toolTip1.SetToolTip(this.button10, global::a.adj("ᒵᓎᓝᓝᓎᓛᒉᓘᓛᒉᓍᓒᓐᓒᓝᒗᒉᒑᒮᓗᓝᓛᓢᒉᓘᓙᓝᓒᓘᓗᓊᓕᒒ"));
			this.button10.Click += new System.EventHandler(this.InsertChar);
			this.button10.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button9
			//
			this.button9.Location = new System.Drawing.Point(84, 10);
			this.button9.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒠ");
			this.button9.Size = new System.Drawing.Size(20, 20);
			this.button9.TabIndex = 12;
			this.button9.TabStop = false;
			this.button9.Tag = global::a.adj("ᒪ");
			this.button9.Text = global::a.adj("ᒪ");
			this.toolTip1.SetToolTip(this.button9, global::a.adj("ᒵᓎᓝᓝᓎᓛᒉᓘᓛᒉᓍᓒᓐᓒᓝᒗᒉᒑᒮᓗᓝᓛᓢᒉᓛᓎᓚᓞᓒᓛᓎᓍᒒ"));
			this.button9.Click += new System.EventHandler(this.InsertChar);
			this.button9.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button8
			//
			this.button8.Location = new System.Drawing.Point(64, 10);
			this.button8.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒟ");
			this.button8.Size = new System.Drawing.Size(20, 20);
			this.button8.TabIndex = 11;
			this.button8.TabStop = false;
			this.button8.Tag = global::a.adj("ᒨ");
			this.button8.Text = global::a.adj("ᒨ");
			this.toolTip1.SetToolTip(this.button8, global::a.adj("ᒵᓎᓝᓝᓎᓛᒉᒑᒪᒉ㑼ᒉᓃᒒᒗᒉᒑᒮᓗᓝᓛᓢᒉᓘᓙᓝᓒᓘᓗᓊᓕᒒ"));
			this.button8.Click += new System.EventHandler(this.InsertChar);
			this.button8.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button7
			//
			this.button7.Location = new System.Drawing.Point(44, 10);
			this.button7.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒞ");
			this.button7.Size = new System.Drawing.Size(20, 20);
			this.button7.TabIndex = 10;
			this.button7.TabStop = false;
			this.button7.Tag = global::a.adj("ᒵ");
			this.button7.Text = global::a.adj("ᒵ");
			this.toolTip1.SetToolTip(this.button7, global::a.adj("ᒵᓎᓝᓝᓎᓛᒉᒑᒪᒉ㑼ᒉᓃᒒᒗᒉᒑᒮᓗᓝᓛᓢᒉᓛᓎᓚᓞᓒᓛᓎᓍᒒ"));
			this.button7.Click += new System.EventHandler(this.InsertChar);
			this.button7.Enter += new System.EventHandler(this.button18_Enter);
			//
			// button6
			//
			this.button6.Location = new System.Drawing.Point(24, 10);
			this.button6.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒝ");
			this.button6.Size = new System.Drawing.Size(20, 20);
			this.button6.TabIndex = 9;
			this.button6.TabStop = false;
			this.button6.Tag = global::a.adj("ᒌ");
			this.button6.Text = global::a.adj("ᒌ");
			this.toolTip1.SetToolTip(this.button6, global::a.adj("ᒭᓒᓐᓒᓝᒉᓘᓛᒉᓜᓙᓊᓌᓎᒗᒉᒑᒮᓗᓝᓛᓢᒉᓘᓙᓝᓒᓘᓗᓊᓕᒒ"));
			this.button6.Click += new System.EventHandler(this.InsertChar);
			this.button6.Enter += new System.EventHandler(this.button18_Enter);
			//
			// IncludeLiterals
			//
			this.IncludeLiterals.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.IncludeLiterals.Checked = true;
			this.IncludeLiterals.CheckState = System.Windows.Forms.CheckState.Checked;
			this.IncludeLiterals.Location = new System.Drawing.Point(187, 66);
			this.IncludeLiterals.Name = global::a.adj("ᓌᓑᓔᒲᓗᓌᓕᓞᓍᓎᒵᓒᓝᓎᓛᓊᓕᓜ");
			this.IncludeLiterals.Size = new System.Drawing.Size(109, 21);
			this.IncludeLiterals.TabIndex = 3;
			this.IncludeLiterals.Text = global::a.adj("ᒲᓗᓌᓕᓞᓍᓎᒉᒵᓒᓝᓎᓛᓊᓕᓜᒣ");
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(5, 66);
			this.label4.Name = global::a.adj("ᓕᓋᓕᒶᓊᓜᓔᒹᓛᓘᓖᓙᓝ");
			this.label4.Size = new System.Drawing.Size(73, 14);
			this.label4.TabIndex = 3;
			this.label4.Text = global::a.adj("ᒶᓊᓜᓔᒉᒹᓛᓘᓖᓙᓝᒣ");
			//
			// PromptCharacter
			//
			this.PromptCharacter.Items.AddRange(new object[] {
																 global::a.adj("ᓈ"),
																 global::a.adj("ᒥᒼᓙᓊᓌᓎᒧ"),
																 global::a.adj("ᒓ"),
																 global::a.adj("ᒌ")});
			this.PromptCharacter.Location = new System.Drawing.Point(80, 64);
			this.PromptCharacter.MaxLength = 1;
			this.PromptCharacter.Name = global::a.adj("ᓌᓋᓘᒶᓊᓜᓔᒹᓛᓘᓖᓙᓝ");
			this.PromptCharacter.Size = new System.Drawing.Size(103, 21);
			this.PromptCharacter.TabIndex = 2;
			this.PromptCharacter.TextChanged += new System.EventHandler(this.PromptCharacterTextChanged);
			//
			// MaskTxt
			//
			this.MaskTxt.Location = new System.Drawing.Point(50, 37);
			this.MaskTxt.Name = global::a.adj("ᓝᓡᓝᒶᓊᓜᓔ");
			this.MaskTxt.Size = new System.Drawing.Size(157, 21);
			this.MaskTxt.TabIndex = 1;
			this.MaskTxt.Text = "";
			this.MaskTxt.TextChanged += new System.EventHandler(this.MaskTextChanged);
			//
			// label8
			//
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(7, 39);
			this.label8.Name = global::a.adj("ᓕᓋᓕᒶᓊᓜᓔ");
			this.label8.Size = new System.Drawing.Size(34, 14);
			this.label8.TabIndex = 0;
			this.label8.Text = global::a.adj("ᒶᓊᓜᓔᒣ");
			//
			// button2
			//
			this.button2.Location = new System.Drawing.Point(4, 10);
			this.button2.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒜ");
			this.button2.Size = new System.Drawing.Size(20, 20);
			this.button2.TabIndex = 8;
			this.button2.TabStop = false;
			this.button2.Tag = global::a.adj("ᒙ");
			this.button2.Text = global::a.adj("ᒙ");
			this.toolTip1.SetToolTip(this.button2, global::a.adj("ᒭᓒᓐᓒᓝᒉᒑᒙᒖᒢᒒᒗᒉᒑᒮᓗᓝᓛᓢᒉᓛᓎᓚᓞᓒᓛᓎᓍᒒ"));
			this.button2.Click += new System.EventHandler(this.InsertChar);
			this.button2.Enter += new System.EventHandler(this.button18_Enter);
			//
			// imageList1
			//
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(1, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			//
			// button3
			//
			this.button3.Location = new System.Drawing.Point(316, 55);
			this.button3.Name = global::a.adj("ᓋᓞᓝᓝᓘᓗᒛ");
			this.button3.Size = new System.Drawing.Size(80, 24);
			this.button3.TabIndex = 6;
			this.button3.Text = global::a.adj("ᒬᓊᓗᓌᓎᓕ");
			this.button3.Click += new System.EventHandler(this.CancelClick);
			//
			// groupBox3
			//
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label9,
																					this.label2,
																					this.Decimals});
			this.groupBox3.Location = new System.Drawing.Point(7, 175);
			this.groupBox3.Name = global::a.adj("ᓐᓛᓙᒷᓞᓖᓎᓛᓒᓌ");
			this.groupBox3.Size = new System.Drawing.Size(301, 92);
			this.groupBox3.TabIndex = 6;
			this.groupBox3.TabStop = false;
			this.groupBox3.Visible = false;
			//
			// label9
			//
			this.label9.Font = new System.Drawing.Font(global::a.adj("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.label9.Location = new System.Drawing.Point(7, 39);
			this.label9.Name = global::a.adj("ᓕᓊᓋᓎᓕᒛ");
			this.label9.Size = new System.Drawing.Size(287, 43);
			this.label9.TabIndex = 2;
			this.label9.Text = global::a.adj("ᒲᓏᒉᒖᒚᒉᓒᓜᒉᓞᓜᓎᓍᒕᒉᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓘᓏᒉᓍᓎᓌᓒᓖᓊᓕᓜᒉᓜᓙᓎᓌᓒᓏᓒᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓛᓎᓐᓒᓘᓗᓊᓕᒉᓜᓎᓝᓝᓒᓗᓐᓜᒉᓒᓜᒉᓞᓜᓎᓍᒉᓘᓛᒉᒙᒉᓒᓏᒉᓝᓑᓎᒉᒽᓢᓙᓎᒉᓘᓏᒉᓝᓑᓎᒉᓟᓊᓕᓞᓎᒉᓒᓜᒉᓊᓗᒉᓒᓗᓝᓎᓐᓛᓊᓕᒉᓝᓢᓙᓎᒗ");
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 17);
			this.label2.Name = global::a.adj("ᓕᓋᓕᒭᓎᓌᓒᓖᓊᓕᓜ");
			this.label2.Size = new System.Drawing.Size(79, 14);
			this.label2.TabIndex = 1;
			this.label2.Text = global::a.adj("ᒭᓎᓌᓒᓖᓊᓕᒉᒭᓒᓐᓒᓝᓜᒣ");
			//
			// Decimals
			//
			this.Decimals.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.Decimals.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.Decimals.BorderStyle = (Janus.Windows.GridEX.BorderStyle) (4);
			this.Decimals.Location = new System.Drawing.Point(96, 14);
			this.Decimals.Maximum = 20;
			this.Decimals.Minimum = -1;
			this.Decimals.Name = global::a.adj("ᓗᓎᒭᓎᓌᓒᓖᓊᓕᒭᓒᓐᓒᓝᓜ");
			this.Decimals.Size = new System.Drawing.Size(48, 21);
			this.Decimals.TabIndex = 0;
			this.Decimals.TextAlignment = (Janus.Windows.GridEX.TextAlignment) (2);
			this.Decimals.UpDownStyle = (Janus.Windows.GridEX.UpDownStyle) (1);
			//
			// label10
			//
			this.label10.Location = new System.Drawing.Point(9, 5);
			this.label10.Name = global::a.adj("ᓕᓊᓋᓎᓕᒜ");
			this.label10.Size = new System.Drawing.Size(242, 18);
			this.label10.TabIndex = 7;
			this.label10.Text = global::a.adj("ᒬᓘᓖᓖᓘᓗᒉᒶᓊᓜᓔᓜᒣ");
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// toolTip1
			//
			this.toolTip1.AutomaticDelay = 50;
			this.toolTip1.ShowAlways = true;
			//
			// InputMaskDialog
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(5, 14);
			this.ClientSize = new System.Drawing.Size(402, 308);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label10,
																		  this.button3,
																		  this.button1,
																		  this.MaskItemsGrid,
																		  this.groupBox1,
																		  this.groupBox2,
																		  this.groupBox3});
			this.Font = new System.Drawing.Font(global::a.adj("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = global::a.adj("ᒲᓗᓙᓞᓝᒶᓊᓜᓔᒭᓎᓜᓒᓐᓗᓎᓛ");
			this.Text = global::a.adj("ᒲᓗᓙᓞᓝᒉᒶᓊᓜᓔ");
			((System.ComponentModel.ISupportInitialize)(this.MaskItemsGrid)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set this before ShowMaskItems, because MaskItems reads it once to choose 7 or 11 rows.
		/// </summary>
		internal bool AllowDecimalTest { get { return decimalTest; } set { decimalTest = value; } }

		internal bool IncludeLiteralsOption { get { return this.IncludeLiterals.Checked; } set { this.IncludeLiterals.Checked = value; } }

		/// <summary>
		/// An empty combo text yields the same string as item 0, and the text of item 1 maps to
		/// another fixed string. Any other text passes through unchanged, so it can be longer than
		/// one character if chosen from the list.
		/// </summary>
		internal string MaskPromptCharacter {
			get { 	
				if (this.PromptCharacter.Text.Length == 0) {
					return global::a.adj("ᓈ");
				}

				if (this.PromptCharacter.Text == (string) this.PromptCharacter.Items[1]) {
					return global::a.adj("ᒉ");
				}

				return this.PromptCharacter.Text;
			}
			set {
				// Reverses the getter's mapping, selecting item 1 so the combo shows that item's
				// text instead of the raw value.
				if (value == global::a.adj("ᒉ")) {
					this.PromptCharacter.SelectedIndex = 1;
				} else {
					this.PromptCharacter.Text = value;
				}
			}
		}

		#region Show Grid Items
		internal void ShowMaskItems(){
			this.MaskItems();
		}

		/// <summary>
		/// Each call builds a new array and appends three more value-list entries to the category
		/// column. Rows 0–2 carry the first category value and rows 3–6 the second. Rows 7–10 exist
		/// only when decimalTest is set; their mask is a format name and their sample is 1450 or
		/// 0.25 formatted with a one-letter format string.
		/// </summary>
		private void MaskItems(){
			string textCategory = global::a.adj("ᒪ");
			string dateTimeCategory = global::a.adj("ᒬ");
			string numericCategory = global::a.adj("ᒫ");

			Janus.Windows.GridEX.GridEXColumn maskItemsColumn = this.MaskItemsGrid.RootTable.Columns[global::a.adj("ᒬᓊᓝᓎᓐᓘᓛᓢ")];

			maskItemsColumn.HasValueList = true;
			maskItemsColumn.ValueList.Add(new GridEXValueListItem(textCategory, global::a.adj("ᒽᓎᓡᓝᒉᒶᓊᓜᓔᓜ")));
			maskItemsColumn.ValueList.Add(new GridEXValueListItem(dateTimeCategory, global::a.adj("ᒭᓊᓝᓎᒽᓒᓖᓎᒉᒶᓊᓜᓔᓜ")));
			maskItemsColumn.ValueList.Add(new GridEXValueListItem(numericCategory, global::a.adj("ᒷᓞᓖᓎᓛᓒᓌᒉᒶᓊᓜᓔᓜ")));

			if (this.decimalTest) {
				this.maskItems = new string[11][];
			} else {
				this.maskItems = new string[7][];
			}

			maskItems[0] = new string[4];
			maskItems[0][0] = global::a.adj("ᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
			maskItems[0][1] = global::a.adj("ᒊᒑᒌᒌᒌᒒᒉᒙᒙᒙᒖᒙᒙᒙᒙ");
			maskItems[0][2] = global::a.adj("ᒑᒜᒝᒞᒒᒉᒞᒟᒛᒖᒞᒠᒡᒚ");
			maskItems[0][3] = textCategory;

			maskItems[1] = new string[4];
			maskItems[1][0] = global::a.adj("ᒼᓘᓌᓒᓊᓕᒉᒼᓎᓌᓞᓛᓒᓝᓢᒉᒷᓞᓖᓋᓎᓛ");
			maskItems[1][1] = global::a.adj("ᒙᒙᒙᒖᒙᒙᒖᒙᒙᒙᒙ");
			maskItems[1][2] = global::a.adj("ᒞᒟᒡᒖᒛᒝᒖᒞᒡᒠᒞ");
			maskItems[1][3] = textCategory;

			maskItems[2] = new string[4];
			maskItems[2][0] = global::a.adj("ᓃᒲᒹᒉᒬᓘᓍᓎ");
			maskItems[2][1] = global::a.adj("ᒙᒙᒙᒙᒙᒖᒌᒌᒌᒌ");
			maskItems[2][2] = global::a.adj("ᒢᒞᒛᒡᒙᒖᒠᒢᒟᒟ");
			maskItems[2][3] = textCategory;

			maskItems[3] = new string[4];
			maskItems[3][0] = global::a.adj("ᒼᓑᓘᓛᓝᒉᒭᓊᓝᓎ");
			maskItems[3][1] = global::a.adj("ᒙᒙᒘᒙᒙᒘᒙᒙᒙᒙ");
			maskItems[3][2] = global::a.adj("ᒙᒢᒘᒚᒛᒘᒛᒙᒙᒛ");
			maskItems[3][3] = dateTimeCategory;

			maskItems[4] = new string[4];
			maskItems[4][0] = global::a.adj("ᒶᓎᓍᓒᓞᓖᒉᒭᓊᓝᓎ");
			maskItems[4][1] = global::a.adj("ᒙᒙᒖᒵᒵᒵᒖᒙᒙ");
			maskItems[4][2] = global::a.adj("ᒢᒘᒭᓎᓌᒘᒛᒙᒙᒛ");
			maskItems[4][3] = dateTimeCategory;

			maskItems[5] = new string[4];
			maskItems[5][0] = global::a.adj("ᒼᓑᓘᓛᓝᒉᒽᓒᓖᓎ");
			maskItems[5][1] = global::a.adj("ᒙᒙᒣᒙᒙ");
			maskItems[5][2] = global::a.adj("ᒚᒜᒣᒙᒙ");
			maskItems[5][3] = dateTimeCategory;

			maskItems[6] = new string[4];
			maskItems[6][0] = global::a.adj("ᒶᓎᓍᓒᓞᓖᒉᒽᓒᓖᓎ");
			maskItems[6][1] = global::a.adj("ᒙᒙᒣᒙᒙᒉᒵᒵ");
			maskItems[6][2] = global::a.adj("ᒙᒚᒣᒙᒙᒉᒹᒶ");
			maskItems[6][3] = dateTimeCategory;

			if (this.decimalTest) {
				maskItems[7] = new string[4];
				maskItems[7][0] = global::a.adj("ᒰᓎᓗᓎᓛᓊᓕ");
				maskItems[7][1] = global::a.adj("ᒰᓎᓗᓎᓛᓊᓕ");

				float maskValue = (float) 1450;

				maskItems[7][2] = maskValue.ToString(global::a.adj("ᒰ"));
				maskItems[7][3] = numericCategory;

				maskItems[8] = new string[4];
				maskItems[8][0] = global::a.adj("ᒷᓞᓖᓋᓎᓛ");
				maskItems[8][1] = global::a.adj("ᒷᓞᓖᓋᓎᓛ");

				maskValue = (float) 1450;

				maskItems[8][2] = maskValue.ToString(global::a.adj("ᒷ"));
				maskItems[8][3] = numericCategory;

				maskItems[9] = new string[4];
				maskItems[9][0] = global::a.adj("ᒬᓞᓛᓛᓎᓗᓌᓢ");
				maskItems[9][1] = global::a.adj("ᒬᓞᓛᓛᓎᓗᓌᓢ");

				maskValue = (float) 1450;

				maskItems[9][2] = maskValue.ToString(global::a.adj("ᒬ"));
				maskItems[9][3] = numericCategory;

				maskItems[10] = new string[4];
				maskItems[10][0] = global::a.adj("ᒹᓎᓛᓌᓎᓗᓝ");
				maskItems[10][1] = global::a.adj("ᒹᓎᓛᓌᓎᓗᓝ");
				maskItems[10][2] = (0.25F).ToString(global::a.adj("ᒹ"));
				maskItems[10][3] = numericCategory;
			}

			// Binding raises LoadingRow for each record, which copies the array elements into the
			// cells.
			this.MaskItemsGrid.DataSource = maskItems;
		}

		/// <summary>
		/// Cells 0, 1 and 2 take row elements 0, 2 and 3. The mask in element 1 is never shown; it
		/// is only read from DataRow on selection.
		/// </summary>
		private void MaskItemsGrid_LoadingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e) {
			string[] row = (string[]) e.Row.DataRow;

			e.Row.Cells[0].Value = row[0];
			e.Row.Cells[1].Value = row[2];
			e.Row.Cells[2].Value = row[3];
		}
		#endregion

		/// <summary>
		/// Hide keeps the instance alive, so the caller can still read Mask and the other options
		/// afterwards.
		/// </summary>
		private void OkClick(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.OK;
			this.Hide();
		}

		/// <summary>
		/// For a text row, setting MaskTxt.Text fires MaskTextChanged, which already stores
		/// currentMask and refreshes the test box. For a numeric row, the AllowDecimals setter
		/// refreshes before currentMask changes, so the final UpdateDataControl call is what
		/// applies the new format name. A group row or no row clears the mask and returns to text
		/// mode.
		/// </summary>
		private void GridDoubleClick(object sender, System.EventArgs e) {
			GridEXRow row = this.MaskItemsGrid.GetRow();

			if (row != null) {
				if (row.RowType == RowType.Record) {
					string[] result = (string[]) row.DataRow;

					if (result[3] == global::a.adj("ᒫ")) {
						this.AllowDecimals = true;
					} else {
						this.AllowDecimals = false;
						this.MaskTxt.Text = result[1];
					}

					this.currentMask = result[1];
				} else {
					this.AllowDecimals = false;
					this.MaskTxt.Text = "";
				}
			} else {
				this.AllowDecimals = false;
				this.MaskTxt.Text = "";
			}

			this.UpdateDataControl();
		}

		/// <summary>
		/// Example: with currentMask M and Decimals at 2, this returns M followed by "2". At -1 it
		/// returns M alone, as it does in text mode.
		/// </summary>
		internal string Mask { get { 
									if (this.AllowDecimals) {
										if (this.Decimals.Value != -1) {
											return this.currentMask + this.Decimals.Value;
										}

										return this.currentMask;
									}

									return this.currentMask; 
							  }  
							   set {
										// When PaintHelper.CheckMask accepts the value, only the mode
										// switches. Neither currentMask nor MaskTxt receives the
										// value.
										if (this.decimalTest) {
											if (Janus.Web.GridEX.Designer.Internal.PaintHelper.CheckMask(value)) {
												this.AllowDecimals = true;
												return;
											}
										}

										this.AllowDecimals = false;
										this.currentMask = value;
										// Assigning MaskTxt.Text raises MaskTextChanged, which
										// refreshes the test box.
										this.MaskTxt.Text = this.currentMask;
							   }
		}

		internal bool AllowDecimals {
			get { return decimalTest2;}
			set {
					// Acts only when the value changes, so setting the same mode again keeps the
					// Decimals choice. Entering numeric mode resets Decimals to -1.
					if (decimalTest2 != value) {
						decimalTest2 = value;

						if (decimalTest2) {
							this.groupBox2.Visible = false;
							this.groupBox3.Visible = true;
							this.TestControl.Visible = false;
							this.DecimalTestControl.Visible = true;
							this.Decimals.Value = -1;
						} else {
							this.groupBox2.Visible = true;
							this.groupBox3.Visible = false;
							this.DecimalTestControl.Visible = false;
							this.TestControl.Visible = true;
						}

						this.UpdateDataControl();
					}
			}
		}

		private void UpdateDataControl() {
			if (this.decimalTest2) {
				// Compared in upper case with the invariant culture, so the match ignores case. A
				// name matching none of the four branches leaves FormatMask as it was.
				string formatName = this.currentMask.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

				if (formatName == global::a.adj("ᒰᒮᒷᒮᒻᒪᒵ")) {
					this.DecimalTestControl.FormatMask = (Janus.Windows.GridEX.NumericEditFormatMask) (0);
				} else if (formatName == global::a.adj("ᒬᒾᒻᒻᒮᒷᒬᓂ")) {
					this.DecimalTestControl.FormatMask = (Janus.Windows.GridEX.NumericEditFormatMask) (1);
				} else if (formatName == global::a.adj("ᒷᒾᒶᒫᒮᒻ")) {
					this.DecimalTestControl.FormatMask = (Janus.Windows.GridEX.NumericEditFormatMask) (2);
				} else if (formatName == global::a.adj("ᒹᒮᒻᒬᒮᒷᒽ")) {
					this.DecimalTestControl.FormatMask = (Janus.Windows.GridEX.NumericEditFormatMask) (3);
				}

				this.DecimalTestControl.DecimalDigits = this.Decimals.Value;
			} else {
				// Clearing the text first keeps old input from being checked against the new mask.
				this.TestControl.Text = "";

				// char.Parse throws unless the string is exactly one character; '_' is used then.
				try {
					this.TestControl.PromptChar = char.Parse(this.MaskPromptCharacter);
				} catch {
					this.TestControl.PromptChar = '_';
				}

				this.TestControl.IncludeLiterals = this.IncludeLiteralsOption;
				this.TestControl.Mask = this.MaskTxt.Text;
			}
		}

		private void MaskTextChanged(object sender, System.EventArgs e) {
			this.currentMask = this.MaskTxt.Text;
			this.UpdateDataControl();
		}

		private void CancelClick(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.Hide();
		}

		private void MaskItemsGrid_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e) {

		}

		/// <summary>
		/// Updates only the prompt character on TestControl, without clearing the text or
		/// reapplying the mask.
		/// </summary>
		private void PromptCharacterTextChanged(object sender, System.EventArgs e) {
			this.TestControl.PromptChar = char.Parse(this.MaskPromptCharacter);
		}

		private void InsertChar(object sender, System.EventArgs e) {
			Button button = (Button) sender;

			// Inserts Tag rather than Text, since the button label can differ from the character
			// inserted. Replacing the selection raises MaskTextChanged.
			this.MaskTxt.SelectedText = (string) button.Tag;
		}

		/// <summary>
		/// Adds the button17 character once at the start and never again, however often it is
		/// clicked.
		/// </summary>
		private void InsertRestrictedChar(object sender, System.EventArgs e) {
			if (!this.MaskTxt.Text.StartsWith(global::a.adj("ᒊ"))) {
				this.MaskTxt.Text = global::a.adj("ᒊ") + this.MaskTxt.Text;
			}
		}

		private void button18_Enter(object sender, System.EventArgs e) {
			this.MaskTxt.Focus();
		}

		/// <summary>
		/// Clearing the text raises MaskTextChanged, so currentMask becomes empty as well.
		/// </summary>
		private void button20_Click(object sender, System.EventArgs e) {
			this.MaskTxt.Text = "";
			this.MaskTxt.Focus();
		}

		/// <summary>
		/// Only reports the mismatch. e.Cancel is never set, so focus can still leave the test box.
		/// </summary>
		private void TestControl_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			if (!this.TestControl.IsTextValid()) {
				System.Windows.Forms.MessageBox.Show(global::a.adj("ᒐ") + this.TestControl.Text + global::a.adj("ᒐᒉᓒᓜᒉᓗᓘᓝᒉᓟᓊᓕᓒᓍᒉᓏᓘᓛᒉᒶᓊᓜᓔᒣᒉᒐ") + this.TestControl.Mask + global::a.adj("ᒐ"));
			}
		}

		private void DecimalTestControl_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
		}
	}
}
