/*
 * Implements a Windows Forms color grid: a palette of UIColorEntry cells in a fixed number of
 * columns, with an optional Automatic button above and an optional More Colors button below.
 * Setters that change geometry only mark layoutNeeded and invalidate. The next OnPaint calls
 * DrawLayout, which places every cell and button and then resizes the control to fit them. Mouse
 * handlers track hover and press state on buttons and cells, and a mouse-up over a cell commits
 * SelectedColor and raises SelectedColorChanged. Appearance comes from an attached
 * VisualStyleManager color scheme when there is one, and otherwise from the local VisualStyle,
 * UseThemes and Office2007 fields and the StateStyles format styles.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI;
using BorderStyle = Janus.Windows.UI.BorderStyle;
using VisualStyleManager = Janus.Windows.Common.VisualStyleManager;
using ISupportVisualStyles = Janus.Windows.Common.ISupportVisualStyles;
using IVisualStyleManagerListener = Janus.Windows.Common.IVisualStyleManagerListener;
using JanusColorScheme = Janus.Windows.Common.JanusColorScheme;
using ColorSchemeChangedEventHandler = Janus.Windows.Common.ColorSchemeChangedEventHandler;
using ColorSchemeChangedEventArgs = Janus.Windows.Common.ColorSchemeChangedEventArgs;

namespace Janus.Windows.EditControls
{
	/// <summary>
	/// Implements IFormatStyleOwner so its format styles can report edits back for a repaint. It
	/// implements IVisualStyleManagerListener and ISupportVisualStyles so that scheme and
	/// default-setting changes reach it.
	/// </summary>
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	[DefaultEvent("SelectedColorChanged")]
	[Designer(typeof(Design.UIColorPickerDesigner))]
	public class UIColorPicker : Control, IFormatStyleOwner, ISupportVisualStyles, IVisualStyleManagerListener
	{
		#region Private members

		/// <summary>
		/// Dirty flag for geometry. Every setter that can move or resize a cell or button sets it
		/// through UpdateLayoutNeeded, and OnPaint runs DrawLayout before drawing while it is true.
		/// </summary>
		private bool layoutNeeded = true;
		/// <summary>
		/// Size of the color swatch itself. Each grid cell is 6 pixels larger in both directions,
		/// which leaves a 3-pixel frame around the swatch when it is painted.
		/// </summary>
		private Size colorItemSize = new Size(12, 12);
		private string automaticButtonText = "Automatic";
		private bool showMoreColorsButton = true;
		private bool showAutomaticButton = true;
		private string moreColorsButtonText = "More Colors...";
		private int columns = 8;
		/// <summary>
		/// Inset in pixels added to every layout coordinate so cells stay clear of the border.
		/// UpdateBorderSpace keeps it in step with borderStyle, and it is 1 for the default Flat
		/// border.
		/// </summary>
		private int borderSpace = 1;
		private Color automaticColor = Color.Black;
		/// <summary>
		/// Starts Empty, but InitializeColorPicker copies automaticColor into it at once, so the
		/// first selection is the automatic color.
		/// </summary>
		private Color selectedColor = Color.Empty;
		private bool showToolTips = true;
		/// <summary>
		/// Empty means follow the scheme's ControlDark color, as resolved in the FlatBorderColor
		/// getter.
		/// </summary>
		private Color flatBorderColor = Color.Empty;

		private VisualStyle visualStyle = VisualStyle.Office2003;
		private bool useThemes = true;
		private BorderStyle borderStyle = BorderStyle.Flat;
		/// <summary>
		/// True while the Automatic button stands for the current selection. In that state it is
		/// drawn selected, and AutomaticColor changes are copied into SelectedColor. It is cleared
		/// when a non-automatic color is selected or when the button is hidden.
		/// </summary>
		private bool automaticSelected = true;

		#endregion

		#region Private Data

		/// <summary>
		/// Key passed to both LicenseManager.LockContext and UnlockContext, so the same object
		/// releases the context it locked.
		/// </summary>
		private static readonly object contextKey = new object();
		/// <summary>
		/// Keys into the Control.Events list. The event accessors and the matching On... raiser
		/// must use the same object for each event.
		/// </summary>
		private static readonly object EventAutomaticButtonClick = new object();
		private static readonly object EventMoreColorsButtonClick = new object();
		private static readonly object EventSelectedColorChanged = new object();

		#endregion

		#region Public Constructors

		/// <summary>
		/// Creates a new instance of UIColorPicker
		/// </summary>
		public UIColorPicker()
		{
			#region Licensing
			// The license check runs only when the constructor is called from a different
			// assembly; instances created from inside this assembly skip it.
			if (Assembly.GetCallingAssembly() != this.GetType().Assembly) {
				LicenseInfo();
			}
			#endregion
			InitializeColorPicker();
			// Double buffering with all painting done in WM_PAINT keeps the full redraw in OnPaint
			// from flickering. ResizeRedraw repaints the whole control after a resize.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			// Registers with the shared listener list so default-setting changes repaint this
			// control. Dispose removes it again.
			VisualStyleManager.AddListener(this);
		}
		#endregion

		#region Private Members

		private System.ComponentModel.Container components;
		private Janus.Windows.UI.Internal.UIColorButton automaticButton;
		private Janus.Windows.UI.Internal.UIColorButton moreColorsButton;

		/// <summary>
		/// Initializes the Color Picker
		/// </summary>
		private void InitializeColorPicker()
		{
			components = new System.ComponentModel.Container();
			// Computes the default BackColor before any color scheme is attached, using the
			// Office2003 default VisualStyle.
			ResetBackColor();
			selectedColor = automaticColor;
			// A starting size only: the first DrawLayout replaces it with the size the grid and
			// buttons need.
			Size = new Size(100, 100);
			colorEntries = new UIColorEntryCollection(this);
			// Fills the default 40-color palette. LoadCustomPalette or the ColorEntries collection
			// can replace it later.
			CreateColorTable();
			// OnVisualStyleChanged and GetAutomaticStateStyles dereference Renderer, so it has to
			// exist before a scheme is applied or a paint happens.
			Renderer = new UIColorPickerInteriorRenderer();
			Renderer.Updated(VisualStyle, GetColorScheme());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Tooltip objects are released on every Dispose call, not only when disposing is true.
			DestroyToolTip();
			if (disposing && components != null) {
				components.Dispose();
			}
			// Unhooks from the shared listener list joined in the constructor and from the
			// attached manager's ColorSchemeChanged event, so neither keeps a reference to this
			// control.
			VisualStyleManager.RemoveListener(this);

			if (_visualStyleManager != null) {
				_visualStyleManager.ColorSchemeChanged -=
					new ColorSchemeChangedEventHandler(this._visualStyleManager_ColorSchemeChanged);
				_visualStyleManager = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Updates the layout of the control next time the control repaints.
		/// </summary>
		internal void UpdateLayoutNeeded()
		{
			// No layout happens here. The flag makes the next OnPaint call DrawLayout, and
			// Invalidate schedules that paint, so several property changes in a row cost a single
			// layout pass.
			layoutNeeded = true;
			this.Invalidate();
		}

		// A command bar calls this after handing the picker its style.
		internal void f()
		{
			// Only marks the layout dirty, exactly as UpdateLayoutNeeded does.
			UpdateLayoutNeeded();
		}

		/// <summary>
		/// Called by the ColorEntries collection when entries are added or removed.
		/// </summary>
		internal void OnCollectionChanged()
		{
			// Adding or removing entries changes the row count and thus the control height, so the
			// layout is redone.
			UpdateLayoutNeeded();
		}

		#endregion

		#region	Public Properties

		/// <summary>
		/// Represents the size of the items in pixels
		/// </summary>
		[Localizable(true)]
		[Description("Represents the size of the items in pixels")]
		public Size ColorItemSize {
			get { return colorItemSize; }
			set
			{
				if (colorItemSize != value) {
					colorItemSize = value;
					UpdateLayoutNeeded();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="ColorItemSize"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColorItemSize()
		{
			// Matches the 12 x 12 default given to the field and restored by ResetColorItemSize.
			return (colorItemSize.Width != 12 || colorItemSize.Height != 12);
		}

		/// <summary>
		/// Determines whether to reset the <see cref="ColorItemSize"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColorItemSize()
		{
			ColorItemSize = new Size(12, 12);
		}

		/// <summary>
		/// Represents the Text displayed in the Automatic button.
		/// </summary>
		[Localizable(true)]
		[Description("Represents the Text displayed in the Automatic button.")]
		[DefaultValue("Automatic")]
		public string AutomaticButtonText {
			get {
				return automaticButtonText;
			}
			set
			{
				if (automaticButtonText != value) {
					automaticButtonText = value;
					UpdateLayoutNeeded();
				}
			}
		}
		/// <summary>
		/// Indicates whether the morecolors button is shown.
		/// </summary>
		[Localizable(true)]
		[Description("Indicates whether the morecolors button is shown.")]
		[DefaultValue(true)]
		public bool ShowMoreColorsButton {
			get {
				return showMoreColorsButton;
			}
			set
			{
				if (showMoreColorsButton != value) {
					showMoreColorsButton = value;
					UpdateLayoutNeeded();
				}
			}
		}

		/// <summary>
		/// Indicates whether the automatic button is shown.
		/// </summary>
		[Localizable(true)]
		[Description("Indicates whether the automatic button is shown.")]
		[DefaultValue(true)]
		public bool ShowAutomaticButton {
			get {
				return showAutomaticButton;
			}
			set
			{
				if (showAutomaticButton != value) {
					showAutomaticButton = value;
					// Hiding the button also drops automatic mode, so later AutomaticColor changes
					// stop flowing into SelectedColor. The SelectedColor setter re-enters
					// automatic mode only while the button is shown.
					if (value == false) automaticSelected = false;
					UpdateLayoutNeeded();
				}
			}
		}

		/// <summary>
		/// Represents the Text displayed in the MoreColors button.
		/// </summary>
		[Localizable(true)]
		[Description("Represents the Text displayed in the MoreColors button.")]
		[DefaultValue("More Colors...")]
		public string MoreColorsButtonText {
			get {
				return moreColorsButtonText;
			}
			set
			{
				if (moreColorsButtonText != value) {
					moreColorsButtonText = value;
					UpdateLayoutNeeded();
				}
			}
		}

		/// <summary>
		/// Represents the collectoon of items that are displayed in the UIColorPicker control
		/// </summary>
		[Browsable(false)]
		public UIColorEntryCollection ColorEntries {
			// The collection is created once in InitializeColorPicker and never replaced.
			// LoadCustomPalette clears and refills this same instance.
			get { return colorEntries; }
		}

		/// <summary>
		/// Represents the number of columns displayed in the UIColorPicker control.
		/// </summary>
		[Localizable(true)]
		[Description("Represents the number of columns displayed in the UIColorPicker control.")]
		[DefaultValue(8)]
		public int Columns {
			get {
				return columns;
			}
			set
			{
				// Zero or negative counts are rejected with ArgumentException before any state
				// changes. DrawLayout starts a new row whenever its running column counter exceeds
				// this value.
				if (value <= 0) {
					throw new ArgumentException();
				}
				if (columns != value) {
					columns = value;
					UpdateLayoutNeeded();
				}
			}
		}

		private void UpdateBorderSpace()
		{
			// Flat and light 3D borders take 1 pixel, Raised and Sunken take 2, and every other
			// style takes none. DrawLayout adds this value plus 3 pixels of padding on each side.
			switch (borderStyle) {
				case BorderStyle.Flat:
				case BorderStyle.RaisedLight3D:
				case BorderStyle.SunkenLight3D:
					borderSpace = 1;
					break;
				case BorderStyle.Raised:
				case BorderStyle.Sunken:
					borderSpace = 2;
					break;
				default:
					borderSpace = 0;
					break;
			}
		}

		/// <summary>
		/// Updates the graphic items layout.
		/// </summary>
		internal void UpdateLayout()
		{
			// Runs the layout outside of painting by creating a temporary Graphics for text
			// measurement. Both the Graphics and the renderer holder are disposed afterwards.
			RendererHolder rendererHolder = GetRendererHolder();

			Graphics gr = CreateGraphics();
			DrawLayout(gr, rendererHolder);

			rendererHolder.Dispose();
			gr.Dispose();
		}

		/// <summary>
		/// Positions every cell and button, then resizes the control. Worked example with the
		/// defaults: Flat border so borderSpace is 1, 12 x 12 items, 8 columns, 40 entries, and a
		/// font that gives textHeight 24. x and y start at 4, the Automatic button spans y 4 to 28,
		/// and y moves to 31. Cells are 18 x 18, so the fifth and last row starts at y 103. maxX is
		/// 4 + 8 * 18 = 148, plus 4, giving 152. y then becomes 124, the More Colors button sits at
		/// 124, and y ends at 151, so the control becomes 152 x 151.
		/// </summary>
		private void DrawLayout(Graphics gr, RendererHolder rendererHolder)
		{
			int x = 3 + borderSpace;
			int y = 3 + borderSpace;
			// Button height is the font's line height plus 11 pixels of padding, truncated to
			// whole pixels.
			int textHeight = (int)Font.GetHeight(gr) + 11;
			// Remove Non Color Items
			for (int i = 0; i < colorEntries.Count; i++) {
				UIColorEntry c = colorEntries[i];
				// Padding cells added by an earlier layout are dropped first so they do not pile
				// up. i is stepped back after Remove because the following entry shifts into the
				// current index.
				if (c.IsNonColorItem) {
					colorEntries.Remove(c);
					i--;
				}
			}

			//Compute the Size of the Automatic Button.
			if (showAutomaticButton) {
				// The button object is kept between layouts and only its text is refreshed, so its
				// hover and pressed state survive a relayout.
				if (automaticButton == null) {
					automaticButton = new Janus.Windows.UI.Internal.UIColorButton(automaticButtonText, this);
				} else {
					automaticButton.Text = automaticButtonText;
				}
				// Provisional width taken from the current client width. It is replaced further
				// down once the grid width maxX is known.
				automaticButton.Bounds = new Rectangle(x, y, ClientRectangle.Width - x * 2,
					textHeight);

				y += textHeight + 3;
			} else {
				// With the button gone, OnPaint and the mouse handlers skip it, since each of them
				// tests for null.
				if (automaticButton != null) automaticButton = null;
			}


			//Compute the size of the Color Cellsize.
			int cellWidth = colorItemSize.Width + 6;
			int cellHeight = colorItemSize.Height + 6;

			// c1 is the 1-based column of the next cell. When it passes columns, the cell wraps to
			// a new row, and maxX records the x reached at the end of the full row, which is 4 + 8
			// * 18 = 148 in the default layout.
			int c1 = 1;
			int maxX = 0;
			int rows = 1;
			foreach (UIColorEntry color in colorEntries) {
				if (c1 > columns) {
					y += cellHeight;
					maxX = x;
					x = 3 + borderSpace;
					c1 = 1;
					rows++;
				}
				color.ItemBounds = new Rectangle(x, y, cellWidth, cellHeight);
				x += cellWidth;
				c1++;
			}
			// Number of cells the grid would hold if every row were full.
			int totalRows = (rows * this.columns);

			// Fill the last row with empty/whatever colors.
			if (colorEntries.Count > 0 && colorEntries.Count < totalRows) {
				totalRows -= colorEntries.Count;
				for (int i = 0; i < totalRows; i++) {
					UIColorEntry textColor = new UIColorEntry(Color.White);
					textColor.IsNonColorItem = true;
					colorEntries.Add(textColor);
					textColor.ItemBounds = new Rectangle(x, y, cellWidth, cellHeight);
					x += cellWidth;
				}
			}

			//maxx determined
			if (maxX == 0) {
				if (x > maxX) {
					maxX = x + (borderSpace + 3) * 2;
				} else {
					maxX = x + (borderSpace + 3) * 2;
				}
			} else {
				maxX += borderSpace + 3;
			}

			//Compute the viewable area
			y += cellHeight + 3;

			//Compute the Size of the MoreColors Button.
			if (showMoreColorsButton) {
				// y has already moved past the last row plus 3 pixels. The button spans the grid
				// width minus the inset on both sides.
				if (moreColorsButton == null) {
					moreColorsButton = new Janus.Windows.UI.Internal.UIColorButton(moreColorsButtonText, this);
				} else {
					moreColorsButton.Text = moreColorsButtonText;
				}
				moreColorsButton.Bounds = new Rectangle(borderSpace + 3, y, maxX -
					(borderSpace + 3) * 2, textHeight);
				y += textHeight + 3;
			} else {
				if (moreColorsButton != null) moreColorsButton = null;
			}

			// Center the Text in the button
			if (automaticButton != null) {
				// Now that maxX is known, the Automatic button is given the same width as the More
				// Colors button.
				automaticButton.Bounds.Width = maxX - (borderSpace + 3) * 2;
				//Calculate the size of the color rect in the automatic button.
				int textWidth = (int)rendererHolder.MeasureString(gr,
					automaticButtonText, Font, 0).Width + 6;
				// Room needed for the text plus a cell-sized swatch area and margins. When the
				// button is not wider than that, ColorRect stays empty and no swatch is drawn.
				// Example: text measuring 50 pixels gives 56, plus 18 + 6 gives 80, which fits in
				// a 144-pixel button.
				textWidth += cellWidth + 6;
				if (textWidth >= automaticButton.Bounds.Width) {
					automaticButton.ColorRect = Rectangle.Empty;
				} else {
					// The swatch is centered vertically and set 7 pixels in from the left. With a
					// 24-pixel button and a 12-pixel item, it starts 6 pixels below the top.
					int tY = automaticButton.Bounds.Top + (automaticButton.Bounds.Height -
						colorItemSize.Height) / 2;
					automaticButton.ColorRect = new Rectangle
						(automaticButton.Bounds.Left + 7, tY,
						colorItemSize.Width, colorItemSize.Height);
				}
			}

			// The control always sizes itself to its content here, whatever size was set before.
			Bounds = new Rectangle(Location, new Size(maxX, y));
			// Cleared after the Bounds assignment, because a size change raises OnResize, which
			// sets the flag again. Clearing it last avoids an extra layout pass on the next paint.
			layoutNeeded = false;
		}

		/// <summary>
		/// Fires when the controls size has changed.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			// Any outside resize schedules a relayout, and that relayout restores the content
			// size.
			base.OnResize(e);
			UpdateLayoutNeeded();
		}

		/// <summary>
		/// Represents the object that holds the format styles used to draw the items in 
		/// its different states.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the object that holds the format styles used to draw the items in its different states.")]
		public UIStateStyles StateStyles {
			get {
				// Created lazily on first access with this control as owner.
				// GetAutomaticStateStyles merges it over the renderer's default colors on each
				// paint.
				if (stateStyles == null) {
					stateStyles = new UIStateStyles(this);
				}
				return stateStyles;
			}
		}

		/// <summary>
		/// Represents the Color that will be used as the automatic color
		/// </summary>
		[Localizable(true)]
		[Description("Represents the Color that will be used as the automatic color")]
		public Color AutomaticColor {
			get { return automaticColor; }
			set
			{
				// The field is always updated, but the selection follows only while
				// automaticSelected is true and the value differs from SelectedColor. OnMouseUp
				// assigns the property to itself so the selection adopts the automatic color after
				// a click on the Automatic button.
				automaticColor = value;
				if (value != SelectedColor && automaticSelected) {
					selectedInternal = null;
					selectedColor = value;
					OnSelectedColorChanged(EventArgs.Empty);
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Determines whether to reset the <see cref="AutomaticColor"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAutomaticColor()
		{
			AutomaticColor = Color.Black;
		}
		/// <summary>
		/// Indicates whether the <see cref="AutomaticColor"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAutomaticColor()
		{
			return !(automaticColor.Equals(Color.Black));
		}


		/// <summary>
		/// Represents the selected color
		/// </summary>
		[Description("Represents the selected color")]
		public Color SelectedColor {
			get {
				return selectedColor;
			}
			set
			{
				// JNSCB.CompareColors decides equality, so assigning an equal color neither
				// changes state nor raises SelectedColorChanged.
				if (!JNSCB.CompareColors(selectedColor ,value)) {
					selectedColor = value;
					// Choosing the automatic color while the Automatic button is visible returns
					// to automatic mode. Any other color is looked up through the collection's
					// color indexer, and that entry becomes SelectedInternal.
					if (value == automaticColor && showAutomaticButton) {
						automaticSelected = true;
					} else {
						automaticSelected = false;
						SelectedInternal = colorEntries[selectedColor];
					}
					OnSelectedColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="SelectedColor"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedColor()
		{
			// The selection is persisted only when it differs from the automatic color, which is
			// also the value ResetSelectedColor restores.
			return !JNSCB.CompareColors(selectedColor ,automaticColor);
		}

		/// <summary>
		/// Determines whether to reset the <see cref="SelectedColor"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedColor()
		{
			SelectedColor = automaticColor;
		}

		/// <summary>
		/// The committed selection cell. The setter moves the IsSelected flag from the old entry to
		/// the new one and repaints; assigning null just clears the old entry.
		/// </summary>
		private UIColorEntry SelectedInternal {
			get { return selectedInternal; }
			set
			{
				if (selectedInternal != value) {
					if (selectedInternal != null) {
						selectedInternal.IsSelected = false;
					}
					selectedInternal = value;
					if (selectedInternal != null) {
						selectedInternal.IsSelected = true;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Releases whichever tooltip kind was created. It is called on Dispose, on a parent
		/// change, and when the hovered entry has no name.
		/// </summary>
		internal void DestroyToolTip()
		{
			if (calloutHelper != null) {
				calloutHelper.Destroy();
				calloutHelper = null;
			}
			if (toolTip != null) {
				toolTip.Dispose();
				toolTip = null;
			}
		}

		internal void ShowToolTip(UIColorEntry e)
		{
			// Entries without a name get no tip, and any tip still showing for the previous entry
			// is removed.
			if (e == null || e.ColorName.Length == 0) {
				DestroyToolTip();
				return;
			}
			if (showToolTips) {
				// Balloon callouts are used where supported; otherwise a standard ToolTip is used.
				// The callout is built once with the current Font and color scheme, and later
				// calls only change its text, so those settings stay fixed until DestroyToolTip
				// discards it.
				if (ThemeHelper.IsBalloonSupported()) {
					if (calloutHelper == null) {
						calloutHelper = new CalloutHelper(Font, GetColorScheme(),
							UseCompatibleTextRendering);
						calloutHelper.Show(e.ColorName, this);
					} else {
						calloutHelper.Show(e.ColorName);
					}
				} else {
					if (toolTip == null) {
						toolTip = new ToolTip();
					}
					toolTip.SetToolTip(this, e.ColorName);
				}
			}
		}

		/// <summary>
		/// Moves hover highlighting to entry e, or to nothing when e is null. The old entry loses
		/// both IsHighlighted and IsSelected. IsSelected here is the pressed look while the left
		/// button is held, which is why painting also checks selectedInternal to keep the committed
		/// cell drawn as selected. Nothing happens when e is already highlighted, so the tooltip
		/// and repaint run only on a change.
		/// </summary>
		private void SelectedMoved(UIColorEntry e, MouseButtons mouseButtons)
		{
			if (highlightedItem != e) {
				if (highlightedItem != null) {
					highlightedItem.IsHighlighted = false;
					highlightedItem.IsSelected = false;
				}
				highlightedItem = e;
				if (highlightedItem != null) {
					highlightedItem.IsHighlighted = true;
					if (mouseButtons == MouseButtons.Left) {
						highlightedItem.IsSelected = true;
					}
				}
				ShowToolTip(highlightedItem);
				Invalidate();
			}
		}

		/// <summary>
		/// Indicates whether a ToolTip is shown when the mouse passes over a color.
		/// </summary>
		[Description("Indicates whether a ToolTip is shown when the mouse passes over a color.")]
		[Localizable(true)]
		[DefaultValue(true)]
		public bool ShowToolTips {
			get { return showToolTips; }
			// Read only when a tooltip is about to be shown; a tip already on screen stays until
			// the next hover change.
			set { showToolTips = value; }
		}

		/// <summary>
		/// The color of the border of the control when it´s border is Flat.<br/>
		/// </summary>
		[Description("The color of the border of the control when it´s border is Flat.")]
		public Color FlatBorderColor {
			get
			{
				// Empty means derive the color from the current scheme on each read, so it follows
				// scheme changes.
				if (flatBorderColor.IsEmpty) {
					return JNSCB.GetColor(ColorName.ControlDark, GetColorScheme());
				} else {
					return flatBorderColor;
				}
			}
			set
			{
				if (!flatBorderColor.Equals(value)) {
					flatBorderColor = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Determines whether to reset the <see cref="FlatBorderColor"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFlatBorderColor()
		{
			FlatBorderColor = Color.Empty;
		}
		/// <summary>
		/// Indicates whether the <see cref="FlatBorderColor"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFlatBorderColor()
		{
			return !flatBorderColor.IsEmpty;
		}

		#region Browsable False in UIColorPicker

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		public new Color BackColor {
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		internal Color ForeColorInternal {
			get
			{
				// Only the system default ControlText is replaced by the scheme's text color. An
				// explicitly chosen ForeColor, or the absence of a scheme, returns base.ForeColor.
				if (Object.Equals(ForeColor, SystemColors.ControlText) && GetColorScheme() != null) {
					return GetColorScheme().ControlTextColor;
				}
				return base.ForeColor;
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="BackColor"/> property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool ShouldSerializeBackColor()
		{
			// The default depends on the style: the plain Control color for Standard, otherwise
			// Control blended with Window at 0.15 through JNSCB.Blend. ResetBackColor uses the
			// same two formulas, so the two methods have to change together.
			Color controlBackColor = JNSCB.GetColor(ColorName.Control, GetColorScheme());
			if (VisualStyle == VisualStyle.Standard) {
				return !BackColor.Equals(controlBackColor);
			}
			return !this.BackColor.Equals(JNSCB.Blend(controlBackColor,
				JNSCB.GetColor(ColorName.Window, GetColorScheme()), 0.15f));
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		public new void ResetBackColor()
		{
			Color controlBackColor = JNSCB.GetColor(ColorName.Control, GetColorScheme());
			if (VisualStyle == VisualStyle.Standard) {
				BackColor = controlBackColor;
				return;
			}
			BackColor = JNSCB.Blend(controlBackColor,
				JNSCB.GetColor(ColorName.Window, GetColorScheme()), 0.15f);
		}

		/// <summary>
		/// True for the Office2003, VS2005 and Office2007 styles. These paint cells with the
		/// list-box style brush and border, while the other themed styles use DrawFlatButton.
		/// </summary>
		internal bool UsingISOListBox()
		{
			if (VisualStyle == VisualStyle.Office2003 ||
				VisualStyle == VisualStyle.VS2005 ||
				VisualStyle == VisualStyle.Office2007)
				return true;
			return false;
		}

		#endregion

		/// <summary>
		/// Indicates whether specifies after which appearance style the control will be formatted.
		/// </summary>
		[Description("Specifies after which appearance style the control will be formatted")]
		public VisualStyle VisualStyle {
			get
			{
				// An attached color scheme overrides the visualStyle field. Its Standard, VS2005
				// and Office2007 values map across directly, and any other value maps to
				// Office2003. The setter only writes the field, so it has no visible effect while
				// a scheme is attached.
				if (GetColorScheme() != null) {
					if (GetColorScheme().VisualStyle == Janus.Windows.Common.VisualStyle.Standard) {
						return VisualStyle.Standard;
					} else if (GetColorScheme().VisualStyle == Janus.Windows.Common.VisualStyle.VS2005) {
						return VisualStyle.VS2005;
					} else if (GetColorScheme().VisualStyle == Janus.Windows.Common.VisualStyle.Office2007) {
						return VisualStyle.Office2007;
					}
					return VisualStyle.Office2003;
				}
				return visualStyle;
			}
			set
			{
				// Only a real change reapplies the scheme, resets BackColor if needed and
				// refreshes the renderer.
				if (visualStyle != value) {
					visualStyle = value;
					OnVisualStyleChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="VisualStyle"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVisualStyle()
		{
			// Compares the field rather than the getter, so a scheme-provided style is never the
			// value that gets persisted.
			return !(visualStyle == VisualStyle.Office2003);
		}
		/// <summary>
		/// Determines whether to reset the <see cref="VisualStyle"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetVisualStyle()
		{
			VisualStyle = VisualStyle.Office2003;
		}
		private Office2007ColorScheme office2007ColorScheme = Office2007ColorScheme.Default;

		/// <summary>
		/// Indicates the color scheme used to paint when <see cref="VisualStyle"/> is Office2007.
		/// </summary>
		[DefaultValue(Office2007ColorScheme.Default)]
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
		[Localizable(false)]
		public Office2007ColorScheme Office2007ColorScheme {
			get
			{
				// A scheme's value wins, converted by JNSCB.a; otherwise the local field is
				// returned.
				if (GetColorScheme() != null) {
					return JNSCB.a(GetColorScheme().Office2007ColorScheme);
				}
				return office2007ColorScheme;
			}
			set
			{
				// Undefined enum values are rejected before the comparison.
				if (!Enum.IsDefined(typeof(Office2007ColorScheme), value)) {
					throw new InvalidEnumArgumentException();
				}
				if (value != office2007ColorScheme) {
					office2007ColorScheme = value;
					UpdateLayoutNeeded();
				}
			}
		}

		private Color office2007CustomColor = Color.Empty;

		/// <summary>
		/// Represents the base color used to paint the control when the 
		/// <see cref="UIColorPicker.Office2007ColorScheme"/> property is set to Custom.
		/// </summary>
		[Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
		public Color Office2007CustomColor {
			get
			{
				// A scheme's custom color overrides the local field whenever a scheme is attached.
				if (GetColorScheme() != null) {
					return GetColorScheme().Office2007CustomColor;
				}
				return office2007CustomColor;
			}
			set
			{
				if (office2007CustomColor != value) {
					office2007CustomColor = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Office2007CustomColor"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOffice2007CustomColor()
		{
			return !office2007CustomColor.IsEmpty;
		}

		/// <summary>
		/// Determines whether to reset the <see cref="Office2007CustomColor"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOffice2007CustomColor()
		{
			Office2007CustomColor = Color.Empty;
		}

		#region Events

		/// <summary>
		/// Fires when the Automatic button is clicked
		/// </summary>
		[Description("Event fired when the Automatic button is clicked")]
		public event System.EventHandler AutomaticButtonClick {
			add
			{
				this.Events.AddHandler(EventAutomaticButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventAutomaticButtonClick, value);
			}
		}

		/// <summary>
		/// Event invoked when the <see cref="AutomaticButtonClick"/> event fires.
		/// </summary>
		/// <param name="e">The EventArgs that represents the event arguments.</param>
		protected virtual void OnAutomaticButtonClick(EventArgs e)
		{
			System.EventHandler handler = this.Events[EventAutomaticButtonClick]
				as System.EventHandler;
			if (handler != null) {
				handler(this, e);
			}
		}

		/// <summary>
		/// Fires when the MoreColors button is clicked.
		/// </summary>
		[Description("Event fired when the MoreColors button is clicked.")]
		public event System.EventHandler MoreColorsButtonClick {
			add
			{
				this.Events.AddHandler(EventMoreColorsButtonClick, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventMoreColorsButtonClick, value);
			}
		}

		/// <summary>
		/// Event invoked when the <see cref="MoreColorsButtonClick"/> event fires.
		/// </summary>
		/// <param name="e">The EventArgs that represents the event arguments.</param>
		protected virtual void OnMoreColorsButtonClick(EventArgs e)
		{
			System.EventHandler handler = this.Events[EventMoreColorsButtonClick]
				as System.EventHandler;
			if (handler != null) {
				handler(this, e);
			}
		}

		/// <summary>
		/// Fires when the SelectedColor property has changed.
		/// </summary>
		[Description("Event fired when the SelectedColor property has changed.")]
		public event System.EventHandler SelectedColorChanged {
			add
			{
				this.Events.AddHandler(EventSelectedColorChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventSelectedColorChanged, value);
			}
		}

		/// <summary>
		/// Event invoked when the <see cref="SelectedColorChanged"/> event is fired.
		/// </summary>
		/// <param name="e">The EventArgs that represents the event arguments.</param>
		protected virtual void OnSelectedColorChanged(EventArgs e)
		{
			System.EventHandler handler = this.Events[EventSelectedColorChanged] as System.EventHandler;
			if (handler != null) {
				handler(this, e);
			}
		}

		#endregion

		private static bool licenseByPassed;
		private UIBarsLicenseProvider.BarsLicense license;
		private UIColorPickerInteriorRenderer Renderer;
		private UIColorEntryCollection colorEntries;
		private UIStateStyles stateStyles;
		private CalloutHelper calloutHelper;
		private UIColorEntry selectedInternal;
		private System.Windows.Forms.ToolTip toolTip;
		private UIColorEntry highlightedItem;
		private VisualStyleManager _visualStyleManager;
		private string theme;
		private JanusColorScheme themeColorScheme;
		private bool? useCompatibleTextRendering;
		private VisualStyleHolder visualStyleHolder;
		private UIFormatStyle automaticButtonStyle;
		private UIFormatStyle moreColorsButtonStyle;
		#endregion

		#region Licensing

		/// <summary>
		/// Gets the licenseitem of this control.
		/// </summary>
		/// <returns>Returns a UIBarsLicenseItem.</returns>
		internal UIBarsLicenseProvider.BarsLicense LicenseItem {
			// Null until LicenseInfo has validated a license for this instance, so it stays null
			// when the constructor skipped the check.
			get
			{
				if (license != null) {
					return license.GetLicenseItem();
				}
				return null;
			}
		}
		private void LicenseInfo()
		{
			// Once a run-time validation has produced a license, this static flag skips the check
			// for every later instance in the process.
			if (licenseByPassed)
				return;
			// At run time, validation happens under a temporary license context. CurrentContext is
			// swapped while a lock on the LicenseManager type is held and locked with contextKey
			// so it cannot be replaced meanwhile. The finally block unlocks it and restores the
			// previous context even if Validate throws.
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
				LicenseContext CurrentContext;
				lock (typeof(LicenseManager)) {
					CurrentContext =
						LicenseManager.CurrentContext;
					try {
						LicenseManager.CurrentContext =
							new JNSDD();
						LicenseManager.LockContext(contextKey);
						license =
							(UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(
							typeof(UIColorPicker),
							this);
						if (license != null)
							licenseByPassed = true;
					} finally {
						LicenseManager.UnlockContext(contextKey);
						LicenseManager.CurrentContext = CurrentContext;
					}
				}
			} else {
				// Outside run time, validation uses the current context and never sets the static
				// flag, so it repeats for each instance.
				license =
					(UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(
					typeof(UIColorPicker),
					this);
			}
		}

		#endregion


		#region	IFormatStyleOwner members
		/// <summary>
		/// Format style edits change only colors and fonts, so they repaint without a relayout.
		/// </summary>
		void IFormatStyleOwner.PropertyChange()
		{
			Invalidate();
		}

		Control IFormatStyleOwner.Owner {
			get { return this; }
		}

		#endregion

		#region IVisualStyleManagerListener members

		/// <summary>
		/// Changes to the shared defaults can alter colors or text rendering, so the control simply
		/// repaints.
		/// </summary>
		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
			Invalidate();
		}

		#endregion

		#region ISupportVisualStyles Properties

		string ISupportVisualStyles.ColorScheme {
			get { return ColorScheme; }
			set { ColorScheme = value; }
		}

		VisualStyleManager ISupportVisualStyles.VisualStyleManager {
			get { return VisualStyleManager; }
			set { VisualStyleManager = value; }
		}

		/// <summary>
		/// Represents the VisualStyleManager that defines the appearance of the control.
		/// </summary>
		[Category("Appearance")]
		[Description("Represents the VisualStyleManager that defines the appearance of the control.")]
		[DefaultValue((string)null)]
		public VisualStyleManager VisualStyleManager {
			get { return _visualStyleManager; }
			set
			{
				// The handler moves from the old manager to the new one before the scheme is
				// resolved again, so only the attached manager can trigger updates.
				if (_visualStyleManager != value) {
					if (_visualStyleManager != null) {
						_visualStyleManager.ColorSchemeChanged -=
							new ColorSchemeChangedEventHandler(this._visualStyleManager_ColorSchemeChanged);
					}
					_visualStyleManager = value;
					if (_visualStyleManager != null) {
						_visualStyleManager.ColorSchemeChanged +=
							new ColorSchemeChangedEventHandler(this._visualStyleManager_ColorSchemeChanged);
					}
					OnVisualStyleChanged();
				}
			}
		}

		/// <summary>
		/// Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.
		/// </summary>
		[TypeConverter(typeof(Janus.Windows.UI.Design.ColorSchemeConverter))]
		[Category("Appearance")]
		[Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")]
		[Editor(typeof(Janus.Windows.Common.Design.ColorSchemeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue((string)null)]
		public string ColorScheme {
			get { return theme; }
			set
			{
				// The name is turned into a scheme object by OnVisualStyleChanged through
				// GetColorSchemeFromManager.
				if (theme != value) {
					theme = value;
					OnVisualStyleChanged();
				}
			}
		}

		/// <summary>
		/// Returns the scheme cached by the last OnVisualStyleChanged instead of looking it up
		/// again. It stays null while no manager is attached.
		/// </summary>
		internal JanusColorScheme GetColorScheme()
		{
			return themeColorScheme;
		}

		internal void SetColorScheme(JanusColorScheme colorScheme)
		{
			themeColorScheme = colorScheme;
		}

		private void OnVisualStyleChanged()
		{
			// The scheme is resolved first because ShouldSerializeBackColor, the VisualStyle
			// getter and Renderer.Updated all read it. A BackColor that differs from the new
			// default is reset, so a custom BackColor does not survive a style or scheme change.
			SetColorScheme(GetColorSchemeFromManager());
			if (ShouldSerializeBackColor()) {
				ResetBackColor();
			}
			Renderer.Updated(VisualStyle, GetColorScheme());
			Invalidate();
		}

		internal JanusColorScheme GetColorSchemeFromManager()
		{
			if (_visualStyleManager != null) {
				// Looks up the named scheme in the manager's ColorSchemes collection. With no
				// manager the result is null, and the local properties apply.
				return _visualStyleManager.ColorSchemes[theme];
			}
			return null;
		}

		private void _visualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			// A null scheme in the event arguments is treated as a change to all schemes.
			// Otherwise, only a change to the scheme this control uses triggers an update.
			if (e.ColorScheme == null || e.ColorScheme == GetColorSchemeFromManager()) {
				OnVisualStyleChanged();
			}
		}

		/// <summary>
		/// Specifies whether the text rendering should be compatible with previous release of Windows Forms.
		/// </summary>
		[Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
		public bool UseCompatibleTextRendering {
			get
			{
				// Null means no local value, so the VisualStyleManager default applies.
				// ResetUseCompatibleTextRendering returns to that state, and
				// ShouldSerializeUseCompatibleTextRendering persists only an explicit value.
				if (!useCompatibleTextRendering.HasValue) {
					return VisualStyleManager.DefaultUseCompatibleTextRendering;
				}
				return useCompatibleTextRendering.Value;
			}
			set
			{
				// Comparing the nullable field with a bool means that assigning the same value as
				// the current default still stores it and makes it explicit.
				if (useCompatibleTextRendering != value) {
					useCompatibleTextRendering = value;
					UpdateLayoutNeeded();
				}
			}
		}

		/// <summary>
		/// Determines whether to reset the <see cref="UseCompatibleTextRendering"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetUseCompatibleTextRendering()
		{
			if (useCompatibleTextRendering.HasValue) {
				useCompatibleTextRendering = null;
				UpdateLayoutNeeded();
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="UseCompatibleTextRendering"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeUseCompatibleTextRendering()
		{
			return useCompatibleTextRendering.HasValue;
		}

		/// <summary>
		/// Specifies whether the control will be drawn using Windows XP Visual Styles.
		/// </summary>
		[Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
		public bool UseThemes {
			get
			{
				// An attached scheme's UseThemes overrides the local field.
				if (GetColorScheme() != null) {
					return GetColorScheme().UseThemes;
				}
				return useThemes;
			}
			set
			{
				if (useThemes != value) {
					useThemes = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="UseThemes"/> property 
		/// should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeUseThemes()
		{
			// Persisted only when turned off, since true is the default.
			return !useThemes;
		}

		/// <summary>
		/// Determines whether to reset the <see cref="UseThemes"/> property
		/// to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetUseThemes()
		{
			UseThemes = true;
		}

		#endregion

		#region Browsable False in UIColorPicker
		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Image BackgroundImage {
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		#endregion

		/// <summary>
		/// The border style of the control.
		/// </summary>
		[DefaultValue(BorderStyle.Flat)]
		[Description("The border style of the control.")]
		public BorderStyle BorderStyle {
			get { return borderStyle; }
			set
			{
				// Border width changes the cell inset, so borderSpace is recomputed before the
				// relayout is requested.
				if (!Enum.IsDefined(typeof(BorderStyle), value)) {
					throw new InvalidEnumArgumentException();
				}
				if (borderStyle != value) {
					borderStyle = value;
					UpdateBorderSpace();
					UpdateLayoutNeeded();
				}
			}
		}

		#region Public Methods

		/// <summary>
		/// Can be used to load a custom palette for the control.
		/// </summary>
		/// <param name="customPalette">The custom palette to be loaded.</param>
		public void LoadCustomPalette(System.Drawing.Imaging.ColorPalette customPalette)
		{
			// Throws before clearing, so a null argument leaves the current palette intact. New
			// entries are built from colors only, and SelectedColor is not touched.
			if (customPalette == null) {
				throw new System.ArgumentNullException();
			}
			this.colorEntries.Clear();
			foreach (Color c in customPalette.Entries) {
				UIColorEntry entry = new UIColorEntry(c);
				this.colorEntries.Add(entry);
			}
		}

		/// <summary>
		/// Retrieves the UIColorEntry at the specified coordinates.
		/// </summary>
		/// <param name="x">The X location where the UIColorEntry is to be retrieved.</param>
		/// <param name="y">The Y location where the UIColorEntry is to be retrieved.</param>
		/// <returns>The retrieved UIColorEntry.</returns>
		public UIColorEntry GetColorEntryAt(int x, int y)
		{
			// Returns the first entry whose bounds from the last layout contain the point. Padding
			// cells added by DrawLayout are in the collection, so they can be returned as well.
			foreach (UIColorEntry color in colorEntries) {
				if (color.ItemBounds.Contains(x, y)) {
					return color;
				}
			}
			return null;
		}

		/// <summary>
		/// Retrieves the UIColorEntry at the current mouse position.
		/// </summary>
		/// <returns>The colorentry retrieved.</returns>
		public UIColorEntry GetColorEntryAt()
		{
			// Converts the screen cursor position into client coordinates before hit-testing.
			Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
			return this.GetColorEntryAt(p.X, p.Y);
		}

		/// <summary>
		/// Retrieves the UIColorEntry at the specified point.
		/// </summary>
		/// <param name="pt">The point at which the colorEntry is to be retrieved.</param>
		/// <returns>The retrieved UIColorEntry.</returns>
		public UIColorEntry GetColorEntryAt(Point pt)
		{
			return this.GetColorEntryAt(pt.X, pt.Y);
		}
		#endregion
		#region Internal Members
		private void CreateColorTable()
		{
			// Adds 40 entries in row-major order, which makes five full rows at the default 8
			// columns. Changing Columns wraps the same sequence differently.
			Color c = Color.Black;
			UIColorEntry entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.Brown;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x33, 0x33, 0x00);
			entryInit = new UIColorEntry(c, "Dark Yellowish Green");
			colorEntries.Add(entryInit);

			c = Color.DarkGreen;
			entryInit = new UIColorEntry(c, "Dark Green");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x00, 0x33, 0x66);
			entryInit = new UIColorEntry(c, "Dark Blue-Green");
			colorEntries.Add(entryInit);

			c = Color.DarkBlue;
			entryInit = new UIColorEntry(c, "Dark Blue");
			colorEntries.Add(entryInit);

			c = Color.Indigo;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x33, 0x33, 0x33);
			entryInit = new UIColorEntry(c, "Blackish Gray");
			colorEntries.Add(entryInit);

			c = Color.DarkRed;
			entryInit = new UIColorEntry(c, "Dark Red");
			colorEntries.Add(entryInit);

			c = Color.Orange;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x80, 0x80, 0x00);
			entryInit = new UIColorEntry(c, "Dark Yellow");
			colorEntries.Add(entryInit);

			c = Color.Green;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.Teal;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.Blue;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x66, 0x66, 0x99);
			entryInit = new UIColorEntry(c, "Blue-Gray");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x80, 0x80, 0x80);
			entryInit = new UIColorEntry(c, "Gray 50");
			colorEntries.Add(entryInit);

			c = Color.Red;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xFF, 0x99, 0x00);
			entryInit = new UIColorEntry(c, "Bright Orange");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x99, 0xCC, 0x00);
			entryInit = new UIColorEntry(c, "Lime");
			colorEntries.Add(entryInit);

			c = Color.SeaGreen;
			entryInit = new UIColorEntry(c, "Sea Green");
			colorEntries.Add(entryInit);

			c = Color.Aqua;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.LightBlue;
			entryInit = new UIColorEntry(c, "Light Blue");
			colorEntries.Add(entryInit);

			c = Color.Violet;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x99, 0x99, 0x99);
			entryInit = new UIColorEntry(c, "Gray 40");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xFF, 0x00, 0xFF);
			entryInit = new UIColorEntry(c, "Pink");
			colorEntries.Add(entryInit);

			c = Color.Gold;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.Yellow;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x00, 0xFF, 0x00);
			entryInit = new UIColorEntry(c, "Bright Green");
			colorEntries.Add(entryInit);

			c = Color.Turquoise;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.SkyBlue;
			entryInit = new UIColorEntry(c, "Sky Blue");
			colorEntries.Add(entryInit);

			c = Color.Plum;
			entryInit = new UIColorEntry(c);
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xC0, 0xC0, 0xC0);
			entryInit = new UIColorEntry(c, "Gray 25");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xFF, 0x99, 0xCC);
			entryInit = new UIColorEntry(c, "Rose");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xFF, 0xCC, 0x99);
			entryInit = new UIColorEntry(c, "Tan");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xFF, 0xFF, 0x99);
			entryInit = new UIColorEntry(c, "Light Yellow");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xCC, 0xFF, 0xCC);
			entryInit = new UIColorEntry(c, "Light Green");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xCC, 0xFF, 0xFF);
			entryInit = new UIColorEntry(c, "Light Turquoise");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0x99, 0xCC, 0xFF);
			entryInit = new UIColorEntry(c, "Pale Blue");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xCC, 0x99, 0xFF);
			entryInit = new UIColorEntry(c, "Lavender");
			colorEntries.Add(entryInit);

			c = Color.FromArgb(0xFF, 0xFF, 0xFF);
			entryInit = new UIColorEntry(c, "White");
			colorEntries.Add(entryInit);
		}

		#endregion

		#region Mouse Events for the Controls

		/// <summary>
		/// Standard mouse events for the UIColorPicker.
		/// </summary>
		/// <param name="e">The event args.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A release fires a button's click whenever the pointer is inside its bounds,
			// whichever mouse button was used and wherever the press began.
			base.OnMouseUp(e);
			if (automaticButton != null) {
				if (automaticButton.Bounds.Contains(e.X, e.Y)) {
					// Order matters here. automaticSelected is set first so that assigning
					// AutomaticColor to itself copies the automatic color into SelectedColor and
					// raises SelectedColorChanged when the two differ.
					this.automaticSelected = true;
					OnAutomaticButtonClick(EventArgs.Empty);
					this.AutomaticColor = this.automaticColor;
				}
				automaticButton.SetMouseDown(false);
			}
			if (moreColorsButton != null) {
				if (moreColorsButton.Bounds.Contains(e.X, e.Y)) {
					OnMoreColorsButtonClick(EventArgs.Empty);
				}
				moreColorsButton.SetMouseDown(false);
			}
			// Releasing over a cell commits its color through SelectedColor, which also moves
			// SelectedInternal and may leave automatic mode.
			UIColorEntry c1 = GetColorEntryAt(e.X, e.Y);
			if (c1 != null) {
				SelectedColor = c1.Color;
			}

			SelectedMoved(c1, e.Button);
		}
		/// <summary>
		/// Updates the appearance of the control when the system colors are changed.
		/// </summary>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			// System color changes alter the scheme-derived defaults, so the full visual style
			// refresh runs, including the BackColor reset.
			this.OnVisualStyleChanged();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// A callout made for the old parent is discarded; the next hover builds a new one.
			this.DestroyToolTip();
		}

		/// <summary>
		/// Standard mouse event for the UIColorPicker.
		/// </summary>
		/// <param name="e">The event args.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Only the left button presses the Automatic and More Colors buttons. Returning after
			// a hit leaves the other button's state untouched.
			if (e.Button == MouseButtons.Left) {
				if (automaticButton != null) {
					if (automaticButton.Bounds.Contains(e.X, e.Y)) {
						automaticButton.SetMouseDown(true);
						automaticButton.SetMouseHover(true);
						return;
					} else {
						automaticButton.SetMouseHover(false);
						automaticButton.SetMouseDown(false);
					}
				}
				if (moreColorsButton != null) {
					if (moreColorsButton.Bounds.Contains(e.X, e.Y)) {
						moreColorsButton.SetMouseDown(true);
						moreColorsButton.SetMouseHover(true);
						return;
					} else {
						moreColorsButton.SetMouseDown(false);
						moreColorsButton.SetMouseHover(false);
					}
				}
			}
		}

		/// <summary>
		/// Standard mouse event for the UIColorPicker.
		/// </summary>
		/// <param name="e">The event args.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (automaticButton != null) {
				if (automaticButton.Bounds.Contains(e.X, e.Y)) {
					// While dragging with the left button held, moving back onto a button shows it
					// pressed again. Leaving a button clears both its hover and its press state.
					if (e.Button == MouseButtons.Left) automaticButton.SetMouseDown(true);
					automaticButton.SetMouseHover(true);
					return;
				} else {
					automaticButton.SetMouseHover(false);
					automaticButton.SetMouseDown(false);
				}
			}
			if (moreColorsButton != null) {
				if (moreColorsButton.Bounds.Contains(e.X, e.Y)) {
					if (e.Button == MouseButtons.Left) moreColorsButton.SetMouseDown(true);
					moreColorsButton.SetMouseHover(true);
					return;
				} else {
					moreColorsButton.SetMouseDown(false);
					moreColorsButton.SetMouseHover(false);
				}
			}
			// Anywhere else, hover highlighting moves to the cell under the pointer, or is cleared
			// over gaps and margins.
			SelectedMoved(GetColorEntryAt(e.X, e.Y), e.Button);
		}

		/// <summary>
		/// Standard mouse event for the UIColorPicker.
		/// </summary>
		/// <param name="e">The event args.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Leaving the control clears the cell highlight and its tooltip, then resets both
			// buttons.
			SelectedMoved(null, MouseButtons.None);
			if (automaticButton != null) {
				automaticButton.SetMouseHover(false);
				automaticButton.SetMouseDown(false);
			}
			if (moreColorsButton != null) {
				moreColorsButton.SetMouseHover(false);
				moreColorsButton.SetMouseDown(false);
			}
		}
		#endregion



		#region DRAW THE CONTROL
		/// <summary>
		/// Builds defaults from the renderer's hot, selected and pressed colors, then merges the
		/// user's StateStyles over them. A new object is built on each paint, and OnPaint disposes
		/// it.
		/// </summary>
		private UIStateStyles GetAutomaticStateStyles()
		{
			UIStateStyles stateStyles = new UIStateStyles();
			stateStyles.HotFormatStyle.BackColor = Renderer.HotColor;
			stateStyles.SelectedFormatStyle.BackColor = Renderer.SelectedColor;
			stateStyles.PressedFormatStyle.BackColor = Renderer.PressedColor;

			stateStyles = stateStyles.Merge(StateStyles);

			return stateStyles;
		}

		private RendererHolder GetRendererHolder()
		{
			// RendererHolder receives the inverse of UseCompatibleTextRendering. Text is centered
			// in both directions, trimmed with an ellipsis and kept on one line, both for the
			// button captions and for layout measurement.
			RendererHolder rendererHolder = new RendererHolder(!UseCompatibleTextRendering);
			rendererHolder.SetAlignment(StringAlignment.Center);
			rendererHolder.SetLineAlignment(StringAlignment.Center);
			rendererHolder.SetTrimming(StringTrimming.EllipsisCharacter);
			rendererHolder.SetWordWrap(false);
			return rendererHolder;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			RendererHolder rendererHolder = GetRendererHolder();

			// Layout runs inside painting with the paint Graphics, so geometry is up to date
			// before anything is drawn.
			if (layoutNeeded) {
				DrawLayout(e.Graphics, rendererHolder);
			}

			// visualStyleHolder is created only for Office2007 or when themes are in effect, and
			// it lives for this paint only. The drawing helpers read the field, so it must be
			// assigned before they run, and it is disposed and cleared at the end.
			if ((VisualStyle == VisualStyle.Office2007) || (UseThemes && ThemeHelper.IsThemed(UsingISOListBox())))
				visualStyleHolder = new VisualStyleHolder(Gstatic.ImageComboBoxReference, VisualStyle, Office2007ColorScheme, Office2007CustomColor);
			UIStateStyles stateStyles = GetAutomaticStateStyles();

			foreach (UIColorEntry color in colorEntries) {
				SolidBrush sb = new SolidBrush(color.Color);
				if (visualStyleHolder != null) {
					if (!this.UsingISOListBox()) {
						visualStyleHolder.DrawFlatButton(e.Graphics, color.ItemBounds, true,
							color.IsHighlighted, color.IsSelected,
							color == selectedInternal);
					} else {
						Brush brush = visualStyleHolder.SelectedItemBackgroundBrush
							(true, color.IsSelected
							|| color == selectedInternal, color.IsHighlighted);
						if (brush != null) {
							e.Graphics.FillRectangle(brush, color.ItemBounds);
							using (Pen pen = new Pen(
								visualStyleHolder.SelectedItemBorderColor
								(color.IsHighlighted,
								color.IsSelected || color == selectedInternal)))
								e.Graphics.DrawRectangle(pen, color.ItemBounds);
						}
					}
				} else {
					// A cell counts as selected when it is either pressed during a drag or the
					// committed selection. Hot plus selected uses the pressed style, hot alone
					// uses the hot style, and selected alone uses the selected style.
					bool selected = color.IsSelected || color == selectedInternal;
					UIFormatStyle formatStyle = new UIFormatStyle(stateStyles.FormatStyle);
					if (color.IsHighlighted && selected != false) {
						formatStyle = formatStyle.Merge(stateStyles.PressedFormatStyle);
					} else if (color.IsHighlighted) {
						formatStyle = formatStyle.Merge(stateStyles.HotFormatStyle);
					} else if (selected) {
						formatStyle = formatStyle.Merge(stateStyles.SelectedFormatStyle);
					}
					JNSCB.DrawFormatStyle(e.Graphics, formatStyle, e.ClipRectangle, color.ItemBounds);
					DrawButton(e.Graphics, color.ItemBounds, formatStyle, color.IsHighlighted, selected);
				}

				if (sb != null) {
					// The swatch is the cell shrunk by 3 pixels on each side, so an 18 x 18 cell
					// gives back the 12 x 12 ColorItemSize, outlined in gray.
					Rectangle r = color.ItemBounds;
					r.Inflate(-3, -3);
					e.Graphics.FillRectangle(sb, r);
					Pen blackPen = new Pen(Color.Gray);
					JNSCB.DrawRectangle(e.Graphics, blackPen, r);
					blackPen.Dispose();
					blackPen = null;
				}
			}

			if (automaticButton != null) {
				DrawOffice2003StyleAutomaticButton(e.Graphics, automaticButton, rendererHolder,
					e.ClipRectangle, stateStyles);
			}
			if (moreColorsButton != null) {
				DrawOffice2003StyleMoreColorsButton(e.Graphics, moreColorsButton, rendererHolder,
					e.ClipRectangle, stateStyles);
			}
			// A Flat border uses the theme border color when a visual style holder exists,
			// otherwise FlatBorderColor. Other border styles draw a 3D frame in BackColor.
			if (BorderStyle == BorderStyle.Flat) {
				Color c = FlatBorderColor;
				if (visualStyleHolder != null) {
					c = visualStyleHolder.BorderColor;
				}
				Pen myPen = new Pen(c);
				JNSCB.DrawRectangle(e.Graphics, myPen, ClientRectangle);
				myPen.Dispose();
			} else {
				JNSCB.DrawButton(e.Graphics, BackColor, ClientRectangle, BorderStyle);
			}

			if (visualStyleHolder != null) {
				visualStyleHolder.Dispose();
				visualStyleHolder = null;
			}
			stateStyles.Dispose();
			rendererHolder.Dispose();
		}

		#endregion

		/// <summary>
		/// Represents the format style used to draw the Automatic button
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the format style used to draw the Automatic button")]
		public UIFormatStyle AutomaticButtonFormatStyle {
			get
			{
				if (automaticButtonStyle == null) {
					automaticButtonStyle = new UIFormatStyle(this);
				}
				return automaticButtonStyle;
			}
		}

		/// <summary>
		/// Represents the format style used to draw the MoreColors button
		/// </summary>
		[Description("Represents the format style used to draw the MoreColors button")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle MoreColorsButtonFormatStyle {
			get
			{
				if (moreColorsButtonStyle == null) {
					moreColorsButtonStyle = new UIFormatStyle(this);
				}
				return moreColorsButtonStyle;
			}
		}
		private void DrawButton(Graphics gr, Rectangle r, UIFormatStyle formatStyle, bool hot,
			bool pressed)
		{

			// In the Standard style, a hot or pressed cell gets a light 3D frame, sunken when
			// pressed and raised otherwise. A cell that is pressed but not hot is also filled with
			// a flat brush, and an empty format style BackColor falls back to the control's.
			if (VisualStyle == VisualStyle.Standard) {
				if (hot || pressed) {
					Color backColor = formatStyle.BackColor;
					if (backColor.IsEmpty) {
						backColor = BackColor;
					}
					if (pressed && !hot) {
						Brush b = JNSCB.CreateFlatBrush(backColor);
						if (b != null) {
							gr.FillRectangle(b, r);
							b.Dispose();
							b = null;
						}
					}
					if (pressed) {
						JNSCB.DrawButton(gr, backColor, r, BorderStyle.SunkenLight3D);
					} else {
						JNSCB.DrawButton(gr, backColor, r, BorderStyle.RaisedLight3D);
					}
					return;
				}
			}
			// Other styles, and idle Standard cells, get only a one-pixel border, and only when
			// the format style yields a background brush.
			Brush brush = formatStyle.GetBackgroundBrush(r);
			if (brush != null) {
				Pen borderPen = new Pen(formatStyle.GetBorderColor(hot, pressed, GetColorScheme()));
				JNSCB.DrawRectangle(gr, borderPen, r);
				borderPen.Dispose();
				borderPen = null;
			}
		}

		private void DrawOffice2003StyleAutomaticButton(Graphics gr,
			Janus.Windows.UI.Internal.UIColorButton uicb, RendererHolder rendererHolder,
			Rectangle clipRectangle, UIStateStyles stateStyles)
		{
			UIFormatStyle formatStyle = new UIFormatStyle(stateStyles.FormatStyle);
			formatStyle = formatStyle.Merge(AutomaticButtonFormatStyle);

			bool selected = false;
			// The Automatic button counts as selected while pressed or while automatic mode is on.
			// Hovering over it then switches to the pressed style.
			if (uicb.MouseDown || automaticSelected) {
				selected = true;
				if (uicb.MouseHover) {
					formatStyle = formatStyle.Merge(stateStyles.PressedFormatStyle);
				} else {
					formatStyle = formatStyle.Merge(stateStyles.SelectedFormatStyle);
				}
			} else if (uicb.MouseHover) {
				formatStyle = formatStyle.Merge(stateStyles.HotFormatStyle);
			}

			if (visualStyleHolder != null) {
				if (!UsingISOListBox()) {
					visualStyleHolder.DrawFlatButton(gr, uicb.Bounds, true,
						uicb.MouseHover, selected, automaticSelected);
				} else {
					// Office2007
					if ((uicb.MouseHover || selected) && VisualStyle == VisualStyle.Office2007) {
						visualStyleHolder.DrawSelection(gr, uicb.Bounds, uicb.MouseHover,
							selected, true, true);
					} else {
						Brush brush = visualStyleHolder.SelectedItemBackgroundBrush
							(true, selected, uicb.MouseHover);
						if (brush != null) {
							gr.FillRectangle(brush, uicb.Bounds);
							using (Pen pen = new Pen(
								visualStyleHolder.SelectedItemBorderColor(
								uicb.MouseHover, selected)))
								gr.DrawRectangle(pen, uicb.Bounds);
						}
					}
				}
			} else {
				JNSCB.DrawFormatStyle(gr, formatStyle, clipRectangle, uicb.Bounds);
				DrawButton(gr, uicb.Bounds,
					formatStyle, uicb.MouseHover, selected);
			}
			// An empty ForeColor on the merged style falls back to ForeColorInternal, so the text
			// follows the scheme.
			if (formatStyle.ForeColor == Color.Empty) {
				formatStyle.ForeColor = ForeColorInternal;
			}
			Brush automaticBrush = new SolidBrush(automaticColor);
			// The swatch is skipped when DrawLayout found no room for it and left ColorRect empty.
			if (automaticBrush != null && !uicb.ColorRect.IsEmpty) {
				gr.FillRectangle(automaticBrush, uicb.ColorRect);
				Pen pBlack = new Pen(Color.Gray);
				JNSCB.DrawRectangle(gr, pBlack, uicb.ColorRect);
				pBlack.Dispose();
				pBlack = null;
				automaticBrush.Dispose();
				automaticBrush = null;
			}
			rendererHolder.DrawString(gr, uicb.Text, uicb.Bounds,
				formatStyle.GetFont(Font), formatStyle.ForeColor);
			formatStyle.ResetFont();
		}

		private void DrawOffice2003StyleMoreColorsButton(Graphics gr,
			Janus.Windows.UI.Internal.UIColorButton uicb, RendererHolder rendererHolder,
			Rectangle clipRectangle, UIStateStyles stateStyles)
		{
			UIFormatStyle formatStyle = new UIFormatStyle(stateStyles.FormatStyle);
			formatStyle = formatStyle.Merge(MoreColorsButtonFormatStyle);

			// Unlike the Automatic button, More Colors has no lasting selected state; it looks
			// selected only while pressed.
			if (moreColorsButton.MouseDown) {
				if (moreColorsButton.MouseHover) {
					formatStyle = formatStyle.Merge(stateStyles.PressedFormatStyle);
				} else {
					formatStyle = formatStyle.Merge(stateStyles.SelectedFormatStyle);
				}
			} else if (moreColorsButton.MouseHover) {
				formatStyle = formatStyle.Merge(stateStyles.HotFormatStyle);
			}
			formatStyle.SetBounds(moreColorsButton.Bounds);

			if (visualStyleHolder != null) {
				if (!UsingISOListBox()) {
					visualStyleHolder.DrawFlatButton(gr, uicb.Bounds, true,
						uicb.MouseHover, uicb.MouseDown, false);
				} else {
					if ((uicb.MouseHover || uicb.MouseDown) && VisualStyle == VisualStyle.Office2007) {
						visualStyleHolder.DrawSelection(gr, uicb.Bounds, uicb.MouseHover,
							uicb.MouseDown, true, true);
					} else {
						Brush brush =
							visualStyleHolder.SelectedItemBackgroundBrush
							(true, uicb.MouseDown, uicb.MouseHover);
						if (brush != null) {
							gr.FillRectangle(brush, uicb.Bounds);
							Pen pen = visualStyleHolder.SelectedItemBorderPen;
							gr.DrawRectangle(pen, uicb.Bounds);
						}
					}
				}
			} else {
				JNSCB.DrawFormatStyle(gr, formatStyle, clipRectangle, moreColorsButton.Bounds);
				DrawButton(gr, moreColorsButton.Bounds,
					formatStyle, moreColorsButton.MouseHover, moreColorsButton.MouseDown);
			}
			if (formatStyle.ForeColor == Color.Empty) {
				formatStyle.ForeColor = ForeColorInternal;
			}
			rendererHolder.DrawString(gr, moreColorsButton.Text, moreColorsButton.Bounds,
				formatStyle.GetFont(Font), formatStyle.ForeColor);
			formatStyle.ResetFont();
		}


		/// <summary>
		/// Size of the control
		/// </summary>
		public new Size Size {
			get
			{
				return base.Size;
			}
			set
			{
				// Assigning a size raises OnResize and schedules a relayout, after which
				// DrawLayout sets the size the content needs.
				base.Size = value;
			}
		}
	}
}
