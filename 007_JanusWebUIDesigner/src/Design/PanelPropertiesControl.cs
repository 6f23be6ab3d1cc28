/*
 * Shows one dock panel's settings in a property grid, with a flat toolbar that switches the grid
 * between categorized, alphabetical and unsorted views. Assigning UIPanel and clicking a toolbar
 * button both go through SelectButton. SelectButton pushes the matching button and writes its tag
 * to PropertyFilter. That setter picks the sort order and calls Setup, which wraps the panel and
 * the filter string in a new FilteredPanelDescriptor. The stored panel and filter are shared by these
 * steps, and the UIPanel setter stores the panel before it selects a button, so Setup always sees
 * the new panel.
 */
namespace Janus.Web.UI.Designer.Design
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class PanelPropertiesControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ImageList IL;
		private System.Windows.Forms.ToolBarButton tbbButton;
		private System.Windows.Forms.ToolBarButton tbbEvent;
		private System.Windows.Forms.ToolBarButton tbbAlpha;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.ComponentModel.IContainer components;
		private string _propertyFilter;
		private Janus.Web.UI.Dock.UIPanelBase _uiPanel;

		public PanelPropertiesControl()
		{
			InitializeComponent();
		}        

		/// <summary>
		/// Only exact, case-sensitive matches choose a sort order. Any other tag, such as the
		/// toolbar's "Button", falls through to NoSort. The grid is emptied before the sort changes
		/// and refilled by Setup. Any exception is shown in a message box instead of propagating.
		/// </summary>
		public string PropertyFilter
		{
			get
			{
				return this._propertyFilter;
			}
			set
			{
				try
				{
					this._propertyFilter = value;
					this.propertyGrid.SelectedObject = null;
					if (_propertyFilter == "Categorized")
					{
						this.propertyGrid.PropertySort = PropertySort.Categorized;
					}
					else if (_propertyFilter == "Alphabetical")
					{
						this.propertyGrid.PropertySort = PropertySort.Alphabetical;
					}
					else
					{
						this.propertyGrid.PropertySort = PropertySort.NoSort;
					}
					this.Setup();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}

		/// <summary>
		/// A null panel leaves the grid empty. In the categorized view every category starts
		/// collapsed.
		/// </summary>
		private void Setup()
		{
			if (_uiPanel != null)
			{
				this.propertyGrid.SelectedObject = new FilteredPanelDescriptor(_uiPanel, _propertyFilter);
				if (this.propertyGrid.PropertySort == PropertySort.Categorized)
				{
					this.propertyGrid.CollapseAllGridItems();
				}
			}
			else
			{
				this.propertyGrid.SelectedObject = null;
			}
		}

		internal Janus.Web.UI.Dock.UIPanelBase UIPanel
		{
			get
			{
				return this._uiPanel;
			}
			set
			{
				// Assigning the same panel again does nothing. A different panel resets the view
				// to Categorized, which rebuilds the grid.
				if (this._uiPanel != value)
				{
					this._uiPanel = value;
					this.SelectButton("Categorized");
				}
			}
		}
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PanelPropertiesControl));
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.IL = new System.Windows.Forms.ImageList(this.components);
			this.tbbButton = new System.Windows.Forms.ToolBarButton();
			this.tbbEvent = new System.Windows.Forms.ToolBarButton();
			this.tbbAlpha = new System.Windows.Forms.ToolBarButton();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.tbbButton,
																					   this.tbbEvent,
																					   this.tbbAlpha});
			this.toolBar.Divider = false;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.IL;
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(304, 23);
			this.toolBar.TabIndex = 0;
			this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClicked);
			// 
			// IL
			// 
			this.IL.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.IL.ImageSize = new System.Drawing.Size(16, 16);
			this.IL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL.ImageStream")));
			this.IL.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tbbButton
			// 
			this.tbbButton.ImageIndex = 0;
			this.tbbButton.Tag = "Categorized";
			this.tbbButton.Text = "Categorized";
			// 
			// tbbEvent
			// 
			this.tbbEvent.ImageIndex = 0;
			this.tbbEvent.Tag = "Button";
			this.tbbEvent.Text = "Button";
			// 
			// tbbAlpha
			// 
			this.tbbAlpha.ImageIndex = 0;
			this.tbbAlpha.Tag = "Alphabetical";
			this.tbbAlpha.Text = "Alphabetical";
			// 
			// propertyGrid
			// 
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid.Location = new System.Drawing.Point(0, 23);
			this.propertyGrid.Name = "grProperties";
			this.propertyGrid.Size = new System.Drawing.Size(304, 225);
			this.propertyGrid.TabIndex = 1;
			this.propertyGrid.Text = "grProperties";
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// PanelPropertiesControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.propertyGrid,
																		  this.toolBar});
			this.Name = "PanelPropertiesControl";
			this.Size = new System.Drawing.Size(304, 248);
			this.ResumeLayout(false);

		}
		#endregion

		private void toolBar_ButtonClicked(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			this.SelectButton((string)e.Button.Tag);
		}

		private void SelectButton(string value)
		{
			foreach (ToolBarButton button in toolBar.Buttons)
			{
				// Tags are compared case-insensitively, so exactly the matching button ends up
				// pushed and all others are released.
				if (String.Compare((string)button.Tag, value, true) == 0)
				{
					button.Pushed = true;
				}
				else
				{
					button.Pushed = false;
				}
			}
			PropertyFilter = value;
		}
	}
}
