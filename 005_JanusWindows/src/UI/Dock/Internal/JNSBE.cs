/*
 * Keeps the ordered list of tab items for a tabbed MDI group and lays them out as a horizontal
 * strip, with optional close and scroll buttons at its right edge. Layout must run first. It gives
 * each tab a Position and Size, returns the total strip width, creates the buttons and sets
 * tabArea, the region that the scrolling, bounds and hit-testing members read. Scrolling is held
 * as firstVisibleIndex. ScrollOffset turns it into a pixel shift, which GetTabBounds subtracts
 * from each tab's stored cpX rectangle. GetItemFromPosition checks the buttons first, then the
 * active form's tab, then every tab in order.
 */
#pragma warning disable 1591

namespace Janus.Windows.UI.Dock.Internal
{
	using System;
	using System.Collections;
	using System.Drawing;
	using Janus.Windows.UI;
	using Janus.Windows.UI.Dock;
	using Janus.Windows.UI.Internal;
	using System.Windows.Forms;
	
	/// <exclude/>
	internal class JNSBE : System.Collections.IEnumerable
	{
		/// <summary>
		/// Read from the panel manager's tabbed MDI settings at construction. It gates the
		/// CloseButton property, close-button creation in Layout and close-button hit testing.
		/// </summary>
		internal bool showCloseButton;
		
		private System.Collections.ArrayList tabs;
		
		private Janus.Windows.UI.Dock.ItemOrientation orientation;
		
		private bool office2003Style;
		
		private Janus.Windows.UI.Dock.TabScrollButtons scrollButtons;
		
		/// <summary>
		/// Index of the leftmost tab shown after scrolling. The value -1 means there is no tab to
		/// show.
		/// </summary>
		private int firstVisibleIndex;
		
		/// <summary>
		/// Part of the strip left for tabs once the buttons are placed. Layout sets it, and every
		/// scrolling and visibility check compares against it.
		/// </summary>
		private System.Drawing.Rectangle tabArea;
		
		private JNSBA scrollLeftButton;
		
		private JNSBA scrollRightButton;
		
		private bool hasButtons;
		
		/// <summary>
		/// Gap in pixels before the first tab and after the last. ScrollOffset also subtracts it,
		/// so the first visible tab keeps this margin after scrolling.
		/// </summary>
		private int headerPadding;
		
		private System.Drawing.Rectangle buttonArea;
		
		private JNSBA hotTab;
		
		private JNSBA closeButton;
		
		private UIMdiTabGroup tabGroup;
		
		
		internal JNSBE(UIMdiTabGroup tabControl)
		{
			this.showCloseButton = tabControl.PanelManager.TabbedMdiSettings.ShowCloseButton;
			this.scrollButtons = tabControl.PanelManager.TabbedMdiSettings.ScrollButtons;
			this.tabGroup = tabControl;
			this.office2003Style = (tabControl.PanelManager.TabbedMdiSettings.cpw() == Janus.Windows.UI.Dock.PanelVisualStyle.Office2003);
			this.headerPadding = 4;
			this.tabs = new System.Collections.ArrayList();
		}
		
		internal JNSBA CloseButton
		{
			get
			{
				if ((this.showCloseButton == true))
				{
					return this.closeButton;
				}
				else
				{
					return null;
				}
			}
		}
		
		internal Rectangle GetVisibleTabArea(Rectangle bounds)
		{
			return this.tabArea;
		}
		
