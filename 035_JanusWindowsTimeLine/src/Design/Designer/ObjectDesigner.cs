/*
 * Hosts a property grid that edits whatever object is assigned through
 * IObjectDesigner.SelectedObject, and adds a two-button toolbar only when that object is a
 * TimeLine. Each button carries a string tag that tbToolbar_ButtonClick switches on, either to
 * retrieve the timeline's fields or to reset its layout after a confirmation prompt. After either
 * action the control raises RefreshTree, whose handlers are kept in the inherited Events list
 * under a static key, so the host can rebuild its view of the object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.TimeLine.Design.Dialogs;

namespace Janus.Windows.TimeLine.Design.Designer
{ 
	/// <summary>
	/// Summary description for ObjectDesigner.
	/// </summary>
	[ToolboxItem(false)]
	public class ObjectDesigner : System.Windows.Forms.UserControl , IObjectDesigner
	{
		/// <summary>
		/// These are static keys into the component's Events list, with one instance each shared by
		/// every ObjectDesigner, so adding, removing and looking up handlers all match by
		/// reference.
		/// </summary>
		private static object EventSelectedObjectChanged = new object();
		private static object EventRefreshTree = new object();
 
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBar tbToolbar;
		private System.Windows.Forms.PropertyGrid grdObjectDesigner;
		private System.Windows.Forms.ImageList ilToolbar;
		private object selectedObject = null;
		private ToolbarOptions toolbarOptions;

		internal ObjectDesigner()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// This overrides the true value that InitializeComponent sets, so the grid's command
			// links stay hidden.
			grdObjectDesigner.CommandsVisibleIfAvailable = false;
		}
 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof(ObjectDesigner));
			this.tbToolbar = new System.Windows.Forms.ToolBar();
			this.ilToolbar = new System.Windows.Forms.ImageList(this.components);
			this.grdObjectDesigner = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// tbToolbar
			// 
			this.tbToolbar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tbToolbar.DropDownArrows = true;
			this.tbToolbar.ImageList = this.ilToolbar;
			this.tbToolbar.Name = "tbToolbar";
			this.tbToolbar.ShowToolTips = true;
			this.tbToolbar.Size = new System.Drawing.Size(456, 25);
			this.tbToolbar.TabIndex = 0;
			this.tbToolbar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tbToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbToolbar_ButtonClick);
			// 
			// ilToolbar
			// 
			this.ilToolbar.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilToolbar.ImageSize = new System.Drawing.Size(16, 16);
			this.ilToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolbar.ImageStream")));
			this.ilToolbar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// grdObjectDesigner
			// 
			this.grdObjectDesigner.CommandsVisibleIfAvailable = true;
			this.grdObjectDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdObjectDesigner.LargeButtons = false;
			this.grdObjectDesigner.LineColor = System.Drawing.SystemColors.Control;
			this.grdObjectDesigner.Location = new System.Drawing.Point(0, 25);
			this.grdObjectDesigner.Name = "grdObjectDesigner";
			this.grdObjectDesigner.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.grdObjectDesigner.Size = new System.Drawing.Size(456, 367);
			this.grdObjectDesigner.TabIndex = 1;
			this.grdObjectDesigner.Text = "grdObjectDesigner";
			this.grdObjectDesigner.ToolbarVisible = false;
			this.grdObjectDesigner.ViewBackColor = System.Drawing.SystemColors.Window;
			this.grdObjectDesigner.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ObjectDesigner
			// 
			this.Controls.Add(this.grdObjectDesigner);
			this.Controls.Add(this.tbToolbar);
			this.Name = "ObjectDesigner";
			this.Size = new System.Drawing.Size(456, 392);
			this.ResumeLayout(false);

		}
		#endregion

		#region IObjectDesigner Members

		object IObjectDesigner.SelectedObject
		{
			get
			{
				return selectedObject;
			}
			set
			{
				selectedObject = value;
				this.UpdateControls();
			}
		}

		private void UpdateControls()
		{
			// The toolbar is hidden and emptied first, so a selection that is not a TimeLine,
			// including null, leaves no stale buttons. Each Tag string must match a case in
			// tbToolbar_ButtonClick, and each ImageIndex points into ilToolbar's images.
			grdObjectDesigner.SelectedObject = selectedObject;
			tbToolbar.Visible = false;
			tbToolbar.Buttons.Clear();
			ToolBarButton[] tbButtons = null ;

			if (this.selectedObject is TimeLine)
			{
				tbButtons = new ToolBarButton[2];
				tbButtons[0] = new ToolBarButton("Layout");
				tbButtons[0].Tag = "Design:Reset";
				tbButtons[0].ImageIndex = 2;

				tbButtons[1] = new ToolBarButton("Category");
				tbButtons[1].Tag = "ItemCategory";
				tbButtons[1].ImageIndex = 1;

				tbToolbar.Buttons.AddRange(tbButtons);
				tbToolbar.Visible = true;
			}
		}

		bool IObjectDesigner.CommitChanges()
		{
			return true;
		}

		void IObjectDesigner.SetSite(System.ComponentModel.ISite site)
		{
		}
  
		void IObjectDesigner.Unload()
		{
		}

		System.Drawing.Image IObjectDesigner.ItemImage
		{
			get 
			{
				return null;
			}
			set 
			{
			}
		}

		/// <summary>
		/// Returns true when any bit of option is also set in toolbarOptions.
		/// </summary>
		bool IObjectDesigner.Support(ToolbarOptions option)
		{
			return (toolbarOptions & option) != 0;
		}

		protected void iPopItemCategory( TimeLine timeline )
		{  
			// The prompt appears only when fields already exist. With a Fields.Count of 0 the
			// retrieval runs at once; otherwise No, which is also the default button, returns
			// without retrieving.
			if (timeline.Fields.Count > 0 && MessageBox.Show(
				"Retrieving all the field information may take quite a bit long if the data filed is large. \r\nAre you sure you want to retrieve the field information now?", 
				"Retrieving Fields", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Exclamation, 
				MessageBoxDefaultButton.Button2) == DialogResult.No)
				return;
			timeline.RetrieveFields();
			this.OnRefreshTree(EventArgs.Empty);
		}

		private void tbToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// A button with no Tag yields null, which falls through to the default case and does
			// nothing.
			string btnIndex = (string)e.Button.Tag ;
			switch (btnIndex)
			{
				case "ItemCategory":
					this.iPopItemCategory((TimeLine)selectedObject);
					break;
				case "Design:Reset":
					// Any answer other than Yes returns before Reset is called, so no refresh is
					// raised.
					if (MessageBox.Show(
						"This action will restore to original settings the layout and Field properties.\r\n" +
						"Are you sure you want to perform this action?", 
						"Reset Declaration", 
						MessageBoxButtons.YesNo, 
						MessageBoxIcon.Exclamation, 
						MessageBoxDefaultButton.Button2) != DialogResult.Yes)
						return;
					((TimeLine)selectedObject).Reset();
					this.OnRefreshTree(EventArgs.Empty);
					break;
				default:
					break;

			}
		}

		event EventHandler IObjectDesigner.SelectedObjectChanged
		{
			add 
			{
				Events.AddHandler(EventSelectedObjectChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedObjectChanged, value);
			}
		}

		event EventHandler IObjectDesigner.RefreshTree
		{
			add 
			{
				Events.AddHandler(EventRefreshTree, value);
			}
			remove
			{
				Events.RemoveHandler(EventRefreshTree, value);
			}
		}

		private void OnRefreshTree(System.EventArgs e)
		{
			// Fetches the combined RefreshTree delegate; nothing is raised if no handler has
			// subscribed.
			EventHandler handler = (EventHandler)Events[EventRefreshTree];
			if (handler != null) handler(this, e);  
		}

		#endregion
	}
}
