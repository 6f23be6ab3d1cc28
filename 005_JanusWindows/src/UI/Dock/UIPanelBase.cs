/*
 * Base control for dockable panels and panel groups. It stores caption, border, image and format
 * settings, and values of Default, UseDefault, -1 or empty fall back to the owning
 * UIPanelManager's DefaultPanelSettings, or to fixed values when there is no manager. Position is
 * kept in two PanelArea records, one for Docked and one for Floating, and GetCurrentArea picks
 * between them by _dockState. Changes of DockState, AutoHide or container (SetParentArea) end in
 * OnHolderChanged, which reparents the control through SetParent2 and redoes Windows Forms docking
 * and layout. Mouse handlers either start caption drags or run a splitter resize from BeginSizing
 * through Dragging to EndSizing. Serialize and Deserialize carry the settings to and from a
 * layout.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.Dock.Internal;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Design;

namespace Janus.Windows.UI.Dock
{
	/// <summary>
	/// Represents a base class for <see cref="UIPanel"/> and <see cref="UIPanelGroup"/>
	/// </summary>
	[
	ToolboxItem(false),
	Designer(typeof(UIPanelBaseDesigner))
	]
	public abstract partial class UIPanelBase : System.Windows.Forms.Control,
		IPanelDropTarget,
		IFormatStyleOwner,
		System.ComponentModel.ISupportInitialize,
		ISizingFilterOwner
	{
		#region Private members.

		//Internal members.
		private object _Tag = null;
		/// <summary>
		/// Set only by SetDock while it assigns base.Dock. OnDockChanged reads it to tell the
		/// panel's own docking from a Dock change made from outside, which it undoes.
		/// </summary>
		private bool _dockChanging = false;
		private bool _inResizing = false;
		/// <summary>
		/// Strip that holds this panel's tab while the panel is auto-hidden. The AutoHideStrip
		/// property returns the parent group's strip instead when that group is static and should
		/// be an auto-hide panel.
		/// </summary>
		private UIAutoHideStrip _autoHideStrip = null;
		/// <summary>
		/// A box the size of the system drag size, centred on the mouse-down point in the caption.
		/// While it is non-empty a drag is armed, and OnMouseMove starts the drag once the pointer
		/// leaves the box. Empty means nothing is armed.
		/// </summary>
		private System.Drawing.Rectangle _dragRectangle = Rectangle.Empty;
		/// <summary>
		/// Caption object that RefreshLayout rebuilds whenever the panel has a caption, and sets to
		/// null otherwise. Mouse handlers offer each event to it first, and CalculateSize and
		/// DrawCaption read its bounds.
		/// </summary>
		internal PanelCaption _captionButtonCollection = null;
		internal UIFloatingWindow _floatingWindow;
		/// <summary>
		/// Client-area strip of the sizing bar, in panel coordinates. RefreshLayout sets it only
		/// for a top-level, docked, non-auto-hide panel and empties it otherwise. GetResizeMode,
		/// OnPaint and the Required size properties test it.
		/// </summary>
		private System.Drawing.Rectangle _splitterBounds = Rectangle.Empty;
		/// <summary>
		/// Client area minus the sizing bar and, when a border is drawn, one pixel on each side.
		/// DisplayRectangle returns it unchanged.
		/// </summary>
		private System.Drawing.Rectangle _displayRectangle = Rectangle.Empty;
		private bool _active;
		private TabDisplayMode _autoHideTabDisplay;
		private PanelCaptionDisplayMode _captionDisplayMode;
		private PanelCaptionStyle _captionStyle;
		private InheritableBoolean _captionVisible;
		private CaptionDoubleClickAction _captionDoubleClickAction;
		private UIStateStyles _tabStateStyles;
		private Janus.Windows.UI.UIFormatStyle _captionDockFormatStyle;
		private Janus.Windows.UI.UIFormatStyle _captionFormatStyle;
		private Janus.Windows.UI.UIFormatStyle _infoTextFormatStyle;

		//Image
		private System.Drawing.Image _image;
		/// <summary>
		/// Image settings resolved by GetSmallIcon and GetNavIcon. An icon wins over an image,
		/// which wins over the list index or key. An index of -1 or an empty key means no list
		/// entry.
		/// </summary>
		private System.Drawing.Icon _icon;
		private int _imageIndex = -1;
		private string _imageKey = "";
		private System.Drawing.Image _largeImage;
		private System.Drawing.Icon _largeIcon;
		private int _largeImageIndex = -1;

		/// <summary>
		/// Empty until Id or SetInitialID assigns it. Deserialize gives a layout that has no Id a
		/// fresh Guid.
		/// </summary>
		private System.Guid _id = Guid.Empty;
		//Internal
		private System.Drawing.Color _borderPanelColor;
		private InheritableBoolean _borderPanel;
		private System.Drawing.Color _borderCaptionColor;
		private InheritableBoolean _borderCaption;

		/// <summary>
		/// Each dimension of these sizes may be -1 for unset. GetMinimumSize turns -1 into 40 and
		/// GetMaximumSize turns it into 0, which the sizing code reads as no limit.
		/// </summary>
		private System.Drawing.Size _minimumSize;
		private System.Drawing.Size _maximumSize;
		/// <summary>
		/// -1 means use the manager's caption height or, failing that, the height measured by
		/// GetCaptionBarHeight.
		/// </summary>
		private int _captionHeight;
		private InheritableBoolean _allowResize;
		private InheritableBoolean _allowPanelDrag;
		private InheritableBoolean _allowPanelDrop;
		private InheritableBoolean _closeButtonVisible;
		private InheritableBoolean _autoHideButtonVisible;
		private InheritableBoolean _useActiveCaptionStyle;
		private bool _autoHide;
		private bool _closed;
		private PanelDockState _dockState;
		internal UIPanelManager _manager;
		/// <summary>
		/// NoResize except between BeginSizing and EndSizing. Horizontal moves a bar along Y (top
		/// or bottom docks) and Vertical moves it along X (left or right docks).
		/// </summary>
		private ResizeMode _resizeMode;
		/// <summary>
		/// Screen rectangle the moving sizing bar is clamped into. BeginSizing sets it, and an
		/// EndSizing that applies the new size empties it.
		/// </summary>
		private System.Drawing.Rectangle _sizingBounds;
		/// <summary>
		/// Screen bounds of the reversible frame last drawn for the sizing bar. Drawing the frame
		/// again at the same bounds removes it, which is how Dragging, EraseSizingBarCore and
		/// EndSizing clear it.
		/// </summary>
		private System.Drawing.Rectangle _sizingBarBounds;
		/// <summary>
		/// Screen location of the splitter strip when sizing began. EndSizing sizes the panel by
		/// the distance between this point and the bar's final bounds.
		/// </summary>
		private Point _sizingBarDifferenceFromLocation;
		/// <summary>
		/// Message filter registered with Application for the length of one resize. Through
		/// ISizingFilterOwner it can cancel the resize or erase the bar.
		/// </summary>
		private SizingMessageFilter _bitmapDragger;
		/// <summary>
		/// True when no sizing-bar frame is on screen, so Dragging knows whether it must first draw
		/// over the old frame to remove it.
		/// </summary>
		private bool _sizingBarErased = false;
		/// <summary>
		/// While true, OnHolderChanged returns at once and IsLayoutSuspended reports true.
		/// ResumeHolderChanged clears it and replays the reparenting and layout.
		/// </summary>
		private bool _holderChangedSuspended = false;
		private Rectangle _clientRectangleWithoutCaption;
		/// <summary>
		/// Container that shows the auto-hide panel when it slides out. AutoHideActive is true
		/// whenever this is non-null.
		/// </summary>
		private AutoHideContainer _autoHidePanelForm;
		private bool _autoHideVisible;
		/// <summary>
		/// Control that followed this panel among the manager container's controls when the panel
		/// last left that container. SetParent2 uses it to put the panel back at the same docking
		/// position.
		/// </summary>
		private System.Windows.Forms.Control _containerNext;
		/// <summary>
		/// True between ISupportInitialize.BeginInit and EndInit. During that span DockState may be
		/// set on a panel that is in a group.
		/// </summary>
		private bool _initializing;
		/// <summary>
		/// Container the panel belongs to, which may be any IPanelContainer. ParentGroup exposes it
		/// only when it is a UIPanelGroup, and PanelManager falls back to this container's
		/// PanelManager.
		/// </summary>
		private IPanelContainer _parentGroup;

		/// <summary>
		/// Layout records for the two dock states. GetCurrentArea picks the docked one when
		/// _dockState is Docked and the floating one otherwise, and DockState2SwitchBounds turns
		/// inheritance on only for the record of the new state.
		/// </summary>
		internal PanelArea _dockableArea = new PanelArea();
		internal PanelArea _floatingArea = new PanelArea();
		/// <summary>
		/// Raised around inserts whose area links the caller sets up itself, so UpdateParentArea
		/// and the DockStyle setter leave the area chain alone.
		/// </summary>
		internal bool _notInCollection;
		private PanelTextAlignment _captionTextAlignment;
		private PanelImageAlignment _captionImageAlignment;
		private PanelTextAlignment _infoTextAlignment;
		private string _infoText;
		#endregion

	  #region Public properties

		/// <summary>
		/// Determines which action is executed when the user double clicks the caption bar.
		/// </summary>
		[
		Description("Determines which action is executed when the user double clicks the caption bar."),
		DefaultValue(CaptionDoubleClickAction.Default)
		]
		public CaptionDoubleClickAction CaptionDoubleClickAction
		{
			// Default defers to the manager's setting through CaptionDoubleClickAction2. The
			// setter does no validation and no layout.
			get {return _captionDoubleClickAction; }
			set { _captionDoubleClickAction = value; }
		}

		/// <summary>
		/// Indicates whether the caption bar is shown.
		/// </summary>
		[
		Category("Caption"),
		Description("Indicates whether the caption bar is shown."),
		DefaultValue(InheritableBoolean.Default),
		Localizable(false),
		]
		public InheritableBoolean CaptionVisible
		{
			get { return _captionVisible; }
			set
			{
				// Values outside the enum are rejected before any state changes. An equal value is
				// ignored, so RefreshLayout, which rebuilds the caption object, runs only on a
				// real change.
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				if (_captionVisible != value)
				{
					_captionVisible = value;
					RefreshLayout();
				}
			}
		}

		/// <summary>
		/// Represents a collection of settings used to draw the caption bar.
		/// </summary>
		[
		Category("Caption Format Settings"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Settings used to draw the caption bar"),
		]
		public UIFormatStyle CaptionFormatStyle
		{
			get { return _captionFormatStyle; }
		}

		/// <summary>
		/// Represents a collection of format settings used to draw the InfoText in the caption bar.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("Caption Format Settings"),
		Description("Settings used to draw the info text in the caption bar"),
		]
		public UIFormatStyle InfoTextFormatStyle
		{
			get { return _infoTextFormatStyle; }
		}

		/// <summary>
		/// Represents a collection of format settings used to draw the caption bar when the panel is active.
		/// </summary>
		[
		Category("Caption Format Settings"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Description("Settings used to draw the caption bar when the panel is active."),
		]
		public UIFormatStyle ActiveCaptionFormatStyle
		{
			get { return _captionDockFormatStyle; }
		}

        /// <summary>
        /// Indicates the border color of a panel.
        /// </summary>
        [
        Category("Panel Borders"),
        Description("Indicates the border color of a panel.")
        ]
        public Color BorderPanelColor
        {
			get { return _borderPanelColor; }
            set
            {
                // A repaint is enough because the color does not change layout. Color.Empty hands
                // the choice back to the defaults in GetBorderPanelColor.
                if (!_borderPanelColor.Equals(value))
                {
                   _borderPanelColor = value;
                   Invalidate();
                }
            }
        }
        public bool ShouldSerializeBorderPanelColor()
        {
           // Color.Empty is the default, so only a color that has been set is serialized.
           return !_borderPanelColor.IsEmpty;
        }
        public void ResetBorderPanelColor()
        {
           BorderPanelColor = Color.Empty;
        }

		/// <summary>
		/// Determines how the tab, representing the panel in an AutoHideStrip, is displayed. 
		/// </summary>
		[
		Description("Determines how the tab, representing the panel in an AutoHideStrip, is displayed."),
		DefaultValue(TabDisplayMode.UseDefault),
		Localizable(false),
		Category("Caption"),
		]
		public TabDisplayMode AutoHideTabDisplay
		{
			get { return _autoHideTabDisplay; }
			set
			{
				if (!Enum.IsDefined(typeof(TabDisplayMode), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				if (_autoHideTabDisplay != value)
				{
					_autoHideTabDisplay = value;

					// The auto-hide strip is refreshed only when the panel is auto-hide and has a
					// manager. Otherwise the value is just stored for later.
					if (_autoHide)
					{
						if (PanelManager != null)
						{
							PanelManager.UpdateAutoHideStrip();
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the control is docked or floating.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Determines whether the control is docked or floating."),
		Localizable(false),
		]
		public virtual PanelDockState DockState
		{
			get
			{
				// A grouped panel reports the state of its top-level group, found by recursing up
				// through ParentGroup. Its own _dockState can therefore differ from what this
				// returns.
				if (this.ParentGroup == null)
					return _dockState;

				return ParentGroup.DockState;
			}
			set
			{
				// Checks run in this order: enum range; no change against the effective state; no
				// change while in a group unless initializing; no floating for a panel whose
				// docked area is Fill. The state switch then writes the field and area links down
				// the panel tree, gives the manager's cache the old and new state, and lets
				// SwitchStates reparent.
				if (!Enum.IsDefined(typeof(PanelDockState), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				if (value == DockState)
					return;

				if (ParentGroup != null && !_initializing)
				{
					throw new System.InvalidOperationException("The DockState property can only be set while the parent group is undocked.");
				}

				if (_dockableArea.DockStyle == PanelDockStyle.Fill && value == PanelDockState.Floating)
				{
					throw new System.InvalidOperationException("The panels with a DockStyle set to Fill cannot be floating panels.");
				}

				if (_dockState != value)
				{
					//Update the reference to the previous PanelInfo.
					PanelDockState prev = _dockState;
					DockState2SwitchBounds(value);

					//--Update the cache.
					if (this.PanelManager != null)
					{
						PanelManager.UpdatePanelInfo(this.Id, prev, _dockState);
					}

					SwitchStates();
				}
			}
		}
		/// <summary>
		/// Serializes the <see cref="DockState"/> property even if the panel is not contained
		/// in a group. 
		/// </summary>
		public bool ShouldSerializeDockState()
		{
			// Returns true only for a panel in a group whose own stored state is not Docked. For
			// any top-level panel it returns false.
			return this.ParentGroup != null && _dockState != PanelDockState.Docked;
		}

		/// <summary>
		/// Resets the <see cref="DockState"/> property to its default value.
		/// </summary>
		public void ResetDockState()
		{
			// Does nothing for a panel in a group, whose state comes from the group.
			if (this.ParentGroup == null)
				DockState = PanelDockState.Docked;
		}

		/// <summary>
		/// The height of the caption bar in a panel or -1 to use the default height.
		/// </summary>
		[
		DefaultValue(- 1),
		Category("Caption"),
		Description("The height of the caption bar in a panel or -1 to use the default height."),
		Localizable(true),
		]
		public int CaptionHeight
		{
			get { return _captionHeight; }
			set
			{
				// -1 is the default marker, so it is allowed; -2 or lower throws. A new height
				// re-lays out the panel through UpdateRelationships, which does nothing while
				// layout is suspended.
				if (value < -1)
                {
					throw new System.ArgumentOutOfRangeException("The CaptionHeight property cannot be less than -1.");
                }
				if (_captionHeight != value)
				{
					_captionHeight = value;
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// Describes whether the panels should use the <see cref="ActiveCaptionFormatStyle"/> to draw the caption bar 
		/// when it is active.
		/// </summary>
		/// <seealso cref="IsActive"/>
		[
		Description("Determines whether the panels should use the FormatStyleActiveCaption to draw the caption bar when it is active."),
		DefaultValue(InheritableBoolean.Default),
		Localizable(false)
		]
		public InheritableBoolean UseActiveCaptionStyle
		{
			get { return _useActiveCaptionStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				if (_useActiveCaptionStyle != value)
				{
					_useActiveCaptionStyle = value;
					RefreshLayout();
				}
			}
		}

		/// <summary>
		/// Determines whether the panel can be resized.
		/// </summary>
		/// <seealso cref="MinimumSize"/>
		/// <seealso cref="MaximumSize"/>
		[
		DefaultValue(InheritableBoolean.Default),
		Description("Determines whether the panel can be resized."),
		Localizable(false)
		]
		public InheritableBoolean AllowResize
		{
			get { return _allowResize; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				// Stored without a relayout. CanResize reads it each time the pointer is tested
				// against the sizing bar.
				_allowResize = value;
			}
		}

		/// <summary>
		/// Determines which predefined style will be used to draw the background of the caption bar.
		/// </summary>
		[
		DefaultValue(PanelCaptionStyle.UseDefault),
		Description("Determines which predefined style will be used to draw the background of the caption bar."),
        Category("Caption Format Settings"),
		Localizable(false)
		]
		public PanelCaptionStyle CaptionStyle
		{
			get { return _captionStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(PanelCaptionStyle), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				if (_captionStyle != value)
				{
					_captionStyle = value;
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="FloatingLocation"/> property is serialized.
		/// </summary>
		public bool ShouldSerializeFloatingLocation()
		{
			// True only when the floating area's Data is that area object itself and the location
			// is not the (-1, -1) marker for unset.
			return _floatingArea.Data == _floatingArea && this.FloatingLocation != new Point(-1, -1);
		}
		/// <summary>
		/// Resets the <see cref="FloatingLocation"/> to its default value.
		/// </summary>
		public void ResetFloatingLocation()
		{
			this.FloatingLocation = new Point(-1, -1);
		}

		/// <summary>
		/// The unique identifier of the panel.
		/// </summary>
		/// <seealso cref="UIPanelManager.ParentPanels"/>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Guid Id
		{
			get
			{
				return _id;
			}

			set
			{
				// Guid.Empty is refused. A new Id is copied into both area records as their
				// Container, so both stay tied to this panel.
				if (value == Guid.Empty)
				{
					throw new System.ArgumentOutOfRangeException("The UIPanelBase.Id member cannot be set to Guid.Empty.");
				}

				if (_id != value)
				{
					_id = value;
					_dockableArea.Container = _id;
					_floatingArea.Container = _id;
				}
			}
		}
		internal void SetInitialID(Guid id)
		{
			// Sets the Id without the Empty check and without touching the Container of the area
			// records.
			if( _id != id )
			{
				_id = id;
			}
		}

		/// <summary>
		/// Determines whether the panel has the focus and the
		/// <see cref="UIPanelManager"/> is using the 
        /// <see cref="UIPanelManager.ActiveCaptionFormatStyle"/> to 
		/// draw the panel(s).
		/// </summary>
		/// <seealso cref="UseActiveCaptionStyle"/>
		[
		Browsable(false)
		]
		public bool IsActive
		{
			get { return _active; }
		}

		/// <summary>
		/// The window holding the panel when <see cref="DockState"/> is set to Floating.
		/// </summary>
		[
		Browsable(false)
		]
		public UIFloatingWindow FloatingWindow
		{
			get { return _floatingWindow; }
		}

		/// <summary>
		/// Determines whether users can drop other panels over the control to create new panel groups.
		/// </summary>
		/// <seealso cref="AllowPanelDrag"/>
		[
		Description("Determines whether users can drop other panels over the control to create new panel groups."),
		Localizable(false)
		]
		public InheritableBoolean AllowPanelDrop
		{
			get { return _allowPanelDrop; }
			set
			{
				// Stored without a relayout. AcceptPanel reads it each time a drop is tested.
				if (_allowPanelDrop != value)
				{
					_allowPanelDrop = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="AllowPanelDrop"/> is serialized.
		/// </summary>
		public bool ShouldSerializeAllowPanelDrop()
		{
			return _allowPanelDrop != InheritableBoolean.Default;
		}

		/// <summary>
		/// Resets the <see cref="AllowPanelDrop"/> to its default value.
		/// </summary>
		public void ResetAllowPanelDrop()
		{
			AllowPanelDrop = InheritableBoolean.Default;
		}

		/// <summary>
		/// Determines whether the panel can be dragged to change its <see cref="DockStyle"/> 
		/// or to create groups with other panels.
		/// </summary>
		/// <seealso cref="AllowPanelDrop"/>
		[
		Localizable(false),
		DefaultValue(InheritableBoolean.Default),
		Description("Determines whether the panel can be dragged to change its DockStyle or to create groups with other panels."),
		]
		public InheritableBoolean AllowPanelDrag
		{
			get { return _allowPanelDrag; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				if (_allowPanelDrag != value)
				{
					_allowPanelDrag = value;
					UpdateRelationships();
					if (ParentGroup != null)
						ParentGroup.UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// Indicates whether the auto hide button is visible.
		/// </summary>
		/// <seealso cref="AutoHide"/>
		/// <seealso cref="CaptionVisible"/>
		[
		Category("Caption"),
		Description("Indicates whether the auto hide button is visible."),
		DefaultValue(InheritableBoolean.Default),
		Localizable(false),
		]
		public InheritableBoolean AutoHideButtonVisible
		{
			get { return _autoHideButtonVisible; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				if (_autoHideButtonVisible != value)
				{
					_autoHideButtonVisible = value;
					RefreshLayout();
				}
			}
		}

		/// <summary>
		/// Indicates whether the close button is visible.
		/// </summary>
		/// <seealso cref="Closed"/>
		/// <seealso cref="CaptionVisible"/>
		[
		DefaultValue(InheritableBoolean.Default),
		Description("Indicates whether the close button is visible."),
		Localizable(false),
		Category("Caption"),
		]
		public InheritableBoolean CloseButtonVisible
		{
			get { return _closeButtonVisible; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				
				if (_closeButtonVisible != value)
				{
					_closeButtonVisible = value;
					UpdateRelationships();
				}
			}
		}
		/// <summary>
		/// The <see cref="UIPanelManager"/> object associated with the panel.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public UIPanelManager PanelManager
		{
			get
			{
				// Resolves the manager by walking up. The panel's own _manager wins; otherwise the
				// container's PanelManager is asked, so a nested panel finds the manager of its
				// top-level group. Returns null when neither is set.
				if (_manager != null)
					return _manager;

				if (_parentGroup == null)
					return null;

				return _parentGroup.PanelManager;
			}
		}

		/// <summary>
		/// Serializes the <see cref="PanelManager"/> property if the panel is not contained
		/// in a group and a <see cref="UIPanelManager"/> object is associated with it.
		/// </summary>
		public bool ShouldSerializePanelManager()
		{
			return this.ParentGroup == null && PanelManager != null;
		}

		/// <summary>
		/// Gets or sets the <see cref="UIPanelGroup"/> object in which the panel is declared.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public UIPanelGroup ParentGroup
		{
			get
			{
				// Null when the container is not a UIPanelGroup, even when _parentGroup is set.
				if (_parentGroup is UIPanelGroup)
					return (UIPanelGroup)_parentGroup;

				return null;
			}
			set
			{
				if (value != ParentGroup)
				{
					// The manager is captured before the panel leaves its old group, because after
					// the removal PanelManager may no longer reach it through the group. With a
					// null value the panel is added to the manager's top-level Panels.
					UIPanelManager manager = PanelManager;

					if (ParentGroup != null)
						ParentGroup.Panels.Remove(this);

					if (value != null)
						value.Panels.Add(this);
					else
						manager.Panels.Add(this);
				}
			}
		}

		/// <summary>
		/// Indicates whether the panel is drawn with a border around it.
		/// </summary>
		[
		DefaultValue(InheritableBoolean.Default),
		Category("Panel Borders"),
		Description("Indicates whether the panel is drawn with a border around it."),
		Localizable(false),
		]
		public InheritableBoolean BorderPanel
		{
			get { return _borderPanel; }
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				
				if (_borderPanel != value)
				{
					_borderPanel = value;
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// Determines what is displayed in the caption bar.
		/// </summary>
		[
		Description("Determines what is displayed in the caption bar."),
		Category("Caption"),
		DefaultValue(PanelCaptionDisplayMode.UseDefault),
		Localizable(false),
		]
		public PanelCaptionDisplayMode CaptionDisplayMode
		{
			get { return _captionDisplayMode; }
			set
			{
                if (!Enum.IsDefined(typeof(PanelCaptionDisplayMode), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

				if (value != _captionDisplayMode)
				{
					_captionDisplayMode = value;
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// A <see cref="UIStateStyles"/> that holds the format styles used
		/// to draw the tab representing the panel in their
		/// different states.
		/// </summary>
		[
		Description("The UIStateStyles that holds the format styles used to draw the tab representing the panel in their different states."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public UIStateStyles TabStateStyles
		{
			get
			{
				return _tabStateStyles;
			}
		}

		/// <summary>
		/// The image displayed on the panel caption.
		/// </summary>
		/// <remarks>
		/// This property is ignored when an ImageList is associated with the panel and
		/// the <see cref="ImageIndex"/> is set to a valid index.
		/// </remarks>
		/// <seealso cref="Icon"/>
		/// <seealso cref="ImageIndex"/>
		/// <seealso cref="UIPanelManager.ImageList"/>
		[
		Category("Image"),
		Description("The image that is displayed on the panel caption."),
		Localizable(true),
		System.ComponentModel.DefaultValue(null),
		Editor(typeof(Janus.Windows.UI.Design.ImageEditor), typeof(UITypeEditor)),
		]
		public System.Drawing.Image Image
		{
			get { return _image; }
			set
			{
				if (_image != value)
				{
					_image = value;
					// Both the group and the panel are re-laid out for the small image. The
					// large-image settings further down refresh only the group.
					if( this.ParentGroup != null )
						ParentGroup.UpdateRelationships();
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// The index of the image displayed on the panel
		/// in the <see cref="UIPanelManager.ImageList"/>.
		/// </summary>
		/// <remarks>
		/// When <see cref="Image"/> is not null, this property is ignored.
		/// </remarks>
		/// <seealso cref="Image"/>
		/// <seealso cref="Icon"/>
		/// <seealso cref="UIPanelManager.ImageList"/>
		[
		Category("Image"),
		Description("The index of the image in the image list displayed on the panel."),
		DefaultValue(-1),
		TypeConverterAttribute(typeof(Janus.Windows.UI.Design.ImageIndexConverter)),
		Localizable(true),
		Editor(typeof(Janus.Windows.UI.Design.SmallImageIndexEditor), typeof(UITypeEditor))
		]
		public int ImageIndex
		{
			get { return _imageIndex; }
			set
			{
				if (_imageIndex != value)
				{
					_imageIndex = value;
					if( this.ParentGroup != null )
						ParentGroup.UpdateRelationships();
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// The key in the manager's image list of the panel's image; used when ImageIndex is not set.
		/// </summary>
		[DefaultValue("")]
		public string ImageKey
		{
			get { return _imageKey; }
			set
			{
				// Null is stored as the empty string, which GetSmallIcon passes on as the key.
				if (value == null)
					value = "";
				if (_imageKey != value)
				{
					_imageKey = value;
					if( this.ParentGroup != null )
						ParentGroup.UpdateRelationships();
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// The icon that is displayed on the panel.
		/// </summary>
		/// <remarks>
		/// This property is ignored when <see cref="Image"/> or an ImageList is associated
		/// with the panel and the <see cref="ImageIndex"/> is set to a valid index.
		/// </remarks>
		/// <seealso cref="Image"/>
		/// <seealso cref="ImageIndex"/>
		/// <seealso cref="UIPanelManager.ImageList"/>
		[
		Category("Image"),
		Description("The Icon that is displayed on the panel."),
		Localizable(true),
		DefaultValue(null)
		]
		public System.Drawing.Icon Icon
		{
			get { return _icon; }
			set
			{
				if (_icon != value)
				{
					_icon = value;
					if( this.ParentGroup != null )
						ParentGroup.UpdateRelationships();
					UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// The image that is displayed on the button representing the panel
		/// in an OutlookNavigator group.
		/// </summary>
		/// <remarks>
		/// This property is ignored when an ImageList is associated with the panel and
		/// the <see cref="LargeImageIndex"/> is set to a valid index.
		/// </remarks>
		/// <seealso cref="LargeIcon"/>
		/// <seealso cref="LargeImageIndex"/>
		/// <seealso cref="UIPanelManager.LargeImageList"/>
		[
		Category("Tab Image in Outlook Navigator"),
		Description("The image that is displayed on the button representing the panel in an OutlookNavigator group."),
		Localizable(true),
		DefaultValue(null),
		Editor(typeof(Janus.Windows.UI.Design.ImageEditor), typeof(UITypeEditor))
		]
		public System.Drawing.Image LargeImage
		{
			get { return _largeImage; }
			set
			{
				if (_largeImage != value)
				{
					_largeImage = value;
					if (this.ParentGroup != null)
						ParentGroup.UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// The icon that is displayed on the button representing the panel
		/// in an OutlookNavigator group.
		/// </summary>
		/// <remarks>
		/// This property is ignored when <see cref="LargeImage"/> or an ImageList is associated 
		/// with the panel and the <see cref="LargeImageIndex"/> is set to a valid index.
		/// </remarks>
		/// <seealso cref="LargeImage"/>
		/// <seealso cref="LargeImageIndex"/>
		[
		Category("Tab Image in Outlook Navigator"),
		Description("The icon that is displayed on the button representing the panel in an OutlookNavigator group."),
		Localizable(true),
		DefaultValue(null)
		]
		public System.Drawing.Icon LargeIcon
		{
			get { return _largeIcon; }
			set
			{
				if (_largeIcon != value)
				{
					_largeIcon = value;
					if (this.ParentGroup != null)
						ParentGroup.UpdateRelationships();
				}
			}
		}

		/// <summary>
		/// The index of the image displayed on the button representing the panel
		/// in the <see cref="UIPanelManager.LargeImageList"/> of an OutlookNavigator
		/// group.
		/// </summary>
		/// <remarks>
		/// When <see cref="LargeImage"/> is not null, this property is ignored.
		/// </remarks>
		/// <seealso cref="LargeImage"/>
		/// <seealso cref="LargeIcon"/>
		/// <seealso cref="UIPanelManager.LargeImageList"/>
		[
		Category("Tab Image in Outlook Navigator"),
		Description("The index of the image in the image list that is displayed on the button representing the panel in an OutlookNavigator group."),
		Localizable(true),
		DefaultValue(-1),
		TypeConverterAttribute(typeof(Janus.Windows.UI.Design.ImageIndexConverter)),
		Editor(typeof(Janus.Windows.UI.Design.LargeImageIndexEditor), typeof(UITypeEditor))
		]
		public int LargeImageIndex
		{
			get { return _largeImageIndex; }
			set
			{
				if (_largeImageIndex != value)
				{
					_largeImageIndex = value;
					if (this.ParentGroup != null)
						ParentGroup.UpdateRelationships();
				}
			}
		}

		#endregion

		#region Docking/Undocking

		/// <summary>
		/// Docks the panel according to its <see cref="DockStyle"/>.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// The <see cref="UIPanelGroup.StaticGroup"/> is set to true in the
		/// <see cref="ParentGroup"/>.
		/// </exception>
		/// <seealso cref="UndockPanel"/>
		/// <seealso cref="DockStyle"/>
		/// <seealso cref="DockState"/>
		/// <seealso cref="FloatingLocation"/>
		/// <seealso cref="FloatingSize"/>
		public void DockPanel()
		{
			//--Only valid if the panel is not contained in a static group.
			if (this.DockState == PanelDockState.Floating && ParentGroup != null)
			{
				// The static-group check runs only when the panel is currently floating inside a
				// group. DoDockPanel then switches only if the panel's own stored state is not yet
				// Docked.
				if (ParentGroup.StaticGroup)
				{
					throw new System.InvalidOperationException("You can only dock or undock a panel " +
						"that is not contained in a UIPanelGroup with its StaticGroup property set to true.");
				}
			}

			// The manager is read before docking so the layout update and repaint still reach it.
			// Activation happens only when the panel has a parent control after the switch.
			UIPanelManager manager = this.PanelManager;

			DoDockPanel();

			if (manager != null)
			{
				manager.UpdateLayout();
				manager.RefreshPanels();
			}

			if (ControlUtil.GetParentControl(this) != null)
				Activate();
		}

		/// <summary>
		/// Displays the panel as a floating window.
		/// </summary>
		/// <remarks>
		/// When <see cref="DockState"/> is already set to Floating, this method has
		/// no effect.
		/// </remarks>
		/// <exception cref="InvalidOperationException">
		/// The panel is contained in a <see cref="UIPanelGroup"/> with 
		/// <see cref="UIPanelGroup.StaticGroup"/> set to true or the panel has its property 
		/// <see cref="DockStyle"/> set to Fill. 
		/// </exception>
		/// <seealso cref="DockPanel"/>
		/// <seealso cref="DockStyle"/>
		/// <seealso cref="DockState"/>
		/// <seealso cref="FloatingLocation"/>
		/// <seealso cref="FloatingSize"/>
		public void UndockPanel()
		{
			//--Only valid if the panel is not contained in a static group.
			if (this.DockState == PanelDockState.Docked)
			{
				// The checks apply only to a docked panel: a static group forbids the change, and
				// so does the Fill area. DoUndockPanel switches only when the effective state is
				// not already Floating; then the manager lays out and the panel is activated.
				if (ParentGroup != null)
				{
					if (ParentGroup.StaticGroup)
					{
						throw new System.InvalidOperationException("You can only dock or undock a panel " +
							"that is not contained in a UIPanelGroup with its StaticGroup property set to true.");
					}
				}

				if (_dockableArea.DockStyle == PanelDockStyle.Fill)
				{
					throw new System.InvalidOperationException("You can not undock a panel that is " +
						"contained in the Fill area of a panel manager.");
				}
			}

			DoUndockPanel();

			PanelManager.UpdateLayout();
			Activate();
		}

		/// <summary>
		/// Groups the panel with the specified <paramref name="panelToGroupWith"/> panel.
		/// </summary>
		/// <param name="panelToGroupWith">The panel with which the panel is grouped.</param>
		/// <param name="groupStyle">
		/// The <see cref="PanelGroupStyle"/> that determines the way in which the panels will be grouped.
		/// </param>
		/// <returns>
		/// A <see cref="UIPanelGroup"/> object that represents the group created.
		/// </returns>
		/// <seealso cref="ParentGroup"/>
		public UIPanelGroup CreateGroup(PanelGroupStyle groupStyle, UIPanelBase panelToGroupWith)
		{
			if (panelToGroupWith == null)
				throw new System.ArgumentNullException("panelToGroupWith");

			// Order 1 adds this panel first and panelToGroupWith second inside the new group.
			return CreateGroup(groupStyle, panelToGroupWith, 1);
		}
		/// <summary>
		/// Activates the control.
		/// </summary>
		public virtual void Activate()
		{
			// A closed panel, or one already holding focus, is left as it is. Otherwise the panel
			// becomes the selected panel of its group, and its floating window (found at the
			// top-level group) is activated under a UIPermission for all windows. If it has an
			// auto-hide strip, the strip slides it out.
			if (Closed || ContainsFocus)
				return;

			if (ParentGroup != null)
                ParentGroup.SelectedPanel = this;

			if (GetFloatingWindow() != null)
			{
				new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows).Assert();
				try
				{
					GetFloatingWindow().Activate();
				}
				finally
				{
					System.Security.CodeAccessPermission.RevertAssert();
				}
			}
			if (AutoHideStrip != null)
				AutoHideStrip.Activate(this, true);
		}

        private UIFloatingWindow GetFloatingWindow()
        {
            // The search climbs ParentGroup to the top-level panel and returns that panel's
            // floating window.
            if (ParentGroup != null)
                return ((UIPanelBase)ParentGroup).GetFloatingWindow();
            return _floatingWindow;
        }
		/// <summary>
		/// Determines to which edge of the container control a panel is docked to.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// This property is being changed and the <see cref="ParentGroup"/> is not
		/// null.
		/// </exception>
		/// <seealso cref="DockState"/>
		/// <seealso cref="UIPanelManager.Panels"/>
		/// <seealso cref="FloatingLocation"/>
		/// <seealso cref="FloatingSize"/>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Specifies to which edge of the container control a panel is docked to."),
		Localizable(false),
		]
		public PanelDockStyle DockStyle
		{
			// Always read from the docked area's Data, so a floating panel still reports the edge
			// it docks to.
			get { return _dockableArea.Data.DockStyle; }
			set
			{
                if (!Enum.IsDefined(typeof(PanelDockStyle), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

				// A grouped panel cannot change edge. When a manager owns the panel and the panel
				// is in a collection, the docked area is first linked under the manager's docked
				// info. The style is then written to the area of the current state, and
				// OnDockStyleChanged redoes Windows Forms docking and forces Docked for Fill.
				if (ParentGroup != null)
				{
					throw new System.InvalidOperationException("While the DockStyle property can be "
						+ "modified at any time, the panel should not be member of a group " +
						"and DockState should be set to PanelDockState.Docked");
				}

				if (!CanPanelDockTo(value))
					return; 
                
				if (DockStyle != value)
				{
					if (PanelManager != null && !_notInCollection)
					{
						_dockableArea.SetParentArea(((IPanelContainer)PanelManager).GetPanelInfo(PanelDockState.Docked));
					}

					GetCurrentArea().DockStyle = value;
					OnDockStyleChanged();
					if (PanelManager != null)
						PanelManager.UpdateBounds(this);
				}
			}
		}
		/// <summary>
		/// Serializes the <see cref="DockStyle"/> property if the panel is not
		/// contained in a group and the default value has been overriden.
		/// </summary>
		public bool ShouldSerializeDockStyle()
		{
			// Left is the default edge, and grouped panels take their edge from the group.
			return this.ParentGroup == null && DockStyle != PanelDockStyle.Left;
		}

		/// <summary>
		/// Resets the <see cref="DockStyle"/> to its default value.
		/// </summary>
		public void ResetDockStyle()
		{
			if (this.ParentGroup == null)
				DockStyle = PanelDockStyle.Left;
		}

		/// <summary>
		/// Determines whether the panel is an AutoHide panel.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// The <see cref="UIPanelGroup.StaticGroup"/> is set to true in the
		/// <see cref="ParentGroup"/>.
		/// </exception>
		/// <seealso cref="AutoHideButtonVisible"/>
		[
		Localizable(true),
		Description("Determines whether the panel should automatically hide itself " +
			"when it is not activated."),
		DefaultValue(false),
		]
		public virtual bool AutoHide
		{
			get { return _autoHide; }
			set
			{
				// The static-group check applies only when auto-hide is being turned on. The
				// manager can veto the change through CanAutoHidePanel. If it agrees, it is
				// notified first, and OnAutoHideChanged then moves the panel between its normal
				// holder and its auto-hide container.
				if (value && ParentGroup != null)
				{
					if (ParentGroup.StaticGroup)
					{
						throw new System.InvalidOperationException("You can only dock or undock a panel " +
							"that is not contained in a UIPanelGroup with its StaticGroup property set to true.");
					}
				}

				if (value != AutoHide)
				{
					if (!CanChangeAutoHide())
						return;
					_autoHide = value;
					if (PanelManager != null)
						PanelManager.OnPanelAutoHideChanged(this);
					OnAutoHideChanged();
				}
			}
		}

		/// <summary>
		/// If the panel is an <see cref="AutoHide"/> one determines whether the panel is being docked and 
		/// displayed, otherwise the property has no effect.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool AutoHideActive
		{
			get
			{
				if (_autoHidePanelForm != null)
					return true;

				return false;
			}
			set
			{
				// Acts only when the panel is force hidden, that is, auto-hide itself or through a
				// static auto-hide group. True slides it out through the strip. False hides it
				// through the strip or, when there is no strip, through the auto-hide container.
				if (IsForceHidden())
				{
					if (value)
					{
						if (AutoHideStrip != null)
							AutoHideStrip.Activate(this, false);
					}
					else
					{
						if (AutoHideStrip != null)
							AutoHideStrip.Deactivate(this);
						else if (_autoHidePanelForm != null)
							_autoHidePanelForm.hide(true);
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the panel is visible.
		/// </summary>
		/// <seealso cref="CloseButtonVisible"/>
		/// <seealso cref="UIPanelManager.Panels"/>
		[
		Description("Determines whether the panel is visible."),
		Localizable(true),
		DefaultValue(false),
		]
		public virtual bool Closed
		{
			get { return _closed; }
			set
			{			
				// The manager can veto through CanClosePanel. Without a manager, any change is
				// allowed.
				if (value != Closed)
				{
					if (!CanChangeClosed())
						return;		
					_closed = value;	
					OnClosedChanged();
				}
			}
		}
		#endregion

		#region Sizing and and Drag related

		/// <summary>
		/// The maximum size the panel can be resized to.
		/// </summary>
		[
		Description("The maximum size the panel can be resized to."),
		Localizable(true),
		]
		public System.Drawing.Size MaximumSize
		{
			get { return _maximumSize; }
			set
			{
				// -1 in a dimension means no limit there, so (-1, 300) limits only the height.
				// UpdateMinimumMaximumBoundsSize then clamps the current size. -2 or lower throws.
				if (value.Height < -1 || value.Width < -1)
				{
					throw new System.ArgumentException("The value of the MaximumSize property cannot be less than -1.");
				}

				if (_maximumSize != value)
				{
					_maximumSize = value;
					UpdateMinimumMaximumBoundsSize();
				}
			}
		}

		/// <summary>
		/// Resets the <see cref="MaximumSize"/> to its default value.
		/// </summary>
		public void ResetMaximumSize()
		{
			this.MaximumSize = new Size(-1, -1);
		}
		/// <summary>
		/// Determines whether the <see cref="MaximumSize"/> is serialized.
		/// </summary>
		public bool ShouldSerializeMaximumSize()
		{
			return _maximumSize != new Size(-1, -1);
		}
		/// <summary>
		/// The minimum size the panel can be resized to.
		/// </summary>
		[
		Localizable(true),
		Description("The minimum size the panel can be resized to."),
		]
		public System.Drawing.Size MinimumSize
		{
			get { return _minimumSize; }
			set
			{
				// -1 in a dimension means the default of 40 pixels applied by GetMinimumSize. -2
				// or lower throws.
				if (value.Height < -1 || value.Width < -1)
				{
					throw new System.ArgumentException("The value for the MinimumSize property cannot be less than -1.");
				}
				if (_minimumSize != value)
				{
					_minimumSize = value;
					UpdateMinimumMaximumBoundsSize();
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="MinimumSize"/> is serialized.
		/// </summary>
		public bool ShouldSerializeMinimumSize()
		{
			return _minimumSize != new Size(-1, -1);
		}        
		#endregion
		
		#region Caption Border
        /// <summary>
        /// Indicates whether the caption is drawn with a border around it.
        /// </summary>
		[
		DefaultValue(InheritableBoolean.Default),
		Localizable(false),
		Category("Panel Borders"),
		Description("Indicates whether the caption is drawn with a border around it.")
		]
        public InheritableBoolean BorderCaption
        {
			get { return _borderCaption; }
            set
            {
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}

				if (_borderCaption != value)
				{
					_borderCaption = value;
					RefreshLayout();
				}
            }
        }

		/// <summary>
		/// Indicates the border color of the caption bar.
		/// </summary>
		/// <seealso cref="BorderCaption"/>
		[
		Category("Panel Borders"),
		Description("Indicates the border color of the caption bar.")
		]
		public Color BorderCaptionColor
		{
			get { return _borderCaptionColor; }
			set
			{
				// A repaint is enough. Color.Empty hands the color back to GetBorderCaptionColor.
				if (!_borderCaptionColor.Equals(value))
				{
					_borderCaptionColor = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="BorderCaptionColor"/> is serialized. 
		/// </summary>
		public bool ShouldSerializeBorderCaptionColor()
		{
			return !_borderCaptionColor.IsEmpty;
		}

		/// <summary>
		/// Resets the <see cref="BorderCaptionColor"/> to its default value.
		/// </summary>
		public void ResetBorderCaptionColor()
		{
			this.BorderCaptionColor = Color.Empty;
		}
		#endregion
		
		#region Internal properties.

		internal bool InResizing
		{
			get { return _inResizing; }
			set { _inResizing = value; }
		}

		internal UIAutoHideStrip AutoHideStrip
		{
			get
			{
				// A member of a static group that should be an auto-hide panel returns its group's
				// strip. Any other panel returns its own strip, which may be null.
				if (ParentGroup != null)
				{
					if (ParentGroup.StaticGroup && ParentGroup.ShouldBeAnAutoHidePanel)
						return ParentGroup.AutoHideStrip;
				}
				return _autoHideStrip;
			}
			set { _autoHideStrip = value; }
		}

		private UIFormatStyle GetButtonFormatStyle(bool hot, bool selected, bool pressed, bool disabled)
		{
			// States are checked in priority order: disabled, pressed, selected, hot, then normal.
			// A button that is both pressed and hot therefore gets the pressed style.
			if (disabled)
				return _tabStateStyles.DisabledFormatStyle;
			if (pressed)
				return _tabStateStyles.PressedFormatStyle;
			if (selected)
				return _tabStateStyles.SelectedFormatStyle;

			if (hot)
				return _tabStateStyles.HotFormatStyle;

			return _tabStateStyles.FormatStyle;
		}

		internal bool DrawCaptionFormatActive
		{
			get
			{
				// False turns the active style off and True turns it on. Default follows the
				// manager's UseActiveCaptionStyle, and is on when there is no manager.
				if (UseActiveCaptionStyle == InheritableBoolean.False)
					return false;

				if (UseActiveCaptionStyle != InheritableBoolean.True)
				{
					if (PanelManager != null && PanelManager.DefaultPanelSettings.UseActiveCaptionStyle == false)
						return false;
				}

				return true;
			}
		}

		internal PanelCaptionStyle CaptionStyle2003
		{
			get
			{
				// UseDefault takes the manager's caption style, or Standard when there is no
				// manager.
				if (_captionStyle == PanelCaptionStyle.UseDefault)
				{
					if (PanelManager != null)
						return PanelManager.DefaultPanelSettings.CaptionStyle;
					else
						return PanelCaptionStyle.Standard;
				}
				return _captionStyle;
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public new System.Windows.Forms.DockStyle Dock
		{
			// Setting Dock always throws. The panel's edge is set through DockStyle, and SetDock
			// applies it to base.Dock.
			get	{ return base.Dock; }
			set
			{
				throw new System.InvalidOperationException("You can only dock or undock a panel " +
					"to the container control calling the DockPanel or UndockPanel methods");
			}
		}

		protected override void OnDockChanged(EventArgs e)
		{
			// A Dock change made from outside is undone by UpdatePanelDock and is not passed to
			// base. UpdatePanelDock goes through SetDock, so its own change reaches this method
			// with _dockChanging set and is passed to base.
			if (!_dockChanging)
			{
				//The dock was changed from outside, restore the panel dock.
				UpdatePanelDock();
				return;
			}
			
			base.OnDockChanged (e);
		}

		internal System.Windows.Forms.DockStyle Dock2
		{
			get { return base.Dock; }
		}

		internal void SetDock(System.Windows.Forms.DockStyle value)
		{
			// The flag brackets the assignment so that OnDockChanged accepts this change.
			_dockChanging = true;
			base.Dock = value;
			_dockChanging = false;
		}

		internal PanelDockState DockState2
		{
			get { return _dockState; }
		}

		internal void DockState2Set(PanelDockState value)
		{
			// Writes the stored state with no area switching, reparenting or notification.
			_dockState = value;
		}

		private void DisposeFloatingWindow()
		{
			if (_floatingWindow != null)
			{
				// The owner link is cleared before the window is closed and disposed. The field is
				// then nulled so a later InitFloatingWindow creates a fresh window.
				UIFloatingWindow f = _floatingWindow;
				f.SetOwner(null);
				f.Close();
				f.Dispose();

				_floatingWindow = null;
			}
		}

		private void InitFloatingWindow()
		{
			// Does nothing without a manager or when a window already exists.
			if (PanelManager != null)
			{
				if (_floatingWindow == null)
				{
					_floatingWindow = new UIFloatingWindow(PanelManager, this);
					_floatingWindow.Initialize();
				}
			}
		}

		private void SwitchStates()
		{
			// For a group, each member is given the group's state, and SetDockStateSwitchBounds
			// recurses only for a member whose effective state still differs. The panel is then
			// reparented by OnHolderChanged, unless holder changes are suspended.
			if (this is IPanelContainer)
			{
				IPanelContainer group = (IPanelContainer)this;

				foreach (UIPanelBase panelBase in group.Panels)
					panelBase.SetDockStateSwitchBounds(_dockState);
			}

			OnHolderChanged();
		}

		internal void SetDockStateSwitchBounds(PanelDockState value)
		{
			//Do not swith the bounds if the panel already has the same dock state.
			if (DockState != value)
			{
				_dockState = value;
				SwitchStates();
				return;
			}

			//Only update the required member.
			_dockState = value;
		}

		internal void DockState2SwitchBounds(PanelDockState value)
		{
			//Update the state of the panel
			_dockState = value;

			// The area of the new state is linked under the manager's info for that state only if
			// it has no parent area yet.
			if (PanelManager != null && GetCurrentArea().ParentArea == null)
			{
				GetCurrentArea().SetParentArea(((IPanelContainer)PanelManager).GetPanelInfo(_dockState));
			}

			// Inheritance is switched on for the area of the new state and off for the other. The
			// same is done recursively for every member of a group, and the manager is notified of
			// the change for each panel.
			_dockableArea.SetInheritance(value == PanelDockState.Docked);
			_floatingArea.SetInheritance(value == PanelDockState.Floating);

			if (this is IPanelContainer)
			{
				UIPanelCollection panels = ((IPanelContainer)this).Panels;

				foreach (UIPanelBase panel in panels)
					panel.DockState2SwitchBounds(value);
			}

			if (PanelManager != null)
				PanelManager.OnPanelDockStatusChanged(this);
		}

		internal void SetParent2(System.Windows.Forms.Control parent)
		{
			// Reparenting runs under an asserted UIPermission for all windows, which is reverted
			// in finally.
			new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows).Assert();
			try
			{
				if (parent != base.Parent)
				{
					//--Moves the focus away just before the parent is changed.
					System.Windows.Forms.Form form = null;
					try
					{
						form = this.FindForm();
						if (form != null)
						{
							// If focus is inside the panel, it is moved away first. When the
							// manager's container is on the same form, focus goes to the active
							// MDI child or the manager's nearest control; otherwise it goes to the
							// floating form itself or to the old parent.
							if ((form.ActiveControl == this || base.Contains(form.ActiveControl)))
							{
								if (PanelManager != null && PanelManager.ContainerControl != null)
								{
									if (PanelManager.ContainerControl.FindForm() == form)
									{
										if (form.IsMdiContainer && form.ActiveMdiChild != null)
											form.ActiveMdiChild.Focus();
										else
											PanelManager.FocusNearestControl();
									}
								}
								else
								{
									if (form is UIFloatingWindow)
										form.Focus();
									else if (base.Parent != null)
										base.Parent.Focus();
								}
							}
						}

						// Any exception from reparenting or from moving focus is swallowed, so the
						// panel may stay with its old parent. A panel that leaves the manager's container
						// and comes back (auto-hidden and pinned, floated and docked) goes back in front of
						// the control that followed it among the container's controls (their docking order).
						System.Windows.Forms.Control container = PanelManager != null ? PanelManager.ContainerControl : null;
						if (container != null && base.Parent == container)
						{
							// Example: with the panel at index 2 of 5 container controls, the
							// control at index 3 is remembered. On return, SetChildIndex moves the
							// panel to that control's current index, ahead of it, even if other
							// controls were added or removed meanwhile. A panel that was last
							// remembers null and is left where it is added.
							int index = container.Controls.GetChildIndex(this);
							_containerNext = index + 1 < container.Controls.Count ? container.Controls[index + 1] : null;
						}
						base.Parent = parent;
						if (container != null && parent == container && _containerNext != null && _containerNext.Parent == container)
							container.Controls.SetChildIndex(this, container.Controls.GetChildIndex(_containerNext));
					}
					catch
					{}
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		#endregion
		
		#region Selecting Next Control

		protected override void Select(bool directed, bool forward)
		{
			if (directed)
			{
				// Directed (Tab) selection moves into the panel's children in the given direction.
				// A non-directed select picks the first child, and focuses the panel itself when
				// no child can take focus.
				this.SelectNextControl(null , forward, true, true, false);
				return;
			}
			
			if (!this.SelectNextControl(null , true, true, true, false))
				this.Focus();
		}

		#endregion

		#region Temporary methods.

		internal CaptionDoubleClickAction CaptionDoubleClickAction2
		{
			get 
			{ 
				// Default takes the manager's action, or ToggleDockState when there is no manager.
				// OnDoubleClick uses this resolved value.
				if (_captionDoubleClickAction == CaptionDoubleClickAction.Default)
				{
					if (PanelManager != null)
						return PanelManager.DefaultPanelSettings.CaptionDoubleClickAction;
					else
						return CaptionDoubleClickAction.ToggleDockState;
				}
				return _captionDoubleClickAction; 
			}
		}

		internal TabDisplayMode AutoShowTabDisplay
		{
			get
			{
				// UseDefault takes the manager's setting, or ImageAndTextOnSelected without a
				// manager.
				if (_autoHideTabDisplay == TabDisplayMode.UseDefault)
				{
					if (PanelManager != null)
						return PanelManager.DefaultPanelSettings.AutoHideTabDisplay;
					else
						return TabDisplayMode.ImageAndTextOnSelected;
				}
				return _autoHideTabDisplay;
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				// The floating window is disposed only on an explicit dispose outside design mode.
				// The strip reference is dropped in every case.
				if (disposing && !IsDisposed && !DesignMode && _floatingWindow != null)
				{
					_floatingWindow.Dispose();
					_floatingWindow = null;
				}
				_autoHideStrip = null;
				base.Dispose (disposing);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		internal bool GetBorderCaption()
		{
			// Default follows the manager and is true without one. False gives false and True
			// gives true.
			if (_borderCaption == InheritableBoolean.Default)
			{
				if (PanelManager != null)
					return PanelManager.DefaultPanelSettings.BorderCaption;
			}
			else if (_borderCaption == InheritableBoolean.False)
				return false;

			return true;
		}

		internal Color GetBorderCaptionColor()
		{
			// Color.Empty falls back to the manager's color, or to SystemColors.ControlDark
			// without a manager.
			if (_borderCaptionColor.IsEmpty)
			{
				if (PanelManager != null)
					return PanelManager.DefaultPanelSettings.BorderCaptionColor;
				else
					return SystemColors.ControlDark;
			}
			return _borderCaptionColor;
		}

		internal bool IsForceHidden()
		{
			// A member of a static group that should be an auto-hide panel is hidden or not
			// together with its group. Otherwise its own AutoHide decides.
			if (ParentGroup != null && ParentGroup.ShouldBeAnAutoHidePanel
				&& ParentGroup.StaticGroup)
			{
				return ParentGroup.IsForceHidden();
			}
			return AutoHide;
		}

		internal int GetSplitterSize()
		{
			// Without a manager, or with any visual style other than the one tested here, the
			// splitter is 1 pixel and the button size 2; that style gives 3 and 4. The sizing
			// geometry in this class uses SizingBarSize, not this value.
			if (PanelManager != null && PanelManager.VisualStyle == PanelVisualStyle.Office2003)
				return 3;
			return 1;
		}

		internal int GetButtonSize()
		{
			if (PanelManager != null && PanelManager.VisualStyle == PanelVisualStyle.Office2003)
				return 4;
			return 2;
		}

		internal bool IsDesignTime
		{
			get { return base.DesignMode; }
		}

		/// <summary>
		/// Moves the panel into the specified group or, when the group is null,
		/// out of its group with the specified dock state and dock style.
		/// </summary>
		internal void UPDATERELATIONSHIP(UIPanelGroup group, PanelDockState newDockState, PanelDockStyle newDockStyle)
		{
			if (group == null)
			{		
				// Holder changes are suspended so the steps below do not reparent the panel
				// halfway through. ResumeHolderChanged reparents once at the end.
				SuspendHolderChanged();				

				if (_dockState != newDockState)
				{
					// On a state change, _dockState briefly holds the new state so that leaving
					// the group and setting DockStyle act on the new state's area. It is then
					// restored so the DockState setter sees a real change and runs the full
					// switch. DockStyle must be set after leaving the group, because its setter
					// throws for a grouped panel.
					PanelDockState cdockState = _dockState;
					_dockState = newDockState;
					this.ParentGroup = null;
					
					if (newDockState == PanelDockState.Docked)
						this.DockStyle = newDockStyle;

					_dockState = cdockState;
					this.DockState = newDockState;
				}
				else
				{
					this.ParentGroup = null;

					// When the state is unchanged, a docked panel reapplies its current bounds and
					// then its edge. A floating panel only moves its window to the saved location,
					// unless that location is the (-1, -1) marker.
					if (newDockState == PanelDockState.Docked)
					{
						//Restore the bounds.
						this.SetBoundsCore(this.Left, this.Top, this.Width, this.Height, System.Windows.Forms.BoundsSpecified.All);
						this.DockStyle = newDockStyle;
					}
					else
					{
						if (_floatingWindow != null)
						{
							if (this.FloatingLocation != new Point(-1, -1))
								_floatingWindow.Location = this.FloatingLocation;
						}
					}
				}
				
				ResumeHolderChanged();
				return;
			}

			this.ParentGroup = group;
		}
		internal bool IsParent()
		{
			// True only when the panel has a group and the group reports it as a member through
			// IsPanelMember.
			return (this.ParentGroup != null) && (this.ParentGroup.IsPanelMember(this));
		}
		#endregion

		#region Sizing and Panels Drag Implementation.

		public override System.Windows.Forms.Cursor Cursor
		{
			// While a caption button is captured and still under the pointer, the move cursor is
			// shown. Otherwise, over the sizing bar, HSplit is shown for a bar that moves up and
			// down (top or bottom docks) and VSplit for one that moves sideways (left or right
			// docks).
			get
			{
				//--Check if a caption button is being dragged.
				if (_captionButtonCollection != null)
				{
					if (_captionButtonCollection.MouseCapture != null)
					{
						if (_captionButtonCollection.MouseHover == _captionButtonCollection.MouseCapture)
							return System.Windows.Forms.Cursors.SizeAll;
					}
				}

				//--Check if we are in a bounds to resize.
				System.Drawing.Point p = System.Windows.Forms.Cursor.Position;
				p = PointToClient(p);

				ResizeMode resizeMode = GetResizeMode(p.X, p.Y);

				if (resizeMode == ResizeMode.Horizontal)
					return System.Windows.Forms.Cursors.HSplit;

				if (resizeMode == ResizeMode.Vertical)
					return System.Windows.Forms.Cursors.VSplit;

				//--If no bounds are available, restore the required cursor.
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		internal bool ShouldResizePanels()
		{
			// True only when focus is outside the panel and no resize is running.
			if (ContainsFocus)
				return false;

			if (_resizeMode == ResizeMode.NoResize)
				return true;

			return false;
		}
		private ResizeMode GetResizeMode(int x, int y)
		{
			//--Check if we are in the bounds to show the sizing bar.
			if (!_splitterBounds.IsEmpty && CanResize())
			{
				// The sizing bar counts only when RefreshLayout gave the panel one and CanResize
				// allows resizing. A left or right dock resizes along X and is reported as
				// Vertical; other docks resize along Y and are reported as Horizontal.
				if (_splitterBounds.Contains(x, y))
				{
					if (IsMixedDock())
						return ResizeMode.Vertical;
					return ResizeMode.Horizontal;
				}
			}

			return ResizeMode.NoResize;
		}
		private System.Drawing.Rectangle GetSizingBarBounds(int x, int y)
		{
			//--Get the correct screen location.
			Point p2 = PointToScreen(new Point(x, y));

			//--Depending on the dock style of the panel determine which
			//--bounds were are dragging.
			int pos;
			Rectangle bounds = Rectangle.Empty;

			// The bar is centred on the pointer and clamped inside _sizingBounds. Example with a
			// 4-pixel bar in Horizontal mode, the pointer at screen Y 300, and _sizingBounds
			// spanning Y 100 to 250: pos is 298, and 298 + 4 passes 250, so pos becomes 246 and
			// the bar is (Left, 246, Width, 4). NoResize returns Rectangle.Empty.
			if (_resizeMode == ResizeMode.Horizontal)
			{
				//--Calculate the rectangle.
				pos = p2.Y - this.SizingBarSize/2;

				if (pos < _sizingBounds.Y)
					pos = _sizingBounds.Y;
				else if ( pos + this.SizingBarSize > _sizingBounds.Bottom)
					pos = _sizingBounds.Bottom - this.SizingBarSize;

				bounds = new Rectangle(_sizingBounds.X, pos, _sizingBounds.Width, this.SizingBarSize);
			}
			else if (_resizeMode == ResizeMode.Vertical)
			{
				//--Calculate the rectangle.
				pos = p2.X - this.SizingBarSize/2;

				if (pos < _sizingBounds.Left)
					pos = _sizingBounds.Left;
				else if ( pos + this.SizingBarSize > _sizingBounds.Right)
					pos = _sizingBounds.Right - this.SizingBarSize;
				bounds = new Rectangle(pos, _sizingBounds.Y, this.SizingBarSize, _sizingBounds.Height);
			}
			
			return bounds;
		}

		private void Dragging(int x, int y)
		{
			Rectangle bounds = GetSizingBarBounds(x, y);

			// The old frame is drawn again to erase it unless it is already erased, and then the
			// new one is drawn. With unchanged bounds, a frame that the message filter erased is
			// drawn back.
			if (bounds != _sizingBarBounds)
			{
				//--Refresh the old if needed.
				if (!_sizingBarErased)
					DrawingUtilities.DrawReversibleFrames(new Rectangle[] { _sizingBarBounds });
				
				_sizingBarBounds = bounds;
				//--Draw the new one.
				DrawingUtilities.DrawReversibleFrames(new Rectangle[] { _sizingBarBounds });

				_sizingBarErased = false;
			}
			else
			{
				if (_sizingBarErased)
				{
					DrawingUtilities.DrawReversibleFrames(new Rectangle[] { _sizingBarBounds });
					_sizingBarErased = false;
				}
			}
		}
		internal void EraseSizingBarCore()
		{
			// Drawing at the same bounds removes the frame, and the flag stops a second call from
			// drawing it back.
			if (!_sizingBarErased)
			{
				DrawingUtilities.DrawReversibleFrames(new Rectangle[] { _sizingBarBounds });
				_sizingBarErased = true;
			}
		}
		
		internal void EndSizing(int x, int y, bool canceling)
		{
			//Clears the drag rectangle.
			if (!_dragRectangle.IsEmpty)
			{
				_dragRectangle = System.Drawing.Rectangle.Empty;
			}
			// Any armed caption drag has been dropped above. Outside a resize, nothing else
			// happens, so the call only clears the drag box.
			if (_resizeMode == ResizeMode.NoResize)
				return;

			this.PanelManager.OnPanelSizing("EndSizing", this);
			
			// The last frame is erased by drawing it again before the panel changes size.
			DrawingUtilities.DrawReversibleFrames(new Rectangle[] { _sizingBarBounds });
			
			//--Set the location and with and height to the required sizing bar bounds.
			//--Only if canceling is false.
			int h, w;
			if (!canceling)
			{
				if (_resizeMode == ResizeMode.Horizontal)
				{
					//--Resize the height.
					h = this.Height;

					// The size changes by how far the bar moved from the splitter's starting
					// place. Top dock example: height 200, splitter at screen Y 400, bar ended at
					// 440, so the height becomes 240. Bottom dock example: bar ended at 360, so
					// 200 + 400 - 360 = 240. A height below RequiredMinimumSize is raised to it;
					// the width relies on the bar having been kept inside _sizingBounds.
					if (this.DockStyle == PanelDockStyle.Top)
						h += _sizingBarBounds.Y - _sizingBarDifferenceFromLocation.Y;
					else
						h += _sizingBarDifferenceFromLocation.Y - _sizingBarBounds.Y;

					if (h < this.RequiredMinimumSize.Height)
						h = this.RequiredMinimumSize.Height;

					this.Height = h;
				}
				else if (_resizeMode == ResizeMode.Vertical)
				{
					//--Resize the width.
					w = this.Width;

					if (this.DockStyle == PanelDockStyle.Left)
						w += _sizingBarBounds.X - _sizingBarDifferenceFromLocation.X;
					else
						w += _sizingBarDifferenceFromLocation.X - _sizingBarBounds.X;
					
					this.Width = w;
				}

				_sizingBounds = System.Drawing.Rectangle.Empty;
			}
			else
			{
				// When canceling, the size is left as it is, mouse capture is released and
				// _sizingBounds is kept.
				ControlUtil.SetCapture(this, false);
			}

			if (_bitmapDragger != null)
			{
				// The filter is disposed and removed under an UnmanagedCode assertion. An error
				// while removing it is ignored, and the field is cleared either way.
				_bitmapDragger.Dispose();
				new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
				try
				{
					System.Windows.Forms.Application.RemoveMessageFilter(_bitmapDragger);
				}
				catch {}
				finally
				{
					System.Security.CodeAccessPermission.RevertAssert();
				}
				_bitmapDragger = null;
			}

			// The mode and the bar are reset before the manager's sized notification, so handlers
			// see a panel that is no longer resizing.
			_resizeMode = ResizeMode.NoResize;
			_sizingBarBounds = System.Drawing.Rectangle.Empty;
			this.PanelManager.OnPanelSized("EndSizing", this);
		}

		/// <summary>
		/// Determines whether the panel is not contained in a group.
		/// </summary>
		internal bool PropertiesSerializationAllowed()
		{        
			// Top-level panels hold their own layout settings, while a grouped panel's come from
			// its group. OnResize, Serialize, OkToDrag and UpdateMinimumMaximumBoundsSize check
			// this.
			return ParentGroup == null;
		}

		protected virtual void OnDockPanel()
		{
			// Overridable switch to Docked. DoDockPanel calls it only when the stored state is not
			// Docked.
			DockState2SwitchBounds(PanelDockState.Docked);
		}
		internal void DoDockPanel()
		{
			if( _dockState != PanelDockState.Docked )
				OnDockPanel();
		}
		internal int IndexOf()
		{
			// -1 when the panel has no container; otherwise its position in the container's
			// Panels.
			if (_parentGroup == null)
				return -1;

			return _parentGroup.Panels.IndexOf(this);
		}

		internal UIPanelGroup CreateGroup(
			PanelGroupStyle groupStyle, UIPanelBase panelToGroupWith, 
			int order)
		{
			// Manager layout is suspended for the whole regrouping and resumed near the end, so
			// the manager lays out once, with the finished group.
			if (PanelManager != null)
				PanelManager.SuspendPanelLayout();

			//Create a new group and apply its settings.
			UIPanelGroup group = new UIPanelGroup();
			// The new group takes this panel's bounds, size, edge and state. The floating window,
			// if any, gets the group as its owner.
			group.Bounds = this.Bounds;

			if (_floatingWindow != null)
				_floatingWindow.SetOwner(group);

			group.GroupStyle = groupStyle;
			group.Size = this.Size;
			group.DockStyle = this.DockStyle;			
			group.DockState = this.DockState;

			// The group's area becomes the parent of this panel's area and takes this panel's
			// place in the area tree before any members are added.
			PanelArea panelInfoGroup = group.GetCurrentArea();
			GetCurrentArea().SetParent(panelInfoGroup);
			panelInfoGroup.SetGroupArea(true);

			GetCurrentArea().GivePlaceTo(panelInfoGroup);

			panelInfoGroup.SetGroupStyle(groupStyle);
			group.SuspendHolderChanged();

			// The group is inserted at this panel's index in the current container with
			// _notInCollection raised, so the insert does not relink the area chain built above.
			group._notInCollection = true;

			int index = _parentGroup.Panels.IndexOf(this);

			//--Add the group to the parent group panel but do not
			//--update the ratio.
			_parentGroup.Panels.Insert(index, group);

			// After the insert the flag is lowered. The other panel is then switched to the
			// group's state so it arrives in the group with matching area links.
			group._notInCollection = false;
			
			//Update the state of the panel to be added.
			panelToGroupWith.DockState2SwitchBounds(group.DockState);

			//Add the panel to be added and this to the new group.
			if (order == 0)
			{
				// Order 0 puts panelToGroupWith first; any other order puts this panel first.
				group.Panels.Add(panelToGroupWith);
				group.Panels.Add(this);
			}
			else 
			{
				group.Panels.Add(this);
				group.Panels.Add(panelToGroupWith);
			}
			
			//After the group was added to the collection its parent may change.
			if (group.ParentGroup != null)
				group.ParentGroup.ResumeHolderChanged();

			// The group's parent is read only after the adds above, since adding may have changed
			// it. The group then joins this panel's component container, such as a designer's, and
			// manager layout resumes before the group's own holder change is replayed.
			if (base.Container != null)
				base.Container.Add(group);

			if (PanelManager != null)
				PanelManager.ResumePanelLayout();
			
			group.ResumeHolderChanged();
			return group;
		}
		protected virtual void OnUndockPanel()
		{
			DockState2SwitchBounds(PanelDockState.Floating);
		}
		internal void DoUndockPanel()
		{
			// Unlike DoDockPanel, this compares the effective state, so a member of a floating
			// group is not switched again.
			if (this.DockState != PanelDockState.Floating)
				OnUndockPanel();
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			if (_captionButtonCollection != null)
			{
                // Double-clicking the caption of a panel that is not auto-hide toggles it between
                // docked and floating. For a docked member of an auto-hide group, the edge is the
                // group's: its DockStyle at top level, or its docked area's style when nested.
                // Other docked members use their own docked area's style. A docked panel whose
                // resolved edge is Fill does not toggle, nor does a member of a static
                // non-auto-hide group or the group's container control.
                Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
				if (!AutoHide)
				{
                    if (this._captionButtonCollection.CaptionBounds.Contains(p))
                    {
                        #region PanelDocking

                        PanelDockStyle dockStyle;
                        dockStyle = DockStyle;
                        if (DockState == PanelDockState.Docked && ParentGroup != null)
                        {
                            if (ParentGroup.ShouldBeAnAutoHidePanel)
                            {
                                if (ParentGroup.ParentGroup == null)
                                    dockStyle = ParentGroup.DockStyle;
                                else
                                    dockStyle = ParentGroup._dockableArea.DockStyle;
                            }
                            else
                                dockStyle = _dockableArea.DockStyle;
                        }
                        
                        if (DockState == PanelDockState.Floating || dockStyle != PanelDockStyle.Fill)
                        {
                            if (ParentGroup != null)
                            {
                                if (ParentGroup.StaticGroup && !ParentGroup.ShouldBeAnAutoHidePanel)
                                    return;
                                else if (ParentGroup.IsContainerControl(this))
                                    return;
                            }

                            if (CaptionDoubleClickAction2 == CaptionDoubleClickAction.ToggleDockState)
                            {
                                if (IsUndocked())
                                    DockPanel();
                                else
                                    UndockPanel();
                            }
                        }

                        #endregion
                    }
				}
			}
			base.OnDoubleClick(e);
		}

		#endregion

		/// <summary>
		/// Returns the rectangle kept by RefreshLayout, which excludes the sizing bar and border,
		/// instead of the base computation.
		/// </summary>
		public override System.Drawing.Rectangle DisplayRectangle
		{
			get { return _displayRectangle; }
		}
		
		internal void SetFloatingWindow(UIFloatingWindow window)
		{
			_floatingWindow = window;
			RefreshLayout();
		}

		internal bool IsAutoHide()
		{
			// Resolves whether auto-hide applies. It is false for a floating panel that is not
			// already auto-hide, for a Fill panel, and for a member of a static non-auto-hide
			// group. A static auto-hide group answers for its members. Otherwise
			// AutoHideButtonVisible decides, with Default taken from the manager and true without
			// one.
			if (IsUndocked() && !AutoHide)
				return false;

			if (DockStyle == PanelDockStyle.Fill)
				return false;

			if (ParentGroup != null && ParentGroup.StaticGroup)
			{
				if (!ParentGroup.ShouldBeAnAutoHidePanel)
					return false;

				return ParentGroup.IsAutoHide();
			}

			if (this.AutoHideButtonVisible == InheritableBoolean.Default)
			{
				if (PanelManager != null)
					return PanelManager.DefaultPanelSettings.AutoHideButtonVisible;
			}
			else if (this.AutoHideButtonVisible == InheritableBoolean.False)
				return false;

			return true;
		}
		
		internal bool CanDockPanel()
		{
			// True only for a grouped panel that is not force hidden and whose group allows panel
			// docking.
			return (ParentGroup != null && (ParentGroup.AllowsPanelDocking() && !IsForceHidden()));
		}

		internal bool IsCloseButtonVisible()
		{
			// Members of a static group follow the group, or show no close button when it is not
			// an auto-hide group. Otherwise CloseButtonVisible decides, with Default taken from
			// the manager and true without one.
			if (ParentGroup != null && ParentGroup.StaticGroup)
			{
				if (!ParentGroup.ShouldBeAnAutoHidePanel)
					return false;

				return ParentGroup.IsCloseButtonVisible();
			}

			if (this.CloseButtonVisible == InheritableBoolean.Default)
			{
				if (PanelManager != null)
					return PanelManager.DefaultPanelSettings.CloseButtonVisible;
			}
			else if (this.CloseButtonVisible == InheritableBoolean.False)
				return false;

			return true;
		}

		/// <summary>
		/// Returns false for a disabled panel, inherits from the group otherwise, and true at the
		/// top level when enabled.
		/// </summary>
		internal bool IsCaptionButtonEnabled()
		{
			if (!base.Enabled)
				return false;

			if (ParentGroup != null)
			{
				return ParentGroup.IsCaptionButtonEnabled();
			}
			
			return true;
		}
		internal bool IsFloating()
		{
			// Unlike IsUndocked, this treats every grouped panel as not floating, because
			// GetFloatingWindow places the window at the top-level panel. Only a top-level panel's
			// own state is tested.
			if (ParentGroup != null)
				return false;

			return _dockState == PanelDockState.Floating;
		}

		internal bool IsUndocked()
		{
			return DockState == PanelDockState.Floating;
		}

		private bool CanSerializePanelCollection()
		{
			// False while the manager's _inDesigner flag is set; true otherwise, including when
			// there is no manager.
			if (PanelManager != null && PanelManager._inDesigner)
				return false;

			return true;
		}
		protected override void OnResize(EventArgs e)
		{
			// The layout is refreshed before base raises Resize. A top-level panel then records
			// its new size in the area of its current state, so a size is kept for each state.
			UpdateRelationships();
			base.OnResize (e);
			if (PropertiesSerializationAllowed())
				GetCurrentArea().Data.Size = this.Size;
		}

		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			
			UpdateRelationships();
		}
		
		protected override void OnTextChanged(EventArgs e)
		{
			// Only a panel with a caption needs relayout for new text. The group is re-laid out as
			// well, and an auto-hide panel's tab in the strip is rebuilt.
			if (HasCaption)
			{
				RefreshLayout();
			}

			if (this.ParentGroup != null)
				ParentGroup.UpdateRelationships();

			if (PanelManager != null && AutoHide)
				PanelManager.UpdateAutoHideStrip();

			base.OnTextChanged (e);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);

			this.Invalidate();
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// Caption buttons get the move first and can consume it. An armed caption drag starts
			// once the pointer leaves the drag box. While resizing, the bar follows the pointer
			// and base MouseMove is not raised.
			if (this._captionButtonCollection != null && this._captionButtonCollection.OnMouseMove(e))
				return;

			if (!_dragRectangle.IsEmpty)
			{
				if (!_dragRectangle.Contains (e.X, e.Y))
				{
					OnStartDragging();
				}
			}

			if (_resizeMode != ResizeMode.NoResize)
				Dragging(e.X, e.Y);
			else
				base.OnMouseMove(e);
		}

		/// <summary>
		/// A press on a caption button presses it; on the sizing bar it starts a resize; on the
		/// caption it arms a drag of the panel. The panel is activated in the last two cases.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (this._captionButtonCollection != null && this._captionButtonCollection.OnMouseDown(e))
				return;

			// Only the left button, with a manager present, resizes or arms a drag. Example: with
			// a 4 by 4 system drag size and a press at (50, 10), the drag box is (48, 8, 4, 4);
			// moving to (53, 10) leaves it and starts the drag. Starting a resize returns before
			// Activate and base are called.
			if (e.Button == System.Windows.Forms.MouseButtons.Left && PanelManager != null)
			{
				ResizeMode resizeMode = GetResizeMode(e.X, e.Y);
				if (resizeMode != ResizeMode.NoResize)
				{
					BeginSizing(resizeMode, e.X, e.Y);
					return;
				}
				if (this._captionButtonCollection != null && this._captionButtonCollection.CaptionBounds.Contains(e.X, e.Y) && OkToDrag())
				{
					Size dragSize = System.Windows.Forms.SystemInformation.DragSize;
					_dragRectangle = new Rectangle(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height);
				}
				Activate();
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Starts moving the sizing bar: it may go from the panel's minimum size to its maximum (or
		/// the container's edge); EndSizing sizes the panel by how far it went.
		/// </summary>
		private void BeginSizing(ResizeMode resizeMode, int x, int y)
		{
			// Left dock example: the panel spans screen X 0 to 200, minimum width 40, bar 4, no
			// maximum, container right edge 800. The bar may then move from X 40 to 800. With a
			// maximum width of 300, the right limit is min(0 + 300, 800) = 300. A right dock
			// mirrors this leftwards from the panel's right edge, and top and bottom docks do the
			// same along Y.
			Rectangle panelBounds = RectangleToScreen(ClientRectangle);
			Rectangle area = Parent != null ? Parent.RectangleToScreen(Parent.ClientRectangle) : panelBounds;
			Size minimum = GetMinimumSize();
			Size maximum = GetMaximumSize();
			int size = this.SizingBarSize;
			switch (DockStyle)
			{
				case PanelDockStyle.Left:
					_sizingBounds = Rectangle.FromLTRB(panelBounds.Left + Math.Max(minimum.Width, size), panelBounds.Top,
						maximum.Width > 0 ? Math.Min(panelBounds.Left + maximum.Width, area.Right) : area.Right, panelBounds.Bottom);
					break;
				case PanelDockStyle.Right:
					_sizingBounds = Rectangle.FromLTRB(maximum.Width > 0 ? Math.Max(panelBounds.Right - maximum.Width, area.Left) : area.Left,
						panelBounds.Top, panelBounds.Right - Math.Max(minimum.Width, size), panelBounds.Bottom);
					break;
				case PanelDockStyle.Top:
					_sizingBounds = Rectangle.FromLTRB(panelBounds.Left, panelBounds.Top + Math.Max(minimum.Height, size), panelBounds.Right,
						maximum.Height > 0 ? Math.Min(panelBounds.Top + maximum.Height, area.Bottom) : area.Bottom);
					break;
				default:
					_sizingBounds = Rectangle.FromLTRB(panelBounds.Left, maximum.Height > 0 ? Math.Max(panelBounds.Bottom - maximum.Height, area.Top) : area.Top,
						panelBounds.Right, panelBounds.Bottom - Math.Max(minimum.Height, size));
					break;
			}
			// The start point is taken from the splitter strip, not the pointer, and the bar is
			// marked erased so the first Dragging draws without erasing. The manager is notified,
			// the mouse is captured, and the message filter is added under an UnmanagedCode
			// assertion before the first bar is drawn.
			_resizeMode = resizeMode;
			_sizingBarDifferenceFromLocation = RectangleToScreen(_splitterBounds).Location;
			_sizingBarBounds = Rectangle.Empty;
			_sizingBarErased = true;
			this.PanelManager.OnPanelSizing("BeginSizing", this);
			ControlUtil.SetCapture(this, true);
			_bitmapDragger = new SizingMessageFilter(this);
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				System.Windows.Forms.Application.AddMessageFilter(_bitmapDragger);
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			Dragging(x, y);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{		
			if (this._captionButtonCollection != null && this._captionButtonCollection.OnMouseUp(e))
				return;

			// On every button-up the caption buttons do not consume, a running resize is applied,
			// the caption drag is disarmed and capture is released.
			if (_resizeMode != ResizeMode.NoResize)
				EndSizing(e.X, e.Y, false);

			_dragRectangle = System.Drawing.Rectangle.Empty;
			ControlUtil.SetCapture(this, false);
			base.OnMouseUp (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			//--Force the buttons to update its hot state.
			if (this._captionButtonCollection != null)
				this._captionButtonCollection.OnMouseLeave();

			base.OnMouseLeave (e);
		}

		protected override void OnEnter(System.EventArgs e)
		{
			// The layout is redone on entering and leaving, because caption styles depend on focus
			// (see GetCaptionFormatStyle).
			RefreshLayout();
			base.OnEnter(e);
		}

		protected override void OnLeave(System.EventArgs e)
		{
			RefreshLayout();
			base.OnLeave(e);
		}

		private void OnStartDragging()
		{
			// A member whose group drags as a group starts the drag for the group, and only if the
			// group allows it; otherwise this panel is dragged. The start point passed is the
			// centre of the drag box, which is the original mouse-down point. The box is cleared
			// in every case, so a refused group drag is not retried.
			if (ParentGroup != null && ParentGroup.DragsAsGroup())
			{
				if (ParentGroup.OkToDrag())
					PanelManager.OnStartDrag(ParentGroup, _dragRectangle.X + _dragRectangle.Width/2, _dragRectangle.Y + _dragRectangle.Height/2);
			}
			else
			{
				PanelManager.OnStartDrag(this, _dragRectangle.X + _dragRectangle.Width/2, _dragRectangle.Y + _dragRectangle.Height/2);
			}

			_dragRectangle = System.Drawing.Rectangle.Empty;
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Without a manager only base painting runs. Otherwise the background of the splitter
			// strip is drawn first, then the border, then the caption.
			if (PanelManager == null)
			{
				base.OnPaint (e);
				return;
			}

			if (!_splitterBounds.IsEmpty)
				PanelManager.PanelLayoutStyle.DrawBackground(e.Graphics, this, _splitterBounds);

			//Draw the border panel if needed.
			if (ShouldPanelBeDrawnWithBorder())
			{
				//--Calculate the bounds to draw the border.
				Rectangle brd = _displayRectangle;
				// The border rectangle sits one pixel outside the display rectangle. Inside a
				// group, each edge the group does not flag is pushed one more pixel out; with no
				// edge flagged, the rectangle grows by 2 in both width and height.
				brd.Inflate(1, 1);

				//-- Check whether we are a member of a group to adjust
				//-- its bounds

				if (ParentGroup != null)
				{
					BorderEdges edge = ParentGroup.GetBorderEdge(this);//--The order is very important.
					if ((edge & BorderEdges.Bottom) == 0)
						brd.Height += 1;
					if ((edge & BorderEdges.Top) == 0)
					{
						brd.Y -= 1;
						brd.Height  += 1;
					}
					if ((edge & BorderEdges.Left) == 0)
					{
						brd.X -= 1;
						brd.Width += 1;
					}
					if ((edge & BorderEdges.Right) == 0)
						brd.Width += 1;
				}
				
				PanelManager.PanelLayoutStyle.DrawPanelBorder(e.Graphics, this, brd);
			} 
			
			this.DrawCaption(e.Graphics);
			base.OnPaint (e);
		}

		internal void SetParentGroup(UIPanelGroup newParent)
		{
			// Goes through the ParentGroup setter, which moves the panel between collections.
			if (newParent != ParentGroup)
			{
				ParentGroup = newParent;
			}
		}

		protected virtual void OnPanelManagerChanging()
		{

		}

		protected virtual void OnPanelManagerChanged()
		{
			// A group owned by another manager is dropped, and auto-hide is applied again for the
			// new manager. Initialization then ends (when layout is not suspended) and the panel
			// is reparented.
			if (ParentGroup != null && ParentGroup.PanelManager != PanelManager)
				ParentGroup = null;

			if (_autoHide)
			{
				OnAutoHideChanged();
			}
			EndInitialize();
			OnHolderChanged();
		}

		internal void OnHolderChanged()
		{
			// The central reparenting step. An auto-hide panel loses any floating window and goes
			// into its auto-hide container, which may be null. Otherwise the floating window is
			// kept only for a top-level floating panel with a manager. The panel then goes into
			// its group; nowhere without a manager; into a newly created floating window when
			// floating at top level; or else into the manager's container.
			if (_holderChangedSuspended)
				return;

			if (AutoHide)
			{
				DisposeFloatingWindow();

				SetParent2(_autoHidePanelForm);
			}
			else
			{
				if (!(ParentGroup == null && IsUndocked() && PanelManager != null && !AutoHide))
				{
					DisposeFloatingWindow();
				}

				if (ParentGroup != null)
				{
					SetParent2(ParentGroup);
				}
				else if (PanelManager == null)
				{
					SetParent2(null);
				}
				else
				{
					if (ParentGroup == null && _dockState == PanelDockState.Floating)
					{
						// An empty non-static floating group gets no window, and this return also
						// skips the docking and layout updates below.
						if ((this is UIPanelGroup) && ((UIPanelGroup)this).Panels.Count == 0 && !((UIPanelGroup)this).StaticGroup)
							return;

						InitFloatingWindow();
					}
					else
						SetParent2(PanelManager.ContainerControl);
				}
			}

			UpdatePanelDock();
			UpdateRelationships();			
		}

		private void UpdatePanelDock()
		{
			// Only a top-level, docked, non-auto-hide panel uses Windows Forms docking, mapped
			// edge for edge. Any other panel gets DockStyle.None.
			if (ParentGroup == null && _dockState == PanelDockState.Docked && !AutoHide)
			{
				switch (DockStyle)
				{
					case(PanelDockStyle.Top):
						SetDock(System.Windows.Forms.DockStyle.Top);
						break;
					case(PanelDockStyle.Bottom):
						SetDock(System.Windows.Forms.DockStyle.Bottom);
						break;
					case(PanelDockStyle.Fill):
						SetDock(System.Windows.Forms.DockStyle.Fill);
						break;
					case(PanelDockStyle.Left):
						SetDock(System.Windows.Forms.DockStyle.Left);
						break;
					case(PanelDockStyle.Right):
						SetDock(System.Windows.Forms.DockStyle.Right);
						break;
				}
			}
			else
			{
				this.SetDock(System.Windows.Forms.DockStyle.None);
			}
		}

		internal bool IsMixedDock()
		{
			// For left and right docks the sizing axis is the width; for other docks it is the
			// height.
			return this.DockStyle == PanelDockStyle.Left || this.DockStyle == PanelDockStyle.Right;
		}

		private bool CanPanelDockTo(PanelDockStyle newStyle)
		{
			return true;
		}

		protected virtual void OnDockStyleChanged()
		{
			UpdatePanelDock();
			UpdateRelationships();
			// A Fill panel cannot float, so it is forced back to Docked. The setter ignores this
			// when the panel is already Docked.
			if (this.DockStyle == PanelDockStyle.Fill)
				DockState = PanelDockState.Docked;
		}

		public virtual Size GetMaximumSize()
		{
			// -1 becomes 0, and callers treat 0 as no limit by testing for values above 0.
			Size size = _maximumSize;

			//--Reset the maximum size and minimum
			if (size.Width == -1)
				size.Width = 0;
			if (size.Height == -1)
				size.Height = 0;

			return size;
		}

		private Size RequiredMaximumSize
		{
			get
			{
				// When the panel has a splitter strip, a limited dimension on the sizing axis
				// grows by the bar thickness. Example: left dock, maximum width 300 and bar 4 give
				// 304; an unlimited 0 stays 0.
				Size maximum = this.GetMaximumSize();

				if (this.IsMixedDock())
				{
					if (!_splitterBounds.IsEmpty && maximum.Width > 0)
						maximum.Width += this.SizingBarSize;
				}
				else
				{
					if (!_splitterBounds.IsEmpty && maximum.Height > 0)
						maximum.Height += this.SizingBarSize;
				}

				return maximum;
			}
		}

		public virtual Size GetMinimumSize()
		{
			// -1 becomes 40 in each dimension.
			Size size = _minimumSize;

			//--The size is initialized because we always need a minimum size.
			if (size.Width == -1)
				size.Width = 40;
			if (size.Height == -1)
				size.Height = 40;

			return size;
		}

		private Size RequiredMinimumSize
		{
			get
			{
				// The bar thickness is added on the sizing axis whenever a splitter strip exists.
				// Example: minimum (-1, -1), left dock and bar 4 give (44, 40).
				Size minimum = this.GetMinimumSize();

				if (this.IsMixedDock())
				{
					if (!_splitterBounds.IsEmpty)
						minimum.Width += this.SizingBarSize;
				}
				else
				{
					if (!_splitterBounds.IsEmpty)
						minimum.Height += this.SizingBarSize;
				}

				return minimum;
			}
		}

		protected virtual void OnClosedChanged()
		{
			// Skipped while layout is suspended, which includes having no manager. OnEndInitialize
			// applies visibility later.
			if (IsLayoutSuspended())
				return;

			PanelManager.UpdateOnPanelCloseStateChanged(this);
			UpdateVisibility();
		}

		protected virtual bool GetVisibilityCore()
		{
			return !Closed;
		}

		internal void UpdateVisibility()
		{
			//--Sets the visibility of the control.
			bool visible = this.GetVisibilityCore();

			// A top-level floating panel with a window shows or hides the window according to
			// GetVisibilityCore, and the panel itself according to Closed. A closed or auto-hide
			// panel is hidden in place; any other panel is docked again and shown. The auto-hide
			// container, the strip and the group are refreshed whichever branch ran.
			if (this.IsFloating() && _floatingWindow != null)
			{
				_floatingWindow.Visible = visible;
				base.Visible = (!this.Closed);
			}
			else if (visible == false || this.AutoHide == true)
			{
				base.Visible = false;
			}
			else
			{
				UpdatePanelDock();
				base.Visible = true;
			}

			//This should always be called.
			if (_autoHidePanelForm != null)
			{
				_autoHidePanelForm.hide(false);
			}

			if (_autoHideStrip != null)
			{
				_autoHideStrip.UpdateVisibility();
			}

			if (this.ParentGroup != null)
			{
				this.ParentGroup.UpdateRelationships();
				this.ParentGroup.UpdateMinimumMaximumBoundsSize();
			}
		}

		protected virtual void OnAutoHideChanged()
		{
			// The manager is notified, the panel is reparented and its visibility set. Then the
			// group, or the panel itself at top level, is re-laid out, and finally the strip is
			// rebuilt for a panel that is now auto-hide.
			if (PanelManager != null)
				PanelManager.UpdatePanelAutoHide(this, AutoHide);

			OnHolderChanged();
			UpdateVisibility();

			if (this.ParentGroup != null)
			{
				this.ParentGroup.UpdateRelationships();
				this.ParentGroup.UpdateMinimumMaximumBoundsSize();
				this.ParentGroup.OnHolderChanged();
			}
			else
			{
				this.UpdateRelationships();
			}

			if (AutoHide && PanelManager != null)
				PanelManager.UpdateAutoHideStrip();
		}

		internal void UpdateMinimumMaximumBoundsSize()
		{
			// Only top-level, non-Fill panels are clamped. A floating panel is clamped in both
			// dimensions, a left or right dock only in width, and a top or bottom dock only in
			// height. Example: a left dock with the default minimum and a 4-pixel bar has a width
			// of 30 raised to 44; with no maximum, the width is never cut down.
			if (this.PropertiesSerializationAllowed())
			{
				if (this.DockStyle != PanelDockStyle.Fill)
				{
					//set the new maximum size and minimum size.
					Size maximum = this.RequiredMaximumSize;
					Size minimum = this.RequiredMinimumSize;

					Size size = this.Size;
					if (IsUndocked() || this.IsMixedDock())
					{
						if (maximum.Width > 0 && size.Width > maximum.Width)
							size.Width = maximum.Width;
						
						if (size.Width < minimum.Width)
							size.Width = minimum.Width;
					}
						
					if (IsUndocked() || !this.IsMixedDock())
					{
						if (maximum.Height > 0 && size.Height > maximum.Height)
							size.Height = maximum.Height;
						if (size.Height < minimum.Height)
							size.Height = minimum.Height;
					}

					this.Size = size;
				}
			}
		}

		internal bool OkToDrag()
		{
			// Auto-hide panels and members of a static non-auto-hide group cannot drag. Default
			// needs a manager, refuses a docked top-level Fill panel, and otherwise follows the
			// manager's AllowPanelDrag. True refuses only a top-level Fill panel, and False
			// refuses.
			if (AutoHide)
				return false;

			if (ParentGroup != null && ParentGroup.StaticGroup && !ParentGroup.ShouldBeAnAutoHidePanel)
				return false;

			if (this.AllowPanelDrag == InheritableBoolean.Default)
			{
				if (PanelManager == null)
					return false;

				if (PropertiesSerializationAllowed() && DockStyle == PanelDockStyle.Fill && DockState == PanelDockState.Docked)
				{
					return false;
				}

				return PanelManager.AllowPanelDrag;
			}
			else if (this.AllowPanelDrag == InheritableBoolean.True)
			{
				if (PropertiesSerializationAllowed() && DockStyle == PanelDockStyle.Fill)
				{
					return false;
				}

				return true;
			}

			return false;
		}

		internal bool AcceptPanel()
		{
			// Closed, auto-hide and top-level Fill panels refuse drops. Otherwise False and True
			// answer directly, and Default follows the manager, refusing when there is none.
			if (Closed || AutoHide)
				return false;

			if (ParentGroup == null && DockStyle == PanelDockStyle.Fill)
				return false;

			switch (_allowPanelDrop)
			{
				case InheritableBoolean.False:
					return false;
				case InheritableBoolean.True:
					return true;
				default:
					if (PanelManager == null)
						return false;

					return PanelManager.AllowPanelDrop;
			}
			
		}

		internal bool CanChangeClosed()
		{
			// Without a manager, every change is allowed; with one, the manager decides.
			return (PanelManager == null || PanelManager.CanClosePanel(this));
		}

		internal bool CanChangeAutoHide()
		{
			return (PanelManager == null || PanelManager.CanAutoHidePanel(this));
		}

		internal System.Drawing.Font GetCaptionFont(UIFormatStyle style)
		{
			System.Drawing.Font propFont;

			// The base font comes from the manager's container control when there is one, or from
			// the panel otherwise; the style then derives the caption font from it.
			if (PanelManager != null && PanelManager.ContainerControl != null)
				propFont = PanelManager.ContainerControl.Font;
			else
				propFont = this.Font;

			return style.GetFont(propFont);
		}

		internal int GetCaptionBarHeight()
		{
			// Precedence: the panel's own height, then the manager's default height, then the
			// layout style's measure using the current caption style and font. A measure of -1, or
			// no manager, gives 0.
			if (_captionHeight != -1)
				return _captionHeight;

			if (PanelManager != null && PanelManager.DefaultPanelSettings.CaptionHeight != -1)
				return PanelManager.DefaultPanelSettings.CaptionHeight;

			UIFormatStyle captionStyle = this.GetCaptionFormatStyle(this.ContainsFocus, this.IsFloating(), base.Enabled);
			System.Drawing.Font font = GetCaptionFont(captionStyle);
			int size = -1;
			if (PanelManager != null)
				size = PanelManager.PanelLayoutStyle.GetCaptionSize(this, font, captionStyle);

			if (size == -1)
				size = 0;
			return size;
		}

		protected virtual void RefreshLayout()
		{
			// Nothing is recomputed without a manager or while the panel is hidden, so the
			// rectangles keep their last values. OnVisibleChanged runs this again once the panel
			// is shown.
			if (PanelManager == null || !base.Visible)
				return;

			// A top-level panel docked to a side has its sizing bar on the edge towards the
			// container's centre; the border lies one pixel inside what is left.
			Rectangle display = this.ClientRectangle;
			_splitterBounds = Rectangle.Empty;
			// Example: left dock, client 200 by 300, bar 4, with a border. The splitter is (196,
			// 0, 4, 300) and the display rectangle is (1, 1, 194, 298).
			if (ParentGroup == null && _dockState == PanelDockState.Docked && !AutoHide)
			{
				int size = this.SizingBarSize;
				switch (DockStyle)
				{
					case PanelDockStyle.Left:
						_splitterBounds = new Rectangle(display.Right - size, display.Y, size, display.Height);
						display.Width -= size;
						break;
					case PanelDockStyle.Right:
						_splitterBounds = new Rectangle(display.X, display.Y, size, display.Height);
						display.X += size;
						display.Width -= size;
						break;
					case PanelDockStyle.Top:
						_splitterBounds = new Rectangle(display.X, display.Bottom - size, display.Width, size);
						display.Height -= size;
						break;
					case PanelDockStyle.Bottom:
						_splitterBounds = new Rectangle(display.X, display.Y, display.Width, size);
						display.Y += size;
						display.Height -= size;
						break;
				}
			}
			if (ShouldPanelBeDrawnWithBorder())
				display.Inflate(-1, -1);
			_displayRectangle = display;

			this._clientRectangleWithoutCaption = this.DisplayRectangle;

			if (HasCaption)
			{
				// The caption object is recreated on each pass. The area below it overlaps the
				// caption by one pixel: a 20-pixel caption moves the top down by 19, giving Y 20
				// and height 279 in the example above.
				this._captionButtonCollection = new PanelCaption(this);

				_clientRectangleWithoutCaption.Y += _captionButtonCollection.CaptionBounds.Height - 1;
				_clientRectangleWithoutCaption.Height -= _captionButtonCollection.CaptionBounds.Height - 1;
			}
			else
				this._captionButtonCollection = null;
            this.InvalidateBackground();
		}

		internal void SuspendHolderChanged()
		{
			_holderChangedSuspended = true;
		}

		internal void ResumeHolderChanged()
		{
			_holderChangedSuspended = false;
			// Clearing the flag before calling OnHolderChanged lets the reparenting that was held
			// back run now.
			OnHolderChanged();
			UpdateRelationships();
		}

		internal UIFormatStyle GetCaptionFormatStyle(bool isControlFocused, bool isFloating, bool enabled)
		{
			UIFormatStyle newStyle;

			// Layers, each appended over the previous: the manager's default for the resolved
			// caption style (or an empty style), then the panel's own caption style. After that
			// comes either the manager's disabled style, or, for a focused panel that uses active
			// styling, the manager's active style followed by the panel's active style.
			if (PanelManager != null)
				newStyle = PanelManager.GetDefaultStyle(this.CaptionStyle2003, false);
			else
				newStyle = new UIFormatStyle();

			newStyle = newStyle.Append(this._captionFormatStyle);

			if (!enabled)
			{
				if (PanelManager != null)
					newStyle = newStyle.Append(PanelManager.GetDisabledCaptionFormatStyle());
			}
			else if (isControlFocused && DrawCaptionFormatActive)
			{
				if (PanelManager != null)
					newStyle = newStyle.Append(PanelManager.GetActiveCaptionFormatStyle());
				newStyle = newStyle.Append(this._captionDockFormatStyle);
			}

			return newStyle;
		}

		internal UIFormatStyle GetInfoTextFormatStyle(bool isControlFocused, bool isFloating)
		{
			// Info text adds the manager's info-text style and then the panel's own on top of the
			// caption layers.
			UIFormatStyle newStyle = GetCaptionFormatStyle(isControlFocused, isFloating, base.Enabled);

			if (PanelManager != null)
				newStyle = newStyle.Append(PanelManager.DefaultPanelSettings.InfoTextFormatStyle);

			newStyle = newStyle.Append(this._infoTextFormatStyle);
			
			return newStyle;
		}

		internal int SizingBarSize
		{
			get
			{
				// Uses the manager's SplitterSize, or 4 without a manager. The splitter strip,
				// sizing range and drop previews here are all measured with it.
				if (PanelManager != null)
					return PanelManager.SplitterSize;
				return 4;
			}
		}

		#region ISupportInitialize Members

		void System.ComponentModel.ISupportInitialize.BeginInit()
		{
			// Initialization spans BeginInit to EndInit, and nested BeginInit calls do not stack.
			if (!_initializing)
			{
				_initializing = true;
			}
		}

		void System.ComponentModel.ISupportInitialize.EndInit()
		{
			if (_initializing)
			{
				// EndInit checks the parent and then calls OnEndInitialize directly, without the
				// layout-suspension check that EndInitialize makes.
				_initializing = false;
				
				CheckParent();
				OnEndInitialize();
			}
		}
		#endregion

		/// <summary>
		/// Reads the panel settings from a layout.
		/// </summary>
		/// <param name="reader"></param>
		protected void Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
		{
			// Values missing from the layout fall back to their defaults, and a missing Id gets a
			// new Guid. Fields are written directly, so the setters' validation and relayout do
			// not run. AutoHide, Text and Name go through their properties and raise their side
			// effects.
			this._id = (Guid)JanusLayoutReader.GetPropertyValue(reader, "Id", typeof(Guid), Guid.NewGuid());

			//--Format Styles
			PropertyValue pv = reader["TabFormatStyles"];
			// Without saved tab styles, the old styles object is detached from this owner and
			// replaced by a fresh one. The three caption style objects are reset in place instead.
			if (pv != null)
				pv.DeserializeObject(this._tabStateStyles);
			else
			{
				_tabStateStyles._owner = null;
				_tabStateStyles = new UIStateStyles(this);
			}

			pv = reader["CaptionDockFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(_captionDockFormatStyle);
			else
				_captionDockFormatStyle.Reset();

			pv = reader["CaptionFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(_captionFormatStyle);
			else
				_captionFormatStyle.Reset();

			pv = reader["InfoTextFormatStyle"];
			if (pv != null)
				pv.DeserializeObject(_infoTextFormatStyle);
			else
				this._infoTextFormatStyle.Reset();

			//--Image, Icon, ImageIndex, LargeImage, LargeIcon, LargeImageIndex
			_image = (System.Drawing.Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(System.Drawing.Image), null);
			_largeImage = (System.Drawing.Image)JanusLayoutReader.GetPropertyValue(reader, "LargeImage", typeof(System.Drawing.Image), null);
			_icon = (System.Drawing.Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(System.Drawing.Icon), null);
			_largeIcon = (System.Drawing.Icon)JanusLayoutReader.GetPropertyValue(reader, "LargeIcon", typeof(System.Drawing.Icon), null);
			_imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
			_largeImageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "LargeImageIndex", typeof(int), -1);

			//--Styles, Behaviors
			_captionDisplayMode = (PanelCaptionDisplayMode)JanusLayoutReader.GetPropertyValue(reader, "CaptionDisplayMode", typeof(Janus.Windows.UI.Dock.PanelCaptionDisplayMode), PanelCaptionDisplayMode.UseDefault);
			_autoHideTabDisplay = (TabDisplayMode)JanusLayoutReader.GetPropertyValue(reader, "AutoHideTabDisplay", typeof(Janus.Windows.UI.Dock.TabDisplayMode), TabDisplayMode.UseDefault);
			_captionStyle = (PanelCaptionStyle)JanusLayoutReader.GetPropertyValue(reader, "CaptionStyle", typeof(Janus.Windows.UI.Dock.PanelCaptionStyle), PanelCaptionStyle.UseDefault);
			_captionVisible = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "CaptionVisible", typeof(InheritableBoolean), InheritableBoolean.Default);

			this._borderCaption = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "BorderCaption", typeof(InheritableBoolean), InheritableBoolean.Default);
			this._borderPanel = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "BorderPanel", typeof(InheritableBoolean), InheritableBoolean.Default);
			this._allowResize = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowResize", typeof(InheritableBoolean), InheritableBoolean.Default);
			this._allowPanelDrag = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowPanelDrag", typeof(InheritableBoolean), InheritableBoolean.Default);
			this._allowPanelDrop = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowPanelDrop", typeof(InheritableBoolean), InheritableBoolean.Default);
			this._closeButtonVisible = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "CloseButtonVisible", typeof(InheritableBoolean), InheritableBoolean.Default);
			this._autoHideButtonVisible = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AutoHideButtonVisible", typeof(InheritableBoolean), InheritableBoolean.Default);
			this._useActiveCaptionStyle = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "UseActiveCaptionStyle", typeof(InheritableBoolean), InheritableBoolean.Default);
			
			this._borderCaptionColor = (System.Drawing.Color)JanusLayoutReader.GetPropertyValue(reader, "BorderCaptionColor", typeof(System.Drawing.Color), Color.Empty);
			this._borderPanelColor = (System.Drawing.Color)JanusLayoutReader.GetPropertyValue(reader, "BorderPanelColor", typeof(System.Drawing.Color), Color.Empty);
			this._captionHeight = (int)JanusLayoutReader.GetPropertyValue(reader, "CaptionHeight", typeof(int), -1);
			this._minimumSize = (System.Drawing.Size)JanusLayoutReader.GetPropertyValue(reader, "MinimumSize", typeof(Size), new Size(-1, -1));
			this._maximumSize = (System.Drawing.Size)JanusLayoutReader.GetPropertyValue(reader, "MaximumSize", typeof(Size), new Size(-1, -1));
			this.AutoHide = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoHide", typeof(bool), false);
			this._closed = (bool)JanusLayoutReader.GetPropertyValue(reader, "Closed", typeof(bool), false);

			// DockStyle is written to the area picked by the state held before the saved DockState
			// is read on the next line.
			GetCurrentArea().DockStyle = (PanelDockStyle)JanusLayoutReader.GetPropertyValue(reader, "DockStyle", typeof(PanelDockStyle), PanelDockStyle.Left);
			_dockState = (PanelDockState)JanusLayoutReader.GetPropertyValue(reader, "DockState", typeof(PanelDockState), PanelDockState.Docked);
			
			Text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
			this._infoText = (string)JanusLayoutReader.GetPropertyValue(reader, "InfoText", typeof(string), "");
			this._captionTextAlignment = (PanelTextAlignment)JanusLayoutReader.GetPropertyValue(reader, "CaptionTextAlignment", typeof(PanelTextAlignment), PanelTextAlignment.UseDefault);
			this._captionImageAlignment = (PanelImageAlignment)JanusLayoutReader.GetPropertyValue(reader, "CaptionImageAlignment", typeof(PanelImageAlignment), PanelImageAlignment.UseDefault);
			this._infoTextAlignment = (PanelTextAlignment)JanusLayoutReader.GetPropertyValue(reader, "InfoTextAlignment", typeof(PanelTextAlignment), PanelTextAlignment.UseDefault);

			string type = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag.Type", typeof(string), "");
			// A recorded type name means the Tag was not a string when saved. The text is
			// converted back with PropertyValue.ConvertValue, and if that fails the Tag stays a
			// string.
			if (type == "")
				base.Tag = JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
			else
			{
				base.Tag = JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
				try
				{
					base.Tag =  PropertyValue.ConvertValue((string)Tag, Type.GetType(type));
				}
				catch{}
			}

			Name = (string)JanusLayoutReader.GetPropertyValue(reader, "Name", typeof(string), "");
		}

		protected void Serialize(JanusLayoutWriter info)
		{
			// Only values that differ from their defaults are written, matching the fallbacks in
			// Deserialize. The Id is always written.
			if (this._tabStateStyles.ShouldSerialize())
				info.AddValue("TabFormatStyles", this._tabStateStyles);

			if (_image != null)
				info.AddValue("Image", _image);

			if (_largeImage != null)
				info.AddValue("LargeImage", _largeImage);

			if (_icon != null)
				info.AddValue("Icon", _icon);

			if (_largeIcon != null)
				info.AddValue("LargeIcon", _largeIcon);

			if (_imageIndex != -1)
				info.AddValue("ImageIndex", this._imageIndex);

			if (_largeImageIndex != -1)
				info.AddValue("LargeImageIndex", this._largeImageIndex);

			if (this._captionDisplayMode != PanelCaptionDisplayMode.UseDefault)
				info.AddValue("CaptionDisplayMode", _captionDisplayMode);

			if (this._autoHideTabDisplay != TabDisplayMode.UseDefault)
				info.AddValue("AutoHideTabDisplay", _autoHideTabDisplay);
 
			if (this._captionStyle != PanelCaptionStyle.UseDefault)
				info.AddValue("CaptionStyle", _captionStyle);

			if (_captionVisible != InheritableBoolean.Default)
				info.AddValue("CaptionVisible", _captionVisible);
			
			info.AddValue("Id", this.Id);
			
			if (!_captionDockFormatStyle.IsEmpty())
				info.AddValue("CaptionDockFormatStyle", this._captionDockFormatStyle);

			if (!_captionFormatStyle.IsEmpty())
				info.AddValue("CaptionFormatStyle", this._captionFormatStyle);

			if (!_infoTextFormatStyle.IsEmpty())
				info.AddValue("InfoTextFormatStyle", this._infoTextFormatStyle);

			if (this._borderCaption != InheritableBoolean.Default)
				info.AddValue("BorderCaption", this._borderCaption);

			if (!_borderCaptionColor.IsEmpty)
				info.AddValue("BorderCaptionColor", this._borderCaptionColor);

			if (this._borderPanel != InheritableBoolean.Default)
				info.AddValue("BorderPanel", this._borderPanel);

			if (!_borderPanelColor.IsEmpty)
				info.AddValue("BorderPanelColor", this._borderPanelColor);
			
			if (_captionHeight != -1)
				info.AddValue("CaptionHeight", _captionHeight);
			
			if (this._minimumSize != new Size(-1, -1))
				info.AddValue("MinimumSize", _minimumSize);

			if (this._maximumSize != new Size(-1, -1))
				info.AddValue("MaximumSize", _maximumSize);

			if (this._allowResize != InheritableBoolean.Default)
				info.AddValue("AllowResize", this._allowResize);

			if (this._allowPanelDrag != InheritableBoolean.Default)
				info.AddValue("AllowPanelDrag", _allowPanelDrag);
 
			if (this.ShouldSerializeAllowPanelDrop())
				info.AddValue("AllowPanelDrop", this._allowPanelDrop);
 
			if (this._closeButtonVisible != InheritableBoolean.Default)
				info.AddValue("CloseButtonVisible", this._closeButtonVisible);
 
			if (this._autoHideButtonVisible != InheritableBoolean.Default)
				info.AddValue("AutoHideButtonVisible", this._autoHideButtonVisible);
 
			if (this._useActiveCaptionStyle != InheritableBoolean.Default)
				info.AddValue("UseActiveCaptionStyle", this._useActiveCaptionStyle);

			if (_autoHide)
				info.AddValue("AutoHide", this._autoHide);

			if (_closed)
				info.AddValue("Closed", this._closed);

			// DockStyle is written only for top-level panels. DockState is written when the stored
			// state is not Docked, using the effective state as the value.
			if (this.PropertiesSerializationAllowed() && DockStyle != PanelDockStyle.Left)
				info.AddValue("DockStyle", DockStyle);
			
			if (_dockState != PanelDockState.Docked)
			    info.AddValue("DockState", DockState);

			if (Text != "")
				info.AddValue("Text", Text);

			if (this._infoText != "")
				info.AddValue("InfoText", this._infoText);

			if (this._captionTextAlignment != PanelTextAlignment.UseDefault)
				info.AddValue("CaptionTextAlignment", this._captionTextAlignment);

			if (this._captionImageAlignment != PanelImageAlignment.UseDefault)
				info.AddValue("CaptionImageAlignment", this._captionImageAlignment);

			if (this._infoTextAlignment != PanelTextAlignment.UseDefault)
				info.AddValue("InfoTextAlignment", this._infoTextAlignment);
			
			// A non-string Tag records the full name of its type so Deserialize can convert it
			// back; the Tag itself is written as it is.
			if (Tag != null)
			{
				if (!(Tag is string))
					info.AddValue("Tag.Type", Tag.GetType().FullName);
				info.AddValue("Tag", Tag);
			}

			string name = Name;
			// When the panel is sited, the site's name is used instead of Name.
			if (Site != null)
				name = Site.Name;			
			if (name != null && name.Length > 0)
				info.AddValue("Name", name);
		}

		internal object Tag2
		{
			get { return _Tag; }
		}

		internal void Tag2Set(object value)
		{
			_Tag = value;
		}
		internal void Setup(UIPanelManager manager, UIPanelGroup group)
		{
			// Only the group is applied, and joining it goes through the ParentGroup setter.
			this.ParentGroup = group;
		}

		#region ISizingFilterOwner Members

		void ISizingFilterOwner.CancelSizing()
		{
			// The filter cancels by ending the resize with canceling set, which erases the bar and
			// keeps the panel's size.
			EndSizing(0, 0, true);
		}

		void ISizingFilterOwner.EraseSizingBar()
		{
			this.EraseSizingBarCore();
		}
		#endregion

		internal void SetParentAreaCore(IPanelContainer newParent)
		{
			// The flag stops UpdateParentArea from relinking the area chain during this change.
			_notInCollection = true;
			this.SetParentArea(newParent);
			_notInCollection = false;
		}

		internal IPanelContainer GetParentArea()
		{
			return _parentGroup;
		}
		internal void SetParentArea(IPanelContainer newParentArea)
		{
			// The field is set to the new container before the panel is removed from the old one,
			// so a call back into this method during Remove finds no change. A panel that joins a
			// group takes the group's dock state, and a panel that leaves every container is
			// removed from its auto-hide strip's form. The hook, reparenting and area relink
			// follow.
			if (this._parentGroup != newParentArea)
			{
				if (_parentGroup != null)
				{
					IPanelContainer temp = _parentGroup;

					this._parentGroup = newParentArea;
					temp.Panels.Remove (this);
				}

				this._parentGroup = newParentArea;

				if (_parentGroup is UIPanelGroup)
				{
					this.ParentGroup = (UIPanelGroup)_parentGroup;
					DockState2SwitchBounds(ParentGroup.DockState);
				}
				else
					this.ParentGroup = null;

				if (_parentGroup == null && _autoHideStrip != null)
					this._autoHideStrip.RemovePanelForm();

				OnParentGroupChanged();
				OnHolderChanged();
				
				UpdateParentArea();
			}
		}
		protected virtual void OnParentGroupChanged()
		{
			
		}

		private void UpdateParentArea()
		{
			// Skipped while _notInCollection is raised. Without a container the area is unlinked;
			// otherwise it is linked under the container's info for the current state.
			if (_notInCollection)
				return;

			if (_parentGroup == null)
			{
				GetCurrentArea().SetParentArea(null);
				return;
			}

			GetCurrentArea().SetParentArea(_parentGroup.GetPanelInfo(_dockState));
		}

		protected override Size DefaultSize
		{
			// Also serves as the floating size while FloatingSize is unset.
			get { return new System.Drawing.Size(200, 200); }
		}

		internal int GetSize()
		{
			// Looks for this panel's area inside the container's info for the current state and
			// uses its size, falling back to the panel's own area when none is found. SetSize
			// writes through the same lookup.
			PanelArea area = GetCurrentArea().FindArea(GetParentArea().GetPanelInfo(_dockState));
			if (area != null)
				return area.GetSize();
			return GetCurrentArea().GetSize();
		}

		internal void SetSize(int value)
		{
			PanelArea area = GetCurrentArea().FindArea(GetParentArea().GetPanelInfo(_dockState));
			if (area != null)
				area.SetSize(value);
			else
				GetCurrentArea().SetSize(value);
		}

		[
		Description("Location of the panel when it acts as a floating panel.")
		]
		public Point FloatingLocation
		{
			get { return _floatingArea.Data.Location; }
			set
			{
				// (-1, -1) marks an unset location. It is stored, but the floating window is not
				// moved to it.
				if (FloatingLocation != value)
				{
					_floatingArea.Data.Location = value;
					//--Adjust the floating window location.
					if (_floatingWindow != null)
					{
						if (FloatingLocation != new Point(-1, -1))
							_floatingWindow.Location = FloatingLocation;
					}
				}
			}
		}

		[
		Description("The size of a panel when its DockState is Floating.")
		]
		public Size FloatingSize
		{
			get
			{
				// An unset (-1, -1) size reads as DefaultSize, 200 by 200. The window is resized
				// to the value read back.
				Size size = _floatingArea.Data.Size;
				if (size == new Size(-1, -1))
					return DefaultSize;
				return size;
			}
			set
			{
				if (FloatingSize != value)
				{
					_floatingArea.Data.Size = value;
					if (_floatingWindow != null)
						_floatingWindow.Size = FloatingSize;
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="FloatingSize"/> is serialized.
		/// </summary>
		public bool ShouldSerializeFloatingSize()
		{
			// True only when the floating area's Data is the area itself and the size differs from
			// DefaultSize.
			return (_floatingArea.Data == _floatingArea) && FloatingSize != DefaultSize;
		}

		/// <summary>
		/// Resets the <see cref="FloatingSize"/> to its default value.
		/// </summary>
		public void ResetFloatingSize()
		{
			this.FloatingSize = DefaultSize;
		}

		internal PanelArea GetCurrentArea()
		{
			// Any state other than Docked uses the floating area.
			if (_dockState == PanelDockState.Docked)
				return _dockableArea;
			return _floatingArea;
		}

		/// <summary>
		/// Determines whether the caption will be displayed at the 
		/// near, center or far position of the caption.
		/// </summary>
		[
		DefaultValue(PanelTextAlignment.UseDefault),
		Category("Caption"),
		Description("Determines the alignment of the text in the panel caption.")
		]
		public PanelTextAlignment TextAlignment
		{
			get { return _captionTextAlignment; }
			set
			{
				if ( !Enum.IsDefined(typeof(PanelTextAlignment), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
				if (value != _captionTextAlignment)
				{
					_captionTextAlignment = value;
					RefreshLayout();
				}
			}
		}

		internal PanelTextAlignment GetCaptionTextAlignment()
		{
			// UseDefault takes the manager's alignment, or Near without a manager. The image
			// alignment below also falls back to Near, and the info text falls back to Far.
			if (_captionTextAlignment == PanelTextAlignment.UseDefault)
			{
				if (PanelManager == null)
					return PanelTextAlignment.Near;

				return PanelManager.DefaultPanelSettings.TextAlignment;
			}
			return _captionTextAlignment;

		}

		/// <summary>
		/// Determines whether the image will be displayed at the 
		/// near, center or far position of the caption.
		/// </summary>
		[
		DefaultValue(PanelImageAlignment.UseDefault),
		Category("Caption"),
		Description("Determines the alignment of the image in the panel caption.")
		]
		public PanelImageAlignment ImageAlignment
		{
			get { return _captionImageAlignment; }
			set
			{
				if (!Enum.IsDefined(typeof(PanelImageAlignment), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
				if (value != this._captionImageAlignment)
				{
					this._captionImageAlignment = value;
					RefreshLayout();
				}
			}
		}

		internal PanelImageAlignment GetCaptionImageAlignment()
		{
			if (_captionImageAlignment == PanelImageAlignment.UseDefault)
			{
				if (PanelManager == null)
					return PanelImageAlignment.Near;
				return PanelManager.DefaultPanelSettings.ImageAlignment;
			}
			return _captionImageAlignment;
		}


		/// <summary>
		/// Gets or sets the alignment of the InfoText property in the caption area.
		/// </summary>
		[
		DefaultValue(PanelTextAlignment.UseDefault),
		Description("Determines the alignment of the InfoText in the panel caption."),
		Category("Caption")
		]
		public PanelTextAlignment InfoTextAlignment
		{
			get { return _infoTextAlignment; }
			set
			{
				if (!Enum.IsDefined(typeof(PanelTextAlignment), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
				if (value != this._infoTextAlignment)
				{
					this._infoTextAlignment = value;
					RefreshLayout();
				}
			}
		}

		internal PanelTextAlignment GetInfoTextAlignment()
		{
			if (_infoTextAlignment == PanelTextAlignment.UseDefault)
			{
				if (PanelManager == null)
					return PanelTextAlignment.Far;
				return PanelManager.DefaultPanelSettings.InfoTextAlignment;
			}
			return _infoTextAlignment;
		}

		/// <summary>
		/// Gets or sets a text to be displayed in the panel caption, separated from the Panel.Text property.
		/// </summary>
		[
		DefaultValue(""),
		Category("Caption"),
		Description("Text to be displayed in the caption of a panel separated from the Panel's Text.")
		]
		public string InfoText
		{
			get { return _infoText;  }
			set
			{
				// Null is refused; the empty string is the default.
				if (value == null)
					throw new ArgumentNullException();

				if (_infoText != value)
				{
					_infoText = value;
					RefreshLayout();
				}
			}
		}

		internal void InvalidateBackground()
		{
			// The invalidated region is the client area minus each child control's bounds, so
			// children are not repainted. The region is disposed after use.
			Region region = new Region(this.ClientRectangle);
			foreach (System.Windows.Forms.Control control in Controls)
			{
				region.Exclude(control.Bounds);
			}
			this.Invalidate(region, false);
			region.Dispose();
		}

        /// <summary>
        /// Grows a client size to an outer size: splitter strip for a docked top-level panel, 2
        /// pixels for a border, caption height minus 1.
        /// </summary>
        public virtual Size CalculateSize(Size clientSize)
        {
            // Example: a top-level, left-docked panel with a 4-pixel bar, a border and a 20-pixel
            // caption turns a 100 by 100 client size into 106 by 121. The caption height comes
            // from the caption object built by the last RefreshLayout.
            Size size = clientSize;
            if (ParentGroup == null && !IsFloating())
            {
                switch (DockStyle)
                {
                    case PanelDockStyle.Top:
                    case PanelDockStyle.Bottom:
                        size.Height += this.SizingBarSize;
                        break;
                    case PanelDockStyle.Left:
                    case PanelDockStyle.Right:
                        size.Width += this.SizingBarSize;
                        break;
                }
            }
            if (ShouldPanelBeDrawnWithBorder())
            {
                size.Width += 2;
                size.Height += 2;
            }

            if (_captionButtonCollection != null)
            {
                size.Height += _captionButtonCollection.CaptionBounds.Height - 1;
            }
            return size;
        }

	    #region Temporary

	    private Janus.Windows.UI.Internal.CustomToolTip _tooltipString = null;

	    private System.Windows.Forms.ToolTip _tooltipControl = null;
	    internal void RemoveTooltip()
	    {
		    // Hides and drops the custom tip and disposes the standard ToolTip; either one may be
		    // absent.
		    if (_tooltipString != null)
		    {
			    _tooltipString.HideTip();
			    _tooltipString = null;
		    }

		    if (_tooltipControl != null)
		    {
			    _tooltipControl.Dispose();
			    _tooltipControl = null;
		    }
	    }

	    internal void SetToolTipString(string value)
	    {
		    // An empty string, or design mode, removes any tip. Otherwise the custom tip is
		    // created and shown once and then updated with ShowTip, or a standard ToolTip is
		    // created once and reused.
		    if (value.Length <= 0 || base.DesignMode)
		    {
			    RemoveTooltip();
		    }
		    else
		    {
			    if (ToolTipUtil.UseCustomToolTip())
			    {
				    if (_tooltipString == null)
				    {
					    _tooltipString = new Janus.Windows.UI.Internal.CustomToolTip(this.Font);
					    _tooltipString.SetAnimated(false);
					    _tooltipString.Show(value, this);
				    }
				    else
				    {
					    _tooltipString.ShowTip(value);
				    }
			    }
			    else
			    {
				    if (_tooltipControl == null)
				    {
					    _tooltipControl = new System.Windows.Forms.ToolTip();
				    }

				    _tooltipControl.SetToolTip(this, value);
			    }
		    }
	    }

	    internal System.Drawing.Rectangle GetClientRectangleWithoutCaption()
	    {
		    return _clientRectangleWithoutCaption;
	    }

	    private PanelDropInfo GetPanelInfoFromPoint(System.Drawing.Point point)
	    {
		    // The drop target is the area below the caption, or the whole display area for the tab
		    // group style tested here.
		    System.Drawing.Rectangle bounds = this._clientRectangleWithoutCaption;
		    if( this.PanelManager.DefaultTabGroupStyle == TabGroupStyle.VisualStudio2005 )
			    bounds = _displayRectangle;
		    if (bounds.Contains(point))
		    {
			    PanelDropInfo info = new PanelDropInfo();

			    Rectangle b = DisplayRectangle;

			    // The preview rectangle includes the border, and inside an auto-hide group it
			    // takes the group's display height.
			    if (HasBorderPanel)
				    b.Inflate(1, 1);
			    if (ParentGroup != null && ParentGroup.ShouldBeAnAutoHidePanel)
			    {
				    b.Height = ParentGroup.DisplayRectangle.Height;
			    }

			    // A 12-pixel band along each edge picks the split. The left and top bands put the
			    // dropped panel first (order 0), with vertical or horizontal tiles respectively;
			    // the right and bottom bands put it second (order 1). The interior returns null.
			    // Example: a preview 200 wide with a 4-pixel bar becomes 98 wide, and for the
			    // right band it is moved right by 102.
			    if (point.X < this._clientRectangleWithoutCaption.X + 12)
			    {
				    info.GroupStyle = PanelGroupStyle.VerticalTiles;
				    info.Order = 0;
				    b.Width = (b.Width - SizingBarSize) / 2;
			    }
			    else if (point.Y < this._clientRectangleWithoutCaption.Y + 12)
			    {
				    info.GroupStyle = PanelGroupStyle.HorizontalTiles;
				    info.Order = 0;
				    b.Height = (b.Height - SizingBarSize) / 2;
			    }
			    else if (point.X > this._clientRectangleWithoutCaption.Right - 12)
			    {
				    info.GroupStyle = PanelGroupStyle.VerticalTiles;
				    info.Order = 1;
				    b.Width = (b.Width - SizingBarSize) / 2;
				    b.X = b.Right + SizingBarSize;
			    }
			    else if (point.Y > this._clientRectangleWithoutCaption.Bottom - 12)
			    {
				    info.GroupStyle = PanelGroupStyle.HorizontalTiles;
				    info.Order = 1;
				    b.Height = (b.Height - SizingBarSize) / 2;
				    b.Y = b.Bottom + SizingBarSize;
			    }
			    else
				    return null;

			    info.TransparentTabGroupDrop = true;
			    info.Panel = this;
			    info.PreviousDockStyle = DockStyle;
			    info.PreviousState = _dockState;

			    // The preview is converted to screen coordinates, like the point the drop target
			    // was asked about.
			    b.Location = base.PointToScreen(b.Location);
			    info.TransparentTabGroupDropRectangle = b;
			    return info;
		    }

		    return null;
	    }

	    #endregion

	    public override System.Windows.Forms.BindingContext BindingContext
	    {
		    get
		    {
			    // Sharing the container's BindingContext puts data-bound controls inside panels on
			    // the same currency managers as the container, wherever the panel is hosted.
			    if (PanelManager != null && PanelManager.ContainerControl != null)
				    return PanelManager.ContainerControl.BindingContext;

			    return base.BindingContext;
		    }
	    }

	    #region IPanelDropTarget Members

        PanelDropInfo IPanelDropTarget.GetDropInfo(UIPanelBase panel, Point screenPoint)
        {
           // The screen point is converted to client coordinates for GetPanelInfoFromPoint; the
           // dragged panel is not consulted.
           return GetPanelInfoFromPoint(PointToClient(screenPoint));
        }

	    #endregion

        #region Miscellaneous properties.

        /// <summary>
	    /// Gets a value determining whether to display the caption area in the panel
	    /// </summary>
	    protected virtual bool HasCaption
	    {
		    get
		    {
			    // False hides the caption. Default follows the manager, or shows the caption when
			    // there is no manager. True shows it.
			    switch (_captionVisible)
			    {
				    case InheritableBoolean.False:
					    return false;
				    case InheritableBoolean.Default:
					    if (this.PanelManager != null)
						    return PanelManager.DefaultPanelSettings.CaptionVisible;
					    break;
			    }

			    return true;
		    }
	    }

	    internal void DoPanelButtonClick(PanelButtonType buttonType)
	    {
		    switch (buttonType)
		    {
			    // A group may handle the button for its active panel and return true. Otherwise
			    // the close button closes this panel, and the auto-hide button toggles AutoHide,
			    // activating the panel when it is pinned again.
			    case PanelButtonType.CloseButton:
				    if (ParentGroup != null && ParentGroup.CloseActivePanelOnly(this))
					    return;
				    Closed = true;
				    break;
			    case PanelButtonType.AutoHideButton:
				    if( this.ParentGroup != null && this.ParentGroup.AutoHideActivePanel( this ) )
					    return;
				    this.AutoHide = !AutoHide;
				    if (!AutoHide)
					    Activate();
				    break;
		    }
	    }

	    internal void DoCaptionButtonClick(System.Drawing.Rectangle bounds, PanelButtonType buttonType)
	    {
		    switch (buttonType)
		    {
			    // Only the caption buttons of grouped panels act; the group handles the click,
			    // given the button's bounds.
			    case PanelButtonType.CaptionButton:
                    if (ParentGroup != null)
                        ParentGroup.CaptionButtonClick(this, bounds);
				    break;
		    }
	    }

	    private void DrawCaption(Graphics graphics)
	    {
		    if (this._captionButtonCollection == null || PanelManager == null)
			    return;
		    
			// A group may draw a member's caption itself and return true. Otherwise the caption
			// paints at offset (0, 0).
			if (ParentGroup != null)
			{
				if (ParentGroup.DrawCaption(graphics, this._captionButtonCollection))
				    return;
			}
		    this._captionButtonCollection.Paint(graphics, false, 0, 0);
	    }
        #endregion Miscellaneous properties.

		internal void RecreateFloatingWindow()
		{
			// Only a top-level floating panel is affected. Outside design mode, the window is
			// disposed and recreated, which needs a manager. In the designer it is rebuilt only
			// when there is a manager, and a panel left without a window is detached from its
			// parent.
			if (IsFloating())
			{
				if (!base.DesignMode)
				{
					DisposeFloatingWindow();
					InitFloatingWindow();
					return;
				}

				if (PanelManager != null)
				{
					DisposeFloatingWindow();
					InitFloatingWindow();
				}

				if (_floatingWindow == null)
					SetParent2(null);
			}
		}

		/// <summary>
		/// Lays the panel out again and repaints it after a setting that changes its caption, borders
		/// or place in its group.
		/// </summary>
		internal virtual void UpdateRelationships()
		{
			// No-op while layout is suspended, which includes having no manager.
			if (IsLayoutSuspended())
				return;
			RefreshLayout();
			Invalidate();
		}

		internal bool IsLayoutSuspended()
		{
			// Layout counts as suspended while holder changes are held back, when there is no
			// manager, or when the manager reports its layout suspended.
			if (_holderChangedSuspended)
				return true;

			if (PanelManager == null)
				return true;

			return PanelManager.IsLayoutSuspended();
		}

		internal void EndInitialize()
		{
			// OnEndInitialize runs here only when layout is not suspended.
			if (!IsLayoutSuspended())
				OnEndInitialize();
		}

		protected virtual void OnEndInitialize()
		{
			UpdateRelationships();
			UpdateVisibility();
		}

		#region IFormatStyleOwner Members

		void IFormatStyleOwner.PropertyChange()
		{
			RefreshLayout();
		}

		System.Windows.Forms.Control IFormatStyleOwner.Owner
		{
			get { return this; }
		}

		#endregion

		internal Color GetBorderPanelColor()
		{
			// Precedence: the panel's own color when set, then the manager's default, then
			// SystemColors.ControlDark when there is no manager.
			Color color = SystemColors.ControlDark;
			if (PanelManager != null)
				color = PanelManager.DefaultPanelSettings.BorderPanelColor;
			if (!_borderPanelColor.IsEmpty)
				color = _borderPanelColor;
			return color;
		}

		internal bool ShouldPanelBeDrawnWithBorder()
		{
			return HasBorderPanel;
		}

		protected virtual bool HasBorderPanel
		{
			get
			{
				// Default follows the manager and is true without one. False gives false and True
				// gives true.
				if (_borderPanel == InheritableBoolean.Default)
				{
					if (PanelManager != null)
						return PanelManager.DefaultPanelSettings.BorderPanel;
				}
				else if (_borderPanel == InheritableBoolean.False)
					return false;

				return true;
			}
		}

		internal AutoHideContainer AutoHidePanelForm
		{
			get { return _autoHidePanelForm; }
			set { _autoHidePanelForm = value; }
		}

		/// <summary>
		/// Marks the auto-hide panel as slid out of its strip.
		/// </summary>
		internal void setAutoHideVisible()
		{
			// IsAutoHideVisible also requires the auto-hide container to exist, so this flag alone
			// is not enough. ResumeLayout clears it.
			_autoHideVisible = true;
		}

		/// <summary>
		/// Whether the auto-hide panel is slid out in its container.
		/// </summary>
		internal bool IsAutoHideVisible
		{
			get { return _autoHideVisible && _autoHidePanelForm != null; }
		}

		internal System.Windows.Forms.DockStyle DockCore
		{
			// Reads base.Dock directly and sets it through SetDock, so OnDockChanged accepts the
			// change.
			get { return base.Dock; }
			set { SetDock(value); }
		}

		/// <summary>
		/// Takes the panel back from its auto-hide container: a panel that is still auto-hide goes
		/// back to the parent it had before it slid out, any other to its holder.
		/// </summary>
		internal void ResumeLayout(System.Windows.Forms.Control parent)
		{
			_autoHideVisible = false;
			if (AutoHide)
				SetParent2(parent);
			else
				OnHolderChanged();
			// Visibility is recomputed after either path.
			UpdateVisibility();
		}

		private void CheckParent()
		{
			// A parent that is the auto-hide container is accepted at once, and so is having no
			// parent. Without a manager, only the group may be the parent. With a manager, a
			// grouped panel must sit in its group, and a top-level panel in its floating window or
			// the manager's container.
			System.Windows.Forms.Control parent = ControlUtil.GetParentControl(this);
			if (parent == _autoHidePanelForm)
				return;

			if (parent != null && PanelManager == null && parent != ParentGroup)
			{
				throw new System.InvalidOperationException("Invalid parent for a " + base.GetType().Name + " control.");
			}

			if (PanelManager != null && parent != null)
			{
				string message = "Invalid parent control.";
				if (ParentGroup != null)
				{
					if (parent != ParentGroup)
						throw new System.InvalidOperationException(message);
				}
				else if (parent != _floatingWindow && parent != PanelManager.ContainerControl)
				{
					throw new System.InvalidOperationException(message);
				}
			}
		}

		protected override void OnParentChanged(System.EventArgs e)
		{
			// The parent check is skipped while layout is suspended, which includes having no
			// manager.
			if (!IsLayoutSuspended())
				CheckParent();
			base.OnParentChanged(e);
		}

		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			// RefreshLayout skips hidden panels, so the layout is redone once the panel becomes
			// visible.
			RefreshLayout();
		}

		internal bool CanResize()
		{
			// Default follows the manager's AllowPanelResize, and allows resizing when there is no
			// manager.
			switch (_allowResize)
			{
				case InheritableBoolean.False:
					return false;
				case InheritableBoolean.True:
					return true;
				default:
					return PanelManager == null || PanelManager.AllowPanelResize;
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new System.Windows.Forms.Control.ControlCollection Controls
		{
			get { return base.Controls; }
		}

		internal PanelCaptionDisplayMode GetCaptionDisplayMode()
		{
			// UseDefault follows the manager, or gives ImageAndText without one.
			if (_captionDisplayMode == PanelCaptionDisplayMode.UseDefault)
			{
				if (PanelManager != null)
					return PanelManager.DefaultPanelSettings.CaptionDisplayMode;
			}
			else
				return _captionDisplayMode;

			return PanelCaptionDisplayMode.ImageAndText;
		}

		// Icon/Image Related
        #region Icon/Image Related
        internal PanelIcon GetNavIcon()
        {
            // Large images are tried in order: the large icon, then the large image, then, with a
            // manager, the large image list and index (even -1). If nothing usable results, the
            // small icon from GetSmallIcon is used instead.
            PanelIcon navIcon = new PanelIcon();
            if (_largeIcon != null)
            {
                navIcon.Icon = _largeIcon;
            }
            else if (_largeImage != null)
            {
                navIcon.Image = _largeImage;
            }
            else if (PanelManager != null)
            {
                navIcon.ImageIndex = _largeImageIndex;
                navIcon.ImageList = PanelManager.LargeImageList;
            }
            if (navIcon.Empty)
                return GetSmallIcon();

            return navIcon;
        }
        internal PanelIcon GetSmallIcon()
        {
            // Small images are tried in order: the icon, then the image, then the manager's image
            // list with both the index and the key.
            PanelIcon icon = new PanelIcon();
            if (_icon != null)
            {
                icon.Icon = _icon;
            }
            else if (_image != null)
            {
                icon.Image = _image;
            }
            else
            {
                icon.ImageList = this.PanelManager.ImageList;
                icon.ImageIndex = _imageIndex;
                icon.ImageKey = _imageKey;
            }
            return icon;
        }
        #endregion Icon/Image Related
	
		protected override void OnGotFocus(System.EventArgs e)
		{
			// Focus entering the panel marks it active. Losing focus keeps it active if a child
			// still holds focus.
			this.SetActive(true);
			base.OnGotFocus (e);
		}
		protected override void OnLostFocus(System.EventArgs e)
		{
			this.SetActive(ContainsFocus);
			base.OnLostFocus (e);
		}

		internal void SetActive(bool value)
		{
			// On a change, the manager is notified, and this panel and each enclosing group
			// repaint, since a group may draw a member's caption (see DrawCaption).
			if (_active != value)
			{
				_active = value;

				if (PanelManager != null)
					PanelManager.OnPanelActivated(this);

				Invalidate();
				for (UIPanelBase ancestor = this.ParentGroup; ancestor != null; ancestor = ancestor.ParentGroup)
				{
					ancestor.Invalidate();
				}
			}
		}

        internal UIFormatStyle GetFormatStyle(ButtonState state)
        {
			// Without a manager, only the panel's normal tab style is used. Otherwise layers are
			// appended in order: the manager's normal caption-button style, the panel's normal tab
			// style, the manager's style for this state, then the panel's style for this state. On
			// a disabled panel, the panel's layer is its disabled style whatever the button state.
			if (PanelManager == null)
				return _tabStateStyles.FormatStyle;


			UIFormatStyle captionStyle = PanelManager.GetCaptionButtonFormatStyle(false, false, false, false);
			captionStyle = captionStyle.Append(_tabStateStyles.FormatStyle);

			bool pressed = state == ButtonState.Pressed;
			bool hot = state == ButtonState.Hot;
			bool selected = state == ButtonState.Selected;

			UIFormatStyle stylePM = PanelManager.GetCaptionButtonFormatStyle(hot, selected, pressed, !this.Enabled);
			captionStyle = captionStyle.Append(stylePM);

			UIFormatStyle styleOwner = this.GetButtonFormatStyle(hot, selected, pressed, !this.Enabled);
			captionStyle = captionStyle.Append(styleOwner);

            return captionStyle;
        }

        internal UIFormatStyle GetTabButtonFormatStyle(ButtonState state)
        {
            // Same layering as GetFormatStyle, using the manager's tab-button styles.
            UIFormatStyle tabStyle = PanelManager.GetTabButtonFormatStyle(false, false, false, false);
            tabStyle = tabStyle.Append(_tabStateStyles.FormatStyle);

            bool pressed = state == ButtonState.Pressed;
            bool hot = state == ButtonState.Hot;
            bool selected = state == ButtonState.Selected;

            UIFormatStyle stylePM = PanelManager.GetTabButtonFormatStyle(hot, selected, pressed, !this.Enabled);
            tabStyle = tabStyle.Append(stylePM);

            UIFormatStyle styleOwner = this.GetButtonFormatStyle(hot, selected, pressed, !this.Enabled);
            tabStyle = tabStyle.Append(styleOwner);

            return tabStyle;
        }

        internal UIFormatStyle GetToolTipFormatStyle(ButtonState state)
        {
            // Same layering, using the manager's tab tooltip styles; without a manager an empty
            // style is returned.
            if (PanelManager == null)
                return new UIFormatStyle();

            UIFormatStyle captionStyle = PanelManager.GetTabToolTipFormatStyle(false, false, false, false);
            captionStyle = captionStyle.Append(_tabStateStyles.FormatStyle);

            bool pressed = state == ButtonState.Pressed;
            bool hot = state == ButtonState.Hot;
            bool selected = state == ButtonState.Selected;

            UIFormatStyle stylePM = PanelManager.GetTabToolTipFormatStyle(hot, selected, pressed, !this.Enabled);
            captionStyle = captionStyle.Append(stylePM);

            UIFormatStyle styleOwner = this.GetButtonFormatStyle(hot, selected, pressed, !this.Enabled);
            captionStyle = captionStyle.Append(styleOwner);

            return captionStyle;
        }
        internal UIFormatStyle GetTabButtonColorFormatStyle(UIFormatStyle formatStyle, ButtonState state)
        {
            // Appends the manager's tab color style for this state onto the given style; the
            // panel's own state styles are not added.
            bool pressed = state == ButtonState.Pressed;
            bool hot = state == ButtonState.Hot;
            bool selected = state == ButtonState.Selected;

            UIFormatStyle tabStylePane = PanelManager.GetTabColorButtonFormatStyle(hot, selected, pressed, !this.Enabled);
            UIFormatStyle tabButtonColorFormatStyle = formatStyle.Append(tabStylePane);

            return tabButtonColorFormatStyle;
        }
	}
}
