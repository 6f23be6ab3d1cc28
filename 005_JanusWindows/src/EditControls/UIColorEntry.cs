/*
 * Stores one color choice with an optional display name, and tells the collection in _parent to
 * redraw whenever either value actually changes.
 */
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.EditControls
{
	public class UIColorEntry
	{
		internal Rectangle ItemBounds;
		internal bool IsVisible;
        internal bool IsHighlighted;
		internal bool IsSelected;
		internal bool IsNonColorItem;

		private System.Drawing.Color _color = System.Drawing.Color.Empty;
		private string _colorName = null;
		internal UIColorEntryCollection _parent = null;
		internal bool _loaded = false;

		public UIColorEntry(Color color)
		{
			_color = color;
		}

		public UIColorEntry(Color color, string colorName)
		{
			_color = color;
			_colorName = colorName;
		}

		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				// Assigning an equal value is ignored, so the parent list is not refreshed
				// needlessly.
				if (_color != value)
				{
					_color = value;
					OnUpdateItem();
				}
			}
		}

		[DefaultValue(null)]
		[System.ComponentModel.Localizable(true)]
		public string ColorName
		{
			get
			{
				if (_colorName == null)
				{
					// With no explicit name, a known color gives its own name (Color.Red gives
					// "Red"), while an unnamed ARGB color gives ".".
					return _color.IsNamedColor ? _color.Name : ".";
				}

				return _colorName;
			}
			set
			{
				if (_colorName != value)
				{
					_colorName = value;
					OnUpdateItem();
				}
			}
		}

		private void OnUpdateItem()
		{
			// An entry that has not been added to a collection has no parent, so nothing is
			// refreshed.
			if (_parent != null)
			{
                _parent.InvalidatePicker();
			}
		}
	}
}
