/*
 * Holds one node of a tree that describes a saved panel layout: the panel id, whether it is a
 * group, its dock side, auto-hide offset, dimensions, tab index and visibility, plus a JNSBJ list
 * of child nodes. Parent links and child lists are kept in step through the Parent setter, and
 * JNSBJ calls back AttachChild, DetachFromParent and ForceAttachChild to set or clear the raw
 * parent field. A node whose parent has an empty Guid id counts as top level: Root stops below
 * such a parent, and visibility changes are not pushed into it. The tree is read and written
 * through the layout serialization interface, which omits most default values on write and
 * restores them on read.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Dock.Internal
{
	internal partial class JNSBI : IJanusXmlLayoutsSupport
	{
		internal PanelDockState dockState;
		/// <summary>
		/// Only the topmost node's own dockState counts: any node with a parent returns the
		/// parent's value, recursively, so the whole tree shares one state.
		/// </summary>
		private PanelDockState DockState
		{
			get
			{
				if (parent != null)
					return parent.DockState;
				else
					return dockState;
			}
		}
		private bool visible;
		private Guid id;
		private bool group;
		private bool staticGroup;
		private PanelDockStyle dockingIn;
		private Point autoHideOffset;
		private Size offset;
		private int index;
		internal JNSBI parent;
		private JNSBJ children;
		private PanelGroupStyle childrenStyle;

		/// <summary>
		/// Copies only the placement values; id, visibility, StaticGroup, children and the parent
		/// link of the target are left as they were.
		/// </summary>
		internal void CopyTo(JNSBI child)
		{
			child.dockingIn		 = this.dockingIn;
			child.autoHideOffset = this.autoHideOffset;
			child.childrenStyle	 = this.childrenStyle;
			child.group			 = this.group;
			child.offset		 = this.offset;
			child.index			 = this.index;
		}

		// The values Deserialize takes for a missing entry: a visible node on the left with no
		// children, sizes or tab index of its own.
		private void Constructor()
		{
			this.children = new JNSBJ(this);
			this.visible = true;
			this.dockingIn = PanelDockStyle.Left;
			this.autoHideOffset = new Point(-1, -1);
			this.childrenStyle = PanelGroupStyle.HorizontalTiles;
			this.offset = new Size(-1, -1);
			this.index = -1;
		}

		public JNSBI(Guid id)
		{
			this.Constructor();
			this.id = id;
		}

		/// <summary>
		/// A null panel leaves the id as Guid.Empty; a UIPanelGroup also marks the node as a group
		/// and carries over its StaticGroup flag.
		/// </summary>
		public JNSBI(UIPanelBase panel)
		{
			this.Constructor();
			if (panel != null)
			{
				this.id = panel.Id;
				if (panel is UIPanelGroup)
				{
					this.group = true;
					this.staticGroup = ((UIPanelGroup) panel).StaticGroup;						
				}
			}
		}

		internal int TabIndex
		{
			get { return this.index; }
			set { this.index = value; }
		}

		internal bool StaticGroup
		{
			get { return this.staticGroup; }
			set { this.staticGroup = value; }
		}

		internal Guid Id
		{
			get { return this.id; }
			set { this.id = value; }
		}

		/// <summary>
		/// Backed by the offset field, where (-1, -1) means no size has been set.
		/// </summary>
		public Size Dimensions
		{
			get { return this.offset; }
			set { this.offset = value; }
		}

		/// <summary>
		/// Climbs until the parent is null or has an empty id. Example: for a chain E (empty id)
		/// -&gt; B -&gt; C, C.Root is B, not E.
		/// </summary>
		public JNSBI Root
		{
			get
			{
				JNSBI root = this;
				while (root.Parent != null && root.Parent.id != Guid.Empty)
					root = root.Parent;
				return root;
			}
		}

		/// <summary>
		/// Returns the ancestor directly below stopper, this node itself when its parent is
		/// stopper, or the topmost node when stopper is not an ancestor.
		/// </summary>
		public JNSBI SearchForUp(JNSBI stopper)
		{
			JNSBI result = this;
			while (result.Parent != null && !object.ReferenceEquals(result.Parent, stopper))
				result = result.Parent;
			
			return result;
		}

		/// <summary>
		/// Walks back to front because DetachEmptyGroups can remove or replace entries in this
		/// list; the node itself is never collapsed.
		/// </summary>
		public void DetachEmptyGroupsFromTop()
		{
			for(int i = this.children.Count - 1; i >= 0; i--)
				this.children[i].DetachEmptyGroups();
		}

		public bool Visible
		{
			get { return this.visible; }
			// Only a real change propagates: the parent then recomputes its own visibility, which
			// can recurse further up until a parent with an empty id or no parent.
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					if (this.parent != null && this.parent.id != Guid.Empty)
						this.parent.DetermineParentVisibility();
				}
			}
		}

		/// <summary>
		/// A node with children is visible when at least one child is visible and hidden otherwise;
		/// a node with no children keeps its current value.
		/// </summary>
		public void DetermineParentVisibility()
		{
			if (this.children.Count > 0)
			{
				foreach (JNSBI item in this.children)
				{
					if (item.Visible)
					{
						this.Visible = true;
						return;
					}
				}

				this.Visible = false;
			}
		}

		public int CountVisibleChildren()
		{
			int count = 0;
			foreach (JNSBI item in this.children)
			{
				// Reads the field directly, so no setter logic runs.
				if (item.visible)
					count++;
			}
			
			return count;
		}

		/// <summary>
		/// Only non-static groups collapse. Children are processed first, back to front, so nested
		/// groups collapse bottom-up. An empty group leaves its parent's list through the Parent
		/// setter; a group with one child is replaced, at the same position in the parent's list,
		/// by that child.
		/// </summary>
		public void DetachEmptyGroups()
		{
			if (this.group && !this.StaticGroup)
			{
				for (int i = this.children.Count - 1; i >= 0; i--)
					this.children[i].DetachEmptyGroups();
				if (this.children.Count == 0)
				{
					this.Parent = null;
				}
				else if (this.children.Count == 1)
				{
					// The promoted child takes over the group's dock side, auto-hide offset,
					// dimensions and tab index, so it occupies the group's place.
					this.children[0].dockingIn	= this.dockingIn;
					this.children[0].autoHideOffset	= this.autoHideOffset;
					this.children[0].offset		= this.offset;
					this.children[0].index		= this.index;
					this.Parent.children.Replace(this, this.children[0]);
				}
			}
		}

		public bool IsGroup
		{
			get { return this.group; }
			set { this.group = true; }
		}

		public PanelDockStyle DockStyle
		{
			get { return this.dockingIn; }
			set { this.dockingIn = value; }
		}

		public Point AutoHideOffset
		{
			get { return this.autoHideOffset; }
			set { this.autoHideOffset = value; }
		}

		public PanelGroupStyle ChildrenStyle
		{
			get { return this.childrenStyle; }
			set { this.childrenStyle = value; }
		}

		public JNSBI Parent
		{
			get { return this.parent; }
			// Does nothing when the value is unchanged. Removal from the old list goes through
			// JNSBJ.Remove, which clears the parent field and resets the tab index to -1;
			// JNSBJ.Add then sets the parent field to the new parent.
			set
			{
				if (!object.ReferenceEquals(value, this.parent))
				{
					if (this.parent != null)
						this.parent.children.Remove(this);
					if (value != null)
						value.children.Add(this);
				}
			}
		}

		public JNSBJ Children
		{
			get { return this.children; }
		}

		/// <summary>
		/// Checks only the direct parent reference, not deeper ancestors.
		/// </summary>
		public bool ContainsInThisTree	(JNSBI child)
		{
			if (object.ReferenceEquals(child.parent, this))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Used by JNSBJ.Add and Insert before inserting. It returns false when the child's parent
		/// is already this node, which stops the insert; otherwise it detaches the child from any
		/// old parent and returns true once the parent is null.
		/// </summary>
		public bool DetachFromParent(JNSBI child)
		{
			if (object.ReferenceEquals(child.parent, this))
				return false;
			if (child.Parent != null)
				child.Parent = null;
			
			return child.Parent == null;
		}

		/// <summary>
		/// Sets only the raw field; list membership is handled by JNSBJ.
		/// </summary>
		public void AttachChild(JNSBI child)
		{
			child.parent = this;
		}
		/// <summary>
		/// Clears the parent and the tab index without touching any list.
		/// </summary>
		public void ForceAttachChild(JNSBI child)
		{
			child.parent = null;
			child.index = -1;
		}

		/// <summary>
		/// Depth-first search: this node first, then each child subtree in list order, returning
		/// null when nothing matches.
		/// </summary>
		public JNSBI SearchById(Guid id)
		{
			if (id == this.id)
				return this;
			else
				return this.children.SearchById(id);
		}

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}	

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		/// <summary>
		/// Every missing entry falls back to the same value as Constructor. The child list is
		/// recreated before "Children" is read, so any earlier children are dropped from it, and
		/// JNSBJ's reader sets each new child's parent to this node.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.id				 = (Guid) JanusLayoutReader.GetPropertyValue(reader, "Id", typeof(Guid), Guid.Empty);
			this.dockingIn		 = (PanelDockStyle) JanusLayoutReader.GetPropertyValue(reader, "DockStyle", typeof(PanelDockStyle), PanelDockStyle.Left);
			this.autoHideOffset	 = (Point) JanusLayoutReader.GetPropertyValue(reader, "AutoHideOffset", typeof(Point), new Point(-1, -1));
			this.childrenStyle	 = (PanelGroupStyle) JanusLayoutReader.GetPropertyValue(reader, "ChildrenStyle", typeof(PanelGroupStyle), PanelGroupStyle.HorizontalTiles);
			this.group			 = (bool) JanusLayoutReader.GetPropertyValue(reader, "Group", typeof(bool), false);
			this.offset			 = (Size) JanusLayoutReader.GetPropertyValue(reader, "Dimensions", typeof(Size), new Size(-1, -1));
			this.index			 = (int) JanusLayoutReader.GetPropertyValue(reader, "TabIndex", typeof(int), -1);
			this.children		 = new JNSBJ(this);
			this.visible		 = (bool) JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(bool), true);
			this.staticGroup	 = (bool) JanusLayoutReader.GetPropertyValue(reader, "StaticGroup", typeof(bool), false);

			PropertyValue val = reader["Children"];
			if (val != null)
				val.DeserializeObject(this.children);
		}

		/// <summary>
		/// Id is always written; Group and a non-default ChildrenStyle only for groups; StaticGroup
		/// only when set.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			info.AddValue("Id", this.id);
			if (this.group)
			{
				info.AddValue("Group", this.group);
				if (this.childrenStyle != PanelGroupStyle.HorizontalTiles)
					info.AddValue("ChildrenStyle", this.childrenStyle);
			}
			if (this.staticGroup)
				info.AddValue("StaticGroup", this.staticGroup);

			// A top-level node stores its placement. When docked, it writes DockStyle unless it is
			// Left; in any other state it writes AutoHideOffset unless it is (-1, -1); Dimensions
			// are always written. DockState comes from the topmost ancestor. A nested node writes
			// only a set TabIndex.
			if (object.ReferenceEquals(this.Root, this))
			{
				if (this.Root.DockState == PanelDockState.Docked)
				{
					if (this.dockingIn != PanelDockStyle.Left)
						info.AddValue("DockStyle", this.dockingIn);
				}
				else if (this.autoHideOffset != new Point(-1, -1))
					info.AddValue("AutoHideOffset", this.autoHideOffset);

				info.AddValue("Dimensions", this.offset);
			}
			else if (this.index != -1)
				info.AddValue("TabIndex", this.index);

			if (this.children.Count > 0)
				info.AddValue("Children", this.children);
			if (!this.visible)
				info.AddValue("Visible", this.visible);
		}

		#endregion
	}
}
