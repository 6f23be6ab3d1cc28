/*
 * Holds the tab strip options for docking panels in a StateBag that is created on first use, and
 * moves them between page state and XML layouts. Every property stores only non-default values:
 * assigning the default removes the key, so the getter falls back to its hard-coded default and
 * there is nothing to save for it. Serialize writes the same non-default values. Deserialize reads
 * each one back with the same default, so a property missing from a layout returns to its default.
 * TrackViewState may run before or after the bag exists, and the ViewState getter together with
 * TrackViewState makes the bag track changes in both cases.
 */
using System;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.Dock
{
	public class TabSettings : IJanusXmlLayoutsSupport, IStateManager {

		/// <summary>
		/// Created on first use by the ViewState getter. It stays null while no property has been
		/// read or written, and SaveViewState then returns null.
		/// </summary>
		private StateBag _viewState = null;
		/// <summary>
		/// Set by TrackViewState. A bag created after that point starts tracking immediately
		/// because of this flag.
		/// </summary>
		private bool _isTrackingViewState = false;
		#region Constructors

		public TabSettings()
		{
		}

		#endregion Constructors

		/// <summary>
		/// Creates the bag on demand. If tracking has already begun, the new bag is switched to
		/// tracking too, so values set afterwards are marked dirty and included in saved state.
		/// Without this step they would not survive a postback.
		/// </summary>
		private StateBag ViewState {
			get {
				if ( this._viewState == null ) {
					this._viewState = new StateBag();
					if ( this._isTrackingViewState )
						((IStateManager)this._viewState).TrackViewState();
				}
				return this._viewState;
			}
		}

		#region IJanusXmlLayoutsSupport implementation
		string IJanusXmlLayoutsSupport.Identifier {
			get  {
				return null;
			}
		}

		// Written through the Windows layout classes: no element name is set for collections.
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection {
			get  {
				return false;
			}
		}

		/// <summary>
		/// Writes only values that differ from the defaults used by Deserialize and the getters:
		/// offsets and width of 2, MultiLine and ShowCloseButton false, ShowContent and
		/// TabSeparator true, None, Top and Default. If a default changes in only one of these
		/// three places, a saved layout restores a different value.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)  {
			if ( this.FirstTabOffset != 2 ) {
				writer.AddValue("FirstTabOffset", this.FirstTabOffset ); 
			}		
			if ( this.MultiLine == true ) {
				writer.AddValue("MultiLine", this.MultiLine ); 
			}		
			if ( this.ShowCloseButton == true ) {
				writer.AddValue("ShowCloseButton", this.ShowCloseButton ); 
			}		
			if ( this.ShowContent != true ) {
				writer.AddValue("ShowContent", this.ShowContent ); 
			}		
			if ( this.TabSelectedBehavior != TabSelectedBehavior.None ) {
				writer.AddValue("TabSelectedBehavior", this.TabSelectedBehavior ); 
			}		
			if ( this.TabSeparator != true ) {
				writer.AddValue("TabSeparator", this.TabSeparator ); 
			}		
			if ( this.TabSeparatorWidth != 2 ) {
				writer.AddValue("TabSeparatorWidth", this.TabSeparatorWidth ); 
			}		
			if ( this.TabStripAlignment != TabStripAlignment.Top ) {
				writer.AddValue("TabStripAlignment", this.TabStripAlignment ); 
			}		
			if ( this.TabStripOffset != 2 ) {
				writer.AddValue("TabStripOffset", this.TabStripOffset ); 
			}		
			if ( this.TextOrientation != TextOrientation.Default ) {
				writer.AddValue("TextOrientation", this.TextOrientation ); 
			}		
		}

		/// <summary>
		/// Every property is assigned, so a value absent from the layout resets the property to its
		/// default instead of keeping the current value. The assignments go through the setters, so
		/// clamping and enum checks apply; for example, a stored FirstTabOffset of -3 becomes 0.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)  {
			this.FirstTabOffset = (int)JanusLayoutReader.GetPropertyValue(reader, "FirstTabOffset", typeof(int), 2);
			this.MultiLine = (bool)JanusLayoutReader.GetPropertyValue(reader, "MultiLine", typeof(bool), false);
			this.ShowCloseButton = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowCloseButton", typeof(bool), false);
			this.ShowContent = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowContent", typeof(bool), true);
			this.TabSelectedBehavior = (TabSelectedBehavior)JanusLayoutReader.GetPropertyValue(reader, "TabSelectedBehavior", typeof(TabSelectedBehavior), TabSelectedBehavior.None);
			this.TabSeparator = (bool)JanusLayoutReader.GetPropertyValue(reader, "TabSeparator", typeof(bool), true);
			this.TabSeparatorWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "TabSeparatorWidth", typeof(int), 2);
			this.TabStripAlignment = (TabStripAlignment)JanusLayoutReader.GetPropertyValue(reader, "TabStripAlignment", typeof(TabStripAlignment), TabStripAlignment.Top);
			this.TabStripOffset = (int)JanusLayoutReader.GetPropertyValue(reader, "TabStripOffset", typeof(int), 2);
			this.TextOrientation = (TextOrientation)JanusLayoutReader.GetPropertyValue(reader, "TextOrientation", typeof(TextOrientation), TextOrientation.Default);
		}
		#endregion IJanusXmlLayoutsSupport implementation
		#region Public Properties

		[NotifyParentProperty(true)]
		[DefaultValue(2)]
		[Description("Gets or sets the offset of the first tab page in control.")]
		public int FirstTabOffset {
			get {
				object savedState = this.ViewState["FirstTabOffset"];
				return ((savedState != null) ? (int)savedState : 2);
			}
			set {
				// A value of 2 clears the key. Negative values are clamped to 0, so setting -5
				// reads back 0, while 0 itself is kept as a stored value.
				if ( value == 2)
				{
					this.ViewState["FirstTabOffset"] = null;
				}
				else
				{
					if ( value < 0 ) {
						this.ViewState["FirstTabOffset"] = 0;
					}
					else {
						this.ViewState["FirstTabOffset"] = value;
					}
				}
			}
		}

		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether more than one row of tabs can be displayed.")]
		public bool MultiLine {
			get  {
				object savedState = this.ViewState["MultiLine"];
				// Only an explicitly stored true reads as true; a missing key reads as false.
				return (savedState!=null && (bool)savedState == true);
			}
			set  {
				if ( value == false ) {
					this.ViewState["MultiLine"] = null;
				}
				else {
					this.ViewState["MultiLine"] = value;
				}
			}
		}

		[DefaultValue(false)]
		[Description("Specifies whether a button for closing the selected tab is rendered. This property has no effect if the Multiline property is equal to True.")]
		public bool ShowCloseButton {
			get  {
				object savedState = this.ViewState["ShowCloseButton"];
				return (savedState!=null && (bool)savedState == true);
			}
			set  {
				if ( value == false ) {
					this.ViewState["ShowCloseButton"] = null;
				}
				else {
					this.ViewState["ShowCloseButton"] = value;
				}
			}
		}

		[DefaultValue(true)]
		[Description("Gets or sets a value that determines if the content area in a group tab will be shown.")]
		public bool ShowContent {
			get  {
				object savedState = this.ViewState["ShowContent"];
				// Returns true exactly when the key is absent. The setter only ever stores false,
				// so a stored entry means the content is hidden.
				return (!(savedState != null));
			}
			set  {
				if ( value == true ) {
					this.ViewState["ShowContent"] = null;
				}
				else {
					this.ViewState["ShowContent"] = value;
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(TabSelectedBehavior.None)]
		[Description("Gets or sets a value specifying the behavior that should be executed when a tab strip is selected.")]
		public TabSelectedBehavior TabSelectedBehavior {
			get  {
				object savedState = this.ViewState["TabSelectedBehavior"];
				return (savedState != null) ? (TabSelectedBehavior)savedState : TabSelectedBehavior.None;
			}
			set  {
				// Values outside the enumeration throw InvalidEnumArgumentException before
				// anything is stored. None is kept as an absent key.
				if ( !Enum.IsDefined(typeof(TabSelectedBehavior), value) ) {
					throw new InvalidEnumArgumentException();
				}

				if ( value == TabSelectedBehavior.None ) {
					this.ViewState["TabSelectedBehavior"] = null;
				}
				else {
					this.ViewState["TabSelectedBehavior"] = value;
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		[Description("Gets or sets a value that determines if a tab separator is rendered between tabs.")]
		public bool TabSeparator {
			get  {
				object savedState = this.ViewState["TabSeparator"];
				// A missing key means true, so only a stored false turns separators off.
				return ((savedState == null) || ((bool)savedState == true));
			}
			set  {
				if ( value == true ) {
					this.ViewState["TabSeparator"] = null;
				}
				else {
					this.ViewState["TabSeparator"] = value;
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(2)]
		[Description("Gets or sets a value that determines the width of the separator bettwen tabs.")]
		public int TabSeparatorWidth {
			get  {
				object savedState = this.ViewState["TabSeparatorWidth"];
				return ((savedState != null) ? (int)savedState : 2);
			}
			set  {
				// Any value of 2 or less clears the key, so widths of 0 or 1 read back as 2. Only
				// widths above 2 are stored.
				if ( value <= 2 ) {
					this.ViewState["TabSeparatorWidth"] = null;
				}
				else {
					this.ViewState["TabSeparatorWidth"] = value;
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(2)]
		[Description("Represents the offset of the tab strip in the control")]
		public int TabStripOffset {
			get  {
				object savedState = this.ViewState["TabStripOffset"];
				return ((savedState != null) ? (int)savedState : 2);
			}
			set  {
				// As with TabSeparatorWidth, a value of 2 or less reads back as 2; for example,
				// setting 1 yields 2.
				if ( value <= 2 )
				{
					this.ViewState["TabStripOffset"] = null;
				}
				else
				{
					this.ViewState["TabStripOffset"] = value;
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(TabStripAlignment.Top)]
		[Description("Gets or sets a value that determines the alignment of the tab strip in a tab panel."),]
		public TabStripAlignment TabStripAlignment {
			get {
				object savedState = this.ViewState["TabStripAlignment"];
				return ((savedState != null) ? (TabStripAlignment)savedState : TabStripAlignment.Top);
			}
			set {
				if ( !Enum.IsDefined(typeof(TabStripAlignment), value) ) {
					throw new InvalidEnumArgumentException();
				}

				// Compares with the current effective value, so assigning the value already in
				// effect changes nothing. Top and UseDefault both clear the key, so UseDefault
				// always reads back as Top and is never written to a layout.
				if ( value != this.TabStripAlignment )
				{
					if ( value == TabStripAlignment.Top || value == TabStripAlignment.UseDefault )
					{
						this.ViewState["TabStripAlignment"] = null;
					}
					else {
						this.ViewState["TabStripAlignment"] = value;
					}
				}
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(TextOrientation.Default)]
		[Description("")]
		public TextOrientation TextOrientation {
			get {
				object savedState = this.ViewState["TextOrientation"];
				return ((savedState != null) ? (TextOrientation)savedState : TextOrientation.Default);
			}
			set {
				if ( !Enum.IsDefined(typeof(TextOrientation), value) ) {
					throw new InvalidEnumArgumentException();
				}
				// Default clears the key. Other orientations are stored only when they differ from
				// the current one.
				if ( value != this.TextOrientation ) {
					if ( value == TextOrientation.Default ) {
						this.ViewState["TextOrientation"] = null;
					}
					else {
						this.ViewState["TextOrientation"] = value;
					}
				}
			}
		}

		#endregion Properties

		#region IStateManager implementation

		/// <summary>
		/// Starts tracking on the bag if it already exists. If it does not, the flag makes the
		/// ViewState getter start tracking when the bag is created.
		/// </summary>
		void IStateManager.TrackViewState() {
			this._isTrackingViewState = true;

			if ( this._viewState != null )
				((IStateManager)this._viewState).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState {
			get  {
				return this._isTrackingViewState;
			}
		}

		/// <summary>
		/// Returns null when no property was ever accessed, which gives the owner nothing to
		/// persist.
		/// </summary>
		object IStateManager.SaveViewState() {
			if ( this._viewState != null )
				return ((IStateManager)this._viewState).SaveViewState();
			else
				return null;
		}

		/// <summary>
		/// A null state leaves the bag untouched. Otherwise, reading ViewState creates the bag if
		/// needed, honouring the tracking flag, before the state is loaded into it.
		/// </summary>
		void IStateManager.LoadViewState(object state) {
			if (state == null)
				return;
			((IStateManager)this.ViewState).LoadViewState(state);
		}
		#endregion IStateManager implementation

		#region Internals
		/// <summary>
		/// Resolves Default to Horizontal, so callers always get a concrete orientation while the
		/// property itself keeps Default as its absent-key value.
		/// </summary>
		internal TextOrientation GetTextOrientation() {
			TextOrientation _textOrientation = this.TextOrientation;

			return (_textOrientation != TextOrientation.Default) ? _textOrientation : TextOrientation.Horizontal;
		}
		#endregion Internals
	
		// Read by UIPanelGroup's tab header.
		private UIFormatStyle _headerStyle;
		internal UIFormatStyle HeaderStyle {
			get {
				if (_headerStyle == null)
					_headerStyle = new UIFormatStyle();
				return _headerStyle;
			}
		}
		// The Visual Basic tab look; nothing in the repo turns it on.
		internal bool IsVisualBasic;
}
}
