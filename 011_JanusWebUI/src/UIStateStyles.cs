/*
 * Holds one lazily created UIFormatStyle for each item state (normal, hot, pressed, selected,
 * disabled) and passes every view-state, layout-XML, merge and reset operation on to whichever of
 * them exist. Each style is created on first property access with this object as its owner, so a
 * style reaches the hosting WebControl through IWebControlOwner.Control and then through the owner
 * given to the internal constructor. View state travels as a five-slot array whose index order
 * must match in SaveViewState and LoadViewState, while layout XML uses named values instead. When
 * the owner is a UICommandManager using the Standard visual style, construction fills every
 * still-empty property with default colors, borders, padding and heights.
 */
namespace Janus.Web.UI {
	using System;
	using System.Web.UI;
	using System.ComponentModel;
	using System.Web.UI.WebControls;
	using System.Drawing;
	using Janus.Web.UI.CommandBars;
	using Janus.Web.UI.Internal;
	using Janus.Windows.Common.Layouts;
	using Janus.Web.Common;

	/// <summary>
	/// Represents the UI styles used to render the command manager items in their different states.
	/// </summary>
	public class UIStateStyles : IStateManager, IWebControlOwner, IJanusXmlLayoutsSupport {
		#region --- Constructors ---

		/// <summary>
		/// With this constructor the owner stays null, so IWebControlOwner.Control returns null and
		/// no default values are applied.
		/// </summary>
		public UIStateStyles() {
		}

		/// <summary>
		/// Chains to the parameterless constructor, then stores the owner before any style exists,
		/// so that styles created during InitializeStyles can already resolve the control through
		/// it.
		/// </summary>
		internal UIStateStyles(IWebControlOwner owner) : this() {
			this.owner = owner;
			// Defaults are applied only for a UICommandManager owner; any other owner gets styles
			// that are created only on demand and start empty.
			if (this.owner is UICommandManager) {
				this.InitializeStyles((UICommandManager)this.owner);
			}
		}

		#endregion


		#region --- Members ----

		/// <summary>
		/// Set once by IStateManager.TrackViewState and never reset here; the style getters read it
		/// so that a style created after tracking began also tracks its changes.
		/// </summary>
		private bool isTrackingViewState;
		/// <summary>
		/// Number of slots in the saved view-state array, one per state style; LoadViewState
		/// rejects any array of another length.
		/// </summary>
		private int stateViewCount = 5;
		/// <summary>
		/// Supplies the WebControl for IWebControlOwner.Control; may be null.
		/// </summary>
		private IWebControlOwner owner;
		/// <summary>
		/// The five style fields stay null until their property getter runs, and Clear sets them
		/// back to null; the internal methods test the fields rather than the properties so that
		/// they never create a style.
		/// </summary>
		private UIFormatStyle disabledStyle;
		private UIFormatStyle formatStyle;
		private UIFormatStyle hotStyle;
		private UIFormatStyle pressedStyle;
		private UIFormatStyle selectedStyle;

		#endregion


		#region --- Public properties ---

