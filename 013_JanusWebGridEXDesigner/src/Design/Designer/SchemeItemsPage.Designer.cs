using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Web.GridEX;
using Janus.Web.GridEX.EditControls;
using Janus.Web.GridEX.EditControls.CalendarCombo;
using System.Data;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	partial class SchemeItemsPage
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Janus.Windows.GridEX.GridEX gridEX;
	
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout gridEX_Layout_0 = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemeItemsPage));
            this.gridEX = new Janus.Windows.GridEX.GridEX();
            ((System.ComponentModel.ISupportInitialize)(this.gridEX)).BeginInit();
            this.SuspendLayout();
            // 
            // gridEX
            // 
            this.gridEX.ColumnAutoResize = true;
            gridEX_Layout_0.LayoutString = resources.GetString("gridEX_Layout_0.LayoutString");
            this.gridEX.DesignTimeLayout = gridEX_Layout_0;
            this.gridEX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEX.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            this.gridEX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridEX.GroupByBoxVisible = false;
            this.gridEX.Location = new System.Drawing.Point(0, 0);
            this.gridEX.Name = "gridEX";
            this.gridEX.Size = new System.Drawing.Size(432, 360);
            this.gridEX.TabIndex = 0;
            this.gridEX.ThemedAreas = Janus.Windows.GridEX.ThemedArea.None;
            this.gridEX.VisualStyle = Janus.Windows.Common.VisualStyle.Office2003;
            this.gridEX.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridEX_ColumnButtonClick);
            // 
            // SchemeItemsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridEX);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SchemeItemsPage";
            this.Size = new System.Drawing.Size(432, 360);
            ((System.ComponentModel.ISupportInitialize)(this.gridEX)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private static readonly object EVENT_SELECTED_OBJECT_CHANGED = new object();
        private static readonly object EVENT_REFRESH_TREE			= new object();
    }
}
