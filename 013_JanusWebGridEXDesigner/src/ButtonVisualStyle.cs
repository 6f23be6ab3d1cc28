/*
 * Holds an image button's appearance and colours, and paints its frame and glyphs with cached GDI+
 * pens and brushes. Each public colour setter checks the value. On a real change, a handler for
 * that colour disposes the pens and brushes built from it and calls OnStyleChanged, which tells
 * the owner. The lazy getters then rebuild those objects from the current colour on next use.
 * Setting Control also recomputes four shade colours through their own setters, so one edit runs
 * several handlers. DrawBackground paints the frame and fill for a hot or pressed state, and the
 * glyph methods draw arrows, dots, bars and a star on top, choosing pens by enabled state and
 * appearance.
 */
using System;
using System.Drawing;
using Janus.Web.GridEX.Designer.Internal;
using System.ComponentModel;


namespace Janus.Web.GridEX.Designer
{
	/// <summary>
	/// The converter lets a property grid expand an instance into its public appearance, colour and
	/// opacity settings.
	/// </summary>
	[TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
	internal class ButtonVisualStyle
	{
		/// <summary>
		/// Decides the frame shapes in DrawBackground and, through InvertedButton, whether glyphs
		/// shift when the button is pressed.
		/// </summary>
		private ButtonAppearance appearance = ButtonAppearance.Light3D;
		private Color control = SystemColors.Control;
		/// <summary>
		/// Every Brush or Pen field is created lazily by its getter and set back to null when its
		/// colour changes, so null always means "rebuild on next access".
		/// </summary>
		private Brush controlBrush;
		private Color controlText = SystemColors.ControlText;
		private Brush controlTextBrush;
		private Pen controlTextPen;
		private Color scrollBar = SystemColors.ScrollBar;
		private Brush scrollBarBrush;
		private Color controlLight = SystemColors.ControlLight;
		private Pen controlLightPen;
		private Color controlLightLight = SystemColors.ControlLightLight;
		private Pen controlLightLightPen;
		private Brush controlLightLightBrush;
		private Color controlDark = SystemColors.ControlDark;
		private Pen controlDarkPen;
		private Brush controlDarkBrush;
		private Color controlDarkDark = SystemColors.ControlDarkDark;
		private Pen controlDarkDarkPen;
		private Color window = SystemColors.Window;
		private Brush windowBrush;
		private Color windowText = SystemColors.WindowText;
		private Brush windowTextBrush;
		private Pen windowTextPen;
		private Color highlight = SystemColors.Highlight;
		private Color highlightText = SystemColors.Window;
		/// <summary>
		/// Weight of highlightText against highlight in FlatHighlightBrush; at 0.667 the hover fill
		/// is about two thirds highlightText.
		/// </summary>
		private float flatBorderOpacity = 0.667f;
		/// <summary>
		/// The same kind of weight, used for the pressed fill of flat buttons in
		/// InvertedButtonSelectHighlightBrush.
		/// </summary>
		private float invertedButtonOpacity = 0.5f;
		private Brush flatHighlightBrush;
		private Brush invertedButtonSelectHighlightBrush;
		private Pen flatBorderPen;

		/// <summary>
		/// May be null, and every use is guarded; it is told of style changes and supplies the idle
		/// border pen for Flat and PopUp.
		/// </summary>
		internal IButtonVisualStyleOwner owner;

		internal ButtonVisualStyle(IButtonVisualStyleOwner owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Disposes each cached pen and brush and clears its field, so the getters recreate them if
		/// the style is drawn again; the colour settings themselves are kept.
		/// </summary>
		internal void DisposeResources()
		{
			if (this.controlBrush != null)
			{
				this.controlBrush.Dispose();
				this.controlBrush = null;
			}
			if (this.controlDarkBrush != null)
			{
				this.controlDarkBrush.Dispose();
				this.controlDarkBrush = null;
			}
			if (this.controlDarkDarkPen != null)
			{
				this.controlDarkDarkPen.Dispose();
				this.controlDarkDarkPen = null;
			}
			if (this.controlDarkPen != null)
			{
				this.controlDarkPen.Dispose();
				this.controlDarkPen = null;
			}
			if (this.controlLightLightBrush != null)
			{
				this.controlLightLightBrush.Dispose();
				this.controlLightLightBrush = null;
			}
			if (this.controlLightLightPen != null)
			{
				this.controlLightLightPen.Dispose();
				this.controlLightLightPen = null;
			}
			if (this.controlLightPen != null)
			{
				this.controlLightPen.Dispose();
				this.controlLightPen = null;
			}
			if (this.controlTextBrush != null)
			{
				this.controlTextBrush.Dispose();
				this.controlTextBrush = null;
			}
			if (this.controlTextPen != null)
			{
				this.controlTextPen.Dispose();
				this.controlTextPen = null;
			}
			if (this.flatHighlightBrush != null)
			{
				this.flatHighlightBrush.Dispose();
				this.flatHighlightBrush = null;
			}
			if (this.flatBorderPen != null)
			{
				this.flatBorderPen.Dispose();
				this.flatBorderPen = null;
			}
			if (this.invertedButtonSelectHighlightBrush != null)
			{
				this.invertedButtonSelectHighlightBrush.Dispose();
				this.invertedButtonSelectHighlightBrush = null;
			}
			if (this.scrollBarBrush != null)
			{
				this.scrollBarBrush.Dispose();
				this.scrollBarBrush = null;
			}
			if (this.windowBrush != null)
			{
				this.windowBrush.Dispose();
				this.windowBrush = null;
			}
			if (this.windowTextBrush != null)
			{
				this.windowTextBrush.Dispose();
				this.windowTextBrush = null;
			}
			if (this.windowTextPen != null)
			{
				this.windowTextPen.Dispose();
				this.windowTextPen = null;
			}
		}

		/// <summary>
		/// The one route by which every change reaches the owner; without an owner, a change only
		/// affects the caches.
		/// </summary>
		private void OnStyleChanged()
		{
			if (this.owner != null)
			{
				this.owner.OnControlStyleChanged();
			}
		}

		/// <summary>
		/// True when the appearance, either opacity or any public colour differs from the values
		/// Reset puts back.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return this.appearance != ButtonAppearance.Regular || this.flatBorderOpacity != 0.667f || this.invertedButtonOpacity != 0.5f || this.ShouldSerializeControl() || this.ShouldSerializeControlText() || this.ShouldSerializeHighlight() || this.ShouldSerializeScrollBar() || this.ShouldSerializeWindow() || this.ShouldSerializeWindowText() || this.ShouldSerializeHighlightText();
		}

		/// <summary>
		/// Colour resets go through the property setters, so caches are dropped and the owner is
		/// told, just as for any edit; resetting Control also rebuilds the derived shades.
		/// </summary>
		public void Reset()
		{
			this.appearance = ButtonAppearance.Regular;
			this.FlatBorderOpacity = 0.667f;
			this.InvertedButtonOpacity = 0.5f;
			this.ResetControl();
			this.ResetControlText();
			this.ResetHighlight();
			this.ResetScrollBar();
			this.ResetWindow();
			this.ResetWindowText();
			this.ResetHighlightText();
		}

		public ButtonAppearance Appearance
		{
			get { return appearance; }
			set
			{
				// Rejects a number with no named member, which a plain cast could otherwise store.
				if (!Enum.IsDefined(typeof(ButtonAppearance), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value != appearance)
				{
					appearance = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Only opaque, non-empty colours are accepted; for example, Color.FromArgb(128, Color.Red)
		/// throws because its alpha is 128.
		/// </summary>
		private void CheckColor(Color value)
		{
			if (value.IsEmpty || value.A != 255)
			{
				throw new ArgumentException();
			}
		}

		public Color Control
		{
			get { return control; }
			set
			{
				CheckColor(value);
				// Color's == operator also compares the known-colour identity, so a FromArgb
				// colour with the same ARGB as the current known colour still counts as a change.
				if (control != value)
				{
					control = value;
					OnControlChanged();
				}
			}
		}

		public void ResetControl()
		{
			Control = SystemColors.Control;
		}

		public bool ShouldSerializeControl()
		{
			return !control.Equals(SystemColors.Control);
		}

		/// <summary>
		/// Keeps the shades in line with Control. The system Control or Window colour brings back
		/// the system shade colours; any other colour gets shades blended toward black or white,
		/// and ControlLight becomes Control itself.
		/// </summary>
		private void OnControlChanged()
		{
			if (controlBrush != null)
			{
				controlBrush.Dispose();
				controlBrush = null;
			}
			if (control == SystemColors.Control || control == SystemColors.Window)
			{
				ControlDark = SystemColors.ControlDark;
				ControlDarkDark = SystemColors.ControlDarkDark;
				ControlLight = SystemColors.ControlLight;
				ControlLightLight = SystemColors.ControlLightLight;
			}
			else
			{
				// Each assignment runs that shade's setter and handler, so its pens and brushes
				// are disposed and OnStyleChanged fires once for each shade that changed, before
				// the calls below.
				ControlDark = PaintHelper.BlendColors(Color.Black, control, 0.5f);
				ControlDarkDark = PaintHelper.BlendColors(Color.Black, control, 0.75f);
				ControlLight = control;
				ControlLightLight = PaintHelper.BlendColors(Color.White, control, 0.75f);
			}
			// The checkered scroll-bar brush is built from control and controlLightLight, so it
			// must be dropped here as well.
			OnScrollBarChanged();
			OnStyleChanged();
		}

		/// <summary>
		/// The returned brush stays owned by this instance and is reused until its colour changes
		/// or DisposeResources runs, so callers must not dispose it.
		/// </summary>
		internal Brush ControlBrush
		{
			get
			{
				if (controlBrush == null)
				{
					controlBrush = new SolidBrush(control);
				}
				return controlBrush;
			}
		}

		public Color ControlText
		{
			get { return controlText; }
			set
			{
				CheckColor(value);
				if (controlText != value)
				{
					controlText = value;
					OnControlTextChanged();
				}
			}
		}

		public void ResetControlText()
		{
			ControlText = SystemColors.ControlText;
		}

		public bool ShouldSerializeControlText()
		{
			return !controlText.Equals(SystemColors.ControlText);
		}

		private void OnControlTextChanged()
		{
			if (controlTextBrush != null)
			{
				controlTextBrush.Dispose();
				controlTextBrush = null;
			}
			if (controlTextPen != null)
			{
				controlTextPen.Dispose();
				controlTextPen = null;
			}
			OnStyleChanged();
		}

		internal Brush ControlTextBrush
		{
			get
			{
				if (controlTextBrush == null)
				{
					controlTextBrush = new SolidBrush(controlText);
				}
				return controlTextBrush;
			}
		}

		internal Pen ControlTextPen
		{
			get
			{
				if (controlTextPen == null)
				{
					controlTextPen = new Pen(controlText, 1.0f);
				}
				return controlTextPen;
			}
		}

		public Color ScrollBar
		{
			get { return scrollBar; }
			set
			{
				CheckColor(value);
				if (scrollBar != value)
				{
					scrollBar = value;
					OnScrollBarChanged();
				}
			}
		}

		public void ResetScrollBar()
		{
			ScrollBar = SystemColors.ScrollBar;
		}

		public bool ShouldSerializeScrollBar()
		{
			return !scrollBar.Equals(SystemColors.ScrollBar);
		}

		internal Brush ScrollBarBrush
		{
			get
			{
				if (scrollBarBrush == null)
				{
					// A checkered texture is used when the scroll-bar colour matches Control by
					// ARGB value or equals the system scroll-bar colour; any other colour gets a
					// plain solid brush.
					if (scrollBar.ToArgb() == control.ToArgb() || scrollBar.Equals(SystemColors.ScrollBar))
					{
						// In the 8x8 pattern, pixel (x, y) gets control when x + y is even and
						// controlLightLight otherwise. The first loop fills the even columns and
						// the second the odd ones: (0,0) and (1,1) are control, while (1,0) and
						// (0,1) take the light colour.
						Bitmap bitmap = new Bitmap(8, 8);
						for (int i = 0; i < bitmap.Width; i += 2)
						{
							for (int j = 0; j < bitmap.Height; j++)
							{
								try
								{
									if (j % 2 == 0)
									{
										bitmap.SetPixel(i, j, control);
									}
									else
									{
										bitmap.SetPixel(i, j, controlLightLight);
									}
								}
								catch { }
							}
						}
						for (int k = 1; k < bitmap.Width; k += 2)
						{
							for (int l = 0; l < bitmap.Height; l++)
							{
								try
								{
									if (l % 2 == 0)
									{
										bitmap.SetPixel(k, l, controlLightLight);
									}
									else
									{
										bitmap.SetPixel(k, l, control);
									}
								}
								catch { }
							}
						}
						scrollBarBrush = new TextureBrush(bitmap);
						bitmap.Dispose();
						bitmap = null;
					}
					else
					{
						scrollBarBrush = new SolidBrush(scrollBar);
					}
				}
				return scrollBarBrush;
			}
		}

		private void OnScrollBarChanged()
		{
			ReleaseScrollBarBrush();
			OnStyleChanged();
		}

		internal void ReleaseScrollBarBrush()
		{
			if (scrollBarBrush != null)
			{
				scrollBarBrush.Dispose();
				scrollBarBrush = null;
			}
		}

		/// <summary>
		/// The internal shades have no Reset or ShouldSerialize members; they are recomputed in
		/// OnControlChanged whenever Control changes.
		/// </summary>
		internal Color ControlLight
		{
			get { return controlLight; }
			set
			{
				CheckColor(value);
				if (controlLight != value)
				{
					controlLight = value;
					OnControlLightChanged();
				}
			}
		}

		internal Pen ControlLightPen
		{
			get
			{
				if (controlLightPen == null)
				{
					controlLightPen = new Pen(controlLight, 1.0f);
				}
				return controlLightPen;
			}
		}

		private void OnControlLightChanged()
		{
			if (controlLightPen != null)
			{
				controlLightPen.Dispose();
				controlLightPen = null;
			}
			OnStyleChanged();
		}

		internal Color ControlLightLight
		{
			get { return controlLightLight; }
			set
			{
				CheckColor(value);
				if (controlLightLight != value)
				{
					controlLightLight = value;
					OnControlLightLightChanged();
				}
			}
		}

		internal Pen ControlLightLightPen
		{
			get
			{
				if (controlLightLightPen == null)
				{
					controlLightLightPen = new Pen(controlLightLight, 1.0f);
				}
				return controlLightLightPen;
			}
		}

		internal Brush ControlLightLightBrush
		{
			get
			{
				if (controlLightLightBrush == null)
				{
					controlLightLightBrush = new SolidBrush(controlLightLight);
				}
				return controlLightLightBrush;
			}
		}

		private void OnControlLightLightChanged()
		{
			if (controlLightLightPen != null)
			{
				controlLightLightPen.Dispose();
				controlLightLightPen = null;
			}
			if (controlLightLightBrush != null)
			{
				controlLightLightBrush.Dispose();
				controlLightLightBrush = null;
			}
			// controlLightLight is half of the checkered scroll-bar pattern, so that brush is
			// dropped too.
			OnScrollBarChanged();
			OnStyleChanged();
		}

		internal Color ControlDark
		{
			get { return controlDark; }
			set
			{
				CheckColor(value);
				if (controlDark != value)
				{
					controlDark = value;
					OnControlDarkChanged();
				}
			}
		}

		internal Pen ControlDarkPen
		{
			get
			{
				if (controlDarkPen == null)
				{
					controlDarkPen = new Pen(controlDark, 1.0f);
				}
				return controlDarkPen;
			}
		}

		internal Brush ControlDarkBrush
		{
			get
			{
				if (controlDarkBrush == null)
				{
					controlDarkBrush = new SolidBrush(controlDark);
				}
				return controlDarkBrush;
			}
		}

		private void OnControlDarkChanged()
		{
			if (controlDarkPen != null)
			{
				controlDarkPen.Dispose();
				controlDarkPen = null;
			}
			if (controlDarkBrush != null)
			{
				controlDarkBrush.Dispose();
				controlDarkBrush = null;
			}
			OnStyleChanged();
		}

		internal Color ControlDarkDark
		{
			get { return controlDarkDark; }
			set
			{
				CheckColor(value);
				if (controlDarkDark != value)
				{
					controlDarkDark = value;
					OnControlDarkDarkChanged();
				}
			}
		}

		internal Pen ControlDarkDarkPen
		{
			get
			{
				if (controlDarkDarkPen == null)
				{
					controlDarkDarkPen = new Pen(controlDarkDark, 1.0f);
				}
				return controlDarkDarkPen;
			}
		}

		private void OnControlDarkDarkChanged()
		{
			if (controlDarkDarkPen != null)
			{
				controlDarkDarkPen.Dispose();
				controlDarkDarkPen = null;
			}
			OnScrollBarChanged();
			OnStyleChanged();
		}

		public Color Window
		{
			get { return window; }
			set
			{
				CheckColor(value);
				if (value != window)
				{
					window = value;
					OnWindowChanged();
				}
			}
		}

		public void ResetWindow()
		{
			Window = SystemColors.Window;
		}

		public bool ShouldSerializeWindow()
		{
			return !window.Equals(SystemColors.Window);
		}

		internal Brush WindowBrush
		{
			get
			{
				if (windowBrush == null)
				{
					windowBrush = new SolidBrush(window);
				}
				return windowBrush;
			}
		}

		private void OnWindowChanged()
		{
			if (windowBrush != null)
			{
				windowBrush.Dispose();
				windowBrush = null;
			}
			OnStyleChanged();
		}

		public Color WindowText
		{
			get { return windowText; }
			set
			{
				CheckColor(value);
				if (windowText != value)
				{
					windowText = value;
					OnWindowTextChanged();
				}
			}
		}

		public void ResetWindowText()
		{
			WindowText = SystemColors.WindowText;
		}

		public bool ShouldSerializeWindowText()
		{
			return !windowText.Equals(SystemColors.WindowText);
		}

		internal Brush WindowTextBrush
		{
			get
			{
				if (windowTextBrush == null)
				{
					windowTextBrush = new SolidBrush(windowText);
				}
				return windowTextBrush;
			}
		}

		internal Pen WindowTextPen
		{
			get
			{
				if (windowTextPen == null)
				{
					windowTextPen = new Pen(windowText, 1.0f);
				}
				return windowTextPen;
			}
		}

		private void OnWindowTextChanged()
		{
			if (windowTextBrush != null)
			{
				windowTextBrush.Dispose();
				windowTextBrush = null;
			}
			if (windowTextPen != null)
			{
				windowTextPen.Dispose();
				windowTextPen = null;
			}
			OnStyleChanged();
		}

		public Color Highlight
		{
			get { return highlight; }
			set
			{
				CheckColor(value);
				if (highlight != value)
				{
					highlight = value;
					OnHighlightChanged();
				}
			}
		}

		public void ResetHighlight()
		{
			Highlight = SystemColors.Highlight;
		}

		public bool ShouldSerializeHighlight()
		{
			return !highlight.Equals(SystemColors.Highlight);
		}

		public Color HighlightText
		{
			get { return highlightText; }
			set
			{
				CheckColor(value);
				if (!highlightText.Equals(value))
				{
					highlightText = value;
					OnHighlightChanged();
				}
			}
		}

		public void ResetHighlightText()
		{
			HighlightText = SystemColors.Window;
		}

		public bool ShouldSerializeHighlightText()
		{
			return !HighlightText.Equals(SystemColors.Window);
		}

		public float FlatBorderOpacity
		{
			get { return flatBorderOpacity; }
			set
			{
				// The range is inclusive: 0 and 1 are accepted, while -0.1 or 1.5 throw.
				if (value < 0.0f || value > 1.0f)
				{
					throw new ArgumentOutOfRangeException(StringDecoder.Decode("ᓟᓊᓕᓞᓎ"), StringDecoder.Decode("ᒱᓘᓟᓎᓛᒫᓕᓎᓗᓍᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓟᓊᓕᓞᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓋᓎᓝᓠᓎᓎᓗᒉᒙᒉᓊᓗᓍᒉᒚ"));
				}
				if (flatBorderOpacity != value)
				{
					flatBorderOpacity = value;
					// The opacity feeds only the highlight brushes, so the highlight handler is
					// reused to drop them.
					OnHighlightChanged();
				}
			}
		}

		public float InvertedButtonOpacity
		{
			get { return invertedButtonOpacity; }
			set
			{
				if (value < 0.0f || value > 1.0f)
				{
					throw new ArgumentOutOfRangeException(StringDecoder.Decode("ᓟᓊᓕᓞᓎ"), StringDecoder.Decode("ᒱᓘᓟᓎᓛᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓎᓗᓍᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓟᓊᓕᓞᓎᒉᓖᓞᓜᓝᒉᓋᓎᒉᓋᓎᓝᓠᓎᓎᓗᒉᒙᒉᓊᓗᓍᒉᒚ"));
				}
				if (invertedButtonOpacity != value)
				{
					invertedButtonOpacity = value;
					OnHighlightChanged();
				}
			}
		}

		internal Brush FlatHighlightBrush
		{
			get
			{
				if (flatHighlightBrush == null)
				{
					flatHighlightBrush = new SolidBrush(MixColors(highlightText, highlight, flatBorderOpacity));
				}
				return flatHighlightBrush;
			}
		}

		internal Brush InvertedButtonSelectHighlightBrush
		{
			get
			{
				if (invertedButtonSelectHighlightBrush == null)
				{
					invertedButtonSelectHighlightBrush = new SolidBrush(MixColors(highlightText, highlight, (float)invertedButtonOpacity));
				}
				return invertedButtonSelectHighlightBrush;
			}
		}

		internal Pen FlatBorderPen
		{
			get
			{
				if (flatBorderPen == null)
				{
					flatBorderPen = new Pen(highlight, 1.0f);
				}
				return flatBorderPen;
			}
		}

		/// <summary>
		/// Blends each channel in a straight line, with ratio as the weight of first, and the cast
		/// truncates. For example, R values 255 and 51 at 0.667 give 170.085 + 16.983 = 187.068,
		/// which becomes 187. The result always has alpha 255.
		/// </summary>
		private Color MixColors(Color first, Color second, float ratio)
		{
			int red = (int)(((float)first.R) * ratio + (float)second.R * (1.0f - ratio));
			int green = (int)(((float)first.G) * ratio + (float)second.G * (1.0f - ratio));
			int blue = (int)(((float)first.B) * ratio + (float)second.B * (1.0f - ratio));
			return Color.FromArgb(red, green, blue);
		}

		/// <summary>
		/// Drops all three objects built from the highlight colour; the two brushes also depend on
		/// highlightText and an opacity.
		/// </summary>
		private void OnHighlightChanged()
		{
			if (flatHighlightBrush != null)
			{
				flatHighlightBrush.Dispose();
				flatHighlightBrush = null;
			}
			if (invertedButtonSelectHighlightBrush != null)
			{
				invertedButtonSelectHighlightBrush.Dispose();
				invertedButtonSelectHighlightBrush = null;
			}
			if (flatBorderPen != null)
			{
				flatBorderPen.Dispose();
				flatBorderPen = null;
			}
			OnStyleChanged();
		}

		/// <summary>
		/// Draws the frame for the current state, then fills the rectangle that
		/// PaintHelper.DrawBorder returns instead of the original bounds. The fill is ControlBrush
		/// unless a flat style overrides it: pressed flat buttons use the inverted highlight brush,
		/// and hovered ones use FlatHighlightBrush.
		/// </summary>
		internal void DrawBackground(Graphics graphics, Rectangle bounds, bool hot, bool pressed)
		{
			Brush brush = ControlBrush;
			if (pressed)
			{
				switch (appearance)
				{
					case ButtonAppearance.Flat:
					case ButtonAppearance.FlatBorderless:
						brush = InvertedButtonSelectHighlightBrush;
						bounds = PaintHelper.DrawFlatBorder(graphics, FlatBorderPen, bounds);
						break;
					case ButtonAppearance.Regular:
						bounds = PaintHelper.DrawFlatBorder(graphics, ControlDarkDarkPen, bounds);
						break;
					case ButtonAppearance.Light3D:
					case ButtonAppearance.PopUp:
						bounds = PaintHelper.DrawBorder(graphics, this, bounds, BorderStyle.SunkenLight3D);
						break;
					default:
						break;
				}
			}
			else
			{
				switch (appearance)
				{
					// Regular and Light3D ignore hot, which is why ShouldRedrawOnHover leaves them
					// out.
					case ButtonAppearance.Regular:
						bounds = PaintHelper.DrawBorder(graphics, this, bounds, BorderStyle.Raised);
						break;
					case ButtonAppearance.Light3D:
						bounds = PaintHelper.DrawBorder(graphics, this, bounds, BorderStyle.RaisedLight3D);
						break;
					case ButtonAppearance.FlatBorderless:
						// When idle, FlatBorderless draws no frame at all, only a plain Control
						// fill.
						if (hot)
						{
							bounds = PaintHelper.DrawFlatBorder(graphics, FlatBorderPen, bounds);
							brush = FlatHighlightBrush;
						}
						break;
					case ButtonAppearance.Flat:
						if (hot)
						{
							bounds = PaintHelper.DrawFlatBorder(graphics, FlatBorderPen, bounds);
							brush = FlatHighlightBrush;
						}
						else if (owner != null)
						{
							bounds = PaintHelper.DrawFlatBorder(graphics, owner.FlatBorderPen, bounds);
						}
						else
						{
							bounds = PaintHelper.DrawFlatBorder(graphics, ControlDarkDarkPen, bounds);
						}
						break;
					case ButtonAppearance.PopUp:
						if (hot)
						{
							bounds = PaintHelper.DrawBorder(graphics, this, bounds, BorderStyle.RaisedLight3D);
						}
						else if (owner != null)
						{
							bounds = PaintHelper.DrawFlatBorder(graphics, owner.FlatBorderPen, bounds);
						}
						else
						{
							bounds = PaintHelper.DrawFlatBorder(graphics, ControlDarkDarkPen, bounds);
						}
						break;
				}
			}
			graphics.FillRectangle(brush, bounds);
		}

		/// <summary>
		/// Sizes the arrow from the width of the bounds. Pressed non-flat buttons move the glyph
		/// one pixel right and down so it looks pushed; flat styles show the press through their
		/// fill instead.
		/// </summary>
		internal void DrawVerticalArrow(Graphics graphics, Rectangle bounds, int direction, bool pressed, bool hot, bool enabled)
		{
			if (pressed && !this.InvertedButton)
			{
				bounds.Offset(1, 1);
			}
			if (!enabled)
			{
				if (InvertedButton)
				{
					DrawVerticalArrowShape(graphics, bounds.Width, bounds, direction, ControlDarkDarkPen);
				}
				else
				{
					// Disabled non-flat glyphs are embossed: a light copy one pixel down and to
					// the right, then the dark copy at the original place on top of it.
					bounds.Offset(1, 1);
					DrawVerticalArrowShape(graphics, bounds.Width, bounds, direction, ControlLightLightPen);
					bounds.Offset(-1, -1);
					DrawVerticalArrowShape(graphics, bounds.Width, bounds, direction, ControlDarkDarkPen);
				}
			}
			else
			{
				DrawVerticalArrowShape(graphics, bounds.Width, bounds, direction, ControlTextPen);
			}
		}

		/// <summary>
		/// Draws with no state: the arrow is sized from the height and always uses the text pen.
		/// </summary>
		internal void DrawVerticalArrow(Graphics graphics, Rectangle bounds, int direction)
		{
			DrawVerticalArrowShape(graphics, bounds.Height, bounds, direction, ControlTextPen);
		}

		/// <summary>
		/// Handles state the same way as DrawVerticalArrow, but sizes the arrow from the height of
		/// the bounds.
		/// </summary>
		internal void DrawHorizontalArrow(Graphics graphics, Rectangle bounds, int direction, bool pressed, bool hot, bool enabled)
		{
			if (pressed && !this.InvertedButton)
			{
				bounds.Offset(1, 1);
			}
			if (!enabled)
			{
				if (InvertedButton)
				{
					DrawHorizontalArrowShape(graphics, bounds.Height, bounds, direction, ControlDarkDarkPen);
				}
				else
				{
					bounds.Offset(1, 1);
					DrawHorizontalArrowShape(graphics, bounds.Height, bounds, direction, ControlLightLightPen);
					bounds.Offset(-1, -1);
					DrawHorizontalArrowShape(graphics, bounds.Height, bounds, direction, ControlDarkDarkPen);
				}
			}
			else
			{
				DrawHorizontalArrowShape(graphics, bounds.Height, bounds, direction, ControlTextPen);
			}
		}

		/// <summary>
		/// True for the two flat styles, whose pressed look is a highlight fill rather than a
		/// sunken frame.
		/// </summary>
		internal bool InvertedButton
		{
			get
			{
				if (appearance == ButtonAppearance.Flat || appearance == ButtonAppearance.FlatBorderless)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Regular and Light3D draw the same whether hot or not, so only the other styles need a
		/// repaint on hover, unless the caller forces one.
		/// </summary>
		internal bool ShouldRedrawOnHover(bool alwaysRedraw)
		{
			if (alwaysRedraw)
			{
				return true;
			}
			if (appearance == ButtonAppearance.Flat || appearance == ButtonAppearance.FlatBorderless || appearance == ButtonAppearance.PopUp)
			{
				return true;
			}
			return false;
		}

		internal void DrawArrowAndStar(Graphics graphics, Rectangle bounds, bool pressed, bool hot, bool enabled)
		{
			// Works out an odd glyph size two pixels less than half the height. For height 16:
			// 16/2 = 8, made odd to 7, minus 2 gives 5, so the arrow column is 5/2 + 1 = 3 wide
			// and the star's top is Top + (16 - 5)/2 - 1 = Top + 4.
			int arrowHeight = bounds.Height / 2;
			if (arrowHeight % 2 == 0)
			{
				arrowHeight--;
			}
			arrowHeight -= 2;
			int columnWidth = arrowHeight / 2 + 1;
			int absoluteTop = bounds.Top + (bounds.Height - arrowHeight) / 2 - 1;
			if (pressed && !this.InvertedButton)
			{
				bounds.Offset(1, 1);
			}
			// The arrow sits 3 pixels in from the left and points right (direction 1); the star
			// starts one pixel past the arrow column.
			Rectangle arrowBounds = new Rectangle(bounds.Left + 3, bounds.Top, columnWidth, bounds.Height);
			if (!enabled)
			{
				if (InvertedButton)
				{
					DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, 1, ControlDarkDarkPen);
					DrawStar(graphics, arrowBounds.Right + 1, absoluteTop, arrowHeight, ControlDarkDarkPen);
				}
				else
				{
					arrowBounds.Offset(1, 1);
					DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, 1, ControlLightLightPen);
					DrawStar(graphics, arrowBounds.Right + 1, absoluteTop + 1, arrowHeight, ControlLightLightPen);
					arrowBounds.Offset(-1, -1);
					DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, 1, ControlDarkDarkPen);
					DrawStar(graphics, arrowBounds.Right + 1, absoluteTop, arrowHeight, ControlDarkDarkPen);
				}
			}
			else
			{
				DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, 1, ControlTextPen);
				DrawStar(graphics, arrowBounds.Right + 1, absoluteTop, arrowHeight, ControlTextPen);
			}
		}

		internal void DrawEllipsisDots(Graphics graphics, Rectangle bounds, bool pressed, bool hot, bool enabled)
		{
			if (pressed && !this.InvertedButton)
			{
				bounds.Offset(1, 1);
			}
			if (!enabled)
			{
				if (InvertedButton)
				{
					this.DrawDots(graphics, bounds, ControlDarkBrush);
				}
				else
				{
					bounds.Offset(1, 1);
					this.DrawDots(graphics, bounds, ControlLightLightBrush);
					bounds.Offset(-1, -1);
					this.DrawDots(graphics, bounds, ControlDarkBrush);
				}
			}
			else
			{
				this.DrawDots(graphics, bounds, ControlTextBrush);
			}
		}

		private void DrawDots(Graphics graphics, Rectangle bounds, Brush brush)
		{
			// Draws three 2x2 squares 3 pixels apart, anchored at the bottom right. Their left
			// edges are at Right - 5, Right - 8 and Right - 11, all with top at Bottom - 5.
			bounds = new Rectangle(bounds.Right - 5, bounds.Bottom - 5, 2, 2);
			graphics.FillRectangle(brush, bounds);
			bounds.X -= 3;
			graphics.FillRectangle(brush, bounds);
			bounds.X -= 3;
			graphics.FillRectangle(brush, bounds);
		}

		internal void DrawArrowWithBar(Graphics graphics, Rectangle bounds, int direction, bool pressed, bool hot, bool enabled)
		{
			// Lays out a bar, a gap as wide as the bar, and an arrow as one block centred in the
			// bounds. For 16x16 bounds: column height 8 becomes odd 7, the arrow column is 4 wide,
			// bar and gap are spacerWidth = 2 each, the block is 8 wide, and its top is Top + 4.
			int columnHeight = bounds.Height / 2;
			if (columnHeight % 2 == 0)
			{
				columnHeight--;
			}
			int columnWidth = columnHeight / 2 + 1;
			int absoluteTop = bounds.Top + (bounds.Height - columnHeight) / 2;
			int spacerWidth = columnWidth / 2;
			int arrowWidth = spacerWidth * 2 + columnWidth;
			int absoluteLeft;
			// When pointing left (-1), the bar is at the block's left edge and the arrow sits
			// after the gap, e.g. bar at Left + 4 and arrow at Left + 8. Otherwise the bar starts
			// at Right - 4 - 2 = Left + 10 and the arrow at Left + 4.
			if (direction == -1)
			{
				absoluteLeft = bounds.Left + (bounds.Width - arrowWidth) / 2;
			}
			else
			{
				absoluteLeft = bounds.Right - (bounds.Width - arrowWidth) / 2 - spacerWidth;
			}
			if (pressed && !this.InvertedButton)
			{
				bounds.Offset(1, 1);
			}
			Rectangle arrowBounds;
			if (direction == -1)
			{
				arrowBounds = new Rectangle(absoluteLeft + spacerWidth * 2, bounds.Top, columnWidth, bounds.Height);
			}
			else
			{
				arrowBounds = new Rectangle(absoluteLeft - spacerWidth - columnWidth, bounds.Top, columnWidth, bounds.Height);
			}
			if (!enabled)
			{
				if (this.InvertedButton)
				{
					DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, direction, this.ControlDarkDarkPen);
					DrawBar(graphics, absoluteLeft, absoluteTop, columnHeight, spacerWidth, ControlDarkDarkPen);
				}
				else
				{
					arrowBounds.Offset(1, 1);
					DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, direction, ControlLightLightPen);
					DrawBar(graphics, absoluteLeft + 1, absoluteTop + 1, columnHeight, spacerWidth, ControlLightLightPen);
					arrowBounds.Offset(-1, -1);
					DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, direction, ControlDarkDarkPen);
					DrawBar(graphics, absoluteLeft, absoluteTop, columnHeight, spacerWidth, ControlDarkDarkPen);
				}
			}
			else
			{
				DrawHorizontalArrowShape(graphics, bounds.Height, arrowBounds, direction, ControlTextPen);
				DrawBar(graphics, absoluteLeft, absoluteTop, columnHeight, spacerWidth, ControlTextPen);
			}
		}

		/// <summary>
		/// Fills a width-by-height block with one vertical line per column; the end is top + height
		/// - 1 because DrawLine includes both end points.
		/// </summary>
		private void DrawBar(Graphics graphics, int left, int top, int height, int width, Pen pen)
		{
			for (int i = 0; i < width; i++)
			{
				graphics.DrawLine(pen, left + i, top, left + i, top + height - 1);
			}
		}

		/// <summary>
		/// Draws an eight-pointed asterisk in a (size - 1) square inset by one pixel: two diagonals
		/// cut short by a pixel at each end, then a horizontal and a vertical line through the
		/// middle.
		/// </summary>
		private void DrawStar(Graphics graphics, int left, int top, int size, Pen pen)
		{
			Rectangle rectangle = new Rectangle(left + 1, top + 1, size - 1, size - 1);
			graphics.DrawLine(pen, rectangle.Left + 1, rectangle.Top + 1, rectangle.Right - 1, rectangle.Bottom - 1);
			graphics.DrawLine(pen, rectangle.Left + 1, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Top + 1);
			graphics.DrawLine(pen, rectangle.Left, rectangle.Top + rectangle.Height / 2, rectangle.Right, rectangle.Top + rectangle.Height / 2);
			graphics.DrawLine(pen, rectangle.Left + rectangle.Width / 2, rectangle.Top, rectangle.Left + rectangle.Width / 2, rectangle.Bottom);
		}

		/// <summary>
		/// Draws a filled triangle row by row. Each row is two pixels shorter, starts one pixel
		/// further in and moves one row in the sign of direction, so a positive direction points
		/// down. For size and bounds of 16: 8 becomes 7, giving rows of 7, 5, 3 and 1 pixels, with
		/// the first row at Top + (16 - 4)/2 = Top + 6 starting at Left + 4.
		/// </summary>
		private void DrawVerticalArrowShape(Graphics graphics, int size, Rectangle bounds, int direction, Pen pen)
		{
			int arrowHeight = size / 2;
			// Caps the size to the available height, so a size taken from the width cannot run
			// past a short rectangle.
			if (size > bounds.Height)
			{
				arrowHeight = bounds.Height / 2;
			}
			// An odd row length leaves a single centre pixel at the tip.
			if (arrowHeight % 2 == 0)
			{
				arrowHeight--;
			}
			int arrowWidth = arrowHeight / 2 + 1;
			int absoluteTop;
			if (direction > 0)
			{
				absoluteTop = bounds.Top + (bounds.Height - arrowWidth) / 2;
			}
			else
			{
				// For a negative direction, the widest row starts at the bottom of the arrow's box
				// and the rows move upward.
				absoluteTop = bounds.Top + (bounds.Height - arrowWidth) / 2 + arrowWidth - 1;
			}
			int i = bounds.Left + (bounds.Width - arrowHeight) / 2;
			while (arrowHeight >= 0)
			{
				if (arrowHeight == 1)
				{
					// The one-pixel tip is drawn as a line from the previous row, so it is never a
					// zero-length line.
					graphics.DrawLine(pen, i, absoluteTop - direction, i, absoluteTop);
				}
				else
				{
					graphics.DrawLine(pen, i, absoluteTop, i + arrowHeight - 1, absoluteTop);
				}
				i++;
				arrowHeight -= 2;
				absoluteTop += direction;
			}
		}

		/// <summary>
		/// Draws the same triangle turned on its side: each column is two pixels shorter, and
		/// columns move right for a positive direction, so it points right. Unlike the vertical
		/// version, the size is not capped to the bounds.
		/// </summary>
		private void DrawHorizontalArrowShape(Graphics graphics, int size, Rectangle bounds, int direction, Pen pen)
		{
			int arrowHeight = size / 2;
			if (arrowHeight % 2 == 0)
			{
				arrowHeight--;
			}
			int arrowWidth = arrowHeight / 2 + 1;
			int j;
			int absoluteLeft;
			if (direction > 0)
			{
				absoluteLeft = bounds.Left + (bounds.Width - arrowWidth) / 2;
			}
			else
			{
				absoluteLeft = bounds.Left + (bounds.Width - arrowWidth) / 2 + arrowWidth - 1;
			}
			j = bounds.Top + (bounds.Height - arrowHeight) / 2;
			while (arrowHeight >= 0)
			{
				if (arrowHeight == 1)
				{
					graphics.DrawLine(pen, absoluteLeft - direction, j, absoluteLeft, j);
				}
				else
				{
					graphics.DrawLine(pen, absoluteLeft, j, absoluteLeft, j + arrowHeight - 1);
				}
				absoluteLeft += direction;
				arrowHeight -= 2;
				j++;
			}
		}
	}
}
