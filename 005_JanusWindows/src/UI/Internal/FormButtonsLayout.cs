using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.UI.Internal
{
	/// <summary>
	/// The layout of the form's title bar buttons shown in the commandbar.
	/// </summary>
	internal class FormButtonsLayout : LayoutElement
	{
		/// <summary>
		/// Whether the themed buttons draw their borders.
		/// </summary>
		internal bool DrawButtonBorders = true;
		#region Fields

		/// <summary>
		/// The parent commandbar.
		/// </summary>
		private Janus.Windows.UI.CommandBars.UICommandBar m_CommandBar = null;

		/// <summary>
		/// The minimize button UI element.
		/// </summary>
		private FormButtonElement m_Minimize = null;

		/// <summary>
		/// The close button UI element.
		/// </summary>
		private FormButtonElement m_Close = null;

		/// <summary>
		/// The restore button UI element.
		/// </summary>
		private FormButtonElement m_Restore = null;

		/// <summary>
		/// The UI element under mouse.
		/// </summary>
		private FormButtonElement m_ElementUnderMouse = null;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FormButtonsLayout" /> class.
		/// </summary>
		internal FormButtonsLayout(Janus.Windows.UI.CommandBars.UICommandBar commandBar)
		{
			// The three buttons are always created here, so callers may use Minimize, Restore and
			// Close without null checks unless a setter replaces them with null.
			m_CommandBar = commandBar;			
			m_Restore = new FormButtonElement(m_CommandBar);
			m_Minimize = new FormButtonElement(m_CommandBar);
			m_Close = new FormButtonElement(m_CommandBar);
		}

		#endregion


		#region	Misc, Events overriden.

		/// <summary>
		/// The commandbar using this layout.
		/// </summary>
		public Janus.Windows.UI.CommandBars.UICommandBar CommandBar
		{
			get { return m_CommandBar; }
			set { m_CommandBar = value; }
		}

		/// <summary>
		/// Whether the buttons in the parent Form are visible.
		/// </summary>
		internal bool ButtonsVisible
		{
			get
			{
				// Without a parent form the buttons count as visible.
				if (CommandBar.ParentForm != null)
				{
					if (!CommandBar.ParentForm.ControlBox)
						return false;

					// A control box with neither minimize nor maximize enabled shows only close on
					// the form, and this layout then hides all three buttons.
					if (!(CommandBar.ParentForm.MinimizeBox || CommandBar.ParentForm.MaximizeBox))
						return false;

					switch (CommandBar.ParentForm.FormBorderStyle)
					{
						// Borderless and tool window forms have no minimize or restore buttons, so
						// none are shown here either.
						case FormBorderStyle.None:
						case FormBorderStyle.FixedToolWindow:
						case FormBorderStyle.SizableToolWindow:
							return false;

						default:
							return true;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the details of the minimize button of the form.
		/// </summary>
		public FormButtonElement Minimize
		{
			get { return m_Minimize; }
			set { m_Minimize = value; }
		}

		/// <summary>
		/// Gets or sets the details of the close button of the form.
		/// </summary>
		public FormButtonElement Close
		{
			get { return m_Close; }
			set { m_Close = value; }
		}

		/// <summary>
		/// Gets or sets the details of the restore button of the form.
		/// </summary>
		public FormButtonElement Restore
		{
			get { return m_Restore; }
			set { m_Restore = value; }
		}

		/// <summary>
		/// Gets or sets the UI element currently under mouse.
		/// </summary>
		public FormButtonElement ElementUnderMouse
		{
			get { return m_ElementUnderMouse; }
			set
			{
				// Reassigning the same element is a no-op, so a pressed button keeps its state
				// while the mouse stays over it.
				if (m_ElementUnderMouse != value)
				{
					// The element being left loses its hot and pressed look but keeps IsMouseDown,
					// so it can look pressed again if the mouse returns before release.
					if (m_ElementUnderMouse != null)
					{
						m_ElementUnderMouse.IsHot = false;
						m_ElementUnderMouse.IsPressed = false;
					}

					m_ElementUnderMouse = value;

					if (m_ElementUnderMouse != null)
					{
						m_ElementUnderMouse.IsHot = true;
						// Pressed is restored only for the button that received the original mouse
						// down, which gives the usual drag-off and drag-back behaviour.
						if (m_ElementUnderMouse.IsMouseDown)
							m_ElementUnderMouse.IsPressed = true;
					}
				}
			}
		}

		/// <summary>
		/// Determines EventArgs.X and EventArgs.Y mouse position to determine
		/// if the user has clicked on one of the form's title bar buttons.
		/// This method is called on a MouseUp event.
		/// </summary>
		/// <param name="e">Information on a mouse event.</param>
		public void OnMouseClicked(MouseEventArgs e)
		{
			// A command runs only when the same button got both the down and the up inside its
			// bounds; a release outside just clears the down flag.
			if (Restore.IsMouseDown)
			{
				Restore.IsMouseDown = false;
				Restore.IsPressed = false;
				if (Restore.Bounds.Contains(e.X, e.Y))
					m_CommandBar.RestoreForm();
			}

			if (Minimize.IsMouseDown)
			{
				Minimize.IsMouseDown = false;
				Minimize.IsPressed = false;
				if (Minimize.Bounds.Contains(e.X, e.Y))
					m_CommandBar.MinimizeForm();
			}

			if (Close.IsMouseDown)
			{
				Close.IsMouseDown = false;
				Close.IsPressed = false;
				if (Close.Bounds.Contains(e.X, e.Y))
					m_CommandBar.CloseForm();
			}
		}

		/// <summary>
		/// Determines EventArgs.X and EventArgs.Y mouse position to determine
		/// if the user has clicked on one of the form's title bar buttons.
		/// This method is called on a MouseDown event.
		/// </summary>
		/// <param name="e">Information on a mouse event.</param>
		public void OnMouseDown(MouseEventArgs e)
		{
			FormButtonElement button = ElementAt(e.X, e.Y);
			// Disabled buttons never take the pressed state, so a later MouseUp cannot trigger
			// their command.
			if (button != null && button.IsEnabled)
			{
				button.IsPressed = true;
				button.IsMouseDown = true;
			}
		}

		/// <summary>
		/// Gets the tooltip text of the button currently under mouse.
		/// </summary>
		public string ToolTipText
		{
			get
			{
				// An empty string rather than null is returned when no known button is under the
				// mouse.
				if (ElementUnderMouse == null || CommandBar == null)
					return "";
				if (ElementUnderMouse == Minimize)
					return CommandBar.CommandManager.BuiltInTexts[Janus.Windows.UI.CommandBars.CommandsBuiltInText.Minimize];
				if (ElementUnderMouse == Close)
					return CommandBar.CommandManager.BuiltInTexts[Janus.Windows.UI.CommandBars.CommandsBuiltInText.Close];
				if (ElementUnderMouse == Restore)
					return CommandBar.CommandManager.BuiltInTexts[Janus.Windows.UI.CommandBars.CommandsBuiltInText.Restore];
				return "";
			}
		}

		/// <summary>
		/// Updates the element under mouse. This method is called on a MouseMove event.
		/// </summary>
		/// <param name="e">Information on a mouse event.</param>
		/// <returns>True if the element under mouse has changed.</returns>
		public bool OnMouseMove(MouseEventArgs e)
		{
			bool changed = false;
			FormButtonElement button = ElementAt(e.X, e.Y);
			// Disabled buttons are treated as empty space, so they never become hot.
			if (button != null && !button.IsEnabled)
				button = null;
			// The change is computed before the assignment because the ElementUnderMouse setter
			// updates hot and pressed state as a side effect.
			if (button != ElementUnderMouse)
				changed = true;
			ElementUnderMouse = button;
			return changed;
		}

		/// <summary>
		/// Gets the visible button at the provided position.
		/// </summary>
		public FormButtonElement ElementAt(int x, int y)
		{
			// Each hit rectangle is one pixel larger on every side, so a 16x14 button answers over
			// an 18x16 area; the order decides which button wins where inflated areas overlap.
			Rectangle bounds = Restore.Bounds;
			bounds.Inflate(1, 1);
			// Hidden buttons are skipped even when the point lies in their stale bounds.
			if (bounds.Contains(x, y) && Restore.IsVisible)
				return Restore;

			bounds = Close.Bounds;
			bounds.Inflate(1, 1);
			if (bounds.Contains(x, y) && Close.IsVisible)
				return Close;

			bounds = Minimize.Bounds;
			bounds.Inflate(1, 1);
			if (bounds.Contains(x, y) && Minimize.IsVisible)
				return Minimize;

			return null;
		}
		#endregion

		#region Painting

		/// <summary>
		/// Draws the visible buttons with their images.
		/// </summary>
		internal void DrawButtons(Graphics g, ThemeRenderer renderer, UIStateStyles styles, VisualStyle visualStyle, Color imageColor)
		{
			// The background is drawn before the glyph, and a missing image leaves only the
			// background.
			Image image = null;
			if (Minimize.IsVisible)
			{
				DrawButton(g, Minimize, renderer, styles, visualStyle);
				image = DrawingHelper.GetImage(StringDecoder.Decode("ᒶᓒᓗᓒᓖᓒᓣᓎᒗᓋᓖᓙ"));
				if (image != null)
					DrawingHelper.DrawImage(g, image, Minimize.Bounds, imageColor);
			}
			if (Restore.IsVisible)
			{
				DrawButton(g, Restore, renderer, styles, visualStyle);
				image = DrawingHelper.GetImage(StringDecoder.Decode("ᒻᓎᓜᓝᓘᓛᓎᒗᓋᓖᓙ"));
				if (image != null)
					DrawingHelper.DrawImage(g, image, Restore.Bounds, imageColor);
			}
			if (Close.IsVisible)
			{
				DrawButton(g, Close, renderer, styles, visualStyle);
				image = DrawingHelper.GetImage(StringDecoder.Decode("ᒬᓕᓘᓜᓎᒗᓋᓖᓙ"));
				if (image != null)
					DrawingHelper.DrawImage(g, image, Close.Bounds, imageColor);
			}
		}

		/// <summary>
		/// Gets the format style of a button in the provided state.
		/// </summary>
		internal UIFormatStyle GetFormatStyle(UIStateStyles styles, bool hot, bool pressed, bool enabled)
		{
			// A disabled commandbar draws every button disabled whatever its own state.
			if (!m_CommandBar.Enabled)
				enabled = false;
			UIFormatStyle style = new UIFormatStyle(styles.FormatStyle);
			// Disabled takes priority over pressed and hot; pressed without hot means the mouse
			// was pressed here and then moved off.
			if (!enabled)
				style = style.Combine(styles.DisabledFormatStyle);
			else if (pressed && hot)
				style = style.Combine(styles.PressedFormatStyle);
			else if (pressed)
				style = style.Combine(styles.SelectedFormatStyle);
			else if (hot)
				style = style.Combine(styles.HotFormatStyle);
			return style;
		}

		/// <summary>
		/// Draws the background and border of a button.
		/// </summary>
		private void DrawButton(Graphics g, FormButtonElement button, ThemeRenderer renderer, UIStateStyles styles, VisualStyle visualStyle)
		{
			// Any theme other than Office2003 uses the renderer's state drawing for every button
			// state.
			if (renderer != null && visualStyle != VisualStyle.Office2003)
			{
				int state = DrawingHelper.GetButtonState(button.IsEnabled, button.IsHot, button.IsPressed);
				renderer.DrawButton(g, button.Bounds, state, false, Rectangle.Empty);
				return;
			}
			if (renderer != null)
			{
				// With the Office2003 renderer a button in the normal state draws no background at
				// all.
				if (button.IsHot || button.IsPressed)
				{
					renderer.DrawButton(g, button.Bounds, button.IsHot, button.IsPressed, button.IsEnabled, true, DrawButtonBorders);
					return;
				}
			}
			else
			{
				UIFormatStyle style = GetFormatStyle(styles, button.IsHot, button.IsPressed, button.IsEnabled);
				// The layout bounds are passed with the button bounds, presumably so a gradient
				// spans the whole button group.
				DrawingHelper.DrawBackground(g, style, Bounds, button.Bounds);
				if (visualStyle == VisualStyle.Standard)
				{
					Color backColor = style.BackColor;
					// An empty style back color falls back to the commandbar color so the 3D
					// border shading has a base color.
					if (backColor.IsEmpty)
						backColor = m_CommandBar.EffectiveBackColor;
					if (!button.IsPressed)
						DrawingHelper.DrawBorder3D(g, backColor, SystemColors.ControlDark, button.Bounds, BorderStyle.Raised);
					else
						DrawingHelper.DrawBorder3D(g, backColor, SystemColors.ControlDark, button.Bounds, BorderStyle.Sunken);
				}
				else if (button.IsHot || button.IsPressed)
				{
					Pen pen = new Pen(style.GetBorderColor(button.IsHot, button.IsPressed));
					DrawingHelper.DrawBorder(g, pen, button.Bounds);
					pen.Dispose();
				}
				// The style copy made in GetFormatStyle is released here; any early return above
				// skips this only because no style was created.
				style.ReleaseResources();
			}
		}
		#endregion
	}
}
