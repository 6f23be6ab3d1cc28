/*
 * Renders an integer spin control for ASP.NET pages. A NumericEditBox child holds the typed
 * number, two image buttons sit beside it, and a GridEXUpDown script object wires them up on the
 * client. Value, Minimum, Maximum, Increment, NullBehavior and UpDownStyle live in ViewState, and
 * the last five store their default as null; the client events object is saved in a Pair beside
 * the base state. CreateChildControls builds the edit box, OnPreRender copies the control's
 * settings onto it, and Render writes a nested table around it. On postback LoadPostData feeds the
 * posted text through the edit box and sets Value clamped to the range. In design mode the range
 * checks stay off from OnInit until the first Render.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.ComponentModel.Design;
using System.Reflection;
using System.Web.Util;
using Janus.Web.GridEX.EditControls.Design;
using Janus.Web.GridEX.EditControls.Internal;
using Janus.Web.GridEX;
using Janus.Web.Common;
using Janus.Web.GridEX.Internal;
namespace Janus.Web.GridEX.EditControls
{
	/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown"]/*' />
	[LicenseProvider(typeof(JNSBR)),
	ParseChildren(false),
	PersistChildren(false),
	ValidationProperty("Value"),
	ToolboxData("<{0}:IntegerUpDown runat=server></{0}:IntegerUpDown>"),
	Designer(typeof(IntegerUpDownDesigner)),
	ToolboxBitmap(typeof(IntegerUpDown), "IntegerUpDown.bmp"),
	ControlBuilderAttribute(typeof(IntegerUpDownControlBuilder))]
	public class IntegerUpDown : EditBase, IGridEXOwner
	{
		// Events
		private static object s_bindableValueChanged = new object();
		/// <summary>
		/// Keys for the ValueChanged and BindableValueChanged handlers in the control's Events
		/// list; being static objects, they are shared by every instance.
		/// </summary>
		private static object s_valueChanged = new object();

		// Fields
		private EditBaseClientEvents _clientEvents;
		/// <summary>
		/// Created on first use by SchemeItems, and read by StoredSchemeItems to decide what gets
		/// persisted into markup.
		/// </summary>
		private IntegerUpDownSchemeItemsList _schemeItems;

		/// <summary>
		/// Cached by the Renderer property; ResetColorScheme clears it so the next access is built
		/// with the current VisualStyle.
		/// </summary>
		private IntegerUpDownScheme _renderer;

		/// <summary>
		/// The child input that holds the number; created by CreateChildControls and configured by
		/// SetupEditBox at PreRender.
		/// </summary>
		private NumericEditBox _editBox;

		/// <summary>
		/// Set by OnPreRender so that Render only runs the PreRender setup itself when the normal
		/// page cycle skipped it.
		/// </summary>
		private bool _initialized;

		/// <summary>
		/// Design-mode switch read by IsComOrRun and SetEditBoxValue: OnInit clears it and the end
		/// of Render sets it, so range checks stay off until the designer has rendered once.
		/// </summary>
		private bool _setValue;
		/// <summary>
		/// True only while LoadPostData assigns Value, which lets the Value setter store a posted
		/// number that equals the clamped default.
		/// </summary>
		private bool _loadingPostValue;
		private bool _postDataLoaded;

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.IntegerUpDown"]/*' />
		public IntegerUpDown()
		{
		}

		protected override void ValidateLicense()
		{
			// Hands this concrete type to the base license check so the check runs against
			// IntegerUpDown rather than EditBase.
			ValidateLicense(typeof(IntegerUpDown));
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.Controls"]/*' />
		public override ControlCollection Controls
		{
			get
			{
				// Forces the edit box to exist before any caller enumerates or changes the child
				// controls.
				EnsureChildControls();
				return base.Controls;
			}
		}

		/// <summary>
		/// Represents an integer, or null (Nothing in Visual Basic), associated with the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Represents an integer, or null (Nothing in Visual Basic), associated with the control.")]
		public object BindableValue
		{

			get
			{
				// Returns the raw stored number without clamping, unlike Value. Example: with
				// nothing stored and AllowDBNull, the result is DBNull.Value; with NoNulls it is 0
				// even when Minimum is 5, whereas Value would give 5.
				object o = ViewState["Value"];
				if (Janus.Web.GridEX.Internal.JNSBQ.IsNull(o))
				{
					if (NullBehavior == NumericEditNullBehavior.AllowNull)
						return null;
					if (NullBehavior == NumericEditNullBehavior.AllowDBNull)
						return DBNull.Value;
					return 0;
				}
				return (int)o;
			}
			set
			{
				// A null clears the stored value and raises both events every time, even if it was
				// already null; under NoNulls it throws instead.
				if (Janus.Web.GridEX.Internal.JNSBQ.IsNull(value))
				{
					if (NullBehavior == NumericEditNullBehavior.NoNulls)
						throw new ArgumentException("Cannot set value to Nothing when NullBehavior is set to NoNulls.");
					ViewState["Value"] = null;
					FireOnValueChanged();
					FireOnBindableValueChanged();
				}
				else
				{
					// Non-int input is converted, e.g. the string "7" becomes 7, and then goes
					// through the Value setter, so the range check and change events apply there.
					if (value is int == false)
						value = Convert.ToInt32(value);
					this.Value = (int)value;
				}
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.ClientEvents"]/*' />
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		DefaultValue((string)null),
		TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Gets a EditBoxClientEvents object to set up client events.")
		]
		public EditBaseClientEvents ClientEvents
		{
			get
			{ 
				// Created lazily; if view state is already being tracked, the new object starts
				// tracking too so edits made to it afterwards are saved.
				if (_clientEvents == null)
				{
					_clientEvents = new EditBaseClientEvents();
					if (IsTrackingViewState)
						((IStateManager)_clientEvents).TrackViewState();
				}
				return _clientEvents;
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.Increment"]/*' />
		[
		DefaultValue(1),
		Description("Gets or sets the amount to increment or decrement the Value when up or down buttons are clicked.")
		]
		public int Increment
		{
				get
				{
					// A missing entry means the default step of 1.
					object o = ViewState["Increment"];
					return (o != null) ? (int)o : 1;
				}
			
			set 
			{
					// Zero is accepted and negatives are rejected. A value equal to the default
					// removes the entry, e.g. setting 1 after 5 clears the key rather than storing
					// 1.
					if (value < 0)
						throw new ArgumentOutOfRangeException();
					if (value == this.Increment)
						return;
					if (value == 1)
						ViewState["Increment"] = null;
					else
						ViewState["Increment"] = value;
				}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.Maximum"]/*' />
		[
		Description("Gets or sets the maximum allowed value for the control."),
		DefaultValue(100)
		]
		public int Maximum
		{
			get
			{
				object o = ViewState["Maximum"];
				return (o != null) ? (int)o : 100;
			}
			
			set
			{
				// At run time the bounds must stay ordered, so the order of assignments matters.
				// With the defaults 0..100, setting Minimum = 200 before Maximum = 300 throws, but
				// setting Maximum first works. In design mode before the first Render the check is
				// skipped, so markup can apply either order.
				if (value < Minimum  && IsComOrRun())
					throw new InvalidOperationException("Maximum cannot be set to a value less than Minimum.");
				
				if (value == Maximum)
					return;

				// The default of 100 is stored as null, which keeps view state small.
				if (value == 100)
					ViewState["Maximum"] = null;
				else
					ViewState["Maximum"] = value;
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.Minimum"]/*' />
		[
		Description("Gets or sets the minimum allowed value for the control."),
		DefaultValue(0)
		]
		public int Minimum
		{
			get 
			{
				object o = ViewState["Minimum"];
				return (o != null) ? (int)o : 0;
			}

			set
			{
				// Mirrors the Maximum setter: raising Minimum above the current Maximum throws
				// only when IsComOrRun is true.
				if (value > Maximum  && IsComOrRun())
					throw new InvalidOperationException("Minimum cannot be set to a value greater than Maximum.");

				if (value == Minimum)
					return;
				if (value == 0)
					ViewState["Minimum"] = null;
				else
					ViewState["Minimum"] = value;
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.NullBehavior"]/*' />
		[
		DefaultValue(NumericEditNullBehavior.NoNulls),
		Description("Gets or sets a value that determines whether the control allows null values.")
		]
		public NumericEditNullBehavior NullBehavior
		{
			get
			{
				object o = ViewState["NullBehavior"];
				return (o != null) ? (NumericEditNullBehavior)o : NumericEditNullBehavior.NoNulls;
			}

			set
			{
				// Rejects integers cast to the enum that match no named member.
				if (Enum.IsDefined(typeof(NumericEditNullBehavior), value) == false)
					throw new InvalidEnumArgumentException();

				if (value == NullBehavior)
					return;

				if (value == NumericEditNullBehavior.NoNulls)
					ViewState["NullBehavior"] = null;
				else
					ViewState["NullBehavior"] = value;

				// Only pushes to an edit box that already exists; SetupEditBox copies NullBehavior
				// again at PreRender in any case.
				if (_editBox != null)
					_editBox.NullBehavior = value;
			}
		}

		private bool IsComOrRun()
		{
			// True at run time, and in design mode once _setValue has been set by the first
			// Render.
			return (IsInDesignMode && _setValue) || IsInDesignMode == false;
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.UpDownStyle"]/*' />
		[
		Description("Gets or sets a value specifying the style of the updown control."),
		DefaultValue(UpDownStyle.UpDownCombo)
		]
		public UpDownStyle UpDownStyle
		{
			get
			{
				object o = ViewState["UpDownStyle"];
				return (o != null) ? (UpDownStyle)o : UpDownStyle.UpDownCombo;
			}

			set
			{
				if (Enum.IsDefined(typeof(UpDownStyle), value) == false)
					throw new System.ComponentModel.InvalidEnumArgumentException();

				if (value == UpDownStyle)
					return;

				if (value == UpDownStyle.UpDownCombo)
					ViewState["UpDownStyle"] = null;
				else
					ViewState["UpDownStyle"] = value;

				// Only affects an edit box that already exists.
				if (value == UpDownStyle.UpDownList && _editBox != null)
					_editBox.ReadOnly = true;
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.SchemeItems"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		Localizable(true)]
		public IntegerUpDownSchemeItemsList SchemeItems
		{
			get
			{ 
				// Same lazy pattern as ClientEvents: a list created after tracking has begun
				// starts tracking at once.
				if (this._schemeItems == null)
				{
					this._schemeItems = new IntegerUpDownSchemeItemsList();
					if (IsTrackingViewState)
						((IStateManager)this._schemeItems).TrackViewState();
				}
				return this._schemeItems;
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.StoredSchemeItems"]/*' />
		[
		PersistenceMode(PersistenceMode.InnerProperty),
		Browsable(false),
		Bindable(false),
		DefaultValue((string)null),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public IntegerUpDownStoredSchemeItemsList StoredSchemeItems
		{
			get
			{
				// Supplies the persisted inner-markup form of the scheme items. It yields null, so
				// nothing is written, unless the items were changed and the copy holds at least
				// one entry.
				if (this._schemeItems == null)
					return null;

				if (this._schemeItems.IsDirty())
				{
					IntegerUpDownStoredSchemeItemsList items = new IntegerUpDownStoredSchemeItemsList();
					this._schemeItems.CopySchemeItemsTo(items);
					return (items.Count == 0) ? null : items;
				}
				return null;
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.Text"]/*' />
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string Text
		{
			get
			{
				string s = (string)ViewState["Text"];
				// Both null and the empty string are stored as null and read back as String.Empty.
				return (!string.IsNullOrEmpty(s)) ? s : String.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					ViewState["Text"] = null;
				}
				else
				{
					ViewState["Text"] = value;
				}
			}
		}

		private int GetEditBoxValue()
		{
			if (_editBox != null)
			{
				object o = _editBox.Value;
				if (!Janus.Web.GridEX.Internal.JNSBQ.IsNull(o))
					return Convert.ToInt32(o, System.Globalization.CultureInfo.InvariantCulture);
			}
			return 0;
		}

		private void SetEditBoxValue(int value, bool check)
		{
			if (check)
			{
				// Does nothing unless check is true, and in design mode also nothing before the
				// first Render. Otherwise it clamps before writing, e.g. 120 with Maximum 100
				// writes 100 to the edit box.
				if (IsInDesignMode && _setValue == false)
					return;

				if (value < Minimum)
					value = Minimum;
				else if (value > Maximum)
					value = Maximum;
				_editBox.Value = value;
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.Value"]/*' />
		[
		DefaultValue(0),
		Description("Gets or sets the value assigned to the control.")
		]
		public int Value
		{
			get 
			{
				// Reads the stored number, or 0 when none is stored, and clamps it into
				// Minimum..Maximum. Example: nothing stored with Minimum 5 gives 5; stored 150
				// after Maximum was lowered to 100 gives 100.
				int val = 0;
				if (this.ViewState["Value"] != null)
					val = (int)this.ViewState["Value"];

				if (val < Minimum)
					val = Minimum;
				else if (val > Maximum)
					val = Maximum;

				return val;
			}

			set
			{
				// Out-of-range numbers throw at run time; in design mode before the first Render
				// they are stored as given and only clamped on read.
				if (value < Minimum || value > Maximum)
				{
					if (IsComOrRun())
						throw new ArgumentOutOfRangeException("Value", value, "Value must be between " + Minimum + " and " + Maximum);
				}

				// Compares against the clamped getter, so an unchanged number raises no events.
				// The exception is a postback with nothing stored: a posted 0 with Minimum 0
				// equals Value, yet it is still stored and the events fire.
				if (Value == value && !(_loadingPostValue && ViewState["Value"] == null))
					return;

				ViewState["Value"] = value;

				// SetEditBoxValue writes straight to _editBox, so the child must exist first.
				if (_editBox == null)
					this.EnsureChildControls();

				this.SetEditBoxValue(value, true);
				// ValueChanged is raised before BindableValueChanged, and both fire only after the
				// new value and the edit box are updated.
				FireOnValueChanged();
				FireOnBindableValueChanged();
			}
		}

		private IntegerUpDownScheme Renderer
		{
			get
			{
				// Built on first use with the VisualStyle current at that moment.
				if (_renderer == null)
					_renderer = new IntegerUpDownScheme(this, VisualStyle);
				return _renderer;
			}
		}

		// The URL of an image embedded in the assembly, named by its path under the assembly's root namespace.
		internal string GetRenderedImageSource(string imageName)
		{
			// The resource name is "Janus.Web.GridEX." followed by imageName, e.g.
			// "EditControls.UpArrow.gif".
			return Page.ClientScript.GetWebResourceUrl(typeof(IntegerUpDown), String.Format("Janus.Web.GridEX.{0}", imageName));
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.InvalidEditControlCopy"]/*' />
		protected internal override string InvalidEditControlCopy
		{
			get
			{
				return "IntegerUpDown";
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.AddAttributesToRender"]/*' />
		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			// The outer table is rendered with TabIndex zeroed, so the tab stop goes only to the
			// inner edit box, which SetupEditBox gives the real TabIndex. The saved value is
			// restored straight after.
			short tab = TabIndex;
			base.TabIndex = 0;
			base.AddAttributesToRender(output);
			base.TabIndex = tab;
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.CreateChildControls"]/*' />
		protected override void CreateChildControls()
		{
			Controls.Clear();
			this._editBox = new NumericEditBox();
			// The child ID is derived from the control's ID, e.g. "qty" gives "qty_edit".
			this._editBox.ID = String.Format("{0}_edit", ID);
			try
			{
				// Design surfaces may render without PreRender, so in design mode the edit box is
				// configured straight away.
				if (IsInDesignMode)
				{
					SetupEditBox();
				}
			}
			catch
			{
			}
			// Whole numbers only: no decimal digits, and the edit box value is typed as Int32.
			this._editBox.DecimalDigits = 0;
			this._editBox.ValueType = NumericEditValueType.Int32;
			Controls.Add(this._editBox);
		}

		private void SetupEditBox()
		{
			if (UpDownStyle == UpDownStyle.UpDownList)
				_editBox.ReadOnly = true;
			// With nothing stored the box shows the clamped default, e.g. Minimum when Minimum is
			// above 0.
			if (ViewState["Value"] == null)
				_editBox.Value = this.Value;
			_editBox.Enabled = Enabled;
			_editBox.ReadOnly = ReadOnly;
			// The minus sign is typeable only when the range reaches below zero, e.g. Minimum -10.
			_editBox.SetAllowDashes(Minimum < 0);
			_editBox.BackColor = BackColor;
			_editBox.ForeColor = ForeColor;
			_editBox.Height = Unit.Empty;
			_editBox.Width = Unit.Percentage(100);

			// Right alignment is added inline only when no color or custom scheme supplies the
			// styling.
			if (!UsesColorScheme && !UsesCustomScheme)
				_editBox.Style.Add("text-align", "right");

			_editBox.FormatMask = NumericEditFormatMask.General;
			_editBox.NullBehavior = this.NullBehavior;
			_editBox.TabIndex = TabIndex;
			_editBox.VisualStyle = VisualStyle;
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.OnPreRender"]/*' />
		protected override void OnPreRender(EventArgs args)
		{
			base.OnPreRender(args);
			if (_editBox == null)
				this.EnsureChildControls();
			// Copies the control's current settings onto the edit box on every request, after any
			// changes made during the page's events.
			SetupEditBox();
			_initialized = true;
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.AddParsedSubObject"]/*' />
		protected override void AddParsedSubObject(Object obj)
		{			
			if (obj is EditBaseClientEvents) 
			{
				_clientEvents = ((EditBaseClientEvents)obj);
				if (IsTrackingViewState)
					((IStateManager)_clientEvents).TrackViewState();
			}
			else if (obj is StoredSchemeItem)
			{
				StoredSchemeItem item = (StoredSchemeItem)obj;
				SchemeItems[(IntegerUpDownSchemeItem)item.UseID] = item.CSS;
			}
		}

		private string EditBaseColorScheme
		{
			get
			{
				// The scheme class is prefixed with a space; the result is passed to the client as
				// colorScheme, and it is empty when no color scheme is used.
				if (UsesColorScheme)
					return String.Format(" {0}", Renderer.GetSchemeElement(4));
				return "";
			}
		}

		private string GetClientFunctionInvocationCode()
		{
			// Doubled braces are literal braces under String.Format. Example with range 0..10,
			// Increment 2, Value 3, enabled, no postback or callback: GridEXUpDown({maxValue: 10,
			// minValue: 0, increment: 2, value: 3, colorScheme: '', disabled: 0, autoPostback: 0,
			// callback: 0, loadingText: ''}). The flags are 1 or 0, and disabled is 1 when the
			// control is either ReadOnly or not Enabled.
			string jsDef = "GridEXUpDown({{maxValue: {0}, minValue: {1}, increment: {2}, " +
				"value: {3}, colorScheme: '{4}', disabled: {5}, autoPostback: {6}, " +
				"callback: {7}, loadingText: '{8}'}})";

			string code = string.Format(jsDef,
					Maximum, Minimum, Increment, Value,
					EditBaseColorScheme, ((this.ReadOnly || !Enabled) ? 1 : 0),
					(AutoPostBack) ? 1 : 0,
					(OperationMode == OperationMode.CallBack) ? 1 : 0,
					(OperationMode == OperationMode.CallBack) ? CallBackLoadingText : "");

			return code;
		}

		private string GetClientFunctionInvokationCode()
		{
			StringBuilder builder = new StringBuilder();
			// Wraps the constructor script in a UE_GI call, together with the client IDs of this
			// control and of its edit box, and the client event definitions.
			builder.AppendFormat("UE_GI({{schemaVersion: 'v1', controltype:'IUD',elementIDs:['{0}','{1}' ], ctorScript: {2}, " +
				" events: {3}}});",
				// {0}
				ClientID,
				// {1}
				_editBox.ClientID,
				// {2}
				GetClientFunctionInvocationCode(),
				// {3}
				((IJanusClient)ClientEvents).ClientDefinition);

			return builder.ToString();
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.RegisterEditControlDefinition"]/*' />
		protected override void RegisterEditControlDefinition()
		{
			StringBuilder scriptString = new StringBuilder();

			// Used only for a normal page: the script is wrapped in a script tag and registered
			// under "{ClientID}ReadyScript", so each control instance registers once per page.
			scriptString.AppendFormat("\r\n<script type=\"text/javascript\">\r\n{0}\r\n</script>\r\n",
					GetClientFunctionInvokationCode());

			if (IsAJAXCallback)
				JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(IntegerUpDown),
						string.Format("{0}ReadyScript", ClientID), AJAXScriptID, StripNewLineCharacters(GetClientFunctionInvokationCode(), string.Empty));
			else
				Page.ClientScript.RegisterStartupScript(typeof(IntegerUpDown), string.Format("{0}ReadyScript", ClientID), scriptString.ToString());
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.RegisterEditControlScripts"]/*' />
		protected override void RegisterEditControlScripts()
		{
			if (IsAJAXCallback)
			{
				StringBuilder scriptString = new StringBuilder();
				// During a callback the three script file URLs are passed as one string joined by
				// '&'.
				scriptString.AppendFormat("{0}&{1}&{2}",
							GetScriptFileUrlEx("GridEXValidators.js"),
							GetScriptFileUrlEx("GridEXClasses.js"),
							GetScriptFileUrlEx("GridEXEditControls.js"));

				JanusCommon.RegisterAJAXClientScripts(AjaxScriptManager, this, typeof(IntegerUpDown), AJAXScriptID, scriptString);
			}
			else
			{
				base.RegisterEditControlScripts();
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.Render"]/*' />
		protected override void Render(HtmlTextWriter output)
		{
			try
			{
				// Runs the PreRender setup when the page cycle did not, for example on a design
				// surface, so the edit box is configured before it is written out.
				if (_initialized == false)
					this.OnPreRender(EventArgs.Empty);
				if (_editBox == null)
					this.EnsureChildControls();
				// Layout: an outer one-row table holds the edit box cell and a button cell; the
				// button cell holds an inner table with the up image in one row and the down image
				// in the next. Attributes added to the writer apply to the next tag begun.
				this.AddAttributesToRender(output);
		
				// Table style
				output.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.AddStyleAttribute("border-spacing", "0");

				output.RenderBeginTag(HtmlTextWriterTag.Table); // Table begin
				output.RenderBeginTag(HtmlTextWriterTag.Tr); // TR begin
					
				output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
				output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "true");

				// Each cell picks its styling the same way. Under a color scheme it uses the
				// custom SchemeItems class, or else the renderer's scheme element. Under a
				// design-time scheme it uses inline styles from the renderer. Otherwise it uses a
				// predefined format style. Element index 3 pairs with Container, 0 with Buttons, 1
				// with UpButton and 2 with DownButton.
				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (UsesColorScheme)
					{
						if (UsesCustomScheme)
							output.AddAttribute(HtmlTextWriterAttribute.Class, this.SchemeItems[IntegerUpDownSchemeItem.Container]);
						else
							output.AddAttribute(HtmlTextWriterAttribute.Class, Renderer.GetSchemeElement(3));
					}
					else
					{
						GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle();
						this.Renderer.GetDesignTimeSchemeDefinition(editBoxContainerStyle, 3);
						editBoxContainerStyle.AddAttributesToRender(output);
					}
				}
				else
				{
					GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle((IGridEXOwner)this, DefinedEditControlsFormatStyle.NumericEditBoxContainer);
					editBoxContainerStyle.AddAttributesToRender(output);
				}

				// The control's own style is written after the scheme attributes, onto the same
				// edit box cell.
				GridEXFormatStyle controlStyle = new GridEXFormatStyle(ControlStyle);
				controlStyle.AddAttributesToRender(output);

				output.RenderBeginTag(HtmlTextWriterTag.Td); // TD begin

				this._editBox.RenderControl(output);

				output.RenderEndTag();	// TD end

				// Only the design-time color scheme fixes the button column at 15 pixels wide.
				if (UsesDesignColorScheme)
					output.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(15).ToString());

				output.AddStyleAttribute("vertical-align", "middle");

				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (UsesColorScheme)
					{
						if (UsesCustomScheme)
							output.AddAttribute(HtmlTextWriterAttribute.Class, this.SchemeItems[IntegerUpDownSchemeItem.Buttons]);
						else
							output.AddAttribute(HtmlTextWriterAttribute.Class, Renderer.GetSchemeElement(0));
					}
					else
					{
						GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle();
						this.Renderer.GetDesignTimeSchemeDefinition(editBoxContainerStyle, 0);
						editBoxContainerStyle.AddAttributesToRender(output);
					}
				}
				else
				{
					GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle((IGridEXOwner)this, DefinedEditControlsFormatStyle.UpDownButtons);
					editBoxContainerStyle.AddAttributesToRender(output);
				}
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

				output.RenderBeginTag(HtmlTextWriterTag.Td); // TD begin

				output.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Percentage(100).ToString());
				output.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Percentage(100).ToString());
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

				output.RenderBeginTag(HtmlTextWriterTag.Table); // Table begin
				output.RenderBeginTag(HtmlTextWriterTag.Tr); // TR begin

				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (UsesColorScheme)
					{
						if (UsesCustomScheme)
							output.AddAttribute(HtmlTextWriterAttribute.Class, this.SchemeItems[IntegerUpDownSchemeItem.UpButton]);
						else
							output.AddAttribute(HtmlTextWriterAttribute.Class, Renderer.GetSchemeElement(1));
					}
					else
					{
						GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle();
						this.Renderer.GetDesignTimeSchemeDefinition(editBoxContainerStyle, 1);
						editBoxContainerStyle.AddAttributesToRender(output);
					}
				}
				else
				{
					GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle((IGridEXOwner)this, DefinedEditControlsFormatStyle.UpDownButtonUp);
					editBoxContainerStyle.AddAttributesToRender(output);
				}


				// The button cells get the IDs "{ClientID}_btnu" and, below, "{ClientID}_btnd",
				// e.g. "qty_btnu" and "qty_btnd".
				output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_btnu", this.ClientID));
				output.AddAttribute(HtmlTextWriterAttribute.Width, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Align, "center");
				output.RenderBeginTag(HtmlTextWriterTag.Td); // TD begin
				output.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
  				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Src, this.GetRenderedImageSource("EditControls.UpArrow.gif"));
				output.AddAttribute("galleryimg", "no");
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
				output.RenderEndTag();	// TD end

				output.RenderEndTag(); // TR end

				output.RenderBeginTag(HtmlTextWriterTag.Tr);	// TR begin

				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (UsesColorScheme)
					{
						if (UsesCustomScheme)
							output.AddAttribute(HtmlTextWriterAttribute.Class, this.SchemeItems[IntegerUpDownSchemeItem.DownButton]);
						else
							output.AddAttribute(HtmlTextWriterAttribute.Class, Renderer.GetSchemeElement(2));
					}
					else
					{
						GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle();
						this.Renderer.GetDesignTimeSchemeDefinition(editBoxContainerStyle, 2);
						editBoxContainerStyle.AddAttributesToRender(output);
					}
				}
				else
				{
					GridEXFormatStyle editBoxContainerStyle = new GridEXFormatStyle((IGridEXOwner)this, DefinedEditControlsFormatStyle.UpDownButtonDown);
					editBoxContainerStyle.AddAttributesToRender(output);
				}

				output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_btnd", this.ClientID));
				output.AddAttribute(HtmlTextWriterAttribute.Width, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Align, "center");
				output.RenderBeginTag(HtmlTextWriterTag.Td); // TD begin
				output.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
  				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Src, this.GetRenderedImageSource("EditControls.DownArrow.gif"));
				output.AddAttribute("galleryimg", "no");
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
				output.RenderEndTag();	// TD end

				output.RenderEndTag(); // TR end
				output.RenderEndTag(); // Table end
				output.RenderEndTag(); // TD end
				output.RenderEndTag(); // TR end
				output.RenderEndTag(); // Table end
			}
			catch(Exception e)
			{
				throw e;
			}
			// After the first design-time render, range checks in Minimum, Maximum and Value
			// become active.
			if (IsInDesignMode)
				_setValue = true;
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.ResetColorScheme"]/*' />
		protected override void ResetColorScheme()
		{
			base.ResetColorScheme();
			// Drops the cached renderer so the next Renderer access builds one for the current
			// scheme.
			_renderer = null;
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.BindableValueChanged"]/*'/>
		[Description("Event fired when the BindableValue property has changed. ")]
		public event EventHandler BindableValueChanged
		{
			add
			{
				Events.AddHandler(s_bindableValueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(s_bindableValueChanged, value);
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.OnBindableValueChanged"]/*' />
		protected virtual void OnBindableValueChanged(EventArgs e)
		{
			// Handlers are looked up in the shared Events list by key; with none attached nothing
			// is called.
			EventHandler handler = (EventHandler)Events[s_bindableValueChanged];
			if (handler != null)
				handler(this, e);
		}

		private void FireOnBindableValueChanged()
		{
			OnBindableValueChanged(EventArgs.Empty);
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.ValueChanged"]/*'/>
		[Description("Event fired when the Value property has changed.")]
		public event EventHandler ValueChanged
		{
			add
			{
				Events.AddHandler(s_valueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(s_valueChanged, value);
			}
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.OnValueChanged"]/*' />
		protected virtual void OnValueChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)Events[s_valueChanged];
			if (handler != null)
				handler(this, e);
		}

		private void FireOnValueChanged()
		{
			OnValueChanged(EventArgs.Empty);
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.OnInit"]/*' />
		protected override void OnInit(EventArgs e)
		{
			// Each design-time load starts with range checks off, so the designer can reapply
			// properties in any order.
			if (IsInDesignMode)
				_setValue = false;
			base.OnInit(e);
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.ProcessPostData"]/*' />
		protected override bool LoadPostData(string postDataKey, NameValueCollection collection)
		{	
			// Only an enabled, visible control reads posted data.
			_postDataLoaded = true;
			if (Enabled && Visible)
			{
				// The "{ClientID}_event" field takes precedence; when it is missing or empty, the
				// edit box's own field keyed by its UniqueID is used.
				string s = collection[this.ClientID + "_event"];
				if (_editBox == null)
					this.EnsureChildControls();
				if (String.IsNullOrEmpty(s))
					s = collection[_editBox.UniqueID];
				
				// The posted text goes into the edit box, which parses it; the number is then read
				// back from the edit box's Value.
				_editBox.ValidationState = s;
				_editBox.SetDirty = true;
				object editVal = _editBox.Value;

				if (Janus.Web.GridEX.Internal.JNSBQ.IsNull(editVal))
					this.BindableValue = null;
				else
				{
					// A posted number out of the control's range takes the nearest bound.
					int posted = Convert.ToInt32(editVal, System.Globalization.CultureInfo.InvariantCulture);
					if (posted < Minimum)
						posted = Minimum;
					else if (posted > Maximum)
						posted = Maximum;
					// The flag lets Value store a posted number equal to the clamped default.
					// Value raises the change events itself, so the method returns false and no
					// post-data-changed event is requested.
					this._loadingPostValue = true;
					this.Value = posted;
					this._loadingPostValue = false;
				}
			}
			return false;
		}

		GridEX IGridEXOwner.GridEX
		{
			// Not hosted in a grid, so no grid is reported; Control returns this control, which
			// Render passes to GridEXFormatStyle.
			get { return null; }
		}

		WebControl IGridEXOwner.Control
		{
			get { return this; }
		}		

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.LoadViewState"]/*' />
		protected override void LoadViewState(object state)
		{
			// Expects the Pair written by SaveViewState: base state first, then client events.
			// Reading ClientEvents creates that object when saved event state exists.
			if (state == null)
				return;
			Pair p = (Pair)state;
			base.LoadViewState(p.First);
			if (p.Second != null)
				((IStateManager)ClientEvents).LoadViewState(p.Second);
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.SaveViewState"]/*' />
		protected override object SaveViewState()
		{
			Pair p = new Pair();
			p.First = base.SaveViewState();
			p.Second = (_clientEvents == null) ? null : ((IStateManager)ClientEvents).SaveViewState();
			// When neither part holds state, nothing is saved at all.
			if (p.First == null && p.Second == null)
				return null;
			return p;
		}

		/// <include file='IntegerUpDown.doc.xml' path='docs/doc[@for="IntegerUpDown.TrackViewState"]/*' />
		protected override void TrackViewState()
		{
			base.TrackViewState();
			// A ClientEvents object created later begins tracking in its getter instead.
			if (_clientEvents != null)
				((IStateManager)_clientEvents).TrackViewState();
		}
	}		
}
