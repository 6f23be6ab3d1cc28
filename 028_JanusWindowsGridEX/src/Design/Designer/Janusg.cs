/*
 * Modal designer form for a GridEX, opened by EditControl, that hosts one page control at a time:
 * Janusf on the layouts tab and Janush on the general tab. Before showing, it snapshots the grid's
 * layouts into a memory stream and records each layout's data source and member by path, so Cancel
 * can restore them; Apply discards the snapshot and takes a fresh one. A page raising DataChanged
 * marks the form dirty and enables Apply, and leaving a tab, applying or closing first consults
 * the page's a(). Window size, position and state are kept under the current user's registry key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;
using Janus.Windows.Common;
using Microsoft.Win32;

namespace Janus.Windows.GridEX.Design.Designer
{
	[ToolboxItem(false)]
	internal partial class Janusg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabLayouts;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button btnApply;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		//-----------------------------------------------------------------------------------------	
		private GridEX _grid;
		/// <summary>
		/// Tab whose page control is currently loaded; the TabControl is switched back to it when a
		/// page refuses to be left.
		/// </summary>
		private TabPage _selectedTab;
		private Janusc _tabControl;
		/// <summary>
		/// Set by any page's DataChanged and cleared by UpdateCache and the Close button; it
		/// decides whether closing asks to save.
		/// </summary>
		private bool _dirty;
		
		//-----------------------------------------------------------------------------------------	
		private ArrayList _layoutList;
		
		//-----------------------------------------------------------------------------------------
		private MemoryStream _oldLayout;

		//-----------------------------------------------------------------------------------------------------------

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
		
		internal void EditControl(GridEX grid)
		{
			// A null grid throws before any state changes.
			if (grid == null) throw new ArgumentNullException();
			
			_grid = grid;
			
			this.Text = "GridEX Control Designer - " + grid.Name;
			// Loads the page for the initially selected tab, then takes the snapshot, then shows
			// the form modally.
			SelectedTab = tabControl1.SelectedTab;
			this.UpdateCache();
			
			base.ShowDialog();
		}
		
		private TabPage SelectedTab
		{
			get { return _selectedTab; }
			set 
			{ 
				if (_selectedTab != value)
				{
					if (_tabControl != null)
					{
						// If the current page's a() returns false, the TabControl is switched
						// back; the re-entrant SelectedIndexChanged this causes finds the same tab
						// and does nothing.
						if (!_tabControl.a())
						{
							tabControl1.SelectedTab = _selectedTab;
							return;
						}
					}
					
					_selectedTab = value;
					
					OnSelectedTabChanged(_selectedTab);
				}
			} 
		}
		
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SelectedTab = tabControl1.SelectedTab;
		}
		
		private Janusc GridTabControl
		{
			get { return _tabControl;}
			set
			{
				if (_tabControl != value)
				{
					// The old page is unhooked and disposed before it is replaced, so each tab
					// switch works on a fresh page.
					if (_tabControl != null)
					{
						_tabControl.SelectedObjectChanged -= new EventHandler(OnSelectedObjectChanged);
						_tabControl.DataChanged -= new EventHandler(OnDataChanged);
						((Component) _tabControl).Dispose();
					}

					_tabControl = value;	
	
					if (_tabControl != null)
					{
						((Control) _tabControl).Dock = DockStyle.Fill;
						_tabControl.SelectedObjectChanged += new EventHandler(OnSelectedObjectChanged);
						_tabControl.DataChanged += new EventHandler(OnDataChanged);
						tabControl1.SelectedTab.Controls.Add((Control) _tabControl);
						// Grid is assigned last, after the handlers are attached and the page is
						// placed on the selected tab, so events it raises while loading reach this
						// form.
						_tabControl.Grid = _grid;
					}
				}
			}
		}
		
		private void OnSelectedObjectChanged(object sender, EventArgs e)
		{
			// Activating a layout on the layouts page brings the user back to the General tab.
			tabControl1.SelectedTab = tabGeneral;
		}
		
		private void OnDataChanged(object sender, EventArgs e)
		{
			_dirty = true;
			this.btnApply.Enabled = true;
		}
		
		private void OnSelectedTabChanged(TabPage tabPage)
		{
			// Pages are chosen by tab Name; any other tab unloads the current page.
			switch (tabPage.Name)
			{
				case "tabLayouts":
					GridTabControl = new Janusf();
					break;
					
				case "tabGeneral":
					GridTabControl = new Janush();
					break;
					
				default:
					GridTabControl = null;
					break;
			}
		}
		
		#region Settings
		
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing (e);
			
			// Unless the dialog was cancelled, a page returning false from a() blocks closing.
			if (this.DialogResult != DialogResult.Cancel)
			{
				if (_tabControl != null)
				{
					if (!_tabControl.a())
					{
						e.Cancel = true;
					}
				}
			}
			
			// A dirty form asks to save: Cancel keeps it open, No restores the snapshot, and Yes
			// leaves the grid as edited, since the pages change the grid directly.
			if (_dirty && !e.Cancel)
			{
				DialogResult dr =  System.Windows.Forms.MessageBox.Show("Save Changes?", "GridEX Designer", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dr ==  DialogResult.Cancel)
				{
					e.Cancel = true;

				}
				else if (dr == DialogResult.No)
				{
					Cancel();
				}
			}
		 	// Bounds and window state are written even when closing was cancelled; registry errors
		 	// are ignored.
		 	try
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Janus Systems\\GridEX Control"))
				{
					Rectangle rect = Rectangle.Empty;
					key.SetValue("Width", this.Width);
					key.SetValue("Height", this.Height);
					key.SetValue("Top", this.Top);
					key.SetValue("Left", this.Left);
					key.SetValue("Window State", (int) this.WindowState);
				}
			} 
			catch {}
		}
	
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
		 	try
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Janus Systems\\GridEX Control"))
				{
					Rectangle rect = Rectangle.Empty;
					// Missing values fall back to the form's present size, location and a normal
					// state; any read or cast failure leaves the form's own bounds.
					rect.Width = (int) key.GetValue("Width", this.Size.Width);
					rect.Height = (int) key.GetValue("Height", this.Size.Height);
					rect.Y = (int) key.GetValue("Top", this.Location.Y);
					rect.X = (int) key.GetValue("Left", this.Location.X);
					this.Bounds= rect;
					this.WindowState = (FormWindowState)key.GetValue("Window State", FormWindowState.Normal);
				}
			} 
			catch {}
		}
		
		#endregion
		
		#region Events
		
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Clearing _dirty makes OnClosing keep the changes without asking.
			_dirty = false;
			this.Close();
		}
		
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel restores the snapshot and, through Apply, clears _dirty, so the close that
			// follows does not prompt.
			Cancel();
			this.Close();
		}
		
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			if (_tabControl != null)
			{
				// Apply is refused while the current page's a() returns false.
				if (! _tabControl.a()) 
				{
					return;
				}
			}
			
			Apply();
		}
		
		#endregion
		
		#region Commands Clear / Update / Cancel
		
		private void Cancel()
		{
			// Reloads the layouts from the snapshot, re-applies each recorded data source and
			// member by path, then lets Apply take a new snapshot of the restored state.
			if (_oldLayout != null)
			{
				_grid.LoadLayoutFile(_oldLayout);
				foreach (LayoutData ld in _layoutList) {
				LoadLayout(ld);
				}
				

				Apply();
			}
		}
		
		private void LoadLayout(LayoutData ld)
		{
		 
			GridEXLayoutCollection layouts = _grid.Layouts;
			// Walks the path down ChildLayouts: for Index {2,0,1} it enters Layouts[2], then its
			// child 0, and sets ts and tr on child 1 there; a one-element path addresses a root
			// layout directly.
			int lastIndex = ld.Index[ld.Index.Length - 1];
			for (int i = 1; i < ld.Index.Length; i ++)
			{
				layouts = 
					layouts[ld.Index[i - 1]].ChildLayouts;
			}
			layouts[lastIndex].ts = ld.DataMember;
			layouts[lastIndex].tr = ld.DataSource;
			
			// When that layout is current, the grid itself is rebound as well.
			if (this._grid.CurrentLayout == layouts[lastIndex]) {
				_grid.SetDataBinding(ld.DataSource, ld.DataMember);
			}
		}
		
		private void Apply()
		{
			// Does nothing before a snapshot exists; otherwise the old stream is closed and a
			// fresh snapshot becomes the state Cancel returns to.
			if (_oldLayout != null)
			{
				_oldLayout.Close();
				_oldLayout = null;
				
				UpdateCache();
				
				this.btnApply.Enabled = false;
			}
		}
		
		private void UpdateCache()
		{
			_oldLayout = new MemoryStream();
			_grid.SaveLayoutFile(_oldLayout);
			// Rewound so LoadLayoutFile in Cancel reads the stream from the start.
			_oldLayout.Position = 0;
			_layoutList = new ArrayList();
			// The path list is rebuilt from the root layouts, starting with no parent path.
			SetDataSource(_layoutList, _grid.Layouts, null);
			_dirty = false;
		}
		
		/// <summary>
		/// Builds a layout's path by appending index to its parents' path: parents {2,0} with index
		/// 1 give {2,0,1}, and null parents give {index}. It also records DataMember and tr.
		/// </summary>
		private LayoutData GetData(int[] parents, int index, GridEXLayout layout)
		{
			LayoutData ld;
			ld.Index = null;
			
			if (parents == null)
			{
    				ld.Index = new int[] {index};
			}
			else
			{
				ld.Index = new int[parents.Length + 1];
				for (int i = 0; i < parents.Length; i ++)
					ld.Index[i] =parents[i];
				ld.Index[ld.Index.Length - 1] = index;
			}
			
			ld.DataMember = layout.DataMember;
			ld.DataSource = layout.tr;
			
			return ld;
		}
		
		/// <summary>
		/// Index path from the root Layouts down to one layout, with the data member and source
		/// captured for it.
		/// </summary>
		private struct LayoutData
		{
			internal int[] Index;
			internal string DataMember;
			internal object DataSource;
		}
		#endregion		
	}
}
