/*
 * Keeps a grid's client-side event handler text as strings in a StateBag that is created on first
 * use, with one entry per property keyed by that property's own name. Each setter turns null or
 * empty input into a null entry, and each getter turns a missing or empty entry back into
 * string.Empty, so callers never receive null. The bag feeds three outputs. GetAllAttributes
 * renders the non-empty entries as key="value" text. The IStateManager members carry the entries
 * across postbacks. The layout Serialize/Deserialize pair writes and reads them by property name.
 * TrackViewState may run before or after the bag exists, and in both cases the bag ends up
 * tracking changes.
 */
using System.Text;
using System.Web.UI;
using System.ComponentModel;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// The class implements IStateManager by hand instead of relying on a control's own view state,
	/// so the tracking request has to be relayed to the bag through m_IsTrackingViewState and the
	/// ViewState property.
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(false)]
	public class GridEXClientEvents : IJanusXmlLayoutsSupport, IStateManager
	{
		/// <summary>
		/// For layout support this object has no collection element name, which matches
		/// IsCollection returning false further down.
		/// </summary>
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		/// <summary>
		/// Stays null until something reads or writes the ViewState property or LoadViewState
		/// receives a non-null state. Count and SaveViewState rely on this to answer without
		/// creating a bag.
		/// </summary>
		private StateBag m_ViewState;
		/// <summary>
		/// Records that tracking was requested, so a bag created after TrackViewState still starts
		/// tracking when it is built.
		/// </summary>
		private bool m_IsTrackingViewState;

		/// <summary>
		/// This is the only place the bag is created. The false argument makes keys case-sensitive,
		/// so each key must match the property-name spelling used everywhere else in the class
		/// exactly.
		/// </summary>
		private StateBag ViewState
		{
			get
			{
				if(m_ViewState == null)
				{
					m_ViewState = new StateBag(false);
					// Without this step, changes made after TrackViewState but before the first
					// bag access would not be marked as changed. They would then be missing from
					// what SaveViewState returns.
					if(m_IsTrackingViewState)
					{
						((IStateManager)m_ViewState).TrackViewState();
					}
				}
				return m_ViewState;
			}
		}				

		/// <summary>
		/// DefaultValue("") tells the designer that an empty handler is the default, which matches
		/// what the getter returns when nothing is stored. Every event property below repeats this
		/// attribute and accessor pattern under its own key.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired before adding a new record to the server")]
		public string AddingRecord
		{
			get
			{
				// A missing key yields null, and a stored empty string is also turned into
				// string.Empty. Callers can therefore compare against string.Empty without
				// checking for null first.
				string res = (string)ViewState["AddingRecord"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				// The setter stores null rather than "" so that GetAllAttributes and Serialize,
				// which both skip empty values, leave this handler out. For example, AddingRecord
				// = "f" followed by AddingRecord = "" produces no AddingRecord attribute.
				if(string.IsNullOrEmpty(value))
				{
					ViewState["AddingRecord"] = null;
					return;
				}
				ViewState["AddingRecord"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired after a callback operation was completed.")]
		public string AfterCallBack
		{
			get
			{
				// A key that was never set and a key that was cleared both read as string.Empty.
				// Neither this getter nor Serialize can tell the two cases apart.
				string res = (string)ViewState["AfterCallBack"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["AfterCallBack"] = null;
					return;
				}
				ViewState["AfterCallBack"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired before an input mask is applied against an edited value.")]
		public string ApplyingInputMask
		{
			get
			{
				string res = (string)ViewState["ApplyingInputMask"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["ApplyingInputMask"] = null;
					return;
				}
				ViewState["ApplyingInputMask"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]		
		[Description("Gets or sets the javascript event fired before a callback operation is initiated")]
		public string BeforeCallBack
		{
			get
			{
				// The ViewState key doubles as the attribute name that GetAllAttributes emits.
				// Setting BeforeCallBack to "startCb" renders BeforeCallBack="startCb", so
				// renaming the key changes the rendered markup.
				string res = (string)ViewState["BeforeCallBack"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["BeforeCallBack"] = null;
					return;
				}
				ViewState["BeforeCallBack"] = value;
			}			
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Occurs after a cell is selected.")]
		public string CurrentCellChanged
		{
			get
			{
				string res = (string)ViewState["CurrentCellChanged"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				// Null and "" are handled the same way. Both store null, and CurrentCellChanged
				// then reads back as string.Empty.
				if(string.IsNullOrEmpty(value))
				{
					ViewState["CurrentCellChanged"] = null;
					return;
				}
				ViewState["CurrentCellChanged"] = value;
			}
		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the CellUpdated client event ocurrs.")]
		public string CellUpdated
		{
			get
			{
				string res = (string)ViewState["CellUpdated"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["CellUpdated"] = null;
					return;
				}
				ViewState["CellUpdated"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the CollapsingRow client event ocurrs.")]
		public string CollapsingRow
		{
			get
			{
				// The getter reads through the ViewState property, so even a plain read on a fresh
				// instance creates the bag. After that, Count reports the bag's size (0 at first)
				// instead of the no-bag default.
				string res = (string)ViewState["CollapsingRow"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["CollapsingRow"] = null;
					return;
				}
				ViewState["CollapsingRow"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the ColumnHeaderClick client event ocurrs.")]
		public string ColumnHeaderClick
		{
			get
			{
				string res = (string)ViewState["ColumnHeaderClick"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["ColumnHeaderClick"] = null;
					return;
				}
				ViewState["ColumnHeaderClick"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when a column is moved in client side.")]
		public string ColumnMoved
		{
			get
			{
				string res = (string)ViewState["ColumnMoved"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["ColumnMoved"] = null;
					return;
				}
				ViewState["ColumnMoved"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when a column is resized in client side.")]
		public string ColumnResized
		{
			get
			{
				string res = (string)ViewState["ColumnResized"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["ColumnResized"] = null;
					return;
				}
				ViewState["ColumnResized"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the DeletingRecords client event ocurrs.")]
		public string DeletingRecords
		{
			get
			{
				string res = (string)this.ViewState["DeletingRecords"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["DeletingRecords"] = null;
					return;
				}
				ViewState["DeletingRecords"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the EditingCell client event ocurrs.")]
		public string EditingCell
		{
			get
			{
				string res = (string)ViewState["EditingCell"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["EditingCell"] = null;
					return;
				}
				ViewState["EditingCell"] = value;
			}
		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the EditingKeyDown client event ocurrs.")]
		public string EditingKeyDown
		{
			get
			{
				string res = (string)ViewState["EditingKeyDown"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				// Only null and "" count as clearing. A whitespace-only value such as " " is
				// stored and later rendered and serialized unchanged.
				if(string.IsNullOrEmpty(value))
				{
					ViewState["EditingKeyDown"] = null;
					return;
				}
				ViewState["EditingKeyDown"] = value;
			}		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the EditingKeyUp client event ocurrs.")]
		public string EditingKeyUp
		{
			get
			{
				string res = (string)ViewState["EditingKeyUp"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["EditingKeyUp"] = null;
					return;
				}
				ViewState["EditingKeyUp"] = value;
			}		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the ExpandingRow client event ocurrs.")]
		public string ExpandingRow
		{
			get
			{
				string res = (string)ViewState["ExpandingRow"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["ExpandingRow"] = null;
					return;
				}
				ViewState["ExpandingRow"] = value;
			}		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the GridEXLoad client event ocurrs.")]
		public string GridEXLoad
		{
			get
			{
				// Given GridEXLoad = "init" and KeyDown = "kd", GetAllAttributes returns either
				// GridEXLoad="init" KeyDown="kd" or the same two pairs the other way round,
				// depending on the bag's key order.
				string res = (string)ViewState["GridEXLoad"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["GridEXLoad"] = null;
					return;
				}
				ViewState["GridEXLoad"] = value;
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the GroupsChanging client event ocurrs.s")]
		public string GroupsChanging
		{
			get
			{
				string res = (string)ViewState["GroupsChanging"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["GroupsChanging"] = null;
					return;
				}
				ViewState["GroupsChanging"] = value;			
			}			
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the KeyDown client event ocurrs.")]
		public string KeyDown
		{
			get
			{
				string res = (string)ViewState["KeyDown"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["KeyDown"] = null;
					return;
				}
				ViewState["KeyDown"] = value;			
			}			
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the ColumnButtonClick client event ocurrs.")]
		public string ColumnButtonClick
		{
			get
			{
				string res = (string)ViewState["ColumnButtonClick"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["ColumnButtonClick"] = null;
					return;
				}
				ViewState["ColumnButtonClick"] = value;			
			}		
			
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the RowClick client event ocurrs.")]
		public string Click
		{
			get
			{
				// The value is stored, rendered and serialized under the key Click. The RowClick
				// wording in the description does not appear anywhere else in this class.
				string res = (string)ViewState["Click"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["Click"] = null;
					return;
				}
				ViewState["Click"] = value;			
			}		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the DoubleClick client event ocurrs.")]
		public string DoubleClick
		{
			get
			{
				string res = (string)ViewState["DoubleClick"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["DoubleClick"] = null;
					return;
				}
				ViewState["DoubleClick"] = value;			
			}		
		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the DropDown client event ocurrs.")]
		public string DropDown
		{
			get
			{
				string res = (string)ViewState["DropDown"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["DropDown"] = null;
					return;
				}
				ViewState["DropDown"] = value;			
			}		
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the control is about to move a column from one position to another.")]
		public string MovingColumn
		{
			get
			{
				string res = (string)ViewState["MovingColumn"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["MovingColumn"] = null;
					return;
				}
				ViewState["MovingColumn"] = value;			
			}				
			
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the control is about to update a date cell with the value entered by the user.")]
		public string ParseEditValue
		{
			get
			{
				string res = (string)ViewState["ParseEditValue"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["ParseEditValue"] = null;
					return;
				}
				ViewState["ParseEditValue"] = value;			
			}				
						
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript function fired when the RowCheckedChanged client event ocurrs.")]
		public string RowCheckedChanged
		{
			get
			{
				string res = (string)ViewState["RowCheckedChanged"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["RowCheckedChanged"] = null;
					return;
				}
				ViewState["RowCheckedChanged"] = value;			
			}							
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the RowCollapsed client event ocurrs.")]
		public string RowCollapsed
		{
			get
			{
				string res = (string)ViewState["RowCollapsed"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["RowCollapsed"] = null;
					return;
				}
				ViewState["RowCollapsed"] = value;			
			}					
						
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the RowExpanded client event ocurrs.")]
		public string RowExpanded
		{
			get
			{
				string res = (string)ViewState["RowExpanded"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["RowExpanded"] = null;
					return;
				}
				ViewState["RowExpanded"] = value;			
			}						
						
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the Scroll client event ocurrs.")]
		public string Scroll
		{
			get
			{
				string res = (string)ViewState["Scroll"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["Scroll"] = null;
					return;
				}
				ViewState["Scroll"] = value;			
			}								
			
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the SelectionChanged client event ocurrs.")]
		public string SelectionChanged
		{
			get
			{
				string res = (string)ViewState["SelectionChanged"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["SelectionChanged"] = null;
					return;
				}
				ViewState["SelectionChanged"] = value;			
			}											
						
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired after a selected row is unselected.")]
		public string SelectionChanging
		{
			get
			{
				string res = (string)ViewState["SelectionChanging"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["SelectionChanging"] = null;
					return;
				}
				ViewState["SelectionChanging"] = value;			
			}															
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the onselectstart DHTML event occurrs.")]
		public string SelectionStart
		{
			get
			{
				string res = (string)ViewState["SelectionStart"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["SelectionStart"] = null;
					return;
				}
				ViewState["SelectionStart"] = value;			
			}											
						
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired when the UpdatingCell client event ocurrs.")]
		public string UpdatingCell
		{
			get
			{
				string res = (string)ViewState["UpdatingCell"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["UpdatingCell"] = null;
					return;
				}
				ViewState["UpdatingCell"] = value;			
			}												
						
		}

		[NotifyParentProperty(true)]
		[DefaultValue("")]
		[Description("Gets or sets the javascript event fired before the changes made by the user are committed to the server.")]
		public string UpdatingRecord
		{
			get
			{
				// UpdatingRecord is the last handler property. A new handler property must also be
				// added to Serialize and Deserialize by hand, whereas GetAllAttributes and the
				// view-state members pick it up through the bag automatically.
				string res = (string)ViewState["UpdatingRecord"];
				if(!string.IsNullOrEmpty(res))
					return res;

				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState["UpdatingRecord"] = null;
					return;
				}
				ViewState["UpdatingRecord"] = value;			
			}												
		}

		/// <summary>
		/// The method reads through the ViewState property, so it creates an empty bag when none
		/// exists yet and returns an empty string in that case. Pairs are joined in the order the
		/// bag enumerates its keys, which need not match the order the properties are declared in.
		/// </summary>
		internal string GetAllAttributes()
		{
			StringBuilder sb = new StringBuilder();

			string val = string.Empty;
			foreach(string key in ViewState.Keys)
			{
				// The cast expects every entry to be a string. Null entries left behind by
				// clearing setters fail the emptiness test below and are skipped.
				val = (string)ViewState[key];
				if(!string.IsNullOrEmpty(val))
				{
					// The space is added only before the second and later pairs, so the result
					// never starts or ends with a space. One entry gives Scroll="s" alone, and two
					// give Scroll="s" KeyDown="k".
					if(sb.Length > 0)
						sb.Append(" ");
					// The key is written as the attribute name, and the value is placed as stored
					// between double quotes.
					sb.AppendFormat("{0}=\"{1}\"",key, val);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Count reads the field instead of the property, so asking for it never creates the bag. A
		/// result of 0 means the bag was never created or holds no entries.
		/// </summary>
		internal int Count
		{
			get {return ((m_ViewState != null) ? m_ViewState.Count : 0);}
		}

    #region IStateManager members
    /// <summary>
    /// This may run before the bag exists. Setting the flag makes the ViewState getter start
    /// tracking when it later creates the bag, and an existing bag is switched to tracking here.
    /// </summary>
    void IStateManager.TrackViewState()
		{
			m_IsTrackingViewState = true;
			if(m_ViewState != null)
			{
				((IStateManager)m_ViewState).TrackViewState();
			}
		}

		/// <summary>
		/// A null saved state means there is nothing to restore. Returning early avoids creating an
		/// empty bag. Otherwise the ViewState property creates the bag if needed and then loads the
		/// saved entries into it.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if(savedState== null)
				return;

			((IStateManager)this.ViewState).LoadViewState(savedState);
		}

		/// <summary>
		/// Returns null when no bag was ever created, which matches LoadViewState ignoring null. An
		/// instance that was never touched therefore round-trips without creating a bag on either
		/// side.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if(m_ViewState == null)
				return null;
			
			return ((IStateManager)m_ViewState).SaveViewState();
		}

		/// <summary>
		/// Reports the flag set by TrackViewState, which is true even if the bag does not exist
		/// yet.
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return m_IsTrackingViewState;
			}
		}
    #endregion

     #region IJanusXmlLayoutsSupport members
    /// <summary>
    /// The layout support treats this object as a single group of named values, not as a collection
    /// of items.
    /// </summary>
    bool IJanusXmlLayoutsSupport.IsCollection
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Together with the null CollectionElementName, this gives the layout writer no identifier or
    /// element name for this object.
    /// </summary>
    string IJanusXmlLayoutsSupport.Identifier
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Writes one named value for each non-empty handler and omits empty handlers entirely, so a
    /// layout carries only what was set. The getters read through ViewState, so serializing a fresh
    /// instance creates its bag but stores nothing in it.
    /// </summary>
    void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
    {
        if (!string.IsNullOrEmpty(this.AddingRecord))
            writer.AddValue("AddingRecord", this.AddingRecord);
        if (!string.IsNullOrEmpty(this.AfterCallBack))
            writer.AddValue("AfterCallBack", this.AfterCallBack);
        if (!string.IsNullOrEmpty(this.ApplyingInputMask))
            writer.AddValue("ApplyingInputMask", this.ApplyingInputMask);
        if (!string.IsNullOrEmpty(this.BeforeCallBack))
            writer.AddValue("BeforeCallBack", this.BeforeCallBack);
        if (!string.IsNullOrEmpty(this.CurrentCellChanged))
            writer.AddValue("CurrentCellChanged", this.CurrentCellChanged);
        if (!string.IsNullOrEmpty(this.CellUpdated))
            writer.AddValue("CellUpdated", this.CellUpdated);
        if (!string.IsNullOrEmpty(this.CollapsingRow))
            writer.AddValue("CollapsingRow", this.CollapsingRow);
        if (!string.IsNullOrEmpty(this.ColumnButtonClick))
            writer.AddValue("ColumnButtonClick", this.ColumnButtonClick);
        if (!string.IsNullOrEmpty(this.ColumnHeaderClick))
            writer.AddValue("ColumnHeaderClick", this.ColumnHeaderClick);
        if (!string.IsNullOrEmpty(this.ColumnMoved))
            writer.AddValue("ColumnMoved", this.ColumnMoved);
        if (!string.IsNullOrEmpty(this.ColumnResized))
            writer.AddValue("ColumnResized", this.ColumnResized);
        // Click is written between ColumnResized and DeletingRecords. Deserialize asks for each
        // value by name, so this order only affects how the values are laid out in the written
        // output.
        if (!string.IsNullOrEmpty(this.Click))
            writer.AddValue("Click", this.Click);
        if (!string.IsNullOrEmpty(this.DeletingRecords))
            writer.AddValue("DeletingRecords", this.DeletingRecords);
        if (!string.IsNullOrEmpty(this.DoubleClick))
            writer.AddValue("DoubleClick", this.DoubleClick);
        if (!string.IsNullOrEmpty(this.DropDown))
            writer.AddValue("DropDown", this.DropDown);
        if (!string.IsNullOrEmpty(this.EditingCell))
            writer.AddValue("EditingCell", this.EditingCell);
        if (!string.IsNullOrEmpty(this.EditingKeyDown))
            writer.AddValue("EditingKeyDown", this.EditingKeyDown);
        if (!string.IsNullOrEmpty(this.EditingKeyUp))
            writer.AddValue("EditingKeyUp", this.EditingKeyUp);
        if (!string.IsNullOrEmpty(this.ExpandingRow))
            writer.AddValue("ExpandingRow", this.ExpandingRow);
        if (!string.IsNullOrEmpty(this.GroupsChanging))
            writer.AddValue("GroupsChanging", this.GroupsChanging);
        if (!string.IsNullOrEmpty(this.GridEXLoad))
            writer.AddValue("GridEXLoad", this.GridEXLoad);
        if (!string.IsNullOrEmpty(this.KeyDown))
            writer.AddValue("KeyDown", this.KeyDown);
        if (!string.IsNullOrEmpty(this.MovingColumn))
            writer.AddValue("MovingColumn", this.MovingColumn);
        if (!string.IsNullOrEmpty(this.ParseEditValue))
            writer.AddValue("ParseEditValue", this.ParseEditValue);
        if (!string.IsNullOrEmpty(this.RowCheckedChanged))
            writer.AddValue("RowCheckedChanged", this.RowCheckedChanged);
        if (!string.IsNullOrEmpty(this.RowCollapsed))
            writer.AddValue("RowCollapsed", this.RowCollapsed);
        if (!string.IsNullOrEmpty(this.RowExpanded))
            writer.AddValue("RowExpanded", this.RowExpanded);
        if (!string.IsNullOrEmpty(this.Scroll))
            writer.AddValue("Scroll", this.Scroll);
        if (!string.IsNullOrEmpty(this.SelectionChanged))
            writer.AddValue("SelectionChanged", this.SelectionChanged);
        if (!string.IsNullOrEmpty(this.SelectionChanging))
            writer.AddValue("SelectionChanging", this.SelectionChanging);
        if (!string.IsNullOrEmpty(this.SelectionStart))
            writer.AddValue("SelectionStart", this.SelectionStart);
        if (!string.IsNullOrEmpty(this.UpdatingCell))
            writer.AddValue("UpdatingCell", this.UpdatingCell);
        if (!string.IsNullOrEmpty(this.UpdatingRecord))
            writer.AddValue("UpdatingRecord", this.UpdatingRecord);
    }

    /// <summary>
    /// Deserialize assigns every handler, including those the layout lacks. A missing one receives
    /// the string.Empty default passed in, which its setter stores as null. For example, loading a
    /// layout that holds only Scroll="s" into an object with KeyDown="k" leaves Scroll as "s" and
    /// KeyDown empty.
    /// </summary>
    void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
    {
        this.AddingRecord = (string)JanusLayoutReader.GetPropertyValue(info, "AddingRecord", typeof(string), string.Empty);
        this.AfterCallBack = (string)JanusLayoutReader.GetPropertyValue(info, "AfterCallBack", typeof(string), string.Empty);
        this.ApplyingInputMask = (string)JanusLayoutReader.GetPropertyValue(info, "ApplyingInputMask", typeof(string), string.Empty);
        this.BeforeCallBack = (string)JanusLayoutReader.GetPropertyValue(info, "BeforeCallBack", typeof(string), string.Empty);
        this.CurrentCellChanged = (string)JanusLayoutReader.GetPropertyValue(info, "CurrentCellChanged", typeof(string), string.Empty);
        this.CellUpdated = (string)JanusLayoutReader.GetPropertyValue(info, "CellUpdated", typeof(string), string.Empty);
        this.CollapsingRow = (string)JanusLayoutReader.GetPropertyValue(info, "CollapsingRow", typeof(string), string.Empty);
        this.ColumnButtonClick = (string)JanusLayoutReader.GetPropertyValue(info, "ColumnButtonClick", typeof(string), string.Empty);
        this.ColumnHeaderClick = (string)JanusLayoutReader.GetPropertyValue(info, "ColumnHeaderClick", typeof(string), string.Empty);
        this.ColumnMoved = (string)JanusLayoutReader.GetPropertyValue(info, "ColumnMoved", typeof(string), string.Empty);
        this.ColumnResized = (string)JanusLayoutReader.GetPropertyValue(info, "ColumnResized", typeof(string), string.Empty);
        this.Click = (string)JanusLayoutReader.GetPropertyValue(info, "Click", typeof(string), string.Empty);
        this.DeletingRecords = (string)JanusLayoutReader.GetPropertyValue(info, "DeletingRecords", typeof(string), string.Empty);
        this.DoubleClick = (string)JanusLayoutReader.GetPropertyValue(info, "DoubleClick", typeof(string), string.Empty);
        this.DropDown = (string)JanusLayoutReader.GetPropertyValue(info, "DropDown", typeof(string), string.Empty);
        this.EditingCell = (string)JanusLayoutReader.GetPropertyValue(info, "EditingCell", typeof(string), string.Empty);
        this.EditingKeyDown = (string)JanusLayoutReader.GetPropertyValue(info, "EditingKeyDown", typeof(string), string.Empty);
        this.EditingKeyUp = (string)JanusLayoutReader.GetPropertyValue(info, "EditingKeyUp", typeof(string), string.Empty);
        this.ExpandingRow = (string)JanusLayoutReader.GetPropertyValue(info, "ExpandingRow", typeof(string), string.Empty);
        // GroupsChanging is read before GridEXLoad, mirroring the order in Serialize. Each lookup
        // is independent, so the order of these assignments does not affect the result.
        this.GroupsChanging = (string)JanusLayoutReader.GetPropertyValue(info, "GroupsChanging", typeof(string), string.Empty);
        this.GridEXLoad = (string)JanusLayoutReader.GetPropertyValue(info, "GridEXLoad", typeof(string), string.Empty);
        this.KeyDown = (string)JanusLayoutReader.GetPropertyValue(info, "KeyDown", typeof(string), string.Empty);
        this.MovingColumn = (string)JanusLayoutReader.GetPropertyValue(info, "MovingColumn", typeof(string), string.Empty);
        this.ParseEditValue = (string)JanusLayoutReader.GetPropertyValue(info, "ParseEditValue", typeof(string), string.Empty);
        this.RowCheckedChanged = (string)JanusLayoutReader.GetPropertyValue(info, "RowCheckedChanged", typeof(string), string.Empty);
        this.RowCollapsed = (string)JanusLayoutReader.GetPropertyValue(info, "RowCollapsed", typeof(string), string.Empty);
        this.RowExpanded = (string)JanusLayoutReader.GetPropertyValue(info, "RowExpanded", typeof(string), string.Empty);
        this.Scroll = (string)JanusLayoutReader.GetPropertyValue(info, "Scroll", typeof(string), string.Empty);
        this.SelectionChanged = (string)JanusLayoutReader.GetPropertyValue(info, "SelectionChanged", typeof(string), string.Empty);
        this.SelectionChanging = (string)JanusLayoutReader.GetPropertyValue(info, "SelectionChanging", typeof(string), string.Empty);
        this.SelectionStart = (string)JanusLayoutReader.GetPropertyValue(info, "SelectionStart", typeof(string), string.Empty);
        this.UpdatingCell = (string)JanusLayoutReader.GetPropertyValue(info, "UpdatingCell", typeof(string), string.Empty);
        this.UpdatingRecord = (string)JanusLayoutReader.GetPropertyValue(info, "UpdatingRecord", typeof(string), string.Empty);
    }
    #endregion
	}
}
