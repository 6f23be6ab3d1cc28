/*
 * Lets the user enter a filter test value as a type plus text. SetGridEXFilterValue stores a
 * value, and Initialize then shows its TypeCode and its string form. GetGridEXFilterValue parses
 * the current text back into the selected type using the invariant culture. Choosing Empty or
 * DBNull clears and disables the text box, and those choices yield null and DBNull.Value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Web.GridEX;
using Janus.Windows.Common.Layouts;
using System.Globalization;

namespace Janus.Web.GridEX.Designer.Design
{
    [ToolboxItem(false)]
	internal class FilterValueEditorControl : System.Windows.Forms.UserControl
    {
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox textValue;
		private System.Windows.Forms.Label labelValue;
		private System.Windows.Forms.Label labelColumn;
		private System.Windows.Forms.ComboBox	comboTypeCode;
        private object m_TestValue;
        

        /// <summary>
        /// Cleanup
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent() {
            textValue = new TextBox();
            labelValue = new Label();
            labelColumn = new Label();
            comboTypeCode = new ComboBox();
            this.SuspendLayout();
            // 
            // textValue
            // 
            textValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textValue.Location = new Point(50, 30);
            textValue.Name = "textValue";
            textValue.Size = new Size(191, 20);
            textValue.TabIndex = 6;
            // 
            // labelValue
            // 
            labelValue.AutoSize = true;
            labelValue.Location = new Point(2, 5);
            labelValue.Name = "labelValue";
            labelValue.Size = new Size(34, 13);
            labelValue.TabIndex = 5;
            labelValue.Text = "Value";
            // 
            // labelColumn
            // 
            labelColumn.AutoSize = true;
            labelColumn.Location = new Point(2, 33);
            labelColumn.Name = "labelColumn";
            labelColumn.Size = new Size(37, 13);
            labelColumn.TabIndex = 4;
            labelColumn.Text = "Column";
            // 
            // comboTypeCode
            // 
            comboTypeCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboTypeCode.DropDownStyle = ComboBoxStyle.DropDownList;
            comboTypeCode.FormattingEnabled = true;
            comboTypeCode.Location = new Point(50, 2);
            comboTypeCode.Name = "comboTypeCode";
            comboTypeCode.Size = new Size(191, 21);
            comboTypeCode.TabIndex = 3;
            // 
            // FilterValueEditorControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(textValue);
            this.Controls.Add(labelValue);
            this.Controls.Add(labelColumn);
            this.Controls.Add(comboTypeCode);
            this.Name = "FilterConditionEditorForm";
            this.Size = new Size(244, 56);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Constructor
        /// </summary>		
        public FilterValueEditorControl()
        {
			// Required to design form. 
			InitializeComponent();

			// Every TypeCode except Object is offered, so the user can only choose Empty, DBNull
			// or a type that ConvertStringToValue handles in its typed branch.
			Array typeCodes = Enum.GetValues( typeof( TypeCode ) );

			foreach( object t in typeCodes ) 
			{
				if( (TypeCode)t != TypeCode.Object )
				{
			        this.comboTypeCode.Items.Add( t );
				}
			}

			this.comboTypeCode.SelectedIndexChanged += new EventHandler( this.comboTypeCode_SelectedIndexChanged );
		}

        /// <summary>
        /// Reads the test value.
        /// </summary>
        internal object GetGridEXFilterValue() {
            return this.ConvertStringToValue( this.textValue.Text );
        }

        /// <summary>
        /// Assigns the test value.
        /// </summary>
        /// <param name="value">The object that contains the test value.</param>
        internal void SetGridEXFilterValue(object value)
        {
			this.m_TestValue = value;

			this.Initialize();
		}

		private void Initialize() 
		{
			if( this.m_TestValue == null ) 
			{
				// Selecting Empty fires the change handler, which clears and disables the text
				// box.
				this.comboTypeCode.SelectedItem = TypeCode.Empty;
				return;
			}

			if( this.m_TestValue == System.DBNull.Value ) 
			{
				this.comboTypeCode.SelectedItem = TypeCode.DBNull;
				return;
			}

			try
			{
				// The type is selected before the text is set, because the selection handler may
				// clear the text box.
				this.comboTypeCode.SelectedItem = Type.GetTypeCode( this.m_TestValue.GetType() );
			
				string value = PropertyValue.ConvertObjectToString( this.m_TestValue );
				this.textValue.Text = value;
			}
			catch
			{
				// Any failure while reading the type or formatting the value falls back to String
				// with empty text.
				this.comboTypeCode.SelectedItem = TypeCode.String;
				this.textValue.Text = "";
			}
            
		}

		private void comboTypeCode_SelectedIndexChanged(object sender, EventArgs e)
		{
			TypeCode tc = (TypeCode)this.comboTypeCode.SelectedItem;
            
			if( tc == TypeCode.Empty || tc == TypeCode.DBNull ) 
			{
				this.textValue.Text = "";
				this.textValue.Enabled = false;
			}
			else 
			{
				this.textValue.Enabled = true;
			}
		}

		private object ConvertStringToValue( string value ) 
		{
			if( value == null )
			{
				return null;
			}

			TypeCode tc = (TypeCode)this.comboTypeCode.SelectedItem;

			if( tc == TypeCode.Empty) 
			{
				return null;
			}

			if( tc == TypeCode.DBNull ) 
			{
				return System.DBNull.Value;
			}


			// The invariant culture makes input such as "2.50" parse as two and a half, whatever
			// the machine's locale.
			CultureInfo EnC = CultureInfo.InvariantCulture;

			if( tc != TypeCode.Object ) 
			{
				try 
				{
					switch ( tc ) 
					{
						case TypeCode.Boolean:
							// The text is compared with "True" without regard to case: "TRUE"
							// gives true, and any other text, including "yes", gives false.
							return ( string.Compare( value, bool.TrueString, true ) == 0 );
						case TypeCode.Byte:
							return Byte.Parse( value, EnC );
						case TypeCode.DateTime:
							return DateTime.Parse( value, EnC );
						case TypeCode.Decimal:
							return Decimal.Parse( value, EnC );
						case TypeCode.Double:
							return Double.Parse( value, EnC );
						case TypeCode.Int16:
							return Int16.Parse( value, EnC );
						case TypeCode.Int32:
							return Int32.Parse( value, EnC );
						case TypeCode.Int64:
							return Int64.Parse( value, EnC );
						case TypeCode.Single:
							return Single.Parse( value, EnC );
					}
				}
				catch
				{ 
				
				}
				// Reached for types that have no case above, such as Char or UInt32, and also when
				// a Parse call threw. Convert.ChangeType then tries the same text and throws if it
				// fails as well.
				return Convert.ChangeType( value, tc, EnC );
			}
			
			return  null;
		}
    }
}
