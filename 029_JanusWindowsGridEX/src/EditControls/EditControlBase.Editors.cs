using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The settings the grid's cell editors (CellEditor and its subclasses) give an edit control, under the names
	/// they call.
	/// </summary>
	internal partial class EditControlBase
	{
		private bool hasText = true;

		/// <summary>
		/// The format style of the selected item in the drop-down (a day of the calendar, an item of a list).
		/// </summary>
		internal GridEXFormatStyle selectedItemFormatStyle;
		private bool useThemes;

		/// <summary>
		/// Gets or sets whether the control shows its text (false for an image-only column).
		/// </summary>
		internal bool HasText
		{
			get { return this.hasText; }
			set
			{
				if (this.hasText != value)
				{
					this.hasText = value;
					if (this.textBoxControl != null)
						this.textBoxControl.Visible = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the control draws with the system themes.
		/// </summary>
		internal bool UseThemes
		{
			get { return this.useThemes; }
			set
			{
				if (this.useThemes != value)
				{
					this.useThemes = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets whether a mask is a numeric format the numeric editor takes: one of the letters P, X, C or N,
		/// then the number of decimal digits, if any.
		/// </summary>
		private static bool IsMaskedFormatStyle(string mask)
		{
			if (string.IsNullOrEmpty(mask) || "PXCNpxcn".IndexOf(mask[0]) < 0)
				return false;
			for (int i = 1; i < mask.Length; i++)
			{
				if (!char.IsDigit(mask[i]))
					return false;
			}
			return true;
		}

		internal TextBox ec
		{
			get { return this.textBoxControl; }
		}

		internal TextBox textBox
		{
			get { return this.textBoxControl; }
		}

		internal int eb
		{
			get { return this.dropDownWidth; }
			set { this.dropDownWidth = value; }
		}

		internal ControlStyle D()
		{
			return this.ControlStyle;
		}

		internal void a(ControlStyle controlStyle)
		{
			this.ControlStyle = controlStyle;
		}

		internal void a(Type valueType)
		{
			this.SetValueType(valueType);
		}

		internal void a(EditStyle editStyle)
		{
			this.EditStyle = editStyle;
		}

		internal void a(TextAlignment textAlignment)
		{
			this.TextAlignment = textAlignment;
		}

		internal void b(TextAlignment lineAlignment)
		{
			this.TextVerticalAlignment = lineAlignment;
		}

		internal void a(TextFormat stringFormat)
		{
			this.UIAlignment = stringFormat;
		}

		internal void a(ImageHorizontalAlignment alignment)
		{
			this.ImageHorizontalAlignment = alignment;
		}

		internal void a(ImageVerticalAlignment alignment)
		{
			this.ImageVerticalAlignment = alignment;
		}

		internal void a(Image image)
		{
			this.Image = image;
		}

		internal void a(ImageList imageList)
		{
			this.ImageList = imageList;
		}

		internal void b(string mask)
		{
			this.Mask = mask;
		}

		internal void b(char promptChar)
		{
			this.MaskPromptChar = promptChar;
		}

		internal void i(bool includeLiterals)
		{
			this.MaskIncludeLiterals = includeLiterals;
		}

		internal void c(char passwordChar)
		{
			this.PasswordChar = passwordChar;
		}

		internal void a(int maxLength)
		{
			this.MaxLength = maxLength;
		}

		internal void a(CharacterCasing characterCasing)
		{
			this.CharacterCasing = characterCasing;
		}

		internal void b(bool useThemes)
		{
			this.UseThemes = useThemes;
		}

		internal void f(bool showImage)
		{
			this.ShowImage = showImage;
		}

		internal void g(bool hasText)
		{
			this.HasText = hasText;
		}

		internal void e(bool wordWrap)
		{
			this.Multiline = wordWrap;
		}

		internal void a(int left, int top, int right, int bottom)
		{
			this.SetBorderImageWidth(left, top, right, bottom);
		}

		internal void a(int start, int end)
		{
			this.SetSelection(start, end);
		}

		internal void a(char keyChar)
		{
			this.ProcessChar(keyChar);
		}

		internal bool b(int delta)
		{
			return this.DoMouseWheel(delta);
		}

		internal void a(EditorDropDownHideEventHandler handler)
		{
			this.AddDropDownHideHandler(handler);
		}

		internal void b(EditorDropDownHideEventHandler handler)
		{
			this.RemoveDropDownHideHandler(handler);
		}

		internal void c(EventHandler handler)
		{
			this.AddChangeHandler(handler);
		}

		internal void d(EventHandler handler)
		{
			this.RemoveChangeHandler(handler);
		}

		internal void e(EventHandler handler)
		{
			this.AddDropHandler(handler);
		}

		internal void f(EventHandler handler)
		{
			this.RemoveDropHandler(handler);
		}

		internal void h()
		{
			this.OnScrollMouseDown_();
		}

		internal bool i()
		{
			return this.DroppedDown;
		}

		internal void c(bool droppedDown)
		{
			this.DroppedDown = droppedDown;
		}

		internal bool F()
		{
			return this.DropListControlIsVisible;
		}

		internal MaskEdit H()
		{
			return this.InnerMaskedEdit;
		}

		internal Rectangle E()
		{
			return this.DropDownArea;
		}

		internal Rectangle GetDropDownBounds()
		{
			return this.DropDownArea;
		}
	}
}