		/// <summary>
		/// Moves tab next to target, then repacks every tab left to right from the old first tab's
		/// X, keeping each tab's Y. A tab that was left of the target goes after it, otherwise
		/// before it. Example: with A,B,C and A dropped on C, removing A puts C at index 1, and A.X
		/// &lt; C.X makes the index 2, giving B,C,A.
		/// </summary>
		internal void MoveTab(JNSBA tab, JNSBA target)
		{
			// The starting X is taken before the reorder, so the repacked strip begins where the
			// old one did.
			int x = 0;
			if ((this.Count > 0))
			{
				x = this[0].Position.X;
			}
			this.tabs.Remove(tab);
			// The target's index is read after the tab is removed, so it already accounts for the
			// gap the tab left.
			int index = this.tabs.IndexOf(target);
			if ((tab.Position.X < target.Position.X))
			{
				index++;
			}
			this.tabs.Insert(index, tab);
			System.Collections.IEnumerator enumerator = (this.tabs.GetEnumerator());
			while (enumerator.MoveNext())
			{
				JNSBA item = ((JNSBA) (enumerator.Current));
				item.Position = new System.Drawing.Point(x, item.Position.Y);
				x = (x + (item.Size.Width + item.cqy));
			}
			
		}
		
		internal void Add(JNSBA tab)
		{
			this.tabs.Add(tab);
		}
		
		internal void Clear()
		{
			this.tabs.Clear();
		}
		
		internal int Count
		{
			get
			{
				return this.tabs.Count;
			}
		}
		
		internal Janus.Windows.UI.Dock.ItemOrientation Orientation
		{
			set
			{
				this.orientation = value;
			}
			get
			{
				return this.orientation;
			}
		}
		
		internal int FirstVisibleIndex
		{
			get
			{
				// The getter repairs a stale index. After tabs are removed it clamps to Count - 1,
				// which is -1 when the list is empty. It turns -1 back into 0 once tabs exist.
				if ((this.firstVisibleIndex >= this.Count))
				{
					this.firstVisibleIndex = (this.Count - 1);
				}
				else
				{
					if ((this.firstVisibleIndex == -1))
					{
						if ((this.Count > 0))
						{
							this.firstVisibleIndex = 0;
						}
					}
				}
				return this.firstVisibleIndex;
			}
			set
			{
				// Clamped above to MaxFirstVisibleIndex, so the strip cannot scroll past the point
				// where the last tab already fits. Below zero it becomes 0, or -1 when there are
				// no tabs.
				int max = this.MaxFirstVisibleIndex;
				if ((value >= max))
				{
					value = max;
				}
				if ((value < 0))
				{
					if ((this.Count == 0))
					{
						value = -1;
					}
					else
					{
						value = 0;
					}
				}
				// Scroll button states are recomputed only when the index really changes.
				if ((this.firstVisibleIndex != value))
				{
					this.firstVisibleIndex = value;
					this.UpdateScrollButtons();
				}
			}
		}
		
