/*
 * Hosts a JNSU filter editor inside a panel and scrolls it by moving the editor's Left and Top
 * instead of scrolling the panel. Selection and change notifications from the editor are raised
 * again with this control as sender. A label click or a newly selected condition scrolls the
 * matching control into view. Whenever the editor or this control is resized, UpdateScrollBars
 * compares the editor's padded size with the rectangle from base.GetClientArea(). The horizontalOffset and
 * verticalOffset fields are shared by the offset setters, EnsureControlVisible and the scroll bar
 * callback.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;

using Janus.Windows.GridEX;
using Janus.Web.GridEX.Designer.Internal;
using Janus.Web.GridEX.Designer.Design;

namespace Janus.Web.GridEX.Designer.EditControls
{	
	internal class FilterConditionScrollPanel : BorderedScrollControl
	{
		private FilterItemControl filterEditor;
		private System.Windows.Forms.Panel editorPanel;
		private EventHandler selectedFilterChanged;
		private EventHandler changed;
		/// <summary>
		/// Current scroll positions; they start at 0, which leaves the editor at its initial
		/// Location of (2, 4).
		/// </summary>
		private int horizontalOffset = 0;
		private int verticalOffset = 0;
		public FilterConditionScrollPanel()
		{
			// ResizeRedraw makes the whole control repaint on every resize, not only the newly
			// exposed strip.
			SetStyle(ControlStyles.ResizeRedraw, true);
			this.InitializeControls();
		}

		private void InitializeControls()
		{
			editorPanel = new Panel();
			filterEditor = new FilterItemControl();
		
			filterEditor.Location = new Point(2, 4);			
			// Growth or shrinkage of the editor must recompute the scroll ranges, so its Resize
			// feeds UpdateScrollBars.
			filterEditor.Resize += new EventHandler(this.filterEditor_Resize);

			filterEditor.SelectedFilterConditionChanged += new EventHandler(this.filterEditor_SelectedFilterChanged);
			filterEditor.FilterChanged += new EventHandler(this.filterEditor_Changed);
			filterEditor.ActiveControlChanged += new EventHandler(this.filterEditor_LabelClick);
			editorPanel.Controls.Add(filterEditor);
			Controls.Add(editorPanel);
			this.SetThemedAreas(ThemedArea.None);
			this.controlStyle.Appearance = ButtonAppearance.Light3D;
		}

		private void filterEditor_LabelClick(object sender, EventArgs e)
		{
			// EnsureControlVisible ignores a null control, so nothing scrolls when j() returns
			// nothing.
			Control c = this.filterEditor.GetActiveControl();

			this.BringControlIntoView(c);
		}
		
		private void BringControlIntoView(Control c)
		{
			this.EnsureControlVisible(c);
		}

		private void filterEditor_SelectedFilterChanged(object sender, EventArgs e)
		{
			this.OnSelectedFilterChanged(e);
		}
		
		/// <summary>
		/// Computes how far the editor must move so the control lies inside the panel. Example:
		/// panel client width 300 and control at X 280 with width 50 gives Right 330, target X 250
		/// and a horizontal offset 30 larger. A control scrolled off to X -20 gets target -20,
		/// clamped to 0, so the offset drops by 20.
		/// </summary>
		private void EnsureControlVisible(Control c)
		{
			if (c != null)
			{
				Rectangle rectangle = c.Bounds;

				if (c is TextBox)
				{
					// Text boxes are inflated by 3 and 2 pixels so their surrounding margin is
					// also brought into view.
					rectangle.Inflate(3, 2);
				}

				Point point = rectangle.Location;
				// Bounds are relative to the control's own parent, which can be nested inside the
				// editor, so they are mapped through screen coordinates into editorPanel's client
				// space.
				point = c.Parent.PointToScreen(point);
				point = this.editorPanel.PointToClient(point);
				rectangle.Location = point;
				Point targetLocation = rectangle.Location;

				if (rectangle.Right > this.editorPanel.ClientRectangle.Right)
				{
					Rectangle clientRect = this.editorPanel.ClientRectangle;
					targetLocation.X = clientRect.Right - rectangle.Width;
				}

				// Clamping after the right-edge rule means a control wider than the panel is
				// aligned on its left edge.
				if (targetLocation.X < 0)
				{
					targetLocation.X = 0;
				}

				if (rectangle.Bottom > this.editorPanel.ClientRectangle.Bottom)
				{
					targetLocation.Y = this.editorPanel.ClientRectangle.Bottom - rectangle.Height;
				}

				if (targetLocation.Y < 0)
				{
					targetLocation.Y = 0;
				}

				this.ScrollOffsetX = horizontalOffset + (rectangle.X - targetLocation.X);
				this.ScrollOffsetY = verticalOffset + (rectangle.Y - targetLocation.Y);
			}
		}

		public void a(EventHandler value)
		{
			this.selectedFilterChanged += value;
		}

		public void b(EventHandler value)
		{
			this.selectedFilterChanged -= value;
		}

		protected virtual void OnSelectedFilterChanged(EventArgs e)
		{
			if (this.selectedFilterChanged != null)
			{
				this.selectedFilterChanged(this, e);
			}
		}

		private void filterEditor_Changed(object sender, EventArgs e)
		{
            this.OnChanged(e);
		}

		public void c(EventHandler value)
		{
			this.changed += value;
		}

		public void d(EventHandler value)
		{
			this.changed -= value;
		}

		protected virtual void OnChanged(EventArgs e)
		{
			if (this.changed != null)
			{
				this.changed(this, e);
			}
		}

		private void filterEditor_Resize(object sender, EventArgs e)
		{
			this.UpdateScrollBars();
		}

		
		#region Base Class Overrides
		/// <summary>
		/// editorPanel is null until InitializeControls has run, so a resize before that only
		/// updates the scroll bars.
		/// </summary>
		protected override void OnClientResize()
		{
			base.OnClientResize();

			if (this.editorPanel != null)
			{
				this.editorPanel.Bounds = base.GetClientArea();
			}

			this.UpdateScrollBars();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
            base.DrawBorder(e.Graphics, null);
		}
		#endregion

		
		#region Private Methods

		/// <summary>
		/// The editor's bounds grown by the 2 and 4 pixel margin on every side and moved to the
		/// origin. Example: a 500 by 300 editor yields a 504 by 308 rectangle at (0, 0).
		/// </summary>
		private Rectangle EditorBounds
		{
			get
			{
				if (this.filterEditor == null)
				{
					return Rectangle.Empty;
				}

				Rectangle rect = this.filterEditor.Bounds;
				rect.Inflate(2, 4);
				rect.Offset(-rect.Left, -rect.Top);
				return rect;
			}
		}

		/// <summary>
		/// Does nothing before the editor exists. When no scrolling is needed on an axis, the
		/// offset is reset to 0 first, so the editor returns to its unscrolled position before
		/// b(false) or a(false) is called.
		/// </summary>
		private void UpdateScrollBars()
		{
			if (this.filterEditor == null)
			{
				return;
			}

			Rectangle rectangle = this.EditorBounds;
			Rectangle rectangle2 = base.GetClientArea();

			if (rectangle.Width > rectangle2.Width)
			{
				this.SetHorizontalScrollRequired(true);
				this.SetHorizontalScrollRange(0, this.EditorBounds.Width, base.GetClientArea().Width, this.horizontalOffset);
			}
			else
			{
				this.ScrollOffsetX = 0;
				this.SetHorizontalScrollRequired(false);
			}

			if (rectangle.Height > rectangle2.Height)
			{
				this.SetVerticalScrollRequired(true);
				this.SetVerticalScrollRange(0, this.EditorBounds.Height, base.GetClientArea().Height, this.verticalOffset);
			}
			else
			{
				this.ScrollOffsetY = 0;
				this.SetVerticalScrollRequired(false);
			}
		}

		private int ScrollOffsetX
		{
			get
			{
				return this.horizontalOffset;
			}
			// Negative requests become 0. The field stores what k().f() reports after
			// k().d(value), not the raw request. Left = 2 - offset, so offset 0 keeps X at 2 and
			// offset 30 gives Left -28.
			set
			{
				if (value < 0)
				{
					value = 0;
				}

				this.GetHorizontalScrollBar().SetValue(value);
				this.horizontalOffset = this.GetHorizontalScrollBar().GetValue();
				this.filterEditor.Left = -(this.horizontalOffset - 2);
			}
		}

		private int ScrollOffsetY
		{
			get
			{
				return this.verticalOffset;
			}
			// Same scheme vertically: Top = 4 - offset, so offset 0 keeps the editor at Top 4.
			set
			{
				if (value < 0)
				{
					value = 0;
				}

				this.GetVerticalScrollBar().SetValue(value);
				this.verticalOffset = this.GetVerticalScrollBar().GetValue();
				this.filterEditor.Top = -(this.verticalOffset - 4);
			}
		}

		/// <summary>
		/// Codes 2 and 3 resync the horizontal offset, and codes 0 and 1 resync the vertical
		/// offset, from the value l() or k() now holds. Any other code is ignored.
		/// </summary>
		internal protected override void OnScrollBarScroll(int scrollCode)
		{
			switch (scrollCode)
			{
				case 2:
				case 3:
					this.ScrollOffsetX = this.GetHorizontalScrollBar().GetValue();
					break;

				case 0:
				case 1:
					this.ScrollOffsetY = this.GetVerticalScrollBar().GetValue();
					break;
			}
		}
		#endregion

		
		#region Public Members

		public GridEXFilterCondition f()
		{
			return this.filterEditor.Condition;
		}

        public void a(GridEXFilterCondition condition)
        {
            this.filterEditor.Condition = condition;
        }

		public GridEXTable g()
		{
			return this.filterEditor.Table;
		}

		public void a(GridEXTable table)
		{
			this.filterEditor.Table = table;
		}

		public GridEXFilterCondition h()
		{
			return this.filterEditor.SelectedBracket == null ? null : this.filterEditor.SelectedBracket.Condition;
		}

		/// <summary>
		/// The condition is handed to the editor first, then the control c(value) returns for it is
		/// scrolled into view; when no control is found, nothing scrolls.
		/// </summary>
		public void ShowCondition(GridEXFilterCondition value)
		{
			FilterItemControl control = this.filterEditor.SearchItemControl(value);
			this.filterEditor.SelectedBracket = control;

			if (control != null)
			{
				this.BringControlIntoView(control);
			}
		}
		#endregion
	}
}
