/*
 * A designer page control that shows whatever object the host selects in a property grid and, only
 * when that object is a Schedule, a toolbar with two action buttons above it. Setting
 * SelectedObject through the IDesignerItemPage interface is what rebuilds both the grid and the
 * toolbar. A toolbar click is matched to its action by the button's Tag, and each action changes
 * the Schedule and then raises RefreshTree so the host can rebuild its view. The event handlers
 * are kept in the control's Events list under static keys.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Design;

namespace Janus.Windows.Schedule.Design {
	[ToolboxItem(false)]
	internal class JNSAW : System.Windows.Forms.UserControl, IDesignerItemPage {

		#region Constructors

		internal JNSAW() {
			InitializeComponent();
			// InitializeComponent sets this to true, so it must be turned off again after that
			// call for the grid's command pane to stay hidden.
			grid.CommandsVisibleIfAvailable = false;
		}

		#endregion
		#region UI
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolBar tbb;
		private System.Windows.Forms.PropertyGrid grid;
		private System.Windows.Forms.ImageList ilImages;

		#endregion
		#region Private variables

		private object selectedObject;
		/// <summary>
		/// Support tests options against this mask; while it holds its default of zero, Support
		/// returns false for every option.
		/// </summary>
		private ToolbarOptions toolbarOptions;

		#endregion		
		#region Dispose & Unload

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		#region UI components

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSAW));
			this.tbb = new System.Windows.Forms.ToolBar();
			this.ilImages = new System.Windows.Forms.ImageList(this.components);
			this.grid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// tbb
			// 
			this.tbb.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tbb.DropDownArrows = true;
			this.tbb.ImageList = this.ilImages;
			this.tbb.Name = a.bck("ᓝᓋᒬᓘᓖᓖᓊᓗᓍᓜ");
			this.tbb.ShowToolTips = true;
			this.tbb.Size = new System.Drawing.Size(456, 25);
			this.tbb.TabIndex = 0;
			this.tbb.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tbb.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbb_ButtonClick);
			// 
			// ilImages
			// 
			this.ilImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.ilImages.ImageSize = new System.Drawing.Size(16, 16);
			this.ilImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(a.bck("ᓒᓖᓊᓐᓎᒵᓒᓜᓝᒚᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"))));
			this.ilImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// grid
			// 
			this.grid.CommandsVisibleIfAvailable = true;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.LargeButtons = false;
			this.grid.LineColor = System.Drawing.SystemColors.Control;
			this.grid.Location = new System.Drawing.Point(0, 25);
			this.grid.Name = a.bck("ᓙᓛᓘᓙᓎᓛᓝᓒᓎᓜ");
			this.grid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.grid.Size = new System.Drawing.Size(456, 367);
			this.grid.TabIndex = 1;
			this.grid.Text = a.bck("ᓙᓛᓘᓙᓎᓛᓝᓢᒰᓛᓒᓍᒚ");
			this.grid.ToolbarVisible = false;
			this.grid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.grid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// JNSAW
			// 
			this.Controls.Add(this.grid);
			this.Controls.Add(this.tbb);
			this.Name = a.bck("ᒸᓋᓓᓎᓌᓝᒭᓎᓜᓒᓐᓗᓎᓛ");
			this.Size = new System.Drawing.Size(456, 392);
			this.ResumeLayout(false);

		}

		#endregion
		#region IDesignerItemPage interface

		object IDesignerItemPage.SelectedObject {
			get { return selectedObject; }
			set {
				selectedObject = value;
				RefreshControls();
			}
		}

		/// <summary>
		/// The toolbar is hidden and emptied first, so a selection that is not a Schedule,
		/// including null, leaves no stale buttons behind; a Schedule gets its two buttons rebuilt
		/// on every call.
		/// </summary>
		private void RefreshControls() {
			grid.SelectedObject = selectedObject;
			tbb.Visible = false;
			tbb.Buttons.Clear();
			ToolBarButton[] btns = null;
			if (selectedObject is Schedule) {
				btns = new ToolBarButton[] {
										new ToolBarButton(a.bck("ᒻᓎᓜᓎᓝᒉᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ")) {	Tag = a.bck("ᒻᓎᓜᓎᓝᒼᓌᓑᓎᓍᓞᓕᓎᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ"), ImageIndex = 2 },
										new ToolBarButton(a.bck("ᒻᓎᓝᓛᓒᓎᓟᓎᒉᒯᓒᓎᓕᓍᓜ")) { Tag = a.bck("ᒻᓎᓝᓛᓒᓎᓟᓎᒯᓕᓊᓝᒼᓝᓛᓞᓌᓝᓞᓛᓎ"), ImageIndex = 1}};
				tbb.Buttons.AddRange(btns);
				tbb.Visible = true;
			}
		}

		bool IDesignerItemPage.CommitChanges() {
			return true;
		}

		void IDesignerItemPage.SetSite(ISite site) {
		}

		void IDesignerItemPage.Unload() {
		}

		Image IDesignerItemPage.ItemImage {
			get { return null; }
			set { }
		}

		/// <summary>
		/// Bitwise test: any flag shared between the mask and the option gives a nonzero result and
		/// so true.
		/// </summary>
		bool IDesignerItemPage.Support(ToolbarOptions option) {
			return (toolbarOptions & option) != 0;
		}

		#endregion
		#region Events handlers

		private void tbb_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			// Tags are compared with the same strings assigned in RefreshControls, so the two
			// places must stay in step or a click does nothing.
			string tag = (string)e.Button.Tag;
			if (tag == a.bck("ᒻᓎᓜᓎᓝᒼᓌᓑᓎᓍᓞᓕᓎᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ")) {
				// Button2 makes No the default, so pressing Enter leaves the Schedule untouched;
				// Reset and the tree refresh run only on Yes.
				if (MessageBox.Show(a.bck("ᒪᓛᓎᒉᓢᓘᓞᒉᓜᓞᓛᓎᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓝᓘᒉᓕᓘᓜᓎᒉᓊᓕᓕᒉᓝᓑᓎᒉᓌᓑᓊᓗᓐᓎᓜᒉᓒᓗᒉᓝᓑᓎᒉᓙᓛᓘᓙᓎᓛᓝᓒᓎᓜᒉᓘᓏᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕᒨ"),
					a.bck("ᒼᓌᓑᓎᓍᓞᓕᓎᒉᒬᓘᓗᓝᓛᓘᓕ"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
					((Schedule)selectedObject).Reset();
					OnRefreshTree();
				}
			}
			else if (tag == a.bck("ᒻᓎᓝᓛᓒᓎᓟᓎᒯᓕᓊᓝᒼᓝᓛᓞᓌᓝᓞᓛᓎ")) {
				RetrieveFields((Schedule)selectedObject);
			}
		}

		#endregion
		#region Private methods

		private void RetrieveFields(Schedule schedule) {
			// The prompt appears only when the schedule already has fields; with zero fields,
			// retrieval runs without asking, and answering No returns before anything changes.
			if (schedule.Fields.Count > 0 && MessageBox.Show(a.bck("ᒽᓑᓒᓜᒉᓘᓙᓎᓛᓊᓝᓒᓘᓗᒉᓠᓒᓕᓕᒉᓘᓟᓎᓛᓠᓛᓒᓝᓎᒉᓝᓑᓎᒉᓏᓒᓎᓕᓍᒉᓕᓊᓢᓘᓞᓝᒉᓢᓘᓞᒉᓌᓞᓛᓛᓎᓗᓝᓕᓢᒉᓑᓊᓟᓎᒗᑳᒭᓘᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓝᓘᒉᓌᓘᓗᓝᓒᓗᓞᓎᒨ"), a.bck("ᒳᓊᓗᓞᓜᒉᒼᓌᓑᓎᓍᓞᓕᓎᒉᒬᓘᓗᓝᓛᓘᓕ"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No) {
				return;
			}
			schedule.RetrieveFields();
			OnRefreshTree();
		}
        
		private void OnRefreshTree() {
			OnRefreshTree(EventArgs.Empty);
		}
		#endregion
		#region JN interface

		event EventHandler IDesignerItemPage.SelectedObjectChanged {
			add { Events.AddHandler(SelectedObjectChangedKey, value); }
			remove { Events.RemoveHandler(SelectedObjectChangedKey, value); }
		}

		event EventHandler IDesignerItemPage.RefreshTree {
			add { Events.AddHandler(RefreshTreeKey, value); }
			remove { Events.RemoveHandler(RefreshTreeKey, value); }
		}

		private void OnRefreshTree(EventArgs e) {
			// Looks up the handlers stored by the RefreshTree accessors; the result is null when
			// none are attached, so nothing is raised.
			EventHandler handler = Events[RefreshTreeKey] as EventHandler;
			if (handler != null) {
				handler(this, e);
			}
		}
		/// <summary>
		/// Plain objects used only for their identity as keys; being static, all instances share
		/// them while each keeps its own Events list.
		/// </summary>
		private static object SelectedObjectChangedKey = new object();
		private static object RefreshTreeKey = new object();
		#endregion
	}


}
