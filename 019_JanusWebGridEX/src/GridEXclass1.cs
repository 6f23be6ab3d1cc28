/*
 * Gives the grid control its view-state-backed appearance and behavior properties. It also handles
 * root-table attachment, current-row and selection handling, cached image URLs, browser probing,
 * row and group retrieval, license setup and unbound row addition. Most simple properties store a
 * value in ViewState only when it differs from the default and store null otherwise, so the getter
 * falls back to the default and the default is never persisted. Setting the root table detaches
 * the old table and attaches the new one. When the table actually changed, the current row,
 * selection, row caches and child controls are cleared before reconnecting. Row data comes from
 * DataSourceManager as raw rows that GetGridRow wraps as grid rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;

using System.Security.Permissions;
using System.Security;
using System.Timers;
using Janus.Web.GridEX.Internal;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX : DataBoundControl, IGridEXOwner, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler, IJanusXmlLayoutsSupport, IJanusControl
	{
		#region RightToLeft

		[DefaultValue(false),
		Description("Gets or sets a value indicating whether GridEX control elements are aligned to support locales using right-to-left fonts.")]
		public bool RightToLeft
		{
			get
			{
				// Only true is ever stored, so a missing entry means false.
				object val = ViewState["RightToLeft"];
				return (val != null && (bool) val);
			}
			set
			{
				if (!value)
					ViewState["RightToLeft"] = null;
				else
					ViewState["RightToLeft"] = value;
			}
		}


		#endregion
		// ROOT TABLE

		#region RootTable
		[PersistenceMode(PersistenceMode.InnerProperty),
	Browsable(false),
	DefaultValue(null)]
		public GridEXTable RootTable
		{
			// The table itself lives on DataSourceManager; the setter goes through SetRootTable so
			// the outgoing table is detached and the incoming one attached.
			get { return (GridEXTable) DataSourceManager.RootTable; }
			set { SetRootTable(value); }
		}

		internal void SetRootTable(GridEXTable val)
		{
			SetRootTable(val, true);
		}

		/// <summary>
		/// A true argument means the root table was replaced. All per-table state is then dropped:
		/// current row, selection, the ahx collection, the shownRows and rowsInPage arrays, and
		/// child controls. After that the new table is connected. The view-state step below runs on
		/// every call, changed or not.
		/// </summary>
		internal void OnRootTableChanged(bool val)
		{
			if (val)
			{
				// The current row and selected items belong to the replaced table, so they are
				// discarded before anything else.
				SetCurrentRow((GridEXRow)null);
				if (this._selectedItems != null)
					this._selectedItems.Clear();
				this._selectedItems = null;
				if (ahx != null)
					ahx.Clear();
				ahx = null;
				if(shownRows != null)
					Array.Clear(shownRows, 0, shownRows.Length);
				shownRows = null;
				if (rowsInPage != null)
					Array.Clear(rowsInPage, 0, rowsInPage.Length);
				rowsInPage = null;
				// Child controls were built for the old table; clearing them makes them be
				// recreated for the new one.
				if (this.ChildControlsCreated)
					Controls.Clear();
				ConnectRootTable();
			}
			if (DataSourceManager.RootTable != null && IsTrackingViewState)
			{
				GridEXTable gridEXTable = DataSourceManager.RootTable as GridEXTable;
				// A table not yet tracking, or any table while agv is set, is marked dirty before
				// tracking starts; agv is reset afterwards so it affects a single call.
				if (!((IStateManager) gridEXTable).IsTrackingViewState || agv)
					gridEXTable.SetDirty();
				((IStateManager) gridEXTable).TrackViewState();
				agv = false;
			}
		}
		
		
		internal void SetRootTable(GridEXTable val, bool notify)
		{
			bool changed = false;
			// Reference comparison: assigning the same table skips detach and attach, and
			// OnRootTableChanged(false) then only handles view-state tracking.
			if (DataSourceManager.RootTable != val)
			{
				changed = true;
				// RootTable reads DataSourceManager.RootTable, so this is still the outgoing
				// table.
				if (RootTable != null)
					RootTable.SetGridEX(null);
				DataSourceManager.RootTable = val;
				if (val != null)
					val.SetGridEX(this);
			}
			OnRootTableChanged(changed);
		}
		#endregion

		#region Row

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int Row
		{
			get
			{
				return (this._currentRow != null) ? this._currentRow.Position : emptyCurrentRow;
			}
			set
			{
				// Setting emptyCurrentRow clears the current row. Any other value is matched by a
				// linear scan of the root table's loaded data rows, comparing each row's position
				// tag. Rows with a null Tag are skipped and the first match wins. For example, 5
				// with no loaded row at position 5 leaves no current row.
				if (value == emptyCurrentRow)
					SetCurrentRow((GridEXRow)null);
				else
				{
					bool currentRowNotFound = true;
					foreach (JanusRow r in GetLoadedDataRows(this.RootTable))
					{
						if (r.Tag != null && Data.RowPositionTag.GetRowPosition(r) == value)
						{
							SetCurrentRow(GetGridRow(r));
							currentRowNotFound = false;
							break;
						}
					}
					if (currentRowNotFound)
						SetCurrentRow((GridEXRow)null);
				}
				// Whatever was found, the selection is replaced by the current row alone, or
				// emptied when there is none.
				SelectCurrentRow(true);
			}
		}

		private void SelectCurrentRow(bool newCurrentRow)
		{
			SelectedItems.Clear();
			if (this._currentRow != null)
				SelectedItems.Add(this._currentRow, (newCurrentRow == false));
		}
		#endregion

		#region RecordExpandImage

		[
		Category("Images"),
		Description("Gets or sets a value that contains the expand image to use in record rows."),
		DefaultValue(""),
		Editor("System.Web.UI.Design.ImageUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
		public string RecordExpandImage
		{
			get
			{
				// The setter stores null for empty strings, so a missing entry reads back as
				// string.Empty.
				string s = (string) ViewState["recordExpandImage"];

				if (!string.IsNullOrEmpty(s))
					return s;
				else
					return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					ViewState["recordExpandImage"] = null;
				else
					ViewState["recordExpandImage"] = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal string RecordExpandImageUrl
		{
			get
			{
				// The resolved URL is computed on first read and cached. An empty result is not
				// cached and is recomputed on each read. If ResolveClientUrl throws, the
				// unresolved string is cached instead.
				if (string.IsNullOrEmpty(_recordExpandImageUrl))
				{
					string imageUrl = this.RecordExpandImage;
					try
					{
						imageUrl = this.ResolveClientUrl(imageUrl);
					}
					catch
					{
					}
					this._recordExpandImageUrl = imageUrl;
				}
				return this._recordExpandImageUrl;
			}
		}

		#endregion

		#region RecordCollapseImage

		[
		Category("Images"),
		Description("Gets or sets a value that contains the collapse image to use in record rows."),
		DefaultValue(""),
		Editor("System.Web.UI.Design.ImageUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
		public string RecordCollapseImage
		{
			get
			{
				string s = (string) ViewState["recordCollapseImage"];

				if (!string.IsNullOrEmpty(s))
					return s;
				else
					return string.Empty;
			}

			set
			{
				if (string.IsNullOrEmpty(value))
					ViewState["recordCollapseImage"] = null;
				else
					ViewState["recordCollapseImage"] = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal string RecordCollapseImageUrl
		{
			get
			{
				// Same lazy resolve-and-cache pattern as the expand image: exceptions leave the
				// raw value, and an empty result is not cached.
				if (string.IsNullOrEmpty(_recordCollapseImageUrl))
				{
					string imageUrl = this.RecordCollapseImage;
					try
					{
						imageUrl = this.ResolveClientUrl(imageUrl);
					}
					catch
					{
					}
					this._recordCollapseImageUrl = imageUrl;
				}
				return this._recordCollapseImageUrl;
			}
		}

		#endregion

		#region RecordAlignmentImage

		[
		Category("Images"),
		Description("Gets or sets a value that contains an alignment image used in a hierarchical structure to align the items that doesn't have children with the parent items."),
		DefaultValue("jsAlignment.gif"),
		Editor("System.Web.UI.Design.ImageUrlEditor", typeof(System.Drawing.Design.UITypeEditor))]
		public string RecordAlignmentImage
		{
			get
			{
				string s = (string) ViewState["recordAlignmentImage"];

				if (!string.IsNullOrEmpty(s))
					return s;
				else
					return "jsAlignment.gif";
			}

			set
			{
				// Comparison ignores case, so "JSALIGNMENT.GIF" is also treated as the default and
				// stored as null.
				if (string.Compare(value, "jsAlignment.gif", true) == 0)
					ViewState["recordAlignmentImage"] = null;
				else
					ViewState["recordAlignmentImage"] = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal string RecordAlignmentImageUrl
		{
			get
			{
				if (string.IsNullOrEmpty(_recordAlignmentImageUrl))
				{
					string imageUrl;
					// The default name is served as an embedded web resource through
					// GetWebResourceUrl; any other value is used as given, without
					// ResolveClientUrl.
					if (string.Compare(RecordAlignmentImage, "jsAlignment.gif", true) == 0)
						imageUrl = GetWebResourceUrl(RecordAlignmentImage);
					else
						imageUrl = RecordAlignmentImage;

					this._recordAlignmentImageUrl = imageUrl;
				}
				return this._recordAlignmentImageUrl;
			}
		}


		#endregion

		#region SelectedItems

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public GridEXSelectedItemCollection SelectedItems
		{
			get
			{
				// Created on first access. If view-state tracking has already begun, the new
				// collection starts tracking at once so its changes are saved with the page.
				if (this._selectedItems == null)
				{
					this._selectedItems = new GridEXSelectedItemCollection(this);
					if (IsTrackingViewState)
						((IStateManager) this._selectedItems).TrackViewState();
				}

				return this._selectedItems;
			}
		}

		#endregion
		#region SelectionMode

		[Category("Behavior"),
		Description("Gets or sets a value that determines how the user can select rows in the control."),
		DefaultValue(SelectionMode.SingleSelection)]
		public SelectionMode SelectionMode
		{
			get
			{
				object val = ViewState["SelectionMode"];
				return (val == null) ? SelectionMode.SingleSelection : (SelectionMode) val;
			}
			set
			{
				// Undefined enum values are rejected before ViewState is touched.
				if (!Enum.IsDefined(typeof(SelectionMode), value))
				{
					throw new InvalidEnumArgumentException();
				}

				if (value == SelectionMode.SingleSelection)
					ViewState["SelectionMode"] = null;
				else
					ViewState["SelectionMode"] = value;
			}
		}

		#endregion
		#region SelectOnExpand

		[Category("Table View"),
		Description("Gets or sets a value indicating if a row should be selected when an expand operation occurrs. "),
		DefaultValue(true)]
		public bool SelectOnExpand
		{
			get
			{
				object val = ViewState["SelectOnExpand"];
				// The default is true, so a missing entry reads as true and only false is stored.
				return (val == null || ((bool) val));
			}
			set
			{
				if (value)
					ViewState["SelectOnExpand"] = null;
				else
					ViewState["SelectOnExpand"] = value;
			}
		}

		#endregion

		#region SendDataKeyValuesToClient

		[
		DefaultValue(false),
		Description("Gets or sets a value indicating if data key values of rows should be available on client side.")
		]
		public bool SendDataKeyValuesToClient
		{
			get
			{
				// The ViewState key differs from the property name; keep it unchanged or state
				// saved under the old key is no longer read.
				object val = ViewState["SendDataKeyValues"];
				return val != null && (bool) val;
			}
			set
			{
				if (!value)
					ViewState["SendDataKeyValues"] = null;
				else
					ViewState["SendDataKeyValues"] = value;
			}
		}

		#endregion

		#region SendHiddenColumnsToClient

		[
		DefaultValue(false),
		Description("Gets or sets a value indicating if values of hidden cells should be available on client side. ")
		]
		public bool SendHiddenColumnsToClient
		{
			get
			{
				object val = ViewState["SendHiddenColumnsToClient"];
				return val != null && (bool) val;
			}
			set
			{
				if (!value)
					ViewState["SendHiddenColumnsToClient"] = null;
				else
					ViewState["SendHiddenColumnsToClient"] = value;
			}
		}

		#endregion

		#region GroupTotalRowFormatStyle

		[
		Category("Predefined Styles"),
		PersistenceMode(PersistenceMode.InnerProperty),
		Description("Format settings used to render group total rows."),
		NotifyParentProperty(true),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public GridEXFormatStyle GroupTotalRowFormatStyle
		{
			get
			{
				// Built lazily with its predefined style identifier. It follows the same rule as
				// SelectedItems: tracking starts immediately when the control is already tracking.
				if (_groupTotalRowStyle == null)
				{
					_groupTotalRowStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupTotalRowFormatStyle);

					if (IsTrackingViewState)
						((IStateManager) _groupTotalRowStyle).TrackViewState();
				}
				return _groupTotalRowStyle;
			}
		}

		#endregion
	
		#region Private properties

		/// <summary>
		/// The scheme is built from VisualStyle on the first call and the same instance is returned
		/// afterwards.
		/// </summary>
		internal GridEXScheme ResourceManager()
		{
			if (_scheme == null)
				_scheme = new GridEXScheme(this, VisualStyle);

			return _scheme;
		}

		#endregion
		
		#region Misc

		[DefaultValue(typeof(SystemColors), "ScrollBar"),
		Category("Appearance"),
		Description("Gets or sets the color used to render grid lines.")]
		public Color GridLineColor
		{
			get
			{
				object val = ViewState["GridLineColor"];
				return (val == null) ? SystemColors.ScrollBar : (Color) val;
			}
			set
			{
				// Only a value equal to SystemColors.ScrollBar is kept out of ViewState; every
				// other color is stored.
				if (value == SystemColors.ScrollBar)
					ViewState["GridLineColor"] = null;
				else
					ViewState["GridLineColor"] = value;
			}
		}

		[Category("Appearance"),
		DefaultValue(GridLines.Both),
		Description("Gets or sets a value indicating how lines between cells will be drawn.")]
		public GridLines GridLines
		{
			get
			{
				object val = ViewState["GridLines"];
				return (val == null) ? GridLines.Both : (GridLines) val;
			}
			set
			{
				if (!Enum.IsDefined(typeof(GridLines), value))
				{
					throw new InvalidEnumArgumentException();
				}

				// Default and Both both map to null, so assigning Default reads back as Both.
				if (value == GridLines.Default || value == GridLines.Both)
					ViewState["GridLines"] = null;
				else
					ViewState["GridLines"] = value;
			}
		}

		[Category("Appearance"),
		DefaultValue(GridLineStyle.Solid),
		Description("Gets or sets the style of the grid lines.")]
		public GridLineStyle GridLineStyle
		{
			get
			{
				object val = ViewState["GridLineStyle"];
				return (val == null) ? GridLineStyle.Solid : (GridLineStyle) val;

			}
			set
			{
				if (!Enum.IsDefined(typeof(GridLineStyle), value))
				{
					throw new InvalidEnumArgumentException();
				}

				// Default and Solid both map to null, so assigning Default reads back as Solid.
				if ((value == GridLineStyle.Default || value == GridLineStyle.Solid))
					ViewState["GridLineStyle"] = null;
				else
					ViewState["GridLineStyle"] = value;
			}
		}

		/// <summary>
		/// The browser helpers read the current request's browser capabilities, so they need Page
		/// and its Request to be available.
		/// </summary>
		private string BrowserName()
		{
			return Page.Request.Browser.Browser;
		}

		private int BrowserMajorVersion()
		{
			return Page.Request.Browser.MajorVersion;
		}

		private string BrowserPlatform()
		{
			return Page.Request.Browser.Platform;
		}

		private double GetBrowserVersion()
		{
			// Only on the Win32 platform, the user agent is uppercased and split on ';'. The first
			// segment containing "MSIE " has the text after that token parsed as the version. For
			// example, "...; MSIE 6.0; ..." yields 6.0. Any other platform, or no such token,
			// returns 4.
			if (BrowserPlatform() == "Win32")
			{
				string userAgent = Page.Request.UserAgent.ToUpper();
				string[] arr = userAgent.Split(';');
				foreach (string s in arr)
				{
					int msieIndex = s.IndexOf("MSIE ");
					if (msieIndex >= 0)
						return double.Parse(s.Substring(msieIndex + 5));
				}
			}

			return 4;
		}

		private bool HasGroups()
		{
			// Without a root table there are no groups. Otherwise the result is true as soon as
			// any table in Tables has at least one group.
			if (RootTable == null)
				return false;

			foreach (GridEXTable t in Tables)
			{
				if (t.Groups.Count > 0)
					return true;
			}
			return false;
		}


		#endregion

		#region Private Methods


		/// <summary>
		/// Runs once: after calling a with the license data's DesignTime flag, the timer is
		/// disabled, disposed and released.
		/// </summary>
		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			new JNSCF().a(aeh.LicData.DesignTime);
			age.Enabled = false;
			age.Dispose();
			age = null;
		}

		/// <summary>
		/// Stores the validated license in aeh. Unrestricted permissions are asserted for the
		/// duration and reverted in finally.
		/// </summary>
		private void InitializeLicense()
		{
			try
			{
				PermissionSet ps = new PermissionSet(PermissionState.Unrestricted);
				ps.Assert();
				
				// At runtime the LicenseManager context is swapped under a lock on its type and
				// locked with agf while validating. On failure, aeh falls back to the JNSBR result
				// or a new JNSAU. Unlock and restoration of the previous context are guaranteed by
				// the finally block.
				if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
				{
					object lockd;
					lock (lockd = typeof(LicenseManager)){
					LicenseContext oCurContext = LicenseManager.CurrentContext;
  					try 
  					{
  						LicenseManager.CurrentContext = new JNSAY();
  						LicenseManager.LockContext(agf);
  						aeh = LicenseManager.Validate(typeof(GridEX), this) as JNSAU;
						} 
  					catch 
						{
							aeh = new JNSBR().w(typeof(GridEX)) as JNSAU;
							if (aeh == null)
								aeh = new JNSAU(new JNSBR(), typeof(GridEX), true, false);
						}
						finally 
						{
						LicenseManager.UnlockContext(agf);
						LicenseManager.CurrentContext = oCurContext;
					}
					}
				}
				else
				{
					// Outside runtime mode the license is validated against the current context
					// directly.
					aeh = LicenseManager.Validate(typeof(GridEX), this) as JNSAU;
				}

				// A trial license carrying design-time data starts a one-shot timer; AutoReset
				// false makes Timer_Elapsed fire a single time after 2000 ms.
				if (aeh != null && aeh.Trial && aeh.LicData != null && aeh.LicData.DesignTime)
				{
					age = new Timer();
					age.AutoReset = false;
					age.Elapsed += new ElapsedEventHandler(this.Timer_Elapsed);
					age.Enabled = true;
					age.Interval = 2000;
				}
			}
			catch
			{
			}
			finally
			{
				// RevertAssert has its own guard so a failure there cannot escape the finally
				// block.
				try
				{
					CodeAccessPermission.RevertAssert();
				}
				catch
				{
				}
			}
		}

		internal void CollapseGroup(GridEXGroup group)
		{
			// If no data is loaded and binding is still required, binding happens first so the
			// group has rows to act on.
			if (DataSourceManager.RootList == null && RequiresDataBinding)
				this.EnsureDataBound();
			DataSourceManager.CollapseGroup(group);
		}

		internal void ExpandGroup(GridEXGroup group)
		{
			if (DataSourceManager.RootList == null && RequiresDataBinding)
				this.EnsureDataBound();
			DataSourceManager.ExpandGroup(group);
		}

		internal JanusRow[] GetLoadedDataRows(JanusTableBase table)
		{
			// With no root row yet, an empty array is returned rather than null.
			if (DataSourceManager.RootRow == null)
				return new JanusRow[0];

			return DataSourceManager.RootRow.GetLoadedDataRows(table);
		}

		internal JanusRow[] GetChildRows(JanusRow parent, JanusTableBase table)
		{
			// Children that are not loaded yield an empty array; this method does not load them.
			if (parent.ChildrenLoaded)
			{
				return parent.GetDataRows(table);
			}
			else
				return new JanusRow[0];

		}


		

		internal JanusRow[] GetCheckedChildRows(JanusRow parent, JanusTableBase table)
		{
			if (parent.ChildrenLoaded)
			{
				ArrayList ret = new ArrayList();
				
				foreach (JanusRow row in parent.GetDataRows(table))
				{
					// In hierarchical mode, a checked row counts only when its own children are
					// loaded, unless akd is set, in which case any checked row counts. Otherwise
					// every checked row counts.
					if (Hierarchical)
					{
						if (!akd && row.ChildrenLoaded && row.IsChecked || akd && row.IsChecked)
							ret.Add(row);
					}
					else if (row.IsChecked)
						ret.Add(row);
				}
				
				return (JanusRow[]) ret.ToArray(typeof(JanusRow));
			}
			else
				return new JanusRow[0];
		}

		internal JanusRow[] GetTableRowList(JanusTableBase table)
		{
			
			ArrayList ret = this.DataSourceManager.GetRows(table);
			return  (JanusRow[]) ret.ToArray(typeof(JanusRow));
		}

		private GridEXRow[] ToGridEXRows(ArrayList list)
		{
			// The result has the same length and order as the list, with each entry wrapped by
			// GetGridRow.
			GridEXRow[] gridEXRows = new GridEXRow[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				gridEXRows[i] = GetGridRow(list[i] as JanusRow);
			}

			return gridEXRows;
		}

		internal GridEXRow[] GetGroupRows(GridEXTable table, GridEXGroup group)
		{
			ArrayList groupRows = DataSourceManager.GetGroupRows(table as JanusTableBase, group as JanusGroupBase);
			return ToGridEXRows(groupRows);
		}
		

		internal GridEXRow[] GetTableGridEXRows(GridEXTable table)
		{
			ArrayList all = DataSourceManager.GetRows(table);
			return ToGridEXRows(all);
		}

		#endregion


		#region Public methods

		#region For BindingMode = DataSource

		public GridEXRow AddItem(params object[] rowValues)
		{
			// Rows can only be added when the grid is not in bound mode.
			if (BoundMode == BoundMode.Bound)
				throw new InvalidOperationException("AddItem method can be called only when BindingMode property is set to Source");

			JanusDataRow jrow = DataSourceManager.AddItem();

			GridEXRow outRow = GetGridRow(jrow);
			// A null array skips editing and returns a blank row. Values map to cells by index
			// inside one BeginEdit/EndEdit pair, so rowValues[0] goes to Cells[0].
			if (rowValues != null)
			{
				outRow.BeginEdit();
				for (int i = 0; i < rowValues.Length; i++)
				{
					outRow.Cells[i].Value = rowValues[i];
				}
				outRow.EndEdit();
			}
			return outRow;
		}

		public GridEXRow AddItem()
		{
			if (BoundMode == BoundMode.Bound)
				throw new InvalidOperationException("AddItem method can be called only when BindingMode property is set to Source");

			// Adds an empty row through DataSourceManager and returns its grid wrapper, with no
			// values set.
			return GetGridRow(DataSourceManager.AddItem());
		}

		#endregion

		#endregion
	}
}
