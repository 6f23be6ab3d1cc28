/*
 * Ordered list of the JNSBI child nodes of one owner node, kept in an ArrayList. Add, Insert,
 * Replace and Remove call back into the owner so each child's parent field matches the list it is
 * in: a child is taken from its old parent before insertion and pointed at the owner afterwards.
 * Change and Move reorder the list without touching parent links, and Move counts positions among
 * visible children only. The list is serialized as numbered "Children0", "Children1" entries.
 */
using System;
using System.Drawing.Design;
using System.Collections;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class JNSBJ : IEnumerable, IJanusXmlLayoutsSupport
	{
		private JNSBI owner;
		private ArrayList children;

		public JNSBJ (JNSBI owner)
		{
			this.owner = owner;
			this.children = new ArrayList();
		}

		/// <summary>
		/// Keeps the old child's position; nothing happens when oldChild is not in the list. Remove
		/// clears the old child's parent and tab index.
		/// </summary>
		public void Replace(JNSBI oldChild, JNSBI newChild)
		{
			int index = this.children.IndexOf(oldChild);
			if (index >= 0)
			{
				this.Remove(oldChild);
				if (!this.children.Contains(newChild))
				{
					this.children.Insert(index, newChild);
					this.owner.AttachChild(newChild);
				}
			}
		}

		/// <summary>
		/// A child already in the list only gets its parent field set again; when DetachFromParent
		/// refuses, nothing is added.
		/// </summary>
		public void Add(JNSBI child)
		{
			if (!this.children.Contains(child))
			{
				if (!this.owner.DetachFromParent(child))
					return;
				this.children.Add(child);
			}
			this.owner.AttachChild(child);
		}

		public void Insert(int index, JNSBI child)
		{
			if (!this.children.Contains(child))
			{
				if (!this.owner.DetachFromParent(child))
					return;
				this.children.Insert(index, child);
			}
			this.owner.AttachChild(child);
		}

		/// <summary>
		/// The index is taken after the child has been removed; -1 or any index past the end
		/// appends. Parent fields are not changed.
		/// </summary>
		public void Change(int index, JNSBI child)
		{
			this.children.Remove(child);
			if (index > this.Count || index == -1)
				index = this.Count;
			this.children.Insert(index, child);
		}

		/// <summary>
		/// Acts only when the owner is the child's direct parent; the child ends with no parent and
		/// a tab index of -1.
		/// </summary>
		public void Remove(JNSBI child)
		{
			if (!this.owner.ContainsInThisTree(child))
				return;
			this.children.Remove(child);
			this.owner.ForceAttachChild(child);
		}

		public int Count
		{
			get { return this.children.Count; }
		}

		public JNSBI SearchById(Guid id)
		{
			foreach (JNSBI child in this.children)
			{
				JNSBI result = child.SearchById(id);
				if (result != null)
					return result;
			}

			return null;
		}

		public JNSBI this[int index]
		{
			get
			{
				return (JNSBI) this.children[index];
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.children.GetEnumerator();
		}

		/// <summary>
		/// Counts only visible children and returns -1 when the id is missing or hidden. Example:
		/// for [A visible, B hidden, C visible], C gives 1.
		/// </summary>
		public int SearchByIdInVisible(Guid id)
		{
			int i = 0;
			for (int k = 0; k < this.children.Count; k++)
			{
				JNSBI item	 = this[k];
				if (item.Visible)
				{
					if (item.Id == id)
						return i;
					i++;
				}
			}

			return -1;
		}

		/// <summary>
		/// The target index is a visible position. The child is put before the visible child now at
		/// that position, or at the end when there are fewer. Example: [A, B hidden, C, D], moving
		/// D to 1 gives [A, B, D, C]. Index 0 goes to the absolute front, before hidden children.
		/// </summary>
		public void Move(Guid id, int index)
		{
			int oldIndex = this.SearchByIdInVisible(id);
			if (oldIndex != -1)
				if (oldIndex != index)
				{
					JNSBI child = this.SearchById(id);
					this.children.Remove(child);
					if (index == 0)
					{
						this.children.Insert(0, child);
						return;
					}
					int i = 0;

					for (int k = 0; k < this.children.Count; k++)
					{
						JNSBI item	 = this[k];
						if (item.Visible)
						{
							if (index == i)
							{
								this.children.Insert(k, child);
								return;
							}
							i++;
						}
					}
					this.children.Add(child);
				}
		}

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}	

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return "Children"; }
		}

		/// <summary>
		/// Reads "Children0", "Children1" and so on until the first missing number, so the
		/// numbering must have no gaps. Each child is linked to the owner before its own fields are
		/// read, bypassing Add.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			int i = 0;
			PropertyValue pv = reader["Children" + i];
			while (pv != null)
			{
				JNSBI child		 = new JNSBI(Guid.Empty);
				child.parent = this.owner;
				this.children.Add(child);
				i++;
				pv.DeserializeObject(child);
				pv		 = reader["Children" + i];
			}
		}

		/// <summary>
		/// Numbers follow the current list order and include hidden children.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			for (int i = 0; i < this.children.Count; i++)
				info.AddValue("Children" + i, this.children[i]);
		}

		#endregion
	}
}
