/*
 * Implements the side-panel control: painting, mouse tracking, hit testing, appearance properties
 * and the event plumbing for groups and items. Painting starts in OnPaint, which decides between
 * owner-drawn and built-in background, paints the contents clipped to the client area and finishes
 * with DrawBorder. Mouse handling works as a press/release pair: OnMouseDown records which group
 * header, close button or item was pressed, OnMouseMove keeps the hot group, hot item, cursor and
 * tooltip in step with the pointer, and OnMouseUp turns a matching release into a close, click or
 * expand/collapse. HotGroup, HotItem, ActiveGroup and ActiveItem share state and invalidate only
 * the rectangles they change. Events are stored in the Events list under static keys and raised
 * through the protected On* methods.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Represents a ExplorerBar control
	/// </summary>
	public partial class ExplorerBar : Control, JNST, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
	{
		#region ThemedAreas
		/// <summary>
		/// Determines which explorer bar elements are themed with the operating system theme.
		/// </summary>
		[Category("Appearance"), TypeConverter(typeof(FlagsEnumConverter)), 
		 Description("Specifies which parts of the ExplorerBar will be drawn using Windows XP Visual Styles."),
		 Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor))]
		public ThemedArea ThemedAreas
		{
			// While k() returns an object, its UseThemes setting wins over the stored value: All
			// when true, None when false.
			get {
				if (this.k() != null)
					if (this.k().UseThemes) return ThemedArea.All; else return ThemedArea.None;

				return kb;
			}
			set 
			{
				// The scroll bar check reads the ThemedAreas getter rather than the new value, so
				// while k() is not null the scroll bar follows k().UseThemes.
				if (kb != value) {
					kb = value;
					if ((ThemedAreas & ThemedArea.ScrollBar) != 0)
						this.ScrollBarStyle.SetUseThemes(true);
					else
						this.ScrollBarStyle.SetUseThemes(false);
					Invalidate(true);
				}
			}
		}

		#region Serialization
		/// <summary>
		/// Indicates whether the ThemedArea property is set to it's default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeThemedAreas()
		{
			// Compares the stored field, not the getter, so a value forced by k() never decides
			// serialization; only a stored value other than All is written.
			return this.kb != ThemedArea.All;
		}

		/// <summary>
		/// Resets the ThemedAreas property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetThemedAreas()
		{
			// Goes through the setter so the scroll bar theme and the repaint are updated as well.
			ThemedAreas = ThemedArea.All;
		}
		#endregion
		#endregion

		/// <summary>
		/// Flipped by UpdateColorTableUsage on every paint; o() runs only when the value actually
		/// changes, so repeated paints with the same setting cost nothing extra.
		/// </summary>
		private bool UseColorTable
		{
			get { return kc; }
			set {
				if (kc != value) {
					kc = value;
					this.o();
				}
			}
		}

		/// <summary>
		/// Handles the OnPaint event
		/// </summary>
		/// <param name="e">PaintEventArgs</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// A paint with an empty clip, or one that arrives while kd is set by an outer OnPaint,
			// only runs the base handler and skips all drawing.
			if (e.ClipRectangle == Rectangle.Empty || kd) {
				base.OnPaint(e);
				return;
			}
			// kd stays set until the end of this method, so any paint raised during drawing takes
			// the early return above.
			kd = true;
			long num = DateTime.Now.Ticks;

			// UseColorTable must be current before the JNSW object is created, because creation
			// depends on kc.
			this.UpdateColorTableUsage();
			if (jp == null && this.kc) {
				jp = new JNSW();
			}

			// The original clip is kept so it can be restored after contents are drawn under a
			// narrower clip.
			Region clip = e.Graphics.Clip;
			ie = this.ClientRectangle;
			bool drawn = false;
			// When a(OwnerDrawnArea.Background) is true, DrawExplorerBarArea is raised first; a
			// handler that sets Handled replaces the built-in background painting, otherwise it
			// still runs.
			if (this.a(OwnerDrawnArea.Background)) {
				DrawExplorerBarAreaEventArgs drawExplorerBarAreaEventArgs = new DrawExplorerBarAreaEventArgs(e.Graphics, this, ExplorerBarArea.Background, this.ie, null);
				this.OnDrawExplorerBarArea(drawExplorerBarAreaEventArgs);
				drawn = drawExplorerBarAreaEventArgs.Handled;
			}
			if (!drawn) {
				this.a(e.Graphics, this.ie, e.ClipRectangle);
			}

			// Contents are clipped to ie, so nothing drawn by b can spill outside the rectangle
			// computed for this paint.
			Region clip2 = new Region(this.ie);
			e.Graphics.Clip = clip2;
			this.b(e.Graphics, e.ClipRectangle);

			// The temporary region is disposed before the saved clip is restored, and the border
			// is then drawn with the full original clip.
			clip2.Dispose();
			clip2 = null;
			e.Graphics.Clip = clip;
			clip.Dispose();
			// DrawBorder runs after the contents so the border paints over any edge pixels; it
			// also reassigns ie from the border routines' results.
			this.DrawBorder(e.Graphics);
			// jp is released only after DrawBorder, which may have created it for a themed border,
			// and cleared so the next paint creates a fresh one when kc is set.
			if (jp != null) {
				jp.vm();
				jp = null;
			}
			base.OnPaint(e);
			// Cleared only after base.OnPaint, so user Paint handlers also run while the reentry
			// guard is set.
			kd = false;
			num = (DateTime.Now.Ticks - num);
		}

		internal void DrawBorder(Graphics g)
		{
			// With BorderStyle None nothing is drawn and ie keeps its value.
			if (this.BorderStyle == BorderStyle.None) return;
			// Unthemed borders use the back colour of the style returned by y() merged with gz,
			// together with FlatBorderColor and the chosen BorderStyle.
			if (!this.a(ThemedArea.Border)) {
				ExplorerBarFormatStyle explorerBarFormatStyle = this.y();
				explorerBarFormatStyle = explorerBarFormatStyle.a(this.gz);
				Color backColor = explorerBarFormatStyle.BackColor;
				this.ie = JNSV.a(g, backColor, this.FlatBorderColor, this.ClientRectangle, this.BorderStyle);
				return;
			}
			// Themed borders need jp, which OnPaint creates only when the colour table is in use,
			// so it is created here on demand.
			if (this.jp == null)
				this.jp = new JNSW();
			// A Default border style falls back to the control-wide VisualStyle; for example,
			// VisualStyleAreas.BorderStyle Default with VisualStyle Office2007 takes the
			// Office2007 branch.
			VisualStyle visualStyle = this.VisualStyleAreas.BorderStyle;
			if (visualStyle == VisualStyle.Default) {
				visualStyle = this.VisualStyle;
			}
            switch (visualStyle)
			{
				// The pens built from jp colours are created here and disposed in finally blocks,
				// so they are released even if drawing throws.
				case VisualStyle.VS2005:
				{
					Pen pen = new Pen(this.jp.n);
					try {
						this.ie = JNSV.a(g, pen, this.ClientRectangle);
					} finally {
						if (pen != null) {
							pen.Dispose();
						}
					}
					return;
				}
				case VisualStyle.Office2003:
				{
					Pen pen2 = new Pen(this.jp.g);
					try {
						this.ie = JNSV.a(g, pen2, this.ClientRectangle);
					} finally {
						if (pen2 != null) {
							pen2.Dispose();
						}
					}
					return;
				}
				// These three styles hand the whole border to the renderers returned by i(), h()
				// and j(), whose results become ie.
				case VisualStyle.VS2010:
					this.ie = this.i().a(g, this.ClientRectangle);
					return;
				case VisualStyle.Office2007:
					this.ie = this.h().a(g, this.ClientRectangle);
					return;
				case VisualStyle.Office2010:
					this.ie = this.j().a(g, this.ClientRectangle);
					return;
				// The default style draws two nested outlines: the first uses the pen from jp.a(),
				// and the second draws SystemPens.ControlLightLight inside the rectangle the first
				// one returned. System pens are shared and must not be disposed.
				default: {
					Pen pen4 = this.jp.a();
					this.ie = JNSV.a(g, pen4, this.ClientRectangle);
					Pen controlLightLight = SystemPens.ControlLightLight;
					this.ie = JNSV.a(g, controlLightLight, this.ie);
					return;
				}
			}
		}

		/// <summary>
		/// The colour table is used only when some area is themed and JNSW.a accepts the Office2003
		/// test; every other combination turns it off.
		/// </summary>
		private void UpdateColorTableUsage()
		{
			if (this.ThemedAreas != ThemedArea.None && JNSW.a(this.VisualStyle == VisualStyle.Office2003)) {
				this.UseColorTable = true;
				return;
			}
			this.UseColorTable = false;
		}

		/// <summary>
		/// Raises Collapsing or Expanding according to the current state, applies the change only
		/// if no handler cancelled it, then raises Expanded or Collapsed according to the new
		/// state. For example, an expanded group raises GroupCollapsing, then GroupCollapsed once
		/// the group reports Expanded false.
		/// </summary>
		internal void ToggleGroupExpanded(ExplorerBarGroup explorerBarGroup)
		{
			GroupCancelEventArgs groupCancelEventArgs = new GroupCancelEventArgs(explorerBarGroup);
			// flag is computed before any handler runs, so it reflects og as it was before the
			// events.
			bool flag = !explorerBarGroup.og;
			if (explorerBarGroup.Expanded)
				OnGroupCollapsing(groupCancelEventArgs);
			else
				OnGroupExpanding(groupCancelEventArgs);
			if (!groupCancelEventArgs.Cancel) {
				GroupEventArgs groupEventArgs = new GroupEventArgs(explorerBarGroup);
				explorerBarGroup.c(flag);
				// The animated path via i() is taken only when an effect is set, outside design
				// mode, with jf and jq both false, and only if the group has items.
				if (this.ju != Effect.None && !this.DesignMode && !this.jf && !this.jq) {
					if (explorerBarGroup.Items.Count > 0) {
						this.i(explorerBarGroup);
					}
				} else {
					// Without animation the state used by drawing is reset, the hot item cleared
					// and the whole control repainted at once.
					this.im = 30;
					this.il = false;
					this.HotItem = null;
					base.Invalidate();
				}
				if (explorerBarGroup.Expanded)
					OnGroupExpanded(groupEventArgs);
				else
					OnGroupCollapsed(groupEventArgs);
			}
		}
		
		/// <summary>
		/// Walks visible groups in collection order and returns the first visible item whose Bounds
		/// contain the point, or null when nothing matches or the collection is empty.
		/// </summary>
		private ExplorerBarItem FindItemAt(int x, int y)
		{
			if (this.ih.Count > 0) {
				foreach (ExplorerBarGroup explorerBarGroup in this.ih) {
					if (explorerBarGroup.Visible) {
						foreach (ExplorerBarItem explorerBarItem in explorerBarGroup.Items) {
							if (explorerBarItem.Visible) {
								if (explorerBarItem.Bounds.Contains(x, y)) {
									return explorerBarItem;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Handles OnMouseLeave event
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/></param>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			// Leaving the control clears both highlights so no group or item stays drawn as hot.
			base.OnMouseLeave(e);
			this.HotItem = null;
			this.HotGroup = null;
		}

		/// <summary>
		/// Handles OnMouseUp
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A release is handled as a group action first; only when no group claimed it is the
			// press/release checked against an item.
			base.OnMouseUp(e);
			bool groupHandled = false;
			// A group counts only when it is pressed or in a selected state and enabled, which
			// OnMouseDown and OnMouseMove arrange while the button is held.
			if (this.HotGroup != null) {
				if (this.HotGroup.IsDown || this.HotGroup.ItemState == ItemState.Selected || this.HotGroup.ItemState == ItemState.SelectedFocus) {
					if (this.HotGroup.Enabled) {
						groupHandled = true;
						this.HotGroup.IsDown = false;
						// ke means the press began on a close button; the group is closed only if
						// the release is also inside that close button, and a GroupClosing handler
						// can cancel it.
						if (this.ke) {
							Rectangle rectangle = this.kg.CloseButtonBounds;
							if (rectangle.Contains(e.X, e.Y)) {
								ExplorerBarGroup group = this.kg;
								GroupCancelEventArgs e2 = new GroupCancelEventArgs(group);
								this.OnGroupClosing(e2);
								if (!e2.Cancel) {
									group.Visible = false;
									GroupEventArgs e3 = new GroupEventArgs(group);
									this.OnGroupClosed(e3);
								}
							}
						} else if (this.r() == this.HotGroup) {
							ExplorerBarGroup explorerBarGroup = this.HotGroup;
							// A release on the chevron still toggles the group but does not raise
							// GroupClick.
							if (!explorerBarGroup.ChevronBounds.Contains(e.X, e.Y)) {
								GroupEventArgs e4 = new GroupEventArgs(this.HotGroup);
								this.OnGroupClick(e4);
							}
							// Setting ActiveGroup clears ActiveItem when it succeeds.
							this.ActiveGroup = explorerBarGroup;
							if (explorerBarGroup.Expandable) {
								explorerBarGroup.Expanded = !explorerBarGroup.Expanded;
								this.Invalidate(explorerBarGroup.HeaderBounds);
							}
							// After the toggle the header drops from the pressed look back to
							// Focus.
							if (this.kg != null) {
								this.HotGroup.ItemState = ItemState.Focus;
							}
						}
					}
				}
			}
			// An item click needs the item returned by q() to be the one under the release point,
			// so pressing on one item and releasing on another does nothing.
			if (!groupHandled) {
				if (this.q() != null) {
					// SelectedItem and ActiveItem are set before InvokeOnClick so click handlers
					// already see the new selection.
					if (this.q() == this.GetItemAt(e.X, e.Y)) {
						ItemEventArgs itemEventArgs = new ItemEventArgs(this.q());
						this.SelectedItem = this.q();
						this.ActiveItem = this.q();
						itemEventArgs.Item.InvokeOnClick();
					}
				}
			}
			// The press state is cleared on every release, whichever branch ran, so the next press
			// starts clean.
			this.ke = false;
			this.b((ExplorerBarGroup)null);
			this.b((ExplorerBarItem)null);
		}

		/// <summary>
		/// Handles OnMouseDown event
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// kf is cleared on every press; only the left button records a pressed group or item.
			base.OnMouseDown(e);
			this.kf = false;
			if (e.Button == MouseButtons.Left) {
				if (this.ht) {
					JNSV.a(this);
				}
				// Headers are tested before items, so a point inside a header never reaches the
				// item search.
				ExplorerBarGroup explorerBarGroup = this.FindGroupAt(e.X, e.Y);
				if (explorerBarGroup != null && explorerBarGroup.Enabled && base.Enabled) {
					// A press on the close button only marks the group as down; any other press on
					// the header selects it and makes it the hot group.
					this.ke = explorerBarGroup.CloseButtonBounds.Contains(e.X, e.Y);
					if (this.ke)
						explorerBarGroup.IsDown = true;
					else
					{
						explorerBarGroup.ItemState = ItemState.SelectedFocus;
						this.HotGroup = explorerBarGroup;
					}
					this.b(explorerBarGroup);
				} else {
					// An item is recorded as pressed only if it is a plain Item, not a Container,
					// and it, its group and the control are all enabled.
					ExplorerBarItem explorerBarItem = this.FindItemAt(e.X, e.Y);
					if (explorerBarItem != null && explorerBarItem.Visible && explorerBarItem.ItemType == ExplorerBarItemType.Item && base.Enabled && explorerBarItem.Enabled && explorerBarItem.Group.Enabled && !explorerBarItem.Container) {
						this.b(explorerBarItem);
					}
				}
			}
		}
		#region HeaderButton

		/// <summary>
		/// Tracks the header under the pointer; every change invalidates the old and new headers so
		/// their states are redrawn.
		/// </summary>
		private ExplorerBarGroup HotGroup
		{
			get { return this.kg; }
			set
			{
				// The old group is reset to Normal, not pressed and not over its close button
				// before it is replaced.
				if (this.kg != value) {
					Rectangle rc = Rectangle.Empty;
					if (this.kg != null) {
						this.HotGroup.IsDown = false;
						this.kg.IsMouseOver = false;
						this.kg.ItemState = ItemState.Normal;
						rc = this.kg.HeaderBounds;
						// Inflate(1, 1) grows the header by one pixel on every side, so the
						// repaint also covers its edge.
						rc.Inflate(1, 1);
						this.Invalidate(rc);
					}
					this.kg = value;
					// A new hot group shows Focus unless it is already selected or the pointer is
					// over its close button.
					if (this.kg != null) {
						if (this.kg.ItemState != ItemState.Selected && this.kg.ItemState != ItemState.SelectedFocus && !this.kg.IsMouseOver) {
							this.kg.ItemState = ItemState.Focus;
						}
						rc = this.kg.HeaderBounds;
						rc.Inflate(1, 1);
						this.Invalidate(rc);
					}
				} else if (this.kg != null && this.kg.ItemState != ItemState.SelectedFocus) {
					// Setting the same group again only refreshes its look: Normal while over the
					// close button or while a close press is in progress, otherwise Focus with a
					// repaint.
					if (value.IsMouseOver || this.ke) {
						this.kg.ItemState = ItemState.Normal;
					} else {
						this.kg.ItemState = ItemState.Focus;
						Rectangle rc = this.kg.HeaderBounds;
						rc.Inflate(1, 1);
						this.Invalidate(rc);
					}
				}
			}
		}
		#endregion

		#region Item
		/// <summary>
		/// Gets the item that is currently Active.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarItem ActiveItem
		{
			get { return this.kh; }
			set 
			{
				// While ht is false, only null is accepted; a non-null value is ignored without an
				// exception.
				if (this.kh != value) {
					if (!this.ht && value != null)
						return;
					this.kh = value;
					if (this.kh != null) {
						// Focus is taken through JNSV.a only for non-container items when the
						// control is not yet focused.
						if (!this.ActiveItem.Container && !this.Focused) {
							JNSV.a(this);
						}
						// Clearing ki makes ActiveGroup fall back to the active item's group.
						this.ki = null;
					}
					// The selection always follows the active item, including when it is cleared
					// to null.
					this.SelectedItem = value;
					this.Invalidate();
				}
			}
		}
		#endregion

		#region Group
		/// <summary>
		/// Gets the group that is currently Active.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarGroup ActiveGroup
		{
			get
			{
				// An explicit active group wins; otherwise the active item's group is returned,
				// and null when neither is set.
				if (this.ki != null)
					return this.ki;
				if (this.kh != null)
					return this.kh.Group;
				return null;
			}
			set
			{
				// Same rule as ActiveItem: non-null values are ignored while ht is false, and a
				// successful set clears the active item.
				if (this.ki != value) {
					if (!this.ht && value != null)
						return;
					this.ki = value;
					if (this.ki != null)
						this.kh = null;
					this.Invalidate();
				}
			}
		}
		#endregion

		/// <summary>
		/// Only one item is hot at a time; the old item is set back to Normal and both bounds are
		/// repainted.
		/// </summary>
		private ExplorerBarItem HotItem
		{
			get { return this.kj; }
			set
			{
				if (value != this.kj) {
					if (this.kj != null) {
						this.kj.ItemState = ItemState.Normal;
						this.Invalidate(this.kj.Bounds);
					}
					this.kj = value;
					if (this.kj != null) {
						// An item that is already SelectedFocus keeps that state instead of being
						// downgraded to Focus.
						if (this.kj.ItemState != ItemState.SelectedFocus)
							this.kj.ItemState = ItemState.Focus;
						this.Invalidate(this.kj.Bounds);
					}
				}
			}
		}

		/// <summary>
		/// kk remembers the cursor in place before the first temporary change and passing null
		/// restores it. For example, Default, then a group with Hand, then an item with IBeam, then
		/// null: kk stays Default throughout and Default is restored at the end.
		/// </summary>
		private void SetTemporaryCursor(Cursor cursor)
		{
			if (cursor == null) {
				if (this.kk != null) {
					base.Cursor = this.kk;
					this.kk = null;
				}
			} else if (cursor != this.Cursor) {
				// kk is captured only once, so chained temporary cursors never overwrite the
				// cursor to return to.
				if (this.kk == null) {
					this.kk = this.Cursor;
				}
				base.Cursor = cursor;
			}
		}

		/// <summary>
		/// Hanlder OnMouseMove event
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Groups are checked before items, matching the order used by OnMouseDown.
			base.OnMouseMove(e);
			ExplorerBarGroup explorerBarGroup = this.FindGroupAt(e.X, e.Y);
			if (explorerBarGroup != null) {
				this.SetTemporaryCursor(explorerBarGroup.Cursor);
				if (explorerBarGroup.ToolTipText != string.Empty) {
					// ko and kn hold the group and item IDs whose tooltip is shown, with -1 for
					// none, so the tooltip is re-created only when the pointer reaches a different
					// group or item.
					if (this.ko != explorerBarGroup.GroupID) {
						this.ko = explorerBarGroup.GroupID;
						this.kn = -1;
						this.ShowToolTip(explorerBarGroup.ToolTipText);
					}
				} else if (this.km != null) {
					// A target without tooltip text disposes any existing tooltip and resets both
					// IDs, so returning to the earlier target shows its tooltip again.
					this.km.Dispose();
					this.km = null;
					this.kn = -1;
					this.ko = -1;
				}
				// While the left button is held during a close-button press, IsDown follows
				// whether the pointer is still over that button, so dragging off it shows the
				// button released.
				if (e.Button == MouseButtons.Left) {
					if (this.ke) {
						explorerBarGroup.IsDown = explorerBarGroup.CloseButtonBounds.Contains(e.X, e.Y);
					} else {
						explorerBarGroup.ItemState = ItemState.SelectedFocus;
					}
				}
				// The hot item is cleared before the hot group is set, so an item and a group are
				// never highlighted together.
				this.HotItem = null;
				// IsMouseOver is set before HotGroup so the setter can see whether the pointer is
				// on the close button.
				explorerBarGroup.IsMouseOver = explorerBarGroup.CloseButtonBounds.Contains(e.X, e.Y);
				this.HotGroup = explorerBarGroup;
			} else {
				// Over anything but a header the hot group is cleared first, which resets and
				// repaints the header just left.
				this.HotGroup = null;
				ExplorerBarItem explorerBarItem = this.FindItemAt(e.X, e.Y);
				if (explorerBarItem != null) {
					this.SetTemporaryCursor(explorerBarItem.Cursor);
					if (explorerBarItem.ToolTipText != string.Empty) {
						if (this.kn != explorerBarItem.ItemID) {
							this.kn = explorerBarItem.ItemID;
							this.ko = -1;
							this.ShowToolTip(explorerBarItem.ToolTipText);
						}
					} else if (this.km != null) {
						this.km.Dispose();
						this.km = null;
						this.kn = -1;
						this.ko = -1;
					}
					// Only plain Item entries become hot; other item types clear the highlight
					// even though their cursor and tooltip still apply.
					if (explorerBarItem.ItemType == ExplorerBarItemType.Item) {
						this.HotItem = explorerBarItem;
					} else {
						this.HotItem = null;
					}
				} else {
					// Over empty space the original cursor is restored and any tooltip is removed.
					this.SetTemporaryCursor(null);
					if (this.km != null) {
						this.km.Dispose();
						this.km = null;
						this.kn = -1;
						this.ko = -1;
					}
					this.HotItem = null;
				}
			}
		}
		#region ShowToolTips

		/// <summary>
		/// Indicates whether a ToolTip is shown when the mouse passes over a group or item.
		/// </summary>
		[Description("Indicates whether a ToolTip is shown when the mouse passes over a group or item."), DefaultValue(true), Category("Behavior")]
		public bool ShowToolTips
		{
			// Read by ShowToolTip; turning it off stops new tooltips but does not dispose one
			// already shown.
			get { return this.kl; }
			set { this.kl = value; }
		}

		private void ShowToolTip(string text)
		{
			// A tooltip is created only when w() is null or contains the focus, and only while
			// ShowToolTips is on.
			if (this.w() == null || this.w().ContainsFocus) {
				if (this.kl) {
					if (this.km != null) {
						this.km.Dispose();
						this.km = null;
					}
					// Each call replaces the previous ToolTip instance with a new one holding just
					// this text.
					this.km = new ToolTip();
					this.km.SetToolTip(this, text);
				}
			}
		}
		#endregion

		#region HitTest
		/// <summary>
		/// Gets the HitTest value from the Cursor location.
		/// </summary>
		/// <returns>Returns one of the <see cref="Janus.Windows.ExplorerBar.HitTest"/> values.</returns>
		public HitTest HitTest()
		{
			// Uses the current screen cursor position converted to client coordinates.
			Point pt = Cursor.Position;
			pt = this.PointToClient(pt);
			return this.HitTest(pt);
		}

		/// <summary>
		/// Gets the HitTest value for a point.
		/// </summary>
		/// <param name="x">The x-coordinate at the point.</param>
		/// <param name="y">The Y-coordinate at the point.</param>
		/// <returns>Returns one of the <see cref="Janus.Windows.ExplorerBar.HitTest"/> values.</returns>
		public HitTest HitTest(int x, int y)
		{
			Point pt = new Point(x, y);
			return this.HitTest(pt);
		}

		/// <summary>
		/// Gets the HitTest value for a point.
		/// </summary>
		/// <param name="pt">A Point in client coordinates.</param>
		/// <returns>Returns one of the <see cref="Janus.Windows.ExplorerBar.HitTest"/> values.</returns>
		public HitTest HitTest(Point pt)
		{
			HitTest result;
			// The scroll bar is tested first and only when visible, so it shadows groups beneath
			// it.
			Rectangle scrollBarBounds = this.gl.Bounds;
			if (scrollBarBounds.Contains(pt) && this.gl.Visible) {
				return Janus.Windows.ExplorerBar.HitTest.ScrollBar;
			}
			// Groups are tested in collection order and the first match wins; inside a header the
			// chevron is checked before the close button, and any other header point reports the
			// group itself.
			foreach (ExplorerBarGroup explorerBarGroup in this.ih) {
				Rectangle rectangle = explorerBarGroup.HeaderBounds;
				if (rectangle.Contains(pt)) {
					Rectangle chevronBounds = explorerBarGroup.ChevronBounds;
					if (chevronBounds.Contains(pt)) {
						result = Janus.Windows.ExplorerBar.HitTest.CollapseHeaderButton;
						return result;
					}
					Rectangle closeButtonBounds = explorerBarGroup.CloseButtonBounds;
					if (closeButtonBounds.Contains(pt)) {
						result = Janus.Windows.ExplorerBar.HitTest.CloseHeaderButton;
						return result;
					}
					result = Janus.Windows.ExplorerBar.HitTest.ExplorerBarGroup;
					return result;
				} else if (explorerBarGroup.DisplayRectangle.Contains(pt)) {
					// Any point in a group's display rectangle reports ExplorerBarItem, whether or
					// not an item is actually there.
					result = Janus.Windows.ExplorerBar.HitTest.ExplorerBarItem;
					return result;
				}
			}
			// Points outside the scroll bar and all groups, including an empty group collection,
			// report None.
			result = Janus.Windows.ExplorerBar.HitTest.None;
			return result;
		}
		#endregion

		/// <summary>
		/// Raises ItemClick for an item from code outside this class.
		/// </summary>
		internal void RaiseItemClick(ExplorerBarItem value)
		{
			ItemEventArgs e = new ItemEventArgs(value);
			this.OnItemClick(e);
		}

		/// <summary>
		/// Gets an item in the ExplorerBar control at the cursor location.
		/// </summary>
		/// <returns>The object at the specified point or null if no item is found.</returns>
		public ExplorerBarItem GetItemAt()
		{
			// Converts the screen cursor position to client coordinates before searching, like the
			// parameterless GetGroupAt.
			Point pt = Cursor.Position;
			pt = this.PointToClient(pt);
			return this.FindItemAt(pt.X, pt.Y);
		}

		/// <summary>
		/// Gets an item in the ExplorerBar control at a specified location.
		/// </summary>
		/// <param name="x">The x-coordinate of the specified control.</param>
		/// <param name="y">The y-coordinate of the specified control.</param>
		/// <returns>The object at the specified point or null if no item is found.</returns>
		public ExplorerBarItem GetItemAt(int x, int y)
		{
			// Coordinates must be in client space; these overloads do no conversion.
			return this.FindItemAt(x, y);
		}

		/// <summary>
		/// Gets an item in the ExplorerBar control at a specified point.
		/// </summary>
		/// <param name="point">The point to search for the ExplorerBarItem. This point must be in the client's coordinates.</param>
		/// <returns>The ExplorerBarItem at the specified point or a null if no item is found.</returns>
		public ExplorerBarItem GetItemAt(Point point)
		{
			return this.FindItemAt(point.X, point.Y);
		}

		/// <summary>
		/// Gets an ExplorerBarGroup at the cursor location.
		/// </summary>
		/// <returns>The ExplorerBarGroup object at a specified point.</returns>
		public ExplorerBarGroup GetGroupAt()
		{
			Point pt = Cursor.Position;
			pt = this.PointToClient(pt);
			return this.FindGroupAt(pt.X, pt.Y);
		}

		/// <summary>
		/// Gets an ExplorerBarGroup at a specified location.
		/// </summary>
		/// <param name="x">The x-coordinate in the control.</param>
		/// <param name="y">The y-coordinate in the control.</param>
		/// <returns>The ExplorerBarGroup object at the specified point or a null value if no group is found.</returns>
		public ExplorerBarGroup GetGroupAt(int x, int y)
		{
			return this.FindGroupAt(x, y);
		}

		/// <summary>
		/// Gets an ExplorerBarGroup at a specified location.
		/// </summary>
		/// <param name="point">The point in the control to search for the ExplorerBarGroup.</param>
		/// <returns>The ExplorerBarGroup object at a specified point or a null value if no group is found.</returns>
		public ExplorerBarGroup GetGroupAt(Point point)
		{
			return this.FindGroupAt(point.X, point.Y);
		}

		private ExplorerBarGroup FindGroupAt(int x, int y)
		{
			// Only headers of visible groups are matched; a point in a group's body returns null
			// here.
			foreach (ExplorerBarGroup explorerBarGroup in this.ih) {
				if (explorerBarGroup.Visible) {
					if (explorerBarGroup.HeaderBounds.Contains(x, y)) {
						return explorerBarGroup;
					}
				}
			}
			return null;
		}

		#region Alpha
		/// <summary>
		/// Gets a value specifying the level of alpha (transparency) used to draw the objects in the ExplorerBar control.
		/// </summary>
		[Description("Gets or sets a value specifying the level of alpha (transparency) used to draw the objects in the ExplorerBar control."), Category("Appearance"), DefaultValue(-1)]
		public int Alpha
		{
			get { return this.kp; }
			set {
				// Accepts -1 through 255, where -1 is the default; anything else throws
				// ArgumentOutOfRangeException and leaves the value unchanged.
				if (value < -1 || value > 255) {
					throw new ArgumentOutOfRangeException();
				}
				if (value != this.kp) {
					this.kp = value;
					this.Invalidate(true);
				}
			}
		}
		#endregion

		#region AlphaMode
		/// <summary>
		/// Specifies the level of alpha to use on the entire ExplorerBar control.
		/// </summary>
		[Description("Specifies the level of alpha to use in the ExplorerBar control."), Category("Appearance"), DefaultValue(AlphaMode.Opaque)]
		public AlphaMode AlphaMode
		{
			get
			{
				return this.kq;
			}
			set
			{
				// Undefined values throw InvalidEnumArgumentException and Empty throws
				// ArgumentException, because the back and fore colour modes fall back to this
				// value when they are Empty.
				if (!Enum.IsDefined(typeof(AlphaMode), value)) {
					throw new InvalidEnumArgumentException();
				} else if (value == AlphaMode.Empty) {
					throw new ArgumentException();
				} else if (this.kq != value) {
					this.kq = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Specifies the level of opacity (alpha) to use in the background of the ExplorerBar control.
		/// </summary>
		[Description("Specifies the level of alpha (transparency) to use in the background."), Category("Appearance"), DefaultValue(AlphaMode.Empty)]
		public AlphaMode BackColorAlphaMode
		{
			get
			{
				return this.kr;
			}
			set
			{
				// Unlike AlphaMode, Empty is accepted here and means use AlphaMode.
				if (!Enum.IsDefined(typeof(AlphaMode), value)) {
					throw new InvalidEnumArgumentException();
				} else if (value != this.BackColorAlphaMode) {
					this.kr = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Specify the level of opacity (alpha) to use in the foreground of the ExplorerBar control.
		/// </summary>
		[Description("Specifyies the level of alpha (transparency) to use in the foreground."), Category("Appearance"), DefaultValue(AlphaMode.Empty)]
		public AlphaMode ForeColorAlphaMode {
			get {
				return this.ks;
			}
			set {
				// Empty is accepted and means the foreground inherits AlphaMode.
				if (!Enum.IsDefined(typeof(AlphaMode), value)) {
					throw new InvalidEnumArgumentException();
				} else if (this.ks != value) {
					this.ks = value;
					this.Invalidate(true);
				}
			}
		}

		private AlphaMode EffectiveBackColorAlphaMode {
			get {
				// For example, BackColorAlphaMode Empty with AlphaMode Opaque yields Opaque; any
				// non-Empty back colour mode is returned unchanged.
				if (this.BackColorAlphaMode != AlphaMode.Empty) {
					return this.BackColorAlphaMode;
				}
				return this.kq;
			}
		}

		/// <summary>
		/// Same fallback as the background: ks when set, otherwise AlphaMode.
		/// </summary>
		private AlphaMode EffectiveForeColorAlphaMode {
			get {
				if (this.ks != AlphaMode.Empty) {
					return this.ks;
				}
				return this.kq;
			}
		}
		#endregion

		#region Behavior
		/// <summary>
		/// Handles the drawing to off-screen buffer manually.
		/// </summary>
		[ DefaultValue( OwnerDrawnArea.None ), 
		  Description( "Gets or sets a value specifying which area of a ExplorerBar control needs to be drawn manually." ), 
		  TypeConverter( typeof( FlagsEnumConverter ) ), 
		  Editor( typeof( FlagsEnumEditor ), typeof( UITypeEditor ) ), Category( "Behavior" ) ]
		public OwnerDrawnArea OwnerDrawnArea
		{
			// Plain storage; setting it does not trigger a repaint.
			get { return ka; }
			set { ka = value; }
		}
		#endregion

		#region Events
		private static readonly object hn = new object();
		/// <summary>
		/// Each object is a unique key into the Events list, so handlers are stored only for events
		/// that have subscribers.
		/// </summary>
		private static readonly object GroupExpandingEvent = new object();
		private static readonly object GroupClosingEvent = new object();
		private static readonly object GroupClosedEvent = new object();
		private static readonly object GroupCollapsingEvent = new object();
		private static readonly object GroupExpandedEvent = new object();
		private static readonly object GroupCollapsedEvent = new object();
		private static readonly object LayoutLoadEvent = new object();
		private static readonly object CurrentLayoutChangedEvent = new object();
		private static readonly object CurrentLayoutChangingEvent = new object();
		private static readonly object ItemClickEvent = new object();
		private static readonly object DrawExplorerBarAreaEvent = new object();
		private static readonly object GroupClickEvent = new object();

		/// <summary>
		/// Event fired when an ExplorerBarGroup is about to be expanded by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is about to be expanded by either a programmatic modification or user interaction.")]
		public event GroupCancelEventHandler GroupExpanding
		{
			// Handlers can set Cancel on the arguments; ToggleGroupExpanded checks it before
			// changing the group.
			add { Events.AddHandler(GroupExpandingEvent, value); }
			remove { Events.RemoveHandler(GroupExpandingEvent, value); }
		}
		/// <summary>
		/// Method OnGroupExpanding 
		/// </summary>
		protected virtual void OnGroupExpanding(GroupCancelEventArgs e)
		{
			// The delegate is read from the Events list at raise time, and nothing happens when no
			// handler is attached.
			GroupCancelEventHandler handler = (GroupCancelEventHandler) Events[GroupExpandingEvent];
			if (handler != null) handler(this, e);
		}
		/// <summary>
		/// Event fired when an ExplorerBarGroup is about to be closed by user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is about to be closed by user interaction.")]
		public event GroupCancelEventHandler GroupClosing
		{
			add { Events.AddHandler(GroupClosingEvent, value); }
			remove { Events.RemoveHandler(GroupClosingEvent, value); }
		}
		/// <summary>
		/// Method OnGroupClosing 
		/// </summary>
		protected virtual void OnGroupClosing(GroupCancelEventArgs e)
		{
			// A handler that sets Cancel keeps the group visible; OnMouseUp raises GroupClosed
			// only when Cancel stays false.
			GroupCancelEventHandler handler = (GroupCancelEventHandler) Events[GroupClosingEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup is closed by user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is closed by user interaction.")]
		public event GroupEventHandler GroupClosed
		{
			add { Events.AddHandler(GroupClosedEvent, value); }
			remove { Events.RemoveHandler(GroupClosedEvent, value); }
		}
		/// <summary>
		/// Method OnGroupClosed 
		/// </summary>
		protected virtual void OnGroupClosed(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupClosedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup is about to be collapsed by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup is about to be collapsed by either a programmatic modification or user interaction.")]
		public event GroupCancelEventHandler GroupCollapsing
		{
			add { Events.AddHandler(GroupCollapsingEvent, value); }
			remove { Events.RemoveHandler(GroupCollapsingEvent, value); }
		}
		/// <summary>
		/// Method OnGroupCollapsing 
		/// </summary>
		protected virtual void OnGroupCollapsing(GroupCancelEventArgs e)
		{
			GroupCancelEventHandler handler = (GroupCancelEventHandler) Events[GroupCollapsingEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup was expanded by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup was expanded by either a programmatic modification or user interaction.")]
		public event GroupEventHandler GroupExpanded
		{
			add { Events.AddHandler(GroupExpandedEvent, value); }
			remove { Events.RemoveHandler(GroupExpandedEvent, value); }
		}
		/// <summary>
		/// Method OnGroupExpanded 
		/// </summary>
		protected virtual void OnGroupExpanded(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupExpandedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when an ExplorerBarGroup was collapsed by either a programmatic modification or user interaction.
		/// </summary>
		[Description("Event fired when an ExplorerBarGroup was collapsed by either a programmatic modification or user interaction.")]
		public event GroupEventHandler GroupCollapsed
		{
			add { Events.AddHandler(GroupCollapsedEvent, value); }
			remove { Events.RemoveHandler(GroupCollapsedEvent, value); }
		}
		/// <summary>
		/// Method OnGroupCollapsed 
		/// </summary>
		protected virtual void OnGroupCollapsed(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupCollapsedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs after a layout is loaded.
		/// </summary>
		[Description("Occurs after a layout is loaded.")]
		public event EventHandler LayoutLoad
		{
			add { Events.AddHandler(LayoutLoadEvent, value); }
			remove { Events.RemoveHandler(LayoutLoadEvent, value); }
		}
		/// <summary>
		/// Raises the LayoutLoad event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected virtual void OnLayoutLoad(EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[LayoutLoadEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs after the CurrentLayout property has changed.
		/// </summary>
		[Description("Occurs after the CurrentLayout property has changed.")]
		public event EventHandler CurrentLayoutChanged
		{
			add { Events.AddHandler(CurrentLayoutChangedEvent, value); }
			remove { Events.RemoveHandler(CurrentLayoutChangedEvent, value); }
		}
		/// <summary>
		/// Raises the CurrentLayoutChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected virtual void OnCurrentLayoutChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[CurrentLayoutChangedEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs before the CurrentLayout property changes.
		/// </summary>
		[Description("Occurs before the CurrentLayout property changes")]
		public event CancelEventHandler CurrentLayoutChanging
		{
			add { Events.AddHandler(CurrentLayoutChangingEvent, value); }
			remove { Events.RemoveHandler(CurrentLayoutChangingEvent, value); }
		}
		/// <summary>
		/// Raises the CurrentLayoutChanging event.
		/// </summary>
		/// <param name="e">An System.ComponentModel.CancelEventArgs that contains the event data.</param>
		protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
		{
			// The caller must check Cancel on the arguments after this returns to honour a
			// handler's veto.
			CancelEventHandler handler = (CancelEventHandler) Events[CurrentLayoutChangingEvent];
			if (handler != null) handler(this, e);
		}

		
		/// <summary>
		/// Event fired when the user clicks on an ExplorerBarItem.
		/// </summary>
		[Description("Event fired when the user clicks on an ExplorerBarItem.")]
		public event ItemEventHandler ItemClick
		{
			add { Events.AddHandler(ItemClickEvent, value); }
			remove { Events.RemoveHandler(ItemClickEvent, value); }
		}
		/// <summary>
		/// Method OnItemClick 
		/// </summary>
		protected virtual void OnItemClick(ItemEventArgs e)
		{
			ItemEventHandler handler = (ItemEventHandler) Events[ItemClickEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Occurs when all or some parts of the ExplorerBar control needs to be immediately drawn.
		/// </summary>
		public event DrawExplorerBarAreaEventHandler DrawExplorerBarArea
		{
			add { Events.AddHandler(DrawExplorerBarAreaEvent, value); }
			remove { Events.RemoveHandler(DrawExplorerBarAreaEvent, value); }
		}


		/// <summary>
		/// Raises the <see cref="ExplorerBar.DrawExplorerBarArea"/> event.
		/// </summary>
		/// <param name="e">An DrawExplorerBarAreaEventArgs that contains the event data.</param>
		protected virtual void OnDrawExplorerBarArea(DrawExplorerBarAreaEventArgs e)
		{
			// Raised by OnPaint for the background when owner drawing is requested; a handler sets
			// Handled to suppress the built-in drawing.
			DrawExplorerBarAreaEventHandler handler = (DrawExplorerBarAreaEventHandler) Events[DrawExplorerBarAreaEvent];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Event fired when the user clicks on a ExplorerBarGroup.
		/// </summary>
		[Description("Event fired when the user clicks on a ExplorerBarGroup.")]
		public event GroupEventHandler GroupClick
		{
			add { Events.AddHandler(GroupClickEvent, value); }
			remove { Events.RemoveHandler(GroupClickEvent, value); }
		}
		/// <summary>
		/// Method OnGroupClick 
		/// </summary>
		protected virtual void OnGroupClick(GroupEventArgs e)
		{
			GroupEventHandler handler = (GroupEventHandler) Events[GroupClickEvent];
			if (handler != null) handler(this, e);
		}
		#endregion
		#region IVisualStyleManagerListener Members

		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
			// z() runs before the repaint, so the repaint already reflects the changed defaults,
			// including in child controls.
			this.z();
			this.Invalidate(true);
		}
		#endregion
	}
}
