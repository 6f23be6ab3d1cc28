/*
 * Draws and configures a button-bar control whose groups hold clickable image-and-text items, and
 * keeps its colors, alpha settings and legacy style properties in step. Color-scheme changes from
 * the VisualStyleManager and ColorScheme setters go through UpdateVisibleColorScheme, which stores
 * the resolved scheme in VisibleColorScheme. EffectiveBackColor, EffectiveForeColor and BlendColor
 * then read that scheme while painting. DrawItem and DrawItemInRectangle follow one pattern: work
 * out hot and selected from the item state, paint a flat or themed background, draw the image with
 * pixel offsets, then draw the text. ProcessMnemonic walks groups and their items to turn an
 * ampersand key into a click, and the legacy Office and format-style members forward to or reset
 * the newer ones.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.ButtonBar.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Represents a control that presents a series of options as a series of buttons.
	/// </summary>
	public partial class ButtonBar:
        Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles, System.Configuration.IPersistComponentSettings, IVisualStyleManagerListener
	{
        /// <summary>
        /// These are keys compared only by reference, so their contents never matter and each must
        /// stay a separate new Object.
        /// </summary>
        private static readonly Object EventItemClick = new Object();
		private static readonly Object EventItemDoubleClick = new Object();
        private static readonly Object EventEndingInPlaceEdit = new Object();
		private static readonly Object EventGroupClick = new Object();
		private static readonly Object EventGroupDoubleClick = new Object();
		private static readonly Object EventBeginningInputEdit = new Object();
		private static readonly Object EventEndingInputEdit = new Object();
		private static readonly Object EventBeginningInPlaceEdit = new Object();
        private static readonly Object EventFormattingItem = new Object();
        private static readonly Object EventFormattingGroup = new Object();
        private static readonly Object EventSelectionChanged = new Object();
        private static readonly Object EventSelectedGroupChanged = new Object();
        private static readonly Object EventVisualStyleChanged = new Object();

		#region IFormatStyleOwner Members

		/// <summary>
		/// Explicit implementation of IFormatStyleOwner that hands back this same control instance.
		/// </summary>
		Janus.Windows.ButtonBar.ButtonBar IFormatStyleOwner.ButtonBar
		{
			get { return this; }
		}

		#endregion

		#region Office colors

		/// <summary>
		/// Legacy reset kept for old callers; it puts OfficeColorScheme back to
		/// OfficeColorScheme.Default.
		/// </summary>
		[Obsolete]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOffice2007ColorScheme()
		{
			this.OfficeColorScheme = OfficeColorScheme.Default;
		}

		/// <summary>
		/// Old name that reads and writes OfficeCustomColor directly, so both names always share
		/// one value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Office2007CustomColor was replaced by OfficeCustomColor")]
		[Browsable(false)]
		[Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
		public Color Office2007CustomColor
		{
			get { return this.OfficeCustomColor; }
			set { this.OfficeCustomColor = value; }
		}

		/// <summary>
		/// Always false, so designer code writes the color only under OfficeCustomColor and never
		/// twice.
		/// </summary>
		[Obsolete]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOffice2007CustomColor()
		{
			return false;
		}

		[Obsolete]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOffice2007CustomColor()
		{
			ResetOfficeCustomColor();
		}

		/// <summary>
		/// OfficeCustomColor is written by the designer only while officeCustomColor is not empty;
		/// ResetOfficeCustomColor restores the empty state by assigning Color.Empty through the
		/// property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOfficeCustomColor()
		{
			return !this.officeCustomColor.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOfficeCustomColor()
		{
			this.OfficeCustomColor = Color.Empty;
		}

		#endregion

		#region Color schemes

		[Description("Represents the VisualStyleManager that defines the appearance of the control.")]
		[DefaultValue(null)]
		[Category("Appearance")]
		public VisualStyleManager VisualStyleManager
		{
			get { return this.visualStyleManager; }
			// Unhooks ColorSchemeChanged from the old manager before hooking the new one, so a
			// replaced manager no longer triggers refreshes here and the handler is never attached
			// twice. Assigning the same manager again does nothing, while null and non-null
			// changes both end in UpdateVisibleColorScheme.
			set
			{
				if (this.visualStyleManager != value)
				{
					if (this.visualStyleManager != null)
						this.visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					this.visualStyleManager = value;
					if (this.visualStyleManager != null)
						this.visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					UpdateVisibleColorScheme();
				}
			}
		}

		[Editor(typeof(Janus.Windows.Common.Design.ColorSchemeEditor), typeof(UITypeEditor))]
		[Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")]
		[DefaultValue(null)]
		[Category("Appearance")]
		[TypeConverter(typeof(Janus.Windows.ButtonBar.Design.ColorSchemeConverter))]
		public string ColorScheme
		{
			get { return this.colorScheme; }
			// Names are compared as strings, so setting the same name again skips the refresh; the
			// name is only resolved later, in GetColorScheme.
			set
			{
				if (this.colorScheme != value)
				{
					this.colorScheme = value;
					UpdateVisibleColorScheme();
				}
			}
		}

		/// <summary>
		/// Holds the resolved scheme; it is null whenever no manager is set, which makes the
		/// effective-color getters fall back to the control's own colors.
		/// </summary>
		internal JanusColorScheme VisibleColorScheme
		{
			get { return this.janusColorScheme; }
			set { this.janusColorScheme = value; }
		}

		/// <summary>
		/// Order matters: VisibleColorScheme is assigned first, so RefreshColors, the skinShadows assignment,
		/// the new painter and the layout pass all run with the new scheme in place. The skinShadows assignment is
		/// skipped while skinShadows is null.
		/// </summary>
		private void UpdateVisibleColorScheme()
		{
			this.VisibleColorScheme = GetColorScheme();
			RefreshColors();
			if (this.skinShadows != null)
				this.skinShadows.ColorScheme = this.VisibleColorScheme;
			this.painter = new ButtonBarPainter(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
			RefreshLayout(false);
		}

		/// <summary>
		/// Returns null when no VisualStyleManager is set; otherwise looks up the current
		/// ColorScheme name in the manager's ColorSchemes.
		/// </summary>
		internal JanusColorScheme GetColorScheme()
		{
			if (this.visualStyleManager != null)
				return this.visualStyleManager.ColorSchemes[this.colorScheme];
			return null;
		}

		/// <summary>
		/// A null scheme in the event args is treated as a change to every scheme. Otherwise only a
		/// change to the scheme this control resolves causes a refresh, so edits to other schemes
		/// are ignored.
		/// </summary>
		private void VisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			if (e.ColorScheme == null || e.ColorScheme == GetColorScheme())
				UpdateVisibleColorScheme();
		}

		#endregion

		[Category("Appearance")]
		[DefaultValue(ItemAppearance.PopUp)]
		[Description("Indicates the appearance of the ButtonBarItem objects in the ButtonBar control.")]
		public ItemAppearance ItemAppearance
		{
			get { return this.itemAppearance; }
			// Only repaints; an appearance change triggers no layout refresh.
			set
			{
				if (this.itemAppearance != value)
				{
					this.itemAppearance = value;
					base.Invalidate();
				}
			}
		}

		#region Drawing

		/// <summary>
		/// Draws one item at its own bounds: background, then image, then text when drawText is
		/// set. An item counts as enabled only if it, the control and selectedGroup are all enabled, and a
		/// disabled item is never drawn hot or selected whatever its State. SelectedFocus sets both
		/// flags, so such an item gets both the hot and the selected painting.
		/// </summary>
		private void DrawItem(Graphics g, ButtonBarItem item, ButtonBarFormatStyle style, bool drawText)
		{
			bool selected = false;
			bool hot = false;
			bool themed = UseThemes(ThemedArea.Items);
			bool enabled = item.Enabled && this.Enabled && this.selectedGroup.Enabled;
			VisualStyle visualStyle = GetVisualStyle(ThemedArea.Items);
			GroupAppearance appearance = GroupAppearance.Flat;
			Rectangle itemBounds = item.GetItemBounds();
			Rectangle imageBounds = itemBounds;
			// With SelectionArea.FullItem the image uses the item's own image bounds. Otherwise
			// the image area is the item bounds shrunk 2 pixels on each side, so 40x40 at (0,0)
			// becomes 36x36 at (2,2).
			if (this.selectionArea == SelectionArea.FullItem)
				imageBounds = item.GetImageBounds();
			else
				imageBounds.Inflate(-2, -2);

			if (item.State == ItemState.Selected && enabled)
				selected = true;
			else if (item.State == ItemState.Focus && enabled)
				hot = true;
			else if (item.State == ItemState.SelectedFocus && enabled)
			{
				hot = true;
				selected = true;
			}
			// The PopUp background is used only while the item is hot or selected and
			// ItemAppearance is PopUp; every other case paints flat.
			if ((hot || selected) && this.itemAppearance == ItemAppearance.PopUp)
				appearance = GroupAppearance.PopUp;

			// The back color falls back in three steps: first the style's color with a Highlight
			// border, then GroupsBackgroundFormatStyle.BackColor, then EffectiveBackColor. The
			// last two use FlatBorderColor, so the Highlight border appears only when the style
			// supplies a color itself.
			if (!themed)
			{
				if (style.BackColor.IsEmpty)
				{
					this.skinShadows.BackColor = this.GroupsBackgroundFormatStyle.BackColor;
					this.skinShadows.BorderColor = this.FlatBorderColor;
				}
				else
				{
					this.skinShadows.BackColor = style.BackColor;
					this.skinShadows.BorderColor = SystemColors.Highlight;
				}
				if (this.skinShadows.BackColor.IsEmpty)
				{
					this.skinShadows.BackColor = this.EffectiveBackColor;
					this.skinShadows.BorderColor = this.FlatBorderColor;
				}
				this.skinShadows.DrawBackground(g, itemBounds, hot, selected, appearance, style);
			}
			else
			{
				// painter is created on the first themed draw, using the VisualStyle, OfficeColorScheme
				// and OfficeCustomColor current at that moment, and is reused until the colour
				// scheme changes.
				if (this.painter == null)
					this.painter = new ButtonBarPainter(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
				// Office styles paint no background for an idle item, so it shows whatever lies
				// beneath. Other themes always paint and pass the enabled flag through.
				if (HelperFunctions.IsOfficePaintStyle(visualStyle))
				{
					if (hot || selected)
						this.painter.DrawOfficeBackground(g, visualStyle, itemBounds, hot, selected);
				}
				else
					this.painter.DrawThemedBackground(g, itemBounds, hot, selected, enabled, this.ey);
			}

			// Selected items shift their image one pixel right and down, either in PopUp
			// appearance or when themed.
			if (selected && (this.itemAppearance == ItemAppearance.PopUp || themed))
				imageBounds.Offset(1, 1);

			Image image = GetItemImage(item);
			// A raised image is drawn only for an enabled hot item when ea is set. Otherwise the
			// image index comes from GetImageIndex, falling back to GetImageKeyIndex when that
			// returns -1.
			if (hot && enabled && this.ea)
				HelperFunctions.DrawIconShadow(g, item.Icon, image, imageBounds);
			else
			{
				int imageIndex = GetImageIndex(item);
				if (imageIndex == -1)
					imageIndex = GetImageKeyIndex(item);
				HelperFunctions.DrawIcon(g, item.Icon, image, imageIndex, this.largeImageList, enabled, imageBounds, style.BackColor);
			}

			if (drawText)
				DrawItemText(g, item, style, visualStyle);
		}

		/// <summary>
		/// Centers the text vertically. A disabled group's text is shifted one pixel right and down
		/// and drawn through DrawDisabledText, flat only when groupAppearance is GroupAppearance.Flat. Enabled
		/// groups use the style's fore color, with EffectiveForeColor passed in as its fallback.
		/// </summary>
		private void DrawGroupText(Graphics g, ButtonBarGroup group, Rectangle bounds, ButtonBarTextFormat renderer, ButtonBarFormatStyle style)
		{
			renderer.LineAlignment = StringAlignment.Center;
			Font font = style.GetFont(this.Font);
			if (!group.Enabled)
			{
				bounds.Offset(1, 1);
				bool flat = false;
				if (this.groupAppearance == GroupAppearance.Flat)
					flat = true;
				DrawDisabledText(g, style, group.Text, font, renderer, bounds, flat, style.ForeColorAlphaMode);
				return;
			}
			renderer.DrawString(g, group.Text, bounds, font, style.GetForeColor(this.EffectiveForeColor));
		}

		/// <summary>
		/// Text is centered, trimmed with an ellipsis and limited to whole lines inside the item's
		/// text bounds. The renderer is created on each call, given the inverse of
		/// UseCompatibleTextRendering, and disposed at the end. Disabled text is drawn flat for
		/// Flat appearance or any Office visual style.
		/// </summary>
		private void DrawItemText(Graphics g, ButtonBarItem item, ButtonBarFormatStyle style, VisualStyle visualStyle)
		{
			bool flat = false;
			if (this.itemAppearance == ItemAppearance.Flat || HelperFunctions.IsOfficePaintStyle(visualStyle))
				flat = true;
			Rectangle textBounds = item.GetTextBounds();
			ButtonBarTextFormat renderer = new ButtonBarTextFormat(!this.UseCompatibleTextRendering);
			renderer.RightToLeft = this.RightToLeft;
			Font font = style.GetFont(this.Font);
			renderer.Alignment = StringAlignment.Center;
			renderer.Trimming = StringTrimming.EllipsisCharacter;
			renderer.LineLimit = true;
			if (!item.Enabled || !this.Enabled || !this.selectedGroup.Enabled)
			{
				textBounds.Offset(1, 1);
				DrawDisabledText(g, style, item.Text, font, renderer, textBounds, flat, style.ForeColorAlphaMode);
			}
			else
				renderer.DrawString(g, item.Text, textBounds, font, style.GetForeColor(this.EffectiveForeColor));
			renderer.Dispose();
		}

		/// <summary>
		/// Lays out the image and text inside a rectangle given by the caller rather than the
		/// item's own bounds, using ImageAlignment and TextAlignment, then paints much like
		/// DrawItem. Unlike DrawItem, hot and selected here follow State without checking whether
		/// the item is enabled.
		/// </summary>
		private void DrawItemInRectangle(Graphics g, ButtonBarItem item, Rectangle bounds, ButtonBarFormatStyle style, bool drawText)
		{
			ButtonBarTextFormat renderer = new ButtonBarTextFormat(!this.UseCompatibleTextRendering);
			renderer.RightToLeft = this.RightToLeft;
			// In horizontal orientation the rectangle is cut so it ends at scrollArea.Right; for example
			// X=180, Width=60 and scrollArea.Right=200 gives Width=20.
			if (this.orientation == ButtonBarOrientation.Horizontal && bounds.Right > this.scrollArea.Right)
				bounds.Width = this.scrollArea.Right - bounds.X;

			Rectangle textBounds = bounds;
			Rectangle imageBounds = bounds;
			// Text starts 2 pixels in, so for bounds X=10, Width=100 the text box is X=12,
			// Width=98 before alignment is applied.
			textBounds.X += 2;
			textBounds.Width -= 2;
			Image image = GetItemImage(item);
			GroupAppearance appearance = GroupAppearance.Flat;
			bool hot = false;
			bool selected = false;
			bool themed = UseThemes(ThemedArea.Items);
			bool enabled = item.Enabled && this.Enabled && this.selectedGroup.Enabled;
			Size imageSize = GetImageSize(item);
			VisualStyle visualStyle = GetVisualStyle(ThemedArea.Items);

			// A Near image sits 5 pixels in and 2 down. With bounds X=10, Width=100 and a 16x16
			// image, the image is at X=15 with its right edge at 31. Near text then moves to X=35
			// with Width 98-25=73, ending at 108, 2 pixels inside the bounds. Any other text
			// alignment keeps the full text box and may overlap the image.
			if (item.ImageAlignment == Alignment.Near)
			{
				imageBounds = new Rectangle(bounds.Left + 5, bounds.Top + 2, imageSize.Width, imageSize.Height);
				if (item.TextAlignment == Alignment.Near)
				{
					textBounds.X = imageBounds.Right + 4;
					textBounds.Width -= imageBounds.Width + 9;
				}
			}
			else if (item.ImageAlignment == Alignment.Far)
			{
				// A Far image ends 5 pixels from the right; with the same numbers it is at
				// X=110-16-5=89. Far text keeps X=12 and narrows to 73, ending at 85, 4 pixels
				// before the image.
				imageBounds = new Rectangle(bounds.Right - imageSize.Width - 5, bounds.Top + 2, imageSize.Width, imageSize.Height);
				if (item.TextAlignment == Alignment.Far)
					textBounds.Width -= imageBounds.Width + 9;
			}
			else
			{
				// A centered image with the same numbers lands at X=10+(100-16)/2=52, and the text
				// box keeps its full width.
				int left = bounds.Left + (bounds.Width - imageSize.Width) / 2;
				imageBounds = new Rectangle(left, bounds.Top + 2, imageSize.Width, imageSize.Height);
			}

			// With SelectionArea.Image the painted background covers only the image, grown 2
			// pixels on each side plus 2 more at the bottom. A 16x16 image at (15, top+2) becomes
			// 20x22 at (13, top).
			if (this.selectionArea == SelectionArea.Image)
			{
				bounds = imageBounds;
				bounds.Inflate(2, 2);
				bounds.Height += 2;
			}

			if (item.State == ItemState.Selected)
				selected = true;
			else if (item.State == ItemState.Focus)
				hot = true;
			else if (item.State == ItemState.SelectedFocus)
			{
				hot = true;
				selected = true;
			}
			if ((hot || selected) && this.itemAppearance == ItemAppearance.PopUp)
				appearance = GroupAppearance.PopUp;

			if (!themed)
			{
				if (style.BackColor.IsEmpty)
				{
					this.skinShadows.BackColor = this.GroupsBackgroundFormatStyle.BackColor;
					this.skinShadows.BorderColor = this.FlatBorderColor;
				}
				else
				{
					this.skinShadows.BackColor = style.BackColor;
					this.skinShadows.BorderColor = SystemColors.Highlight;
				}
				if (this.skinShadows.BackColor.IsEmpty)
				{
					this.skinShadows.BackColor = this.EffectiveBackColor;
					this.skinShadows.BorderColor = this.FlatBorderColor;
				}
				this.skinShadows.DrawBackground(g, bounds, hot, selected, appearance, style);
			}
			else
			{
				if (this.painter == null)
					this.painter = new ButtonBarPainter(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
				if (HelperFunctions.IsOfficePaintStyle(visualStyle))
				{
					if (hot || selected)
						this.painter.DrawOfficeBackground(g, visualStyle, bounds, hot, selected);
				}
				else
					this.painter.DrawThemedBackground(g, bounds, hot, selected, enabled, this.ey);
			}

			// Selected items shift the image one pixel. The text follows only when the whole item
			// is the selection area, so it stays put when just the image is highlighted.
			if (selected && (this.ItemAppearance == ItemAppearance.PopUp || themed))
			{
				imageBounds.Offset(1, 1);
				if (this.selectionArea == SelectionArea.FullItem)
					textBounds.Offset(1, 1);
			}

			// The raised image gets its own extra one-pixel shift, so a selected hot item can move
			// two pixels. When ap is set, the image list smallImageList is used with the index lookup;
			// otherwise only the item's image or icon is drawn, with index -1 and no list.
			if (enabled && hot && this.ea)
			{
				imageBounds.Offset(1, 1);
				HelperFunctions.DrawIconShadow(g, item.Icon, image, imageBounds);
			}
			else if (this.ap)
			{
				int imageIndex = GetImageIndex(item);
				if (imageIndex == -1)
					imageIndex = GetImageKeyIndex(item);
				HelperFunctions.DrawIcon(g, item.Icon, image, imageIndex, this.smallImageList, enabled, imageBounds, style.BackColor);
			}
			else
				HelperFunctions.DrawIcon(g, item.Icon, image, -1, null, enabled, imageBounds, style.BackColor);

			// Near and Far map directly to string alignments, and any other value centers the
			// text.
			if (item.TextAlignment == Alignment.Near)
				renderer.Alignment = StringAlignment.Near;
			else if (item.TextAlignment == Alignment.Far)
				renderer.Alignment = StringAlignment.Far;
			else
				renderer.Alignment = StringAlignment.Center;
			renderer.LineAlignment = StringAlignment.Center;
			Font font = style.GetFont(this.Font);
			renderer.Trimming = StringTrimming.EllipsisCharacter;
			// When drawText is false the renderer is still set up and disposed, but nothing is
			// written.
			if (drawText)
			{
				if (enabled)
					renderer.DrawString(g, item.Text, textBounds, font, style.GetForeColor(this.EffectiveForeColor));
				else
				{
					textBounds.Offset(1, 1);
					bool flat = false;
					if (this.itemAppearance == ItemAppearance.Flat || HelperFunctions.IsOfficePaintStyle(visualStyle))
						flat = true;
					DrawDisabledText(g, style, item.Text, font, renderer, textBounds, flat, style.ForeColorAlphaMode);
				}
			}
			renderer.Dispose();
		}

		#endregion

		/// <summary>
		/// Recomputes colors and repaints the control and its children, because the effective
		/// colors are chosen by comparing against SystemColors values.
		/// </summary>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			RefreshColors();
			Invalidate(true);
		}

		#region Mnemonics

		/// <summary>
		/// Groups are scanned in collection order and the first match wins. A group's header is
		/// tested before its items, and hidden or disabled groups are skipped together with all
		/// their items. The key and the mnemonic are compared lower-cased; it returns true when
		/// handled, and otherwise the base control decides.
		/// </summary>
		[UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessMnemonic(char charCode)
		{
			if (this.Enabled && this.Visible)
			{
				foreach (ButtonBarGroup group in this.Groups)
				{
					if (group.Visible && group.Enabled)
					{
						if (HasMnemonic(group.Text))
						{
							char groupMnemonic = char.ToLower(GetMnemonic(group.Text));
							if (char.ToLower(charCode) == groupMnemonic)
							{
								GroupEventArgs e = new GroupEventArgs(group);
								// SelectedGroup changes before OnGroupClick is raised, so handlers
								// already see the new selection.
								this.SelectedGroup = group;
								OnGroupClick(e);
								return true;
							}
						}
						foreach (ButtonBarItem item in group.Items)
						{
							// Each item is tested only if it has an ampersand and both the item
							// and its group are enabled and visible.
							if (item.Enabled && item.Group.Enabled && item.Visible && HasMnemonic(item.Text))
							{
								char itemMnemonic = char.ToLower(GetMnemonic(item.Text));
								if (char.ToLower(charCode) == itemMnemonic)
								{
									// The item's click runs before it becomes SelectedItem.
									item.InvokeOnClick();
									this.SelectedItem = item;
									return true;
								}
							}
						}
					}
				}
			}
			return base.ProcessMnemonic(charCode);
		}

		/// <summary>
		/// Any ampersand counts, even a trailing one. The text must not be null, since IndexOf is
		/// called on it.
		/// </summary>
		private bool HasMnemonic(string text)
		{
			int index = text.IndexOf('&');
			if (index != -1)
				return true;
			return false;
		}

		/// <summary>
		/// Returns the character after the first ampersand, so "&amp;File" gives 'F', which
		/// ProcessMnemonic lowers to 'f'. When the ampersand is the last character, as in
		/// "Save&amp;", the result is the null character, which no key produces.
		/// </summary>
		private char GetMnemonic(string text)
		{
			int index = text.IndexOf('&');
			char mnemonic = '\0';
			if (index != -1 && index < text.Length - 1)
				mnemonic = text[index + 1];
			return mnemonic;
		}

		#endregion

		#region BlendColor

		[Description("The color that blends with the BackColor and BackColorGradient properties of the ButtonBarFormatStyle when its Blend or BlendGradient properties are not zero.")]
		[Category("Appearance")]
		public Color BlendColor
		{
			// When no color is stored, the getter falls back to the visible scheme's WindowColor
			// and then to SystemColors.Window, so it never returns empty. The setter compares
			// against the stored value, so setting Color.Empty clears an explicit color and brings
			// back the fallback.
			get
			{
				if (this.blendColor.IsEmpty)
				{
					if (this.VisibleColorScheme != null)
						return this.VisibleColorScheme.WindowColor;
					return SystemColors.Window;
				}
				return this.blendColor;
			}
			set
			{
				if (!this.blendColor.Equals(value))
				{
					this.blendColor = value;
					base.Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBlendColor()
		{
			this.BlendColor = Color.Empty;
		}

		/// <summary>
		/// Only an explicitly stored color is serialized; the fallback colors never are.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBlendColor()
		{
			return !this.blendColor.IsEmpty;
		}

		#endregion

		#region Old StyleProperties...
		
		#region GroupsStateStyles
		/// <summary>
		/// Gets the object that holds the format styles used to draw the groups' header in their different states.
		/// </summary>
		/// <value>The object that holds the format styles used to draw the groups' header.</value>
		/// <remarks>
		/// This ButtonBarStateStyles object holds the ButtonBarFormatStyle objects used to draw the groups' header of the ButtonBar control in the 
		/// following states:
		/// <list type="bullet">
		/// <item>Normal.</item>
		/// <item>When the mouse is over a group header.</item>
		/// <item>When the group is selected.</item>
		/// <item>When the control is in read-only state (i.e. ReadOnly property is set to <b>True</b>).</item>
		/// </list>
		/// For more information about the ButtonBarFormatStyle properties go to ButtonBarFormatStyle class in the help file.
		/// </remarks>
		/// <seealso cref="ButtonBarFormatStyle"/>
		/// <seealso cref="ButtonBarStateStyles"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		[Description("Represents the object that holds the format styles used to draw the groups' header in their different states.")]
		public ButtonBarStateStyles GroupsStateStyles
		{
			get { return this.groupsStateStyles; }
		}

		#endregion
       
        #region GroupsFormatStyle - Obsolete
        /// <summary>
		/// Gets the ButtonBarFormatStyle object used to draw the groups' header in the ButtonBar control.
		/// </summary>
		/// <value>The ButtonBarFormatStyle object used to draw the groups' header.</value>
		/// <remarks>This property has been deprecated. Use the <b>GroupsStateStyles.FormatStyle</b> property instead.</remarks>
        [Obsolete("'GroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyle.FormatStyle property instead.")]    
        [Browsable(false)]                
        [EditorBrowsable(EditorBrowsableState.Never)]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The ButtonBarFormatStyle object used to draw the groups' header in the ButtonBar control.")]
		public ButtonBarFormatStyle GroupsFormatStyle
		{
			get { return this.groupFormatStyle; }
		}
        /// <summary>
		/// Determines whether a ButtonBarFormatStyle object should be serialized at runtime.
		/// </summary>
		/// <returns>True if the GroupsFormatStyle object should be serialized; otherwise, false.</returns>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGroupsFormatStyle()
		{
			return this.groupFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets a ButtonBarFormatStyle object to its default values.
		/// </summary>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGroupsFormatStyle()
		{
			// The reset runs only when the style has something to serialize, and it then refreshes
			// layout. The background, item and hover resets below only repaint or call
			// InvalidateItemsFormatStyle.
			if (this.groupFormatStyle.ShouldSerialize())
			{
				this.groupFormatStyle.Reset();
				RefreshLayout(false);
			}
		}
		#endregion

        #region GroupsBackgroundFormatStyle
        /// <summary>
		/// Gets the ButtonBarFormatStyle object used to draw the groups' background in the ButtonBar control.
		/// </summary>
		/// <value>The ButtonBarFormatStyle object used to draw the groups' background.</value>
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The ButtonBarFormatStyle object used to draw the groups' background in the ButtonBar control.")]
		[Category("Appearance")]
		public ButtonBarFormatStyle GroupsBackgroundFormatStyle
		{
			get { return this.groupsBackgroundFormatStyle; }
		}
        /// <summary>
		/// Determines whether a ButtonBarFormatStyle object should be serialized at runtime.
		/// </summary>
		/// <returns>True if the GroupsBackgroundFormatStyle object should be serialized; otherwise, false.</returns>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGroupsBackgroundFormatStyle()
		{
			return this.groupsBackgroundFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets a ButtonBarFormatStyle object to its default values.
		/// </summary>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGroupsBackgroundFormatStyle()
		{
			// Resetting the background needs only a repaint of this control.
			if (this.groupsBackgroundFormatStyle.ShouldSerialize())
			{
				this.groupsBackgroundFormatStyle.Reset();
				base.Invalidate();
			}
		}
		#endregion
        
        #region ItemsStateStyles
        /// <summary>
		/// Gets the object that holds the format styles used to draw the items in their different states.
		/// </summary>
		/// <value>The object that holds the format styles used to draw the items.</value>
		/// <remarks>
		/// This ButtonBarStateStyles object holds the ButtonBarFormatStyle objects used to draw the items of the ButtonBar control in the 
		/// following states:
		/// <list type="bullet">
		/// <item>Normal.</item>
		/// <item>When the mouse is over an item.</item>
		/// <item>When the item is selected.</item>
		/// <item>When the control is in read-only state (i.e. ReadOnly property is set to <b>True</b>).</item>
		/// </list>
		/// For more information about the ButtonBarFormatStyle properties go to ButtonBarFormatStyle class in the help file.
		/// </remarks>
		/// <seealso cref="ButtonBarFormatStyle"/>
		/// <seealso cref="ButtonBarStateStyles"/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		[Description("Represents the object that holds the format styles used to draw the items in their different states.")]
		public ButtonBarStateStyles ItemsStateStyles
		{
			get { return this.itemsStateStyles; }
		}

		#endregion

        
        #region ItemsFormatStyle - Obsolete
        /// <summary>
		/// Gets the ButtonBarFormatStyle object used to draw the items in the ButtonBar control.
		/// </summary>
		/// <value>The ButtonBarFormatStyle object used to draw the items.</value>
        /// <remarks>This property has been deprecated. Use the <b>ItemsStateStyles.FormatStyle</b> property instead.</remarks>
        [Obsolete("'ItemsFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead.")]    
        [Browsable(false)]        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The ButtonBarFormatStyle object used to draw the items in the ButtonBar control.")]
		public  ButtonBarFormatStyle ItemsFormatStyle
		{
			get { return this.itemFormatStyle; }
		}
        /// <summary>
		/// Determines whether a ButtonBarFormatStyle object should be serialized at runtime.
		/// </summary>
		/// <returns>True if the ItemsFormatStyle object should be serialized; otherwise, false.</returns>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsFormatStyle()
		{
			return this.itemFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets a ButtonBarFormatStyle object to its default values.
		/// </summary>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsFormatStyle()
		{
			// Item style resets go through InvalidateItemsFormatStyle rather than a plain repaint,
			// and ResetHoverItemFormatStyle does the same.
			if (this.itemFormatStyle.ShouldSerialize())
			{
				this.itemFormatStyle.Reset();
				InvalidateItemsFormatStyle();
			}
		}
		#endregion
                
        #region SelectedItemFormatStyle - Obsolete
        /// <summary>
		/// Gets the ButtonBarFormatStyle object used to draw the selected item in the ButtonBar.
		/// </summary>
		/// <value>The ButtonBarFormatStyle object used to draw the selected item.</value>
		/// <remarks>This property has been deprecated. Use the <b>ItemsStateStyles.SelectedFormatStyle</b> property instead.</remarks>
        [Obsolete("'SelectedItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.SelectedFormatStyle property instead.")]    
        [Browsable(false)]        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The ButtonBarFormatStyle object used to draw the selected item in the ButtonBar.")]		
		public  ButtonBarFormatStyle SelectedItemFormatStyle
		{
			get { return this.selectedFormatStyle; }
		}
        /// <summary>
		/// Determines whether a ButtonBarFormatStyle object should be serialized at runtime.
		/// </summary>
		/// <returns>True if the SelectedItemFormatStyle object should be serialized; otherwise, false.</returns>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedItemFormatStyle()
		{
			return this.selectedFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets a ButtonBarFormatStyle object to its default values.
		/// </summary>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedItemFormatStyle()
		{
			if (this.selectedFormatStyle.ShouldSerialize())
			{
				this.selectedFormatStyle.Reset();
				base.Invalidate();
			}
		}
		#endregion
 		
        #region HoverItemFormatStyle - Obsolete
        /// <summary>
		/// Gets the ButtonBarFormatStyle object used to draw the items in the ButtonBar control when the mouse is over them.
		/// </summary>
		/// <value>The ButtonBarFormatStyle object used to draw the items in the ButtonBar control when the mouse is over them.</value>
		/// <remarks>This property has been deprecated. Use the <b>ItemsStateStyles.HotFormatStyle</b> property instead.</remarks>
        [Obsolete("'HoverItemFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.HotFormatStyle property instead.")]    
        [Browsable(false)]        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The ButtonBarFormatStyle object used to draw the items in the ButtonBar control when the mouse is over them.")]		
		public  ButtonBarFormatStyle HoverItemFormatStyle
		{
			get { return this.hotFormatStyle; }
		}
        /// <summary>
		/// Determines whether a ButtonBarFormatStyle object should be serialized at runtime.
		/// </summary>
		/// <returns>True if the HoverItemFormatStyle object should be serialized; otherwise, false.</returns>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverItemFormatStyle()
		{
			return this.hotFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets a ButtonBarFormatStyle object to its default values.
		/// </summary>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverItemFormatStyle()
		{
			if (this.hotFormatStyle.ShouldSerialize())
			{
				this.hotFormatStyle.Reset();
				InvalidateItemsFormatStyle();
			}
		}
		#endregion
        
        #region HoverGroupFormatStyle - Obsolete
        /// <summary>
		/// Gets the ButtonBarFormatStyle object used to draw the groups' header in the ButtonBar control when the mouse is over them.
		/// </summary>
		/// <value>The ButtonBarFormatStyle object used to draw the groups' header in the ButtonBar control when the mouse is over them.</value>
		/// <remarks>This property has been deprecated. Use the <b>GroupsStateStyles.HotFormatStyle</b> property instead.</remarks>
        [Obsolete("'HoverGroupFormatStyle' is obsolete: This property has been deprecated. Use the GroupsStateStyles.HotFormatStyle property instead.")]    
        [Browsable(false)]        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The ButtonBarFormatStyle object used to draw the groups' header in the ButtonBar control when the mouse is over them.")]
		public  ButtonBarFormatStyle HoverGroupFormatStyle
		{
			get { return this.groupsHotFormatStyle; }
		}
        /// <summary>
		/// Determines whether a ButtonBarFormatStyle object should be serialized at runtime.
		/// </summary>
		/// <returns>True if the HoverGroupFormatStyle object should be serialized; otherwise, false.</returns>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHoverGroupFormatStyle()
		{
			return this.groupsHotFormatStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets a ButtonBarFormatStyle object to its default values.
		/// </summary>
		/// <remarks>This method is for internal use so it it not meant to be called from user code.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHoverGroupFormatStyle()
		{
			// The hover group reset also repaints child controls, through Invalidate(true).
			if (this.groupsHotFormatStyle.ShouldSerialize())
			{
				this.groupsHotFormatStyle.Reset();
				Invalidate(true);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Builds a new style on every call, so callers can change it without touching the control.
		/// Alpha is applied first from Alpha and the effective alpha modes, then the back and fore
		/// colors are overwritten with EffectiveBackColor and EffectiveForeColor.
		/// </summary>
		internal ButtonBarFormatStyle GetGroupStyle()
		{
			ButtonBarFormatStyle ret = new ButtonBarFormatStyle();
			ret.ApplyAlpha(this.alpha, this.EffectiveBackColorAlpha, this.EffectiveForeColorAlpha);
				
			ret.BackColor = this.EffectiveBackColor;
			ret.ForeColor = this.EffectiveForeColor; 
				
			return ret;  
		}
 		/// <summary>
 		/// The scheme's ControlTextColor is used only while ForeColor equals
 		/// SystemColors.ControlText and a scheme is resolved. Color equality also compares
 		/// known-color identity, so an explicit color with the same ARGB still counts as user-set
 		/// and is kept.
 		/// </summary>
 		internal Color EffectiveForeColor
		{
			get
			{
				if (this.ForeColor == SystemColors.ControlText && this.VisibleColorScheme != null)
					return this.VisibleColorScheme.ControlTextColor;
				return base.ForeColor;
			}
		}
 
 		/// <summary>
 		/// The background follows the same rule: the scheme's ControlColor replaces BackColor only
 		/// while BackColor equals SystemColors.Control and a scheme is resolved.
 		/// </summary>
 		internal Color EffectiveBackColor
		{
			get
			{
				if (this.BackColor == SystemColors.Control && this.VisibleColorScheme != null)
					return this.VisibleColorScheme.ControlColor;
				return this.BackColor;
			}
		}
 
 
		/// <summary>
		/// Accepts -1 through 255, and anything else throws ArgumentOutOfRangeException. -1 is the
		/// designer default, and setting an equal value does not repaint.
		/// </summary>
		[DefaultValue(-1), Category("Appearance")]
		[Description("Specifies the level of alpha (transparency) used to draw the objects in the ButtonBar control.")]
		public int Alpha
		{
			get { return this.alpha; }
			set
			{
				if (value < -1 || value > 255)
					throw new ArgumentOutOfRangeException();
				if (value != this.alpha)
				{
					this.alpha = value;
					base.Invalidate();
				}
			}
		}
		/// <summary>
		/// Undefined enum values throw InvalidEnumArgumentException. Empty is refused here because
		/// the back and fore alpha getters fall back to this value when their own mode is Empty, so
		/// the fallback must be a concrete mode.
		/// </summary>
		[DefaultValue(AlphaMode.Opaque), Category("Appearance")]
		[Description("Specifies the level of alpha to use in the ButtonBar control.")]
		public AlphaMode AlphaMode
		{
			get { return this.alphaMode; }
			set
			{
				if (! Enum.IsDefined(typeof(AlphaMode), value))
					throw new InvalidEnumArgumentException();
				if (value == AlphaMode.Empty)
					throw new ArgumentException();
				if (this.alphaMode != value)
				{
					this.alphaMode = value;
					base.Invalidate();
				}
			}
		}
		/// <summary>
		/// Unlike AlphaMode, this accepts Empty, which makes EffectiveBackColorAlpha use AlphaMode
		/// instead.
		/// </summary>
		[DefaultValue(AlphaMode.Empty), Category("Appearance")]
		[Description("Specifies the level of alpha (transparency) to use in the background.")]
		public AlphaMode BackColorAlphaMode
		{
			get { return this.fk; }
			set
			{
				if(! Enum.IsDefined(typeof(AlphaMode), value))
					throw new InvalidEnumArgumentException();
				if (value != this.fk)
				{
					this.fk = value;
					base.Invalidate();
				}
			}
		}
		/// <summary>
		/// Accepts Empty, which makes EffectiveForeColorAlpha fall back to AlphaMode.
		/// </summary>
		[DefaultValue(AlphaMode.Empty), Category("Appearance")]
		[Description("Specifyies the level of alpha (transparency) to use in the foreground.")]
		public AlphaMode ForeColorAlphaMode
		{
			get { return this.fl; }
			set
			{
				if(! Enum.IsDefined(typeof(AlphaMode), value))
					throw new InvalidEnumArgumentException();
				if (value != this.fl)
				{
					this.fl = value;
					base.Invalidate();
				}
			}
		}
		/// <summary>
		/// Returns BackColorAlphaMode unless it is Empty, in which case AlphaMode is used; for
		/// example Empty here with AlphaMode set to Opaque gives Opaque.
		/// </summary>
		private AlphaMode EffectiveBackColorAlpha
		{
			get
			{
				return fk == AlphaMode.Empty ? alphaMode : fk;
			}
		}
		private AlphaMode EffectiveForeColorAlpha
		{
			get
			{
				return ForeColorAlphaMode == AlphaMode.Empty ? alphaMode : ForeColorAlphaMode;
			}
		}

        /// <summary>
        /// Handles a change to the style manager's default settings the same way as a system color
        /// change: colors are recomputed, then the control and its children are repainted.
        /// </summary>
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            RefreshColors();
            Invalidate(true);
        }
	}
}
