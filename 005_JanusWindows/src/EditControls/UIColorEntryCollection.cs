namespace Janus.Windows.EditControls
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.Design;
	using Janus.Windows.UI;
	using Janus.Windows.UI.Dock;
	using Janus.Windows.UI.CommandBars;
	using System.Collections.Generic;

	/// <summary>
	/// Colors shown by one UIColorPicker. Each entry points back to the collection holding it,
	/// which keeps an entry in at most one collection at a time.
	/// </summary>
	public class UIColorEntryCollection : CollectionBase
	{
		UIColorPicker uiColorPicker = null;
		internal UIColorEntryCollection(UIColorPicker colorPicker)
		{
			uiColorPicker = colorPicker;
		} 
		internal void InvalidatePicker()
		{
			uiColorPicker.Invalidate();
		}
		internal void OnCollectionChanged()
		{
			uiColorPicker.OnCollectionChanged();
		}
		/// <summary>
		/// Adds a color entry to the collection
		/// </summary>
		/// <param name="colorEntry">The UIColorEntry to be added</param>
		public void Add(UIColorEntry colorEntry)
		{
			// A non-null back-reference means the entry is already owned, so adding it again or to
			// a second picker throws.
			if (colorEntry._parent != null)
			{
				throw new InvalidOperationException("The UIColorEntry object is already used by another UIColorPicker.ColorEntries collection");
			}
			// The back-reference is set before the entry is listed, so ownership is claimed even
			// while the picker reacts to the change.
			colorEntry._parent = this;
			List.Add(colorEntry);
			OnCollectionChanged();
		}
		/// <summary>
		/// Adds a color to the collection.
		/// </summary>
		/// <param name="color">The color in this entry.</param>
		public UIColorEntry Add(Color color)
		{
			UIColorEntry colorEntry = new UIColorEntry(color);
			Add(colorEntry);
			return colorEntry;
		}
		/// <summary>
		/// Clears all the colors in the Color Entries collection.
		/// </summary>
		public new void Clear()
		{
			// CollectionBase.Clear does not call OnRemoveComplete per item, so each entry is
			// released here before the list empties.
			foreach (UIColorEntry colorEntry in this.List)
				colorEntry._parent = null;

			base.Clear();
			OnCollectionChanged();
		}
		/// <summary>
		/// Called after a color entry has been removed from the collection.
		/// </summary>
		/// <param name="index">The index of the removed ColorEntry object.</param>
		/// <param name="value">The removed ColorEntry object.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			((UIColorEntry)value)._parent = null;
			// Remove and RemoveAt both come through here, which frees the entry for reuse and
			// notifies the picker once per removal.
			OnCollectionChanged();
		}
		/// <summary>
		/// Indicates if a UIColorEntry object is included in the collection.
		/// </summary>
		/// <param name="colorEntry">The UIColorEntry to be searched.</param>
		/// <returns>True if the UIColorEntry was found in the collection otherwise false.</returns>
		public bool Contains(UIColorEntry colorEntry)
		{
			return List.Contains(colorEntry);
		}
		/// <summary>
		/// Removes the specified UIColorEntry from the collection.
		/// </summary>
		/// <param name="colorEntry">The UIColorEntry to be removed.</param>
		public void Remove(UIColorEntry colorEntry)
		{
			// Removing an entry that is not in the list does nothing and sends no notification.
			if (List.Contains(colorEntry))
			{
				List.Remove(colorEntry);
			}
		}
		/// <summary>
		/// Get a UIColorEntry from the collection.
		/// </summary>
		public UIColorEntry this[int index]
		{
			get
			{
				return (UIColorEntry)List[index];
			}
		}
		/// <summary>
		/// Get a UIColorEntry from the collection.
		/// </summary>
		/// <param name="color">The displayed color in the entry to be searched.</param>
		public UIColorEntry this[Color color]
		{
			get
			{
				// Returns the first entry whose color matches by JNSCB.CompareColors, or null
				// when none does.
				foreach (UIColorEntry colorEntry in this.List)
				{
					if (JNSCB.CompareColors(colorEntry.Color, color))
						return colorEntry;
				}
				return null;
			}
		}
	}
}
