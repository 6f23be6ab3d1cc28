/*
 * Implements a dialog for picking an input mask. FillMasks builds a jagged string array of
 * predefined masks and binds it to the grid. Selecting a row either loads its expression into the
 * pattern text box or switches the dialog into numeric mode. In text mode the pattern box, the
 * prompt-character combo and the literals check box drive UpdatePreview, which applies them to a
 * MaskEdit sample. In numeric mode a NumericEdit sample and a decimal-digits spinner take their
 * place. The fields mask and isNumeric are the state shared by the Mask and IsNumeric properties,
 * the event handlers and UpdatePreview.
 */
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Design
{
    internal class MaskSelectorForm : System.Windows.Forms.Form
    {
        Janus.Windows.GridEX.GridEX maskGrid;
        System.Windows.Forms.Label label6;

        global::Janus.Windows.GridEX.EditControls.MaskEdit maskEdit1;
        System.Windows.Forms.Button okButton;
        System.Windows.Forms.GroupBox groupBox1;
        global::Janus.Windows.GridEX.EditControls.NumericEdit numericEdit1;

        System.Windows.Forms.Button button1;
        System.Windows.Forms.GroupBox groupBox2;
        System.Windows.Forms.TextBox textBox1;
        System.Windows.Forms.CheckBox checkBox1;
        System.Windows.Forms.ComboBox comboBox1;
        System.Windows.Forms.Label label9;
        System.Windows.Forms.Label label10;
        System.Windows.Forms.GroupBox groupBox3;
        System.Windows.Forms.Label label12;
        System.Windows.Forms.Label label13;
        global::Janus.Windows.GridEX.EditControls.IntegerUpDown integerUpDown1;
        System.Windows.Forms.Label label14;
        System.Windows.Forms.ImageList ImageList1;
        System.Windows.Forms.ToolTip toolTip1;

        System.Windows.Forms.Button button16;
        System.Windows.Forms.Button button15;
        System.Windows.Forms.Button button14;
        System.Windows.Forms.Button button13;
        System.Windows.Forms.Button button12;
        System.Windows.Forms.Button button11;
        System.Windows.Forms.Button button10;
        System.Windows.Forms.Button button9;

        System.Windows.Forms.Button button8;
        System.Windows.Forms.Button button7;
        System.Windows.Forms.Button button6;
        System.Windows.Forms.Button button5;
        System.Windows.Forms.Button button4;
        System.Windows.Forms.Button button2;
        System.Windows.Forms.Button button17;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Decides whether FillMasks adds the four numeric rows and whether the Mask setter may
        /// switch the dialog into numeric mode.
        /// </summary>
        private bool allowNumericMasks;
        /// <summary>
        /// Each row holds four strings. Index 1 is the expression copied into mask, and index 3 is
        /// the category, where "&amp;Currency" marks a numeric row.
        /// </summary>
        private string[][] masks;

        /// <summary>
        /// Backing field for IsNumeric; UpdatePreview reads it directly rather than through the
        /// property.
        /// </summary>
        private bool isNumeric;
        /// <summary>
        /// The current mask text. In numeric mode it holds the row's expression, and the Mask
        /// getter appends the decimal-digit count to it.
        /// </summary>
        private string mask = "";

        internal MaskSelectorForm()
        {
            InitializeComponent();
        }

        #region protected override void Dispose( bool disposing )
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
            this.maskGrid = new Janus.Windows.GridEX.GridEX();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.maskEdit1 = new Janus.Windows.GridEX.EditControls.MaskEdit();
            this.numericEdit1 = new Janus.Windows.GridEX.EditControls.NumericEdit();
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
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
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
            this.button2 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.integerUpDown1 = new Janus.Windows.GridEX.EditControls.IntegerUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.maskGrid)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // maskGrid
            // 
            this.maskGrid.BuiltInTextsData = "انتخاب الگوی ماسک ورودگ|&انتخاب|&لغو|رشته متنی|عدد|تاریخ|Guid|Currency|u00" +
    "a0حرف [a-z, A-Z]|_ :dot-s_ [0-9]|";
            this.maskGrid.ColumnAutoResize = true;
            gridEXLayout1.LayoutString = @"<GridEXLayoutData>
              <Columns Collection=""true"">
                <Column0>
                  <ActAsSelector>True</ActAsSelector>
                  <Caption>نام الگو</Caption>
                  <DataMember>Name</DataMember>
                  <EditType>NoEdit</EditType>
                </Column0>
                <Column1>
                  <DataMember>ErrorMessage</DataMember>
                  <Position>3</Position>
                  <ShowCellToolTip>True</ShowCellToolTip>
                  <Visible>False</Visible>
                </Column1>
                <Column2>
                  <ActAsSelector>True</ActAsSelector>
                  <Caption>الگو</Caption>
                  <DataMember>Expression</DataMember>
                  <EditType>NoEdit</EditType>
                  <HeaderAlignment>Center</HeaderAlignment>
                  <Position>1</Position>
                  <SortIndicator>Ascending</SortIndicator>
                  <TextAlignment>Far</TextAlignment>
                  <Width>116</Width>
                </Column2>
                <Column3>
                  <ActAsSelector>True</ActAsSelector>
                  <Caption>توضیحات</Caption>
                  <DataMember>Description</DataMember>
                  <EditType>NoEdit</EditType>
                  <HeaderAlignment>Center</HeaderAlignment>
                  <Position>2</Position>
                </Column3>
              </Columns>
              <GroupCondition AggregateFunction="""" />
              <GroupConditionAggregates Collection=""true"" />
              <GroupSummaryGroups Collection=""true"" />
              <GroupSummaryColumns Collection=""true"" />
              <Cards Collection=""true"" />
              <FormatStyle Alpha=""127"" />
              <FormatConditions Collection=""true"" />
              <GridEXValueListItems Collection=""true"" />
              <RootTable />
            </GridEXLayoutData>";
            this.maskGrid.DesignTimeLayout = gridEXLayout1;
            this.maskGrid.EditorsControlStyle.ButtonAppearance = ButtonAppearance.Regular;
            this.maskGrid.EmptyRows = true;
            this.maskGrid.ExpandableGroups = Janus.Windows.GridEX.InheritableBoolean.False;
            this.maskGrid.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.maskGrid.Font = new System.Drawing.Font("MS Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.maskGrid.GridLineColor = System.Drawing.SystemColors.Control;
            this.maskGrid.GridLines = Janus.Windows.GridEX.GridLines.None;
            this.maskGrid.GridLineStyle = Janus.Windows.GridEX.GridLineStyle.Solid;
            this.maskGrid.GroupByBoxFormatStyle.BackColor = System.Drawing.SystemColors.Control;
            this.maskGrid.GroupByBoxInfoFormatStyle.BackColor = System.Drawing.SystemColors.Info;
            this.maskGrid.GroupByBoxInfoFormatStyle.ForeColor = System.Drawing.SystemColors.InfoText;
            this.maskGrid.GroupByBoxVisible = false;
            this.maskGrid.GroupRowFormatStyle.FontBold = Janus.Windows.GridEX.TriState.True;
            this.maskGrid.HeaderFormatStyle.Appearance = Janus.Windows.GridEX.Appearance.Flat;
            this.maskGrid.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            this.maskGrid.Location = new System.Drawing.Point(7, 26);
            this.maskGrid.Name = "JNSS_JNSBA";
            this.maskGrid.ScrollBars = Janus.Windows.GridEX.ScrollBars.Vertical;
            this.maskGrid.Size = new System.Drawing.Size(300, 150);
            this.maskGrid.TabIndex = 0;
            this.maskGrid.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlNavigation;
            this.maskGrid.ThemedAreas = Janus.Windows.GridEX.ThemedArea.ScrollBars | Janus.Windows.GridEX.ThemedArea.ControlBorder;
            this.maskGrid.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.maskGrid_FormattingRow);
            this.maskGrid.DoubleClick += new System.EventHandler(this.maskGrid_SelectionChanged);
            this.maskGrid.SelectionChanged += new System.EventHandler(this.maskGrid_SelectionChanged);
            this.maskGrid.LoadingRow += new Janus.Windows.GridEX.RowLoadEventHandler(this.maskGrid_LoadingRow);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label9,
            this.maskEdit1,
            this.numericEdit1});
            this.groupBox2.Location = new System.Drawing.Point(7, 267);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(301, 36);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 10);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 20);
            this.label9.TabIndex = 3;
            this.label9.Text = "مثال:";
            // 
            // maskEdit1
            // 
            this.maskEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.maskEdit1.Location = new System.Drawing.Point(50, 13);
            this.maskEdit1.Name = "maskEdit1";
            this.maskEdit1.Size = new System.Drawing.Size(245, 21);
            this.maskEdit1.TabIndex = 4;
            this.maskEdit1.Text = "";
            this.maskEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.maskEdit1_Validating);
            // 
            // numericEdit1
            // 
            this.numericEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.numericEdit1.Location = new System.Drawing.Point(50, 11);
            this.numericEdit1.Name = "numericEdit1";
            this.numericEdit1.Size = new System.Drawing.Size(245, 21);
            this.numericEdit1.TabIndex = 4;
            this.numericEdit1.Text = "12345,000";
            this.numericEdit1.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numericEdit1.Visible = false;
            this.numericEdit1.WordWrap = false;
            this.numericEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.numericEdit1_Validating);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(316, 28);
            this.okButton.Name = "JNSS_JNSCA";
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "تایید";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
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
            this.button5,
            this.button4,
            this.checkBox1,
            this.label6,
            this.comboBox1,
            this.textBox1,
            this.label10,
            this.button1});
            this.groupBox3.Location = new System.Drawing.Point(7, 175);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(301, 92);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            // 
            // button17
            // 
            this.button17.Location = new System.Drawing.Point(210, 37);
            this.button17.Name = "button17";
            this.button17.Size = new System.Drawing.Size(72, 22);
            this.button17.TabIndex = 22;
            this.button17.TabStop = false;
            this.button17.Text = "خالی";
            this.button17.Click += new System.EventHandler(this.button17_Click);
            // 
            // button16
            // 
            this.button16.Location = new System.Drawing.Point(264, 10);
            this.button16.Name = "button16";
            this.button16.Size = new System.Drawing.Size(20, 20);
            this.button16.TabIndex = 21;
            this.button16.TabStop = false;
            this.button16.Tag = "0";
            this.button16.Text = "0";
            this.toolTip1.SetToolTip(this.button16, "کاراکتر صفر (Zero) برای متن یا عدد های بدون تقسیم");
            this.button16.Click += new System.EventHandler(this.button16_Click);
            this.button16.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button15
            // 
            this.button15.Location = new System.Drawing.Point(244, 10);
            this.button15.Name = "button15";
            this.button15.Size = new System.Drawing.Size(20, 20);
            this.button15.TabIndex = 20;
            this.button15.TabStop = false;
            this.button15.Tag = "#";
            this.button15.Text = "#";
            this.toolTip1.SetToolTip(this.button15, "جای کارکتر فاصله یا بدون هر عملگری در هنگام وارد کردن داده ها و برای عدد ها به م" +
    "عنی جای کاراکتر عدد می باشد");
            this.button15.Click += new System.EventHandler(this.button16_Click);
            this.button15.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button14
            // 
            this.button14.Location = new System.Drawing.Point(224, 10);
            this.button14.Name = "button14";
            this.button14.Size = new System.Drawing.Size(20, 20);
            this.button14.TabIndex = 19;
            this.button14.TabStop = false;
            this.button14.Tag = "%";
            this.button14.Text = "%";
            this.toolTip1.SetToolTip(this.button14, "جای کاراکتر حصر ضد (CR) برای نمایش اعداد منفی به صورت پرانتزی به جای \"-\"\r\nروش تعر" +
    "یف چهار حالت برای تعریف یک حصر به این صورت می باشد \"حصر ضد (CR);حصر مثبت (CR);صفر" +
    ";متن\"");
            this.button14.Click += new System.EventHandler(this.button16_Click);
            this.button14.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button13
            // 
            this.button13.Location = new System.Drawing.Point(204, 10);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(20, 20);
            this.button13.TabIndex = 18;
            this.button13.TabStop = false;
            this.button13.Tag = "?";
            this.button13.Text = "?";
            this.toolTip1.SetToolTip(this.button13, "جای کارکتر فاصله یا بدون هر عملگری در هنگام وارد کردن داده ها و برای عدد ها به م" +
    "عنی جای کاراکتر عدد می باشد");
            this.button13.Click += new System.EventHandler(this.button16_Click);
            this.button13.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button12
            // 
            this.button12.Location = new System.Drawing.Point(184, 10);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(20, 20);
            this.button12.TabIndex = 17;
            this.button12.TabStop = false;
            this.button12.Tag = "A";
            this.button12.Text = "A";
            this.toolTip1.SetToolTip(this.button12, "جای کاراکتر حرف الفبا برای نمایش حروف و اعداد در داخل ورودگ متنی");
            this.button12.Click += new System.EventHandler(this.button16_Click);
            this.button12.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button11
            // 
            this.button11.Location = new System.Drawing.Point(164, 10);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(20, 20);
            this.button11.TabIndex = 16;
            this.button11.TabStop = false;
            this.button11.Tag = "a";
            this.button11.Text = "a";
            this.toolTip1.SetToolTip(this.button11, "جای کاراکتر حرف الفبا برای نمایش حروف و اعداد در داخل ورودگ متنی");
            this.button11.Click += new System.EventHandler(this.button16_Click);
            this.button11.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button10
            // 
            this.button10.Location = new System.Drawing.Point(144, 10);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(20, 20);
            this.button10.TabIndex = 15;
            this.button10.TabStop = false;
            this.button10.Tag = "L";
            this.button10.Text = "L";
            this.toolTip1.SetToolTip(this.button10, "جای کاراکتر حروف برای نمایش فقط در داخل ورودگ متنی");
            this.button10.Click += new System.EventHandler(this.button16_Click);
            this.button10.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(124, 10);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(20, 20);
            this.button9.TabIndex = 14;
            this.button9.TabStop = false;
            this.button9.Tag = "0";
            this.button9.Text = "00";
            this.toolTip1.SetToolTip(this.button9, "جای کاراکتر صفر (Zero) برای متن یا عدد های تقسیم شده");
            this.button9.Click += new System.EventHandler(this.button16_Click);
            this.button9.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(104, 10);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(20, 20);
            this.button8.TabIndex = 13;
            this.button8.TabStop = false;
            this.button8.Tag = "9";
            this.button8.Text = "9";
            this.toolTip1.SetToolTip(this.button8, "جای کاراکتر نه (9) برای محدود کردن ورودی به متن یا عدد");
            this.button8.Click += new System.EventHandler(this.button16_Click);
            this.button8.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(84, 10);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(20, 20);
            this.button7.TabIndex = 12;
            this.button7.Tag = "8";
            this.button7.TabStop = false;
            this.button7.Text = "8";
            this.toolTip1.SetToolTip(this.button7, "جای کاراکتر هشت (8) برای محدود کردن ورودی به متن یا عدد");
            this.button7.Click += new System.EventHandler(this.button16_Click);
            this.button7.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(64, 10);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(20, 20);
            this.button6.TabIndex = 11;
            this.button6.Tag = "&";
            this.button6.TabStop = false;
            this.button6.Text = "&";
            this.toolTip1.SetToolTip(this.button6, "جای یک کاراکتر ساده در هنگام ورودی در متن (در نمایش به صورت & هم نمایش داده می" +
    " شود)");
            this.button6.Click += new System.EventHandler(this.button16_Click);
            this.button6.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(44, 10);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(20, 20);
            this.button5.TabIndex = 10;
            this.button5.TabStop = false;
            this.button5.Tag = "USD";
            this.button5.Text = "USD";
            this.toolTip1.SetToolTip(this.button5, "جای کاراکتر نوع پول برای نمایش حروف به عنوان نوع پول در داخل ورودگ متنی");
            this.button5.Click += new System.EventHandler(this.button16_Click);
            this.button5.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(24, 10);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(20, 20);
            this.button4.TabIndex = 9;
            this.button4.TabStop = false;
            this.button4.Tag = "$";
            this.button4.Text = "$";
            this.toolTip1.SetToolTip(this.button4, "جای کاراکتر دلار برای نمایش حروف به عنوان دلار در داخل ورودگ متنی");
            this.button4.Click += new System.EventHandler(this.button16_Click);
            this.button4.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // checkBox1
            // 
            this.checkBox1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Location = new System.Drawing.Point(187, 66);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(109, 21);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "قرار دادن جداساز ";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 66);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(73, 14);
            this.label6.TabIndex = 3;
            this.label6.Text = "جداساز جدایشی";
            // 
            // comboBox1
            // 
            this.comboBox1.Items.AddRange(new object[] {
            "_",
            "کاراکتر فاصله",
            ".",
            ":"});
            this.comboBox1.Location = new System.Drawing.Point(80, 64);
            this.comboBox1.MaxLength = 1;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(103, 21);
            this.comboBox1.TabIndex = 2;
            this.comboBox1.TextChanged += new System.EventHandler(this.comboBox1_TextChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(50, 37);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(157, 21);
            this.textBox1.TabIndex = 1;
            this.textBox1.Text = "";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 39);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(34, 14);
            this.label10.TabIndex = 0;
            this.label10.Text = "الگوی:";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(4, 10);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(20, 20);
            this.button1.TabIndex = 8;
            this.button1.TabStop = false;
            this.button1.Tag = ">";
            this.button1.Text = ">";
            this.toolTip1.SetToolTip(this.button1, "کاراکتر مبدل برای تبدیل رشته های تایپ شده به حروف بزرگ");
            this.button1.Click += new System.EventHandler(this.button16_Click);
            this.button1.Enter += new System.EventHandler(this.button16_Enter);
            // 
            // ImageList1
            // 
            this.ImageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ImageList1.ImageSize = new System.Drawing.Size(1, 16);
            this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(316, 55);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 24);
            this.button2.TabIndex = 6;
            this.button2.Text = "لغو";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label13,
            this.label12,
            this.integerUpDown1});
            this.groupBox1.Location = new System.Drawing.Point(7, 175);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(301, 92);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(7, 39);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(287, 43);
            this.label13.TabIndex = 2;
            this.label13.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 17);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(79, 14);
            this.label12.TabIndex = 1;
            this.label12.Text = "تعداد ارقام اعشاری:";
            // 
            // integerUpDown1
            // 
            this.integerUpDown1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.integerUpDown1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.integerUpDown1.BorderStyle = Janus.Windows.GridEX.BorderStyle.SunkenLight3D;
            this.integerUpDown1.Location = new System.Drawing.Point(96, 14);
            this.integerUpDown1.Maximum = 20;
            this.integerUpDown1.Minimum = -1;
            this.integerUpDown1.Name = "integerUpDown1";
            this.integerUpDown1.Size = new System.Drawing.Size(48, 21);
            this.integerUpDown1.TabIndex = 0;
            this.integerUpDown1.TextAlignment = Janus.Windows.GridEX.TextAlignment.Center;
            this.integerUpDown1.UpDownStyle = Janus.Windows.GridEX.EditControls.UpDownStyle.UpDownList;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(9, 5);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(242, 18);
            this.label14.TabIndex = 7;
            this.label14.Text = "عدد صحیح و اعشاری";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // MaskSelectorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(402, 308);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label14,
            this.button2,
            this.okButton,
            this.maskGrid,
            this.groupBox2,
            this.groupBox3,
            this.groupBox1});
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "JNSS";
            this.Text = "ورودگ ماسک";
            ((System.ComponentModel.ISupportInitialize)(this.maskGrid)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        internal bool AllowNumericMasks
        {
            get
            {
                return allowNumericMasks;
            }
            set
            {
                allowNumericMasks = value;
            }
        }

        internal bool IncludeLiterals
        {
            get
            {
                return checkBox1.Checked;
            }
            set
            {
                checkBox1.Checked = value;
            }
        }

        internal string PromptChar
        {
            get
            {
                // An empty combo falls back to "_". The second list item is a caption standing for
                // the space character, so it maps to " ".
                if (comboBox1.Text.Length == 0)
                    return "_";
                else if (comboBox1.Text == (string)comboBox1.Items[1])
                    return " ";
                return comboBox1.Text;
            }
            set
            {
                // A space cannot be shown by its own text in the combo, so it is stored by
                // selecting the caption item at index 1.
                if (value == " ")
                    comboBox1.SelectedIndex = 1;
                else
                    comboBox1.Text = value;
            }
        }

        /// <summary>
        /// AllowNumericMasks must be set before this call, because it decides how many rows are
        /// built.
        /// </summary>
        internal void LoadMasks()
        {
            FillMasks();
        }

        private void FillMasks()
        {
            string strTextBuiltTexts = "&Text";
            string strNumberBuiltTexts = "&Number";
            string strCurrencyBuiltTexts = "&Currency";

            GridEXColumn colExpression =
                maskGrid.RootTable.Columns["Expression"];
            colExpression.HasValueList = true;
            colExpression.ValueList.Add(new GridEXValueListItem(
                "&Text", "رشته متنی"));
            colExpression.ValueList.Add(
                new GridEXValueListItem(
                "&Number", "عددی"));
            colExpression.ValueList.Add(
                new GridEXValueListItem(
                "&Currency", "پولی"));
            // With numeric masks allowed there are 7 text rows plus 4 numeric rows (11 in total);
            // otherwise there are only the 7 text rows.
            if (allowNumericMasks)
                masks = new string[11][];
            else
                masks = new string[7][];
            masks[0] = new string[] { "پیش فرض", "_:dot-s_ _', _ ~0^; /_.dot-', _ ~0^|_^dot-, _ _,~0^", "A>LL _LLLLLLLLLLLLLLLLLL", strTextBuiltTexts };
            masks[1] = new string[] { "پیش فرض پول", "_:dot-s_ _.dot-$&', u00a0~0^; /_:dot-$&', u00a0~0^|u00a0_^dot-$&', u00a0_ _,~0^", "A>LL _LLLLLLLLLLLLLLLLLL", strTextBuiltTexts };
            masks[2] = new string[] { "متنی", "_ A_!! _A_!! A_!! A_!!_ A_!!_ _A_!!_ A_!!_ A_!!_ A_!!_ A_!!", "A>LL _LLLLLLLLLLLLLLLLLL", strTextBuiltTexts };
            masks[3] = new string[] { "شماره شناسایی", "_u00a0:dot-s:dot-s_ _,_ _^ _./_^ _.///", "_ /--_ --_)-._ _",
        strNumberBuiltTexts };
            masks[4] = new string[] { "شماره شناسایی کلی", "_:dot-s_ %:dot-s_ ^./_^ _.///", "_ /STD-- TDM-TLC-,-..LL _", strNumberBuiltTexts };
            masks[5] = new string[] { "شماره فارسی", "_u00a0:dot-s:dot-s_ _,_ _^.$u00a0_ __LL", "_ /--_ --_)-._ __LL",
        strNumberBuiltTexts };
            masks[6] = new string[] { "شماره فارسی کلی", "_:dot-s_ %,?? !0^ _",
                "_ /STD-- TDM-TLC-,-..LL __LL",
                                strNumberBuiltTexts };
            // Each numeric row's expression is the same word that UpdatePreview switches on to
            // choose a NumericEdit format.
            if (allowNumericMasks)
            {
                masks[7] = new string[] { "تعداد", "تعداد", 1450f.ToString("_00.00-_ -._ -_LL"), strCurrencyBuiltTexts };
                masks[8] = new string[] { "مقدار", "مقدار", 1450f.ToString("_00.00-_ -._ -_LL"), strCurrencyBuiltTexts };
                masks[9] = new string[] { "مبلغ", "مبلغ", 1450f.ToString("_ 00.00.00-.-tt-.00-.-LL"), strCurrencyBuiltTexts };
                masks[10] = new string[] { "درصد", "درصد", 0.25f.ToString("_/00.0-.-%%-%"), strCurrencyBuiltTexts };
            }
            // Binding happens last, so every row slot is filled before the grid loads rows.
            maskGrid.DataSource = masks;
        }

        private void maskGrid_LoadingRow(object sender,
            Janus.Windows.GridEX.RowLoadEventArgs e)
        {
            // DataRow is one of the string arrays in masks, because the grid is bound to the
            // jagged array.
            string[] strRow = (string[])e.Row.DataRow;
            e.Row.Cells[0].Value = strRow[0];
            e.Row.Cells[1].Value = strRow[2];
            e.Row.Cells[2].Value = strRow[3];
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Hides rather than closes the form; the chosen values stay readable through its
            // properties.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Hide();
        }

        /// <summary>
        /// Also handles DoubleClick, so a double-click re-applies the current row.
        /// </summary>
        private void maskGrid_SelectionChanged(object sender, System.EventArgs e)
        {
            GridEXRow currentRow = maskGrid.GetRow();

            if (currentRow != null &&
                currentRow.RowType == RowType.Record)
            {
                string[] strRow = (string[])currentRow.DataRow;

                // Numeric rows only switch the mode and leave textBox1 untouched. Text rows put
                // their expression into textBox1, which raises TextChanged and refreshes the
                // preview with the new mode already set.
                if (strRow[3] == "&Currency")
                {
                    IsNumeric = true;
                }
                else
                {
                    IsNumeric = false;
                    textBox1.Text = strRow[1];
                }
                // mask is set for both branches here, overriding whatever textBox1_TextChanged
                // wrote a moment earlier.
                mask = strRow[1];
            }
            else
            {
                // No record row is selected, for example a group row or an empty grid, so the
                // dialog returns to text mode with an empty pattern.
                IsNumeric = false;
                textBox1.Text = "";
            }

            UpdatePreview();
        }


        internal string Mask
        {
            get
            {
                // In numeric mode the spinner's value is appended when it is not -1. For example,
                // with the spinner at 2 the result is mask + "2", and at -1 it is mask alone.
                if (IsNumeric)
                {
                    if (integerUpDown1.Value != -1)
                        return mask + integerUpDown1.Value;
                    else
                        return mask;
                }
                else
                    return mask;
            }
            set
            {
                // Numeric mode is entered only when numeric masks are allowed and JNSBA.a accepts
                // the value. Every other value is treated as a text pattern and mirrored into
                // textBox1.
                if (allowNumericMasks && Janus.Windows.GridEX.Internal.JNSBA.a(value))
                {
                    mask = value;
                    IsNumeric = true;
                }
                else
                {
                    IsNumeric = false;

                    mask = value;
                    textBox1.Text = mask;
                }
            }
        }

        internal bool IsNumeric
        {
            get
            {
                return isNumeric;
            }
            set
            {
                // Acts only on a real change, so setting the same value again neither resets the
                // spinner nor rebuilds the preview.
                if (isNumeric != value)
                {
                    isNumeric = value;

                    if (isNumeric)
                    {
                        // groupBox3 and groupBox1 share the same location and size, and toggling
                        // their visibility swaps the text-pattern tools for the decimal-digits
                        // panel.
                        groupBox3.Visible = false;
                        groupBox1.Visible = true;
                        maskEdit1.Visible = false;
                        numericEdit1.Visible = true;
                        // Each entry into numeric mode starts with -1 decimal digits, so the Mask
                        // getter appends nothing until the user picks a count.
                        integerUpDown1.Value = -1;
                    }
                    else
                    {
                        groupBox3.Visible = true;
                        groupBox1.Visible = false;
                        numericEdit1.Visible = false;
                        maskEdit1.Visible = true;
                    }
                    UpdatePreview();
                }
            }
        }

        private void UpdatePreview()
        {
            if (isNumeric)
            {
                // A mask that matches none of the four words leaves FormatMask as it was.
                switch (mask.ToUpper(System.Globalization.
                    CultureInfo.InvariantCulture))
                {
                    case "تعداد":
                        numericEdit1.FormatMask = NumericEditFormatMask.General;
                        break;
                    case "مبلغ":
                        numericEdit1.FormatMask = NumericEditFormatMask.Currency;
                        break;
                    case "مقدار":
                        numericEdit1.FormatMask = NumericEditFormatMask.Number;
                        break;
                    case "درصد":
                        numericEdit1.FormatMask = NumericEditFormatMask.Percent;
                        break;
                }
                // The spinner ranges from -1 to 20, and that value is passed straight through as
                // the sample's decimal digits.
                numericEdit1.DecimalDigits = integerUpDown1.Value;
            }
            else
            {
                // The sample text is cleared before the prompt and mask change, so any old text is
                // not re-checked against the new pattern.
                maskEdit1.Text = "";
                try
                {
                    // char.Parse throws unless the string is exactly one character long; in that
                    // case the sample falls back to '_'.
                    maskEdit1.PromptChar = char.Parse(PromptChar);
                }
                catch
                {
                    maskEdit1.PromptChar = '_';
                }
                maskEdit1.IncludeLiterals = IncludeLiterals;
                maskEdit1.Mask = textBox1.Text;
            }
        }

        private void textBox1_TextChanged(object sender, System.EventArgs e)
        {
            // Typing a pattern makes it the current mask immediately; the OK button is not needed
            // for that.
            mask = textBox1.Text;
            UpdatePreview();
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            // Like the OK button, this hides the dialog instead of closing it.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Hide();
        }

        private void maskGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
        }

        private void comboBox1_TextChanged(object sender, System.EventArgs e)
        {
            // Unlike UpdatePreview, this call has no fallback for a string that is not exactly one
            // character long.
            maskEdit1.PromptChar = char.Parse(PromptChar);
        }

        /// <summary>
        /// Shared by every symbol button. It inserts the button's Tag, not its Text, at the caret
        /// and replaces any selection. For example, the "00" button inserts "0".
        /// </summary>
        private void button16_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Button button =
                        (System.Windows.Forms.Button)sender;

            textBox1.SelectedText = (string)button.Tag;
        }

        private void button15_Click(object sender, System.EventArgs e)
        {
            if (!textBox1.Text.StartsWith(">"))
                textBox1.Text = ">" + textBox1.Text;
        }

        /// <summary>
        /// The symbol buttons are not tab stops. If one of them gets focus, focus goes straight
        /// back to textBox1, so the caret stays where the next symbol will be inserted.
        /// </summary>
        private void button16_Enter(object sender, System.EventArgs e)
        {
            textBox1.Focus();
        }

        /// <summary>
        /// Empties the pattern, which through TextChanged also empties mask and the preview.
        /// </summary>
        private void button17_Click(object sender, System.EventArgs e)
        {
            textBox1.Text = "";
            textBox1.Focus();
        }

        private void numericEdit1_Validating(object sender,
            System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Reports text that does not fit the mask but leaves e.Cancel unset, so focus can still
        /// leave the sample.
        /// </summary>
        private void maskEdit1_Validating(object sender,
            System.ComponentModel.CancelEventArgs e)
        {
            if (!maskEdit1.IsTextValid())
            {
                System.Windows.Forms.MessageBox.Show("مقدار " + maskEdit1.Text +
                    " با قالب ماسک " + maskEdit1.Mask +
                    " برابر نمی باشد.");
            }
        }

    }
}
