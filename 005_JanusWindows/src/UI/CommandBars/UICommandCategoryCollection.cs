/*
 * Keeps an ordered list of command categories whose names must be unique ignoring case, compared
 * with the invariant culture. Add rejects a name already present, and the string indexer and
 * Contains(string) find entries by the same comparison. Layout deserialization reuses existing
 * category objects with matching names, then clears the list and refills it in stored order.
 * Entries are written and read under keys made of a fixed prefix plus a zero-based index.
 */
using System;
using System.Collections;
using System.Globalization;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
	public class UICommandCategoryCollection : CollectionBase, IJanusXmlLayoutsSupport 
	{
		internal UICommandManager manager = null;

		internal UICommandCategoryCollection(UICommandManager manager)
		{
			this.manager = manager;
		}

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
		    get { return "cCategoryCollectionInnerType"; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
                return true;
			}
		}

		/// <summary>
		/// Reading stops at the first missing index, so keys 0, 1 and 3 load only two categories.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			int i = 0;
            PropertyValue pv = reader["cCategoryCollectionInnerType0"];
            
            ArrayList categories = new ArrayList();
            while (pv != null)
            {
                JanusLayoutReader rd = pv.GetLayoutReader();
                string category = (string)JanusLayoutReader.GetPropertyValue(rd, "category", typeof(string), "");
                UICommandCategory cat = null;
                // Reusing a matching category keeps references held elsewhere pointing at the
                // restored object. Unmatched names get a new instance.
                if (Contains(category))
                {
                    cat = this[category];
                }
                else
                {
                    cat = new UICommandCategory();
                }
                pv.DeserializeObject(cat);
                categories.Add(cat);
                i++;
                pv = reader["cCategoryCollectionInnerType" + i];
            }
            // The list is rebuilt only after every entry is read, because the name lookups above
            // need the old contents.
            Clear();
            foreach (UICommandCategory cat in categories)
            {
                Add(cat);
            }

		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int i = 0;
            foreach (UICommandCategory category in this)
            {
                info.AddValue("cCategoryCollectionInnerType" + i, category);
                i++;
            }
		}

		#endregion




		public void AddRange(UICommandCategory[] categories)
		{
			foreach (UICommandCategory category in categories)
			{
				this.Add(category);
			}
		}

		public void Add(UICommandCategory category)
		{
			// Throws InvalidOperationException when the name is already present ignoring case, so
			// Work and WORK cannot both be added.
			if (Contains(category.CategoryName))
			{
				throw new InvalidOperationException("UICommandCategory with the same name is already in the UICommandCategoryCollection");
			}

			List.Add(category);
		}

		public void Clear()
		{
            // The increment and decrement cancel, so the index stays 0 and each pass removes the
            // first item until Count reaches zero.
            for (int i = 0; i < List.Count; i++, i--)
            {
                UICommandCategory category = (UICommandCategory)List[i];

                Remove(category);
            }
		}

		public bool Contains(UICommandCategory category)
		{
			return List.Contains(category);
		}

		public UICommandCategory this[int index]
		{
			get
			{
				return (UICommandCategory)List[index];
			}
		}

		public UICommandCategory this[string categoryName]
		{
			get
			{
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;

                foreach (UICommandCategory category in this)
                {
                    if (string.Compare(category.CategoryName, categoryName, true, invariantCulture) == 0)
                    {
                        return category;
                    }
                }

				// Throws instead of returning null when no name matches ignoring case.
				throw new ArgumentOutOfRangeException();
			}
		}

		internal bool Contains(string category)
		{
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            
			foreach (UICommandCategory searchedCategory in this)
			{
				if (string.Compare(searchedCategory.CategoryName, category, true, invariantCulture) == 0)
				{
					return true;
				}
			}
			
			return false;
		}

		public void Remove(UICommandCategory category)
		{
			List.Remove(category);
		}
	}
}