		/// <summary>
		/// Each style getter follows the same pattern: create the style with this object as owner
		/// on the first read, start its view-state tracking if this object is already tracking,
		/// then return the same instance on every later read.
		/// </summary>
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Description("Gets the UIFormatStyle used to render the disabled items.")]
		[NotifyParentProperty(true)]
		public UIFormatStyle DisabledFormatStyle {
			get {
				if (this.disabledStyle == null) {
					this.disabledStyle = new UIFormatStyle(this);
					if (this.isTrackingViewState) {
						((IStateManager)this.disabledStyle).TrackViewState();
					}
				}
				return this.disabledStyle;
			}
		}

		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Description("Represent the format style used to render the items.")]
		[NotifyParentProperty(true)]
		public UIFormatStyle FormatStyle {
			get {
				if (this.formatStyle == null) {
					this.formatStyle = new UIFormatStyle(this);
					if (this.isTrackingViewState) {
						((IStateManager)this.formatStyle).TrackViewState();
					}
				}
				return this.formatStyle;
			}
		}

		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Description("Represent the format style used to render the items when the mouse is over them.")]
		[NotifyParentProperty(true)]
		public UIFormatStyle HotFormatStyle {
			get {
				if (this.hotStyle == null) {
					this.hotStyle = new UIFormatStyle(this);
					if (this.isTrackingViewState) {
						((IStateManager)this.hotStyle).TrackViewState();
					}
				}
				return this.hotStyle;
			}
		}

		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Description("Represent the format style used to render the items when they are pressed or when the item is selected and the mouse is over them.")]
		[NotifyParentProperty(true)]
		public UIFormatStyle PressedFormatStyle {
			get {
				if (this.pressedStyle == null) {
					this.pressedStyle = new UIFormatStyle(this);
					if (this.isTrackingViewState) {
						((IStateManager)this.pressedStyle).TrackViewState();
					}
				}
				return this.pressedStyle;
			}
		}

		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Description("Represent the format style used to render the selected items.")]
		[NotifyParentProperty(true)]
		public UIFormatStyle SelectedFormatStyle {
			get {
				if (this.selectedStyle == null) {
					this.selectedStyle = new UIFormatStyle(this);
					if (this.isTrackingViewState) {
						((IStateManager)this.selectedStyle).TrackViewState();
					}
				}
				return this.selectedStyle;
			}
		}

		#endregion


		#region --- Internal methods ---

		/// <summary>
		/// Fills in only the properties that are still empty (Color.IsEmpty, Unit.IsEmpty, an empty
		/// string or BorderStyle.NotSet), so values the page already set are kept; calling it again
		/// changes nothing. It reads the normal, hot, pressed and selected getters, so those four
		/// styles exist afterwards, but it leaves the disabled style alone.
		/// </summary>
		internal void EnsureStandardValues() {
			// The normal style gets only a background, padding and a 22-pixel height, and no
			// borders.
			Color backColor = this.FormatStyle.BackColor;
			if (backColor.IsEmpty) {
				this.FormatStyle.BackColor = SystemColors.ControlLight;
			}
			if (this.FormatStyle.Padding.Length == 0) {
				this.FormatStyle.Padding = "3px 2px 2px 3px";
			}
			Unit height2 = this.FormatStyle.Height;
			if (height2.IsEmpty) {
				this.FormatStyle.Height = Unit.Pixel(22);
			}
			// The hot style gets a solid 1-pixel border with ControlLightLight on the top and left
			// and ControlDark on the bottom and right.
			Color backColor2 = this.HotFormatStyle.BackColor;
			if (backColor2.IsEmpty) {
				this.HotFormatStyle.BackColor = SystemColors.ControlLight;
			}
			if (this.HotFormatStyle.BorderStyle == BorderStyle.NotSet) {
				this.HotFormatStyle.BorderStyle = BorderStyle.Solid;
			}
			Unit borderRightWidth = this.HotFormatStyle.BorderRightWidth;
			if (borderRightWidth.IsEmpty) {
				this.HotFormatStyle.BorderRightWidth = Unit.Pixel(1);
			}
			Color borderRightColor = this.HotFormatStyle.BorderRightColor;
			if (borderRightColor.IsEmpty) {
				this.HotFormatStyle.BorderRightColor = SystemColors.ControlDark;
			}
			Unit borderBottomWidth = this.HotFormatStyle.BorderBottomWidth;
			if (borderBottomWidth.IsEmpty) {
				this.HotFormatStyle.BorderBottomWidth = Unit.Pixel(1);
			}
			Color borderBottomColor = this.HotFormatStyle.BorderBottomColor;
			if (borderBottomColor.IsEmpty) {
				this.HotFormatStyle.BorderBottomColor = SystemColors.ControlDark;
			}
			Unit borderLeftWidth = this.HotFormatStyle.BorderLeftWidth;
			if (borderLeftWidth.IsEmpty) {
				this.HotFormatStyle.BorderLeftWidth = Unit.Pixel(1);
			}
			Color borderLeftColor = this.HotFormatStyle.BorderLeftColor;
			if (borderLeftColor.IsEmpty) {
				this.HotFormatStyle.BorderLeftColor = SystemColors.ControlLightLight;
			}
			Unit borderTopWidth = this.HotFormatStyle.BorderTopWidth;
			if (borderTopWidth.IsEmpty) {
				this.HotFormatStyle.BorderTopWidth = Unit.Pixel(1);
			}
			Color borderTopColor = this.HotFormatStyle.BorderTopColor;
			if (borderTopColor.IsEmpty) {
				this.HotFormatStyle.BorderTopColor = SystemColors.ControlLightLight;
			}
			if (this.HotFormatStyle.Padding.Length == 0) {
				this.HotFormatStyle.Padding = "3px 2px 2px 3px";
			}
			Unit height = this.HotFormatStyle.Height;
			if (height.IsEmpty) {
				// Reaching hotStyle directly works because the HotFormatStyle getter calls above
				// have already created it.
				this.hotStyle.Height = Unit.Pixel(22);
			}
			if (this.HotFormatStyle.VerticalAlign.Length == 0) {
				this.HotFormatStyle.VerticalAlign = "middle";
			}
			// The pressed style uses the same widths as the hot style, but its border colors are
			// swapped: ControlDark on the top and left and ControlLightLight on the bottom and
			// right.
			Color backColor3 = this.PressedFormatStyle.BackColor;
			if (backColor3.IsEmpty) {
				this.PressedFormatStyle.BackColor = SystemColors.ControlLight;
			}
			if (this.PressedFormatStyle.BorderStyle == BorderStyle.NotSet) {
				this.PressedFormatStyle.BorderStyle = BorderStyle.Solid;
			}
			Unit borderRightWidth2 = this.PressedFormatStyle.BorderRightWidth;
			if (borderRightWidth2.IsEmpty) {
				this.PressedFormatStyle.BorderRightWidth = Unit.Pixel(1);
			}
			Color borderRightColor2 = this.PressedFormatStyle.BorderRightColor;
			if (borderRightColor2.IsEmpty) {
				this.PressedFormatStyle.BorderRightColor = SystemColors.ControlLightLight;
			}
			Unit borderBottomWidth2 = this.PressedFormatStyle.BorderBottomWidth;
			if (borderBottomWidth2.IsEmpty) {
				this.PressedFormatStyle.BorderBottomWidth = Unit.Pixel(1);
			}
			Color borderBottomColor2 = this.PressedFormatStyle.BorderBottomColor;
			if (borderBottomColor2.IsEmpty) {
				this.PressedFormatStyle.BorderBottomColor = SystemColors.ControlLightLight;
			}
			Unit borderLeftWidth2 = this.PressedFormatStyle.BorderLeftWidth;
			if (borderLeftWidth2.IsEmpty) {
				this.PressedFormatStyle.BorderLeftWidth = Unit.Pixel(1);
			}
			Color borderLeftColor2 = this.PressedFormatStyle.BorderLeftColor;
			if (borderLeftColor2.IsEmpty) {
				this.PressedFormatStyle.BorderLeftColor = SystemColors.ControlDark;
			}
			Unit borderTopWidth2 = this.PressedFormatStyle.BorderTopWidth;
			if (borderTopWidth2.IsEmpty) {
				this.PressedFormatStyle.BorderTopWidth = Unit.Pixel(1);
			}
			Color borderTopColor2 = this.PressedFormatStyle.BorderTopColor;
			if (borderTopColor2.IsEmpty) {
				this.PressedFormatStyle.BorderTopColor = SystemColors.ControlDark;
			}
			if (this.PressedFormatStyle.Padding.Length == 0) {
				this.PressedFormatStyle.Padding = "3px 2px 2px 3px";
			}
			Unit height3 = this.PressedFormatStyle.Height;
			if (height3.IsEmpty) {
				// As with the hot style, the field is non-null here because earlier
				// PressedFormatStyle reads created it.
				this.pressedStyle.Height = Unit.Pixel(22);
			}
			if (this.PressedFormatStyle.VerticalAlign.Length == 0) {
				this.PressedFormatStyle.VerticalAlign = "middle";
			}
			// The selected style repeats the pressed style's values exactly, so a selected item
			// and a pressed item look the same unless the page changes one of them.
			Color backColor4 = this.SelectedFormatStyle.BackColor;
			if (backColor4.IsEmpty) {
				this.SelectedFormatStyle.BackColor = SystemColors.ControlLight;
			}
			if (this.SelectedFormatStyle.BorderStyle == BorderStyle.NotSet) {
				this.SelectedFormatStyle.BorderStyle = BorderStyle.Solid;
			}
			Unit borderRightWidth3 = this.SelectedFormatStyle.BorderRightWidth;
			if (borderRightWidth3.IsEmpty) {
				this.SelectedFormatStyle.BorderRightWidth = Unit.Pixel(1);
			}
			Color borderRightColor3 = this.SelectedFormatStyle.BorderRightColor;
			if (borderRightColor3.IsEmpty) {
				this.SelectedFormatStyle.BorderRightColor = SystemColors.ControlLightLight;
			}
			Unit borderBottomWidth3 = this.SelectedFormatStyle.BorderBottomWidth;
			if (borderBottomWidth3.IsEmpty) {
				this.SelectedFormatStyle.BorderBottomWidth = Unit.Pixel(1);
			}
			Color borderBottomColor3 = this.SelectedFormatStyle.BorderBottomColor;
			if (borderBottomColor3.IsEmpty) {
				this.SelectedFormatStyle.BorderBottomColor = SystemColors.ControlLightLight;
			}
			Unit borderLeftWidth3 = this.SelectedFormatStyle.BorderLeftWidth;
			if (borderLeftWidth3.IsEmpty) {
				this.SelectedFormatStyle.BorderLeftWidth = Unit.Pixel(1);
			}
			Color borderLeftColor3 = this.SelectedFormatStyle.BorderLeftColor;
			if (borderLeftColor3.IsEmpty) {
				this.SelectedFormatStyle.BorderLeftColor = SystemColors.ControlDark;
			}
			Unit borderTopWidth3 = this.SelectedFormatStyle.BorderTopWidth;
			if (borderTopWidth3.IsEmpty) {
				this.SelectedFormatStyle.BorderTopWidth = Unit.Pixel(1);
			}
			Color borderTopColor3 = this.SelectedFormatStyle.BorderTopColor;
			if (borderTopColor3.IsEmpty) {
				this.SelectedFormatStyle.BorderTopColor = SystemColors.ControlDark;
			}
			if (this.SelectedFormatStyle.Padding.Length == 0) {
				this.SelectedFormatStyle.Padding = "3px 2px 2px 3px";
			}
			if (this.SelectedFormatStyle.Height.IsEmpty) {
				this.SelectedFormatStyle.Height = Unit.Pixel(22);
			}
			if (this.SelectedFormatStyle.VerticalAlign.Length == 0) {
				this.SelectedFormatStyle.VerticalAlign = "middle";
			}
		}

		/// <summary>
		/// Called only from the owner constructor; for any visual style other than Standard no
		/// defaults are written.
		/// </summary>
		private void InitializeStyles(UICommandManager manager) {
			if (manager.VisualStyle == VisualStyle.Standard) {
				this.EnsureStandardValues();
			}
		}

		/// <summary>
		/// Copies in only the source styles that exist and report HasStyle, so an empty source
		/// style never forces a target style into existence; a target style is created only when
		/// there is something to merge into it.
		/// </summary>
		internal void Merge(UIStateStyles styles) {
			if (styles.disabledStyle != null && styles.disabledStyle.HasStyle()) {
				this.DisabledFormatStyle.MergeWith(styles.DisabledFormatStyle);
			}
			if (styles.formatStyle != null && styles.formatStyle.HasStyle()) {
				this.FormatStyle.MergeWith(styles.formatStyle);
			}
			if (styles.hotStyle != null && styles.hotStyle.HasStyle()) {
				this.HotFormatStyle.MergeWith(styles.hotStyle);
			}
			if (styles.pressedStyle != null && styles.pressedStyle.HasStyle()) {
				this.PressedFormatStyle.MergeWith(styles.pressedStyle);
			}
			if (styles.selectedStyle != null && styles.selectedStyle.HasStyle()) {
				this.SelectedFormatStyle.MergeWith(styles.selectedStyle);
			}
		}

		#endregion


		#region --- Join interfaces ---

		// IWebControlOwner
		WebControl IWebControlOwner.Control {
			// Passes the request on to the owner, so every style that belongs to this object ends
			// up at the same WebControl; without an owner the result is null.
			get {
				if (this.owner != null) {
					return this.owner.Control;
				}
				return null;
			}
		}

		// IJanusXmlLayoutsSupport
		string IJanusXmlLayoutsSupport.Identifier {
			// Returns null and IsCollection returns false, so these styles are handled as a single
			// nested object and not as a keyed or repeated element.
			get {
				return null;
			}
		}

		// Written through the Windows layout classes: no element name is set for collections.
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection {
			get {
				return false;
			}
		}

		/// <summary>
		/// Looks up each style by the same name Serialize writes; a missing name leaves that style
		/// untouched, while a present one creates the style through its getter and loads the values
		/// into it. The order of the lookups does not matter because each is keyed by name.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) {
			var p = null as PropertyValue;
			p = reader["FormatStyle"];
			if (p != null) {
				p.DeserializeObject(this.FormatStyle);
			}
			p = reader["HotFormatStyle"];
			if (p != null) {
				p.DeserializeObject(this.HotFormatStyle);
			}
			p = reader["PressedFormatStyle"];
			if (p != null) {
				p.DeserializeObject(this.PressedFormatStyle);
			}
			p = reader["SelectedFormatStyle"];
			if (p != null) {
				p.DeserializeObject(this.SelectedFormatStyle);
			}
			p = reader["DisabledFormatStyle"];
			if (p != null) {
				p.DeserializeObject(this.DisabledFormatStyle);
			}
		}

		/// <summary>
		/// Writes only styles that exist and report HasStyle, so a style that was never touched or
		/// is empty adds nothing to the layout, and on reading it back it stays uncreated.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
			if (this.formatStyle != null && this.formatStyle.HasStyle()) {
				writer.AddValue("FormatStyle", this.formatStyle);
			}
			if (this.hotStyle != null && this.hotStyle.HasStyle()) {
				writer.AddValue("HotFormatStyle", this.hotStyle);
			}
			if (this.pressedStyle != null && this.pressedStyle.HasStyle()) {
				writer.AddValue("PressedFormatStyle", this.pressedStyle);
			}
			if (this.selectedStyle != null && this.selectedStyle.HasStyle()) {
				writer.AddValue("SelectedFormatStyle", this.selectedStyle);
			}
			if (this.disabledStyle != null && this.disabledStyle.HasStyle()) {
				writer.AddValue("DisabledFormatStyle", this.disabledStyle);
			}
		}

		// IStateManager
		bool IStateManager.IsTrackingViewState {
			get {
				return this.isTrackingViewState;
			}
		}

		/// <summary>
		/// The flag is set before the existing styles are told to track, and styles created later
		/// start tracking in their getters, so every style tracks changes made from here on no
		/// matter when it is created.
		/// </summary>
		void IStateManager.TrackViewState() {
			this.isTrackingViewState = true;
			if (this.disabledStyle != null) {
				((IStateManager)this.disabledStyle).TrackViewState();
			}
			if (this.formatStyle != null) {
				((IStateManager)this.formatStyle).TrackViewState();
			}
			if (this.hotStyle != null) {
				((IStateManager)this.hotStyle).TrackViewState();
			}
			if (this.selectedStyle != null) {
				((IStateManager)this.selectedStyle).TrackViewState();
			}
			if (this.pressedStyle != null) {
				((IStateManager)this.pressedStyle).TrackViewState();
			}
		}

		/// <summary>
		/// A null state means SaveViewState found nothing to save, so there is nothing to restore.
		/// </summary>
		void IStateManager.LoadViewState(object savedState) {
			if (savedState == null) {
				return;
			}
			// The cast throws if the saved state is not an object array; an array whose length
			// differs from stateViewCount throws InvalidOperationException.
			object[] array = (object[])savedState;
			if (array.Length != this.stateViewCount) {
				throw new InvalidOperationException();
			}
			// Slot order is 0 normal, 1 hot, 2 selected, 3 pressed, 4 disabled, matching
			// SaveViewState; a non-null slot creates its style through the getter before loading,
			// while a null slot leaves that style as it is.
			if (array[0] != null) {
				((IStateManager)this.FormatStyle).LoadViewState(array[0]);
			}
			if (array[1] != null) {
				((IStateManager)this.HotFormatStyle).LoadViewState(array[1]);
			}
			if (array[2] != null) {
				((IStateManager)this.SelectedFormatStyle).LoadViewState(array[2]);
			}
			if (array[3] != null) {
				((IStateManager)this.PressedFormatStyle).LoadViewState(array[3]);
			}
			if (array[4] != null) {
				((IStateManager)this.DisabledFormatStyle).LoadViewState(array[4]);
			}
		}

		/// <summary>
		/// Each slot holds the child's own saved state, or null when the style was never created;
		/// the order of the slots is the contract LoadViewState relies on.
		/// </summary>
		object IStateManager.SaveViewState() {
			object[] array = new object[this.stateViewCount];
			array[0] = ((this.formatStyle == null) ? null : ((IStateManager)this.formatStyle).SaveViewState());
			array[1] = ((this.hotStyle == null) ? null : ((IStateManager)this.hotStyle).SaveViewState());
			array[2] = ((this.selectedStyle == null) ? null : ((IStateManager)this.selectedStyle).SaveViewState());
			array[3] = ((this.pressedStyle == null) ? null : ((IStateManager)this.pressedStyle).SaveViewState());
			array[4] = ((this.disabledStyle == null) ? null : ((IStateManager)this.disabledStyle).SaveViewState());
			// Returns the array as soon as any slot is non-null; if all five are null it returns
			// null instead, so nothing is kept in view state for styles that were never created or
			// had no changes.
			for (int i = 0; i < array.Length; i++) {
				if (array[i] != null) {
					return array;
				}
			}
			return null;
		}

		#endregion

		// Named by UICommandManager.AddParsedSubObject: the state styles
		// parsed from markup are merged into this object's, state by state.
		internal void MergeWith(UIStateStyles styles) {
			// Unlike Merge, this merges every source style that exists, even one whose HasStyle
			// would be false, so the target style is created even when the source one is empty.
			if (styles == null)
				return;
			if (styles.disabledStyle != null)
				this.DisabledFormatStyle.MergeWith(styles.disabledStyle);
			if (styles.formatStyle != null)
				this.FormatStyle.MergeWith(styles.formatStyle);
			if (styles.hotStyle != null)
				this.HotFormatStyle.MergeWith(styles.hotStyle);
			if (styles.pressedStyle != null)
				this.PressedFormatStyle.MergeWith(styles.pressedStyle);
			if (styles.selectedStyle != null)
				this.SelectedFormatStyle.MergeWith(styles.selectedStyle);
		}

		/// <summary>
		/// Calls ReloadOwner only on styles that already exist; none is created here.
		/// </summary>
		internal void ReloadStyles() {
			if (this.formatStyle != null) {
				this.formatStyle.ReloadOwner();
			}
			if (this.hotStyle != null) {
				this.hotStyle.ReloadOwner();
			}
			if (this.selectedStyle != null) {
				this.selectedStyle.ReloadOwner();
			}
			if (this.pressedStyle != null) {
				this.pressedStyle.ReloadOwner();
			}
			if (this.disabledStyle != null) {
				this.disabledStyle.ReloadOwner();
			}
		}
	
		// Callers: UIPopupSettings.SetDirtyViewState, UICommand.OnBackColorChanged, UIPanelBase, UICommandManager
		//.
		internal void SetDirtyViewState() {
			// Reaches only existing styles, so a style created later starts without this dirty
			// marking.
			if (this.formatStyle != null) {
				this.formatStyle.SetDirtyViewStateCore();
			}
			if (this.hotStyle != null) {
				this.hotStyle.SetDirtyViewStateCore();
			}
			if (this.selectedStyle != null) {
				this.selectedStyle.SetDirtyViewStateCore();
			}
			if (this.pressedStyle != null) {
				this.pressedStyle.SetDirtyViewStateCore();
			}
			if (this.disabledStyle != null) {
				this.disabledStyle.SetDirtyViewStateCore();
			}
		}

		/// <summary>
		/// Drops all five styles without touching their state; the next read of any style property
		/// creates a fresh, empty one, which tracks view state right away if tracking was already
		/// on, and no standard defaults are applied again.
		/// </summary>
		internal void Clear() {
			this.formatStyle = null;
			this.hotStyle = null;
			this.selectedStyle = null;
			this.pressedStyle = null;
			this.disabledStyle = null;
		}
}
}
