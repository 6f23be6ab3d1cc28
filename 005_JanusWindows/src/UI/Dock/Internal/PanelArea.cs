// Where a panel sits in one dock state (docked or floating): its dock style, location and size, and the
// PanelInfo tree of its container that it is linked into. UIPanelBase keeps one for each dock state.
using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class PanelArea
	{
		private PanelInfo _parentArea;
		private PanelArea _source;
		private bool _inherit;
		private bool _groupArea;
		private PanelGroupStyle _groupStyle;

		internal PanelDockStyle DockStyle = PanelDockStyle.Left;
		internal Guid Container = Guid.Empty;
		internal Point Location = new Point(-1, -1);
		internal Size Size = new Size(200, 200);

		/// <summary>
		/// The area whose values apply: the one it was joined to while inheriting, else this one.
		/// </summary>
		internal PanelArea Data
		{
			get
			{
				if (_inherit && _source != null)
					return _source.Data;
				return this;
			}
		}

		internal PanelInfo ParentArea
		{
			get { return _parentArea; }
		}

		internal bool IsGroupArea
		{
			get { return _groupArea; }
		}

		internal PanelGroupStyle GroupStyle
		{
			get { return _groupStyle; }
		}

		internal void SetParentArea(PanelInfo info)
		{
			if (_parentArea == info)
				return;
			if (_parentArea != null)
				_parentArea.Children.Remove(this);
			_parentArea = info;
			if (info != null)
				info.Children.Add(this);
		}

		/// <summary>
		/// Joins this area to a group's area, whose values it takes while inheriting.
		/// </summary>
		internal void SetParent(PanelArea parent)
		{
			_source = parent;
			_inherit = parent != null;
		}

		internal void SetInheritance(bool inherit)
		{
			_inherit = inherit && _source != null;
		}

		internal void SetGroupArea(bool groupArea)
		{
			_groupArea = groupArea;
		}

		internal void SetGroupStyle(PanelGroupStyle groupStyle)
		{
			_groupStyle = groupStyle;
		}

		/// <summary>
		/// The area (this one or one it is joined to) that is linked into the given tree, or null.
		/// </summary>
		internal PanelArea FindArea(PanelInfo info)
		{
			for (PanelArea area = this; area != null; area = area._source)
			{
				if (info != null && area._parentArea == info)
					return area;
			}
			return null;
		}

		/// <summary>
		/// Puts the given area (a new group's) where this one stands in its parent tree, with this one's own
		/// dock style, place and size.
		/// </summary>
		internal void GivePlaceTo(PanelArea area)
		{
			area.DockStyle = DockStyle;
			area.Container = Container;
			area.Location = Location;
			area.Size = Size;
			PanelInfo parent = _parentArea;
			if (parent == null || area._parentArea == parent)
				return;
			area.SetParentArea(null);
			area._parentArea = parent;
			int index = parent.Children.IndexOf(this);
			parent.Children.Insert(index < 0 ? parent.Children.Count : index, area);
		}

		/// <summary>
		/// The size across the dock edge: the width for Left/Right, the height for Top/Bottom.
		/// </summary>
		internal int GetSize()
		{
			PanelArea data = this.Data;
			if (data.DockStyle == PanelDockStyle.Top || data.DockStyle == PanelDockStyle.Bottom)
				return data.Size.Height;
			return data.Size.Width;
		}

		internal void SetSize(int value)
		{
			PanelArea data = this.Data;
			if (data.DockStyle == PanelDockStyle.Top || data.DockStyle == PanelDockStyle.Bottom)
				data.Size = new Size(data.Size.Width, value);
			else
				data.Size = new Size(value, data.Size.Height);
		}
	}

	/// <summary>
	/// The root of the areas of one container (manager or group) in one dock state.
	/// </summary>
	internal class PanelInfo : PanelArea
	{
		private ArrayList _children = new ArrayList();
		private PanelDockState _dockState;

		internal PanelInfo(Guid container, PanelDockState dockState)
		{
			this.Container = container;
			this._dockState = dockState;
		}

		internal ArrayList Children
		{
			get { return _children; }
		}

		internal PanelDockState DockState
		{
			get { return _dockState; }
		}
	}
}