		/// <summary>
		/// Sets cqL on each existing scroll button. The left button gets true when ScrollOffset is
		/// 0. The right button gets true when there are no tabs or the last tab's scrolled bounds
		/// end inside tabArea. An Empty last-tab rectangle means that tab starts beyond the right
		/// edge, so the right button gets false.
		/// </summary>
		private void UpdateScrollButtons()
		{
			if ((this.scrollLeftButton != null))
			{
				this.scrollLeftButton.cqL = (this.ScrollOffset == 0);
			}
			if ((this.scrollRightButton != null))
			{
				if ((this.Count == 0))
				{
					this.scrollRightButton.cqL = true;
				}
				else
				{
					System.Drawing.Rectangle lastBounds = this.GetTabBounds((this.Count - 1), false);
					if (lastBounds.IsEmpty)
					{
						this.scrollRightButton.cqL = false;
					}
					else
					{
						this.scrollRightButton.cqL = (lastBounds.Right < this.tabArea.Right);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns a tab's rectangle after scrolling: ButtonRectangle or cpX, shifted left by
		/// ScrollOffset. Tabs before the first visible index give Rectangle.Empty, and so do tabs
		/// whose shifted left edge lies past tabArea.Right. A tab only partly past the edge is
		/// returned whole. Example: a first visible tab with cpX.X = 120 and padding 4 gives offset
		/// 116, so the tab lands at X = 4.
		/// </summary>
		internal Rectangle GetTabBounds(int index, bool buttonBounds)
		{
			if ((index < this.FirstVisibleIndex))
			{
				return System.Drawing.Rectangle.Empty;
			}
			System.Drawing.Rectangle bounds;
			if (buttonBounds)
			{
				bounds = this[index].ButtonRectangle;
			}
			else
			{
				bounds = this[index].cpX;
			}
			int offset = this.ScrollOffset;
			bounds.Offset(-offset, 0);
			if ((bounds.X > this.tabArea.Right))
			{
				return System.Drawing.Rectangle.Empty;
			}
			return bounds;
		}
		
		internal Rectangle GetTabBounds(JNSBA tab, bool buttonBounds)
		{
			int index = this.tabs.IndexOf(tab);
			return this.GetTabBounds(index, buttonBounds);
		}
		
		/// <summary>
		/// Scrolls so the form's tab can be seen. It returns true when it assigned
		/// FirstVisibleIndex, and false when the form has no tab or its tab already ends inside
		/// tabArea. A tab left of the first visible one simply becomes the first.
		/// </summary>
		internal bool EnsureVisible(System.Windows.Forms.Form form)
		{
			int index = this.IndexOf(form);
			if ((index != -1))
			{
				if ((index < this.FirstVisibleIndex))
				{
					this.FirstVisibleIndex = index;
					return true;
				}
				System.Drawing.Rectangle bounds = this.GetTabBounds(index, false);
				if ((bounds.IsEmpty || (bounds.Right > this.tabArea.Right)))
				{
					// Walks left from the tab, summing cpX widths until they exceed tabArea's
					// width. The first index chosen is the leftmost one that still lets this tab
					// fit on the right. Example: width 200 and widths 60, 70, 80 for tabs 5, 4, 3
					// give sums 60, 130, 210, so ensuring tab 5 sets the first index to 4. A tab
					// wider than the area alone becomes the first, and if everything fits the
					// index resets to 0.
					int width = 0;
					for (int i = index; (i >= 0); i--)
					{
						width += this[i].cpX.Width;
						if ((width > this.tabArea.Width))
						{
							if ((i == index))
							{
								this.FirstVisibleIndex = index;
							}
							else
							{
								this.FirstVisibleIndex = (i + 1);
							}
							return true;
						}
					}
					this.FirstVisibleIndex = 0;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Same walk as EnsureVisible, but starting from the last tab. The result is the smallest
		/// first index at which the trailing tabs still fit in tabArea. Example: width 150 and last
		/// widths 60, 50, 70 give 60, 110, 180, so the result is Count - 2. It is 0 when all tabs
		/// fit, and the last index when the last tab alone is too wide.
		/// </summary>
		internal int MaxFirstVisibleIndex
		{
			get
			{
				int width = 0;
				for (int i = (this.Count - 1); (i >= 0); i--)
				{
					width += this[i].cpX.Width;
					if ((width > this.tabArea.Width))
					{
						if ((i == (this.Count - 1)))
						{
							return i;
						}
						else
						{
							return (i + 1);
						}
					}
				}
				return 0;
			}
		}
		
		internal int ScrollOffset
		{
			get
			{
				// Reading FirstVisibleIndex first clamps the field, so the indexer below gets a
				// valid index. With no tabs the offset is 0.
				if ((this.FirstVisibleIndex >= 0))
				{
					return this[this.firstVisibleIndex].cpX.X - this.headerPadding;
				}
				return 0;
			}
		}
		
		/// <summary>
		/// Measures and positions the tabs and buttons, and returns the full strip width (padding,
		/// tabs with their cqy gaps, padding) and the common tab height. A tabHeight of -1 means
		/// measure it: each tab's cqC result without a height is compared and the largest wins.
		/// When MaxTabSize is positive, wider tabs are cut to it.
		/// </summary>
		internal System.Drawing.Size Layout(System.Drawing.Graphics graphics, System.Drawing.Font font, int tabPadding, System.Drawing.Rectangle bounds, int tabHeight)
		{
			int x = this.headerPadding;
			int height = 0;
			int maxTabSize = this.tabGroup.PanelManager.TabbedMdiSettings.MaxTabSize;
			if ((tabHeight != -1))
			{
				height = tabHeight;
			}
			else
			{
				System.Collections.IEnumerator enumerator3 = (this.tabs.GetEnumerator());
				while (enumerator3.MoveNext())
				{
					JNSBA tab = ((JNSBA) (enumerator3.Current));
					int tabHeightNeeded = tab.cqC(graphics, this.office2003Style, this.tabGroup.GetTabArea(tab.Form, tab.Index, false), font, tabPadding, this.orientation);
					if ((tabHeightNeeded > height))
					{
						height = tabHeightNeeded;
					}
				}
			}
			// Second pass: each tab is placed at Y 0 right after the previous one and sized by cqC
			// for the shared height.
			System.Collections.IEnumerator enumerator4 = (this.tabs.GetEnumerator());
			while (enumerator4.MoveNext())
			{
				JNSBA tab = ((JNSBA) (enumerator4.Current));
				tab.Position = new System.Drawing.Point(x, 0);
				tab.Size = tab.cqC(graphics, this.office2003Style, this.tabGroup.GetTabArea(tab.Form, tab.Index, false), font, tabPadding, this.orientation, height);
				if ((maxTabSize > 0))
				{
					if ((tab.Size.Width > maxTabSize))
					{
						tab.Size = new System.Drawing.Size(maxTabSize, tab.Size.Height);
					}
				}
				x = (x + (tab.Size.Width + tab.cqy));
			}
			x = (x + this.headerPadding);
			this.hasButtons = false;
			// Buttons are placed right to left, starting 3 pixels inside bounds.Right. Each is 16
			// high and centred on the tab height. Example: height 20 gives (20 - 16) / 2 = 2, so Y
			// is bounds.Y + 3.
			int right = (bounds.Right - 3);
			int buttonWidth = 16;
			int buttonHeight = 16;
			if ((this.showCloseButton == true))
			{
				right = (right - buttonWidth);
				// The close button is created anew on every layout with no form attached.
				this.closeButton = new JNSBA(Janus.Windows.UI.Dock.TabButtonType.Close, null);
				this.closeButton.Position = new System.Drawing.Point(right, (bounds.Y + 1 + ((height - buttonHeight) / 2)));
				this.closeButton.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
				this.hasButtons = true;
			}
			buttonWidth = 11;
			// Because && binds tighter than ||, scroll buttons appear when the setting is Always.
			// They also appear when it is Automatic and the strip width x runs past the space left
			// of the close button. In every other case both scroll buttons are set to null.
			if (((this.scrollButtons == Janus.Windows.UI.Dock.TabScrollButtons.Always) 
						|| (this.scrollButtons == Janus.Windows.UI.Dock.TabScrollButtons.Automatic) 
						&& (right < x)))
			{
				// Scroll-right is placed first, so it ends up to the right of scroll-left. Both
				// are 11 wide.
				right = (right - buttonWidth);
				this.scrollRightButton = new JNSBA(Janus.Windows.UI.Dock.TabButtonType.ScrollRight, null);
				this.scrollRightButton.Position = new System.Drawing.Point(right, (bounds.Y + 1 + ((height - buttonHeight) / 2)));
				this.scrollRightButton.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
				right = (right - buttonWidth);
				this.scrollLeftButton = new JNSBA(Janus.Windows.UI.Dock.TabButtonType.ScrollLeft, null);
				this.scrollLeftButton.Position = new System.Drawing.Point(right, (bounds.Y + 1 + ((height - buttonHeight) / 2)));
				this.scrollLeftButton.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
				this.hasButtons = true;
			}
			else
			{
				this.scrollLeftButton = null;
				this.scrollRightButton = null;
			}
			// A 3-pixel gap separates the tabs from the buttons. With no buttons, the tabs may use
			// the full width up to bounds.Right.
			if (this.hasButtons)
			{
				right = (right - 3);
			}
			else
			{
				right = bounds.Right;
			}
			this.tabArea = System.Drawing.Rectangle.FromLTRB(bounds.X, bounds.Y, right, bounds.Bottom);
			// Scroll button states are refreshed against the new tabArea.
			this.UpdateScrollButtons();
			return new System.Drawing.Size(x, height);
		}
		
		internal bool HasButtons
		{
			get
			{
				return this.hasButtons;
			}
		}
		
		internal JNSBA ScrollLeftButton
		{
			get
			{
				return this.scrollLeftButton;
			}
		}
		
		internal JNSBA ScrollRightButton
		{
			get
			{
				return this.scrollRightButton;
			}
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.tabs.GetEnumerator();
		}
		
		internal JNSBA this[int index]
		{
			get
			{
				return ((JNSBA) (this.tabs[index]));
			}
		}
		
		internal int HeaderPadding
		{
			get
			{
				return this.headerPadding;
			}
			set
			{
				this.headerPadding = value;
			}
		}
		
		internal Rectangle ButtonArea
		{
			get
			{
				return this.buttonArea;
			}
			set
			{
				this.buttonArea = value;
			}
		}
		
		internal JNSBA Hot
		{
			get
			{
				return this.hotTab;
			}
			// Clears isHot on the previous tab and sets it on the new one. Assigning the current
			// value again changes nothing.
			set
			{
				if ((this.hotTab != value))
				{
					if ((this.hotTab != null))
					{
						this.hotTab.isHot = false;
					}
					this.hotTab = value;
					if ((this.hotTab != null))
					{
						this.hotTab.isHot = true;
					}
				}
			}
		}
		
		internal JNSBA FindTab(System.Windows.Forms.Form form)
		{
			System.Collections.IEnumerator enumerator2 = (this.tabs.GetEnumerator());
			while (enumerator2.MoveNext())
			{
				JNSBA tab = ((JNSBA) (enumerator2.Current));
				if ((tab.Form == form))
				{
					return tab;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Linear search by form reference. It returns -1 when no tab holds the form.
		/// </summary>
		internal int IndexOf(System.Windows.Forms.Form form)
		{
			for (int i = 0; (i < this.tabs.Count); i++)
			{
				if ((this[i].Form == form))
				{
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Hit-test order: close button, scroll left, scroll right, then the active form's tab,
		/// then every tab from index 0. Because the active tab is tested before the others, it wins
		/// any point that it and a neighbour both claim. Tabs are tested against their scrolled
		/// bounds, and null is returned when nothing matches.
		/// </summary>
		internal JNSBA GetItemFromPosition(System.Windows.Forms.Form activeForm, int x, int y)
		{
			if ((this.showCloseButton && this.closeButton.cqJ(false, x, y)))
			{
				return this.closeButton;
			}
			if (((this.scrollLeftButton != null) 
						&& this.scrollLeftButton.cqJ(false, x, y)))
			{
				return this.scrollLeftButton;
			}
			if (((this.scrollRightButton != null) 
						&& this.scrollRightButton.cqJ(false, x, y)))
			{
				return this.scrollRightButton;
			}
			int activeIndex = this.IndexOf(activeForm);
			if ((activeIndex != -1))
			{
				JNSBA activeTab = this[activeIndex];
				if (activeTab.cqJ(this.GetTabBounds(activeIndex, false), this.office2003Style, x, y))
				{
					return activeTab;
				}
			}
			for (int i = 0; (i < this.Count); i++)
			{
				JNSBA tab = this[i];
				if (tab.cqJ(this.GetTabBounds(i, false), this.office2003Style, x, y))
				{
					return tab;
				}
			}
			return null;
		}
	}
}
