namespace Janus.Windows.GridEX.Internal
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	
	internal class TextFormat
	{
		private StringTrimming _Trimming;

		internal bool UseTextRenderer;

		private bool _RenderingChanged;

		public RightToLeft RightToLeft;

		private StringAlignment _LineAlignment;

		private StringAlignment _Alignment;

		private bool _NoClipping;

		private bool _WordWrap;

		private bool _MultiLines;

		private bool _ShowHotKeyPrefix;

		private bool _VerticalText;

		private StringFormat _StringFormat;

		private TextFormatFlags _Options;

		internal TextFormat(bool useTextRenderer)
		{
			UseTextRenderer = useTextRenderer;
			_RenderingChanged = true;
			RightToLeft = RightToLeft.No;
			_WordWrap = false;
			_Alignment = StringAlignment.Near;
			_LineAlignment = StringAlignment.Center;
			_Trimming = StringTrimming.None;
			_MultiLines = false;
			_ShowHotKeyPrefix = false;
		}

		internal TextFormat(bool useTextRenderer, StringTrimming trimming) : this(useTextRenderer)
		{
			_Trimming = trimming;
		}

		public StringTrimming Trimming
		{
			get
			{
				return this._Trimming;
			}
			set
			{
				if (this._Trimming != value)
				{
					this._Trimming = value;
					this.UpdateStringDrawer();
				}
			}
		}

		public RightToLeft RTLLayout
		{
			get
			{
				return this.RightToLeft;
			}
			set
			{
				if (this.RightToLeft != value)
				{
					this.RightToLeft = value;
					this.UpdateStringDrawer();
				}
			}
		}

		public StringAlignment Alignment
		{
			get
			{
				return this._Alignment;
			}
			set
			{
				if (this._Alignment != value)
				{
					this._Alignment = value;
					if (this.UseTextRenderer)
					{
						if (!this._RenderingChanged || this._StringFormat != null)
						{
							this.UpdateStringDrawer();
							return;
						}
					}
					else
					{
						if (this._StringFormat != null)
						{
							this._StringFormat.Alignment = this._Alignment;
						}
					}
				}
			}
		}

		public StringAlignment LineAlignment
		{
			get
			{
				return this._LineAlignment;
			}
			set
			{
				if (this._LineAlignment != value)
				{
					this._LineAlignment = value;
					this.UpdateStringDrawer();
				}
			}
		}

		public bool NoClipping
		{
			get
			{
				return this._NoClipping;
			}
			set
			{
				if (this._NoClipping != value)
				{
					this._NoClipping = value;
					this.UpdateStringDrawer();
				}
			}
		}

		public bool WordWrap
		{
			get
			{
				return this._WordWrap;
			}
			set
			{
				if (this._WordWrap != value)
				{
					this._WordWrap = value;
					this.UpdateStringDrawer();
				}
			}
		}

		public bool MultiLines
		{
			get
			{
				return this._MultiLines;
			}
			set
			{
				if (this._MultiLines != value)
				{
					this._MultiLines = value;
					this.UpdateStringDrawer();
				}
			}
		}

		public bool ShowHotKeyPrefix
		{
			get
			{
				return this._ShowHotKeyPrefix;
			}
			set
			{
				if (this._ShowHotKeyPrefix != value)
				{
					this._ShowHotKeyPrefix = value;
					this.UpdateStringDrawer();
				}
			}
		}

		public bool VerticalText
		{
			get
			{
				return this._VerticalText;
			}
			set
			{
				if (this._VerticalText != value)
				{
					this._VerticalText = value;
					this.UpdateStringDrawer();
					if (value)
					{
						this.UseTextRenderer = false;
					}
				}
			}
		}

		internal StringFormat StringFormat
		{
			get
			{
				if (this._StringFormat == null)
				{
					this.CreateStringDrawer();
				}
				return this._StringFormat;
			}
		}

		public TextFormatFlags Options
		{
			get
			{
				if (this._RenderingChanged)
				{
					this.FormatTextFlags();
				}
				return this._Options;
			}
		}

		private void CreateStringDrawer()
		{
			StringFormatFlags stringFormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces;
			if (!this.WordWrap)
			{
				stringFormatFlags |= StringFormatFlags.NoWrap;
				stringFormatFlags |= StringFormatFlags.LineLimit;
			}
			else
			{
				stringFormatFlags |= StringFormatFlags.LineLimit;
			}
			if (this._VerticalText)
			{
				stringFormatFlags |= StringFormatFlags.DirectionVertical;
			}
			if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
			{
				stringFormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
			this._StringFormat = new StringFormat(stringFormatFlags);
			this._StringFormat.LineAlignment = this._LineAlignment;
			this._StringFormat.Alignment = this._Alignment;
			this._StringFormat.Trimming = _Trimming;
			if (this._ShowHotKeyPrefix)
			{
				this._StringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			}
		}

		private TextFormatFlags GetFormatOptions()
		{
			TextFormatFlags textFormatFlags = TextFormatFlags.PreserveGraphicsClipping;
			if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
			{
				textFormatFlags |= TextFormatFlags.RightToLeft;
			}
			if (this.MultiLines)
			{
				textFormatFlags |= TextFormatFlags.NoPadding;
			}
			if (!this.WordWrap)
			{
				textFormatFlags |= TextFormatFlags.SingleLine;
			}
			else
			{
				textFormatFlags |= TextFormatFlags.WordBreak;
				textFormatFlags |= TextFormatFlags.TextBoxControl;
			}
			if (!this.ShowHotKeyPrefix)
			{
				textFormatFlags |= TextFormatFlags.NoPrefix;
			}
			return textFormatFlags;
		}

		private void FormatTextFlags()
		{
			this._Options = this.GetFormatOptions();
			if (this.RTLLayout == System.Windows.Forms.RightToLeft.Yes)
			{
				this._Options |= TextFormatFlags.RightToLeft;
			}
			if (this.Alignment == StringAlignment.Center)
			{
				this._Options |= TextFormatFlags.HorizontalCenter;
			}
			else if (this.Alignment == StringAlignment.Near)
			{
				if (RTLLayout == System.Windows.Forms.RightToLeft.Yes)
				{
					this._Options |= TextFormatFlags.Right;
				}
			}
			else if (this.Alignment == StringAlignment.Far)
			{
				if (RTLLayout != System.Windows.Forms.RightToLeft.Yes)
				{
					this._Options |= TextFormatFlags.Right;
				}
			}
			if (this.LineAlignment == StringAlignment.Center)
			{
				this._Options |= TextFormatFlags.VerticalCenter;
			}
			else if (this.LineAlignment == StringAlignment.Far)
			{
				this._Options |= TextFormatFlags.Bottom;
			}
			if (this.Trimming == StringTrimming.EllipsisCharacter)
			{
				this._Options |= TextFormatFlags.EndEllipsis;
			}
			else if (this.Trimming == StringTrimming.EllipsisWord)
			{
				this._Options |= TextFormatFlags.WordEllipsis;
			}
			else if (this.Trimming == StringTrimming.EllipsisPath)
			{
				this._Options |= TextFormatFlags.PathEllipsis;
			}
			if (this.NoClipping)
			{
				this._Options |= TextFormatFlags.NoClipping;
			}
			_RenderingChanged = false;
		}

		// Releases the string format; the next drawing builds it again.
		internal void Dispose()
		{
			this.UpdateStringDrawer();
		}

		public void UpdateStringDrawer()
		{
			if (this._StringFormat != null)
			{
				this._StringFormat.Dispose();
				this._StringFormat = null;
			}
			this._RenderingChanged = true;
		}

		internal void DrawText(Graphics g, string text, Rectangle rect, System.Drawing.Font font, Brush brush)
		{
			SolidBrush solidBrush = brush as SolidBrush;
			if (this.UseTextRenderer && solidBrush != null)
			{
				TextRenderer.DrawText(g, text, font, rect, solidBrush.Color, this.Options);
				return;
			}
			System.Drawing.RectangleF rect2 = rect;
			g.DrawString(text, font, brush, rect2, this.StringFormat);
		}

		internal void DrawText(Graphics g, string text, Rectangle rect, System.Drawing.Font font, Color color)
		{
			if (!color.IsEmpty)
			{
				if (this.UseTextRenderer)
				{
					TextRenderer.DrawText(g, text, font, rect, color, this.Options);
					return;
				}
				using (Brush brush = new SolidBrush(color))
				{
					System.Drawing.RectangleF rect2 = rect;
					g.DrawString(text, font, brush, rect2, this.StringFormat);
				}
			}
		}

		internal SizeF MeasureString(Graphics g, string text, System.Drawing.Font font, int width)
		{
			if (this.UseTextRenderer)
			{
				TextFormatFlags formatOptions = this.GetFormatOptions();
				if (this.MultiLines)
				{
					return TextRenderer.MeasureText(g, text, font, new Size(width, 0), formatOptions);
				}
				return TextRenderer.MeasureText(text, font, new Size(width, 0), formatOptions);
			}
			System.Drawing.SizeF result = g.MeasureString(text, font, width, this.StringFormat);
			return result;
		}

		internal SizeF MeasureString(Graphics g, string text, System.Drawing.Font font, int width, bool isMultiLines)
		{
			if (!isMultiLines)
			{
				return this.MeasureString(g, text, font, width);
			}
			string[] array = text.Split(new char[]
			{
				'\n'
			});
			System.Drawing.SizeF sizeF = new SizeF(0f, 0f);
			bool wordWrap = this._WordWrap;
			this.WordWrap = false;
			if (array == null || array.Length == 1)
			{
				sizeF = this.MeasureString(g, text, font, width);
			}
			else
			{
				for (int i = 0; i < array.Length; i++)
				{
					System.Drawing.SizeF sizeF2 = this.MeasureString(g, array[i], font, width);
					if (sizeF2.Height > sizeF.Height)
					{
						sizeF.Height = sizeF2.Height;
					}
					if (sizeF2.Width > sizeF.Width)
					{
						sizeF.Width = sizeF2.Width;
					}
				}
			}
			this.WordWrap = wordWrap;
			return sizeF;
		}
	}
}
