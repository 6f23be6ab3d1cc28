/*
 * Holds color schemes in an ordered list and keeps each scheme's link back to its collection in
 * step with membership. Insertion goes through OnInsert, which rejects non-schemes, schemes
 * already owned by a collection and names already present, and gives unnamed schemes a free name.
 * OnInsertComplete then sets the link and notifies the owning manager. Schemes report their own
 * edits through OnItemChanged, which passes them on to the manager when one was given. Replacing
 * an item by index is refused, so the list only changes by add, remove and clear.
 */
using System;
using System.Collections;

namespace Janus.Windows.Common
{
	public class JanusColorSchemeCollection : CollectionBase
	{
		private VisualStyleManager vsmOwner = null;

		internal void OnItemChanged(JanusColorScheme item)
		{
            if (this.vsmOwner != null)
            {
			    this.vsmOwner.RaiseColorSchemeChanged(item);
            }
		}

		internal JanusColorSchemeCollection(VisualStyleManager owner)
		{
			vsmOwner = owner;
		}

		public void Add(JanusColorScheme colorScheme)
		{
			this.List.Add(colorScheme);
		}

		protected override void OnInsert(int index, object value)
		{
			if (! (value is JanusColorScheme))
				throw new ArgumentException();

			JanusColorScheme scheme = (JanusColorScheme) value;

			if (scheme.ParentColorSchemeCollection != null)
				throw new InvalidOperationException("Scheme cannot be part of two collections.");

			if (scheme.ParentColorSchemeCollection == this)
				throw new InvalidOperationException("Scheme is already part of this collection, therefore it cannot be inserted.");

			if (scheme.Name == null || scheme.Name.Length == 0)
			{
				scheme.Name = CommonHelperFunctions.GetSchemeFreeName(this);
			}

			// Names are matched without regard to case, so "Blue" and "blue" collide.
			if (Contains(scheme.Name))
			{
				throw new InvalidOperationException("Scheme \"" + scheme.Name + "\" is already part of collection.");
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((JanusColorScheme) value).SetNewCollectionParent(this);
			this.OnItemChanged ((JanusColorScheme) value);
		}

		public bool Contains(string colorSchemeName)
		{
            return IndexOf(colorSchemeName) != -1;
		}
	
		/// <summary>
		/// Runs before the list is emptied, so the schemes can still be enumerated to drop their
		/// links; one notification with null follows in OnClearComplete.
		/// </summary>
		protected override void OnClear()
		{
			foreach (JanusColorScheme scheme in this)
			{
				scheme.SetNewCollectionParent (null);
			}
		}

		protected override void OnClearComplete()
		{
            this.OnItemChanged(null);		    
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			throw new InvalidOperationException();
		}

		protected override void OnRemove(int index, object value)
		{
			((JanusColorScheme)value).SetNewCollectionParent(null);
			// Null is passed because the change concerns the list rather than one scheme; this
			// runs before the item leaves the list.
			this.OnItemChanged(null);
		}

		public int IndexOf(string colorSchemeName)
		{
			for (int i = 0; i < this.Count; i ++)
			{
                JanusColorScheme scheme = this[i];

                if (String.Compare(scheme.Name, colorSchemeName, true) == 0)
                {
                    return i;
                }
			}
			return -1;
		}
		public JanusColorScheme this[int index]
		{
			get
			{
				return (JanusColorScheme) this.List[index];
			}
		}
		public void Remove(JanusColorScheme colorScheme)
		{
			this.List.Remove(colorScheme);
		}
		public JanusColorScheme this[string colorSchemeName]
		{
			get
			{
				// A null name selects the manager's default scheme name; if that is also null or
				// empty, the first scheme is returned, or null when the collection is empty.
				if (colorSchemeName == null)
				{
					colorSchemeName = vsmOwner != null ? vsmOwner.DefaultColorScheme : null;
					if (colorSchemeName == null || colorSchemeName.Length == 0)
					{
						if (this.Count > 0) 
						{						
							return this[0];
						}
					}
				}

				foreach (JanusColorScheme colorScheme in this)
				{
                    if (String.Compare(colorScheme.Name, colorSchemeName, true) == 0)
                    {
                        return colorScheme;
                    }
				}

				return null;
			}
		}
	}
}
