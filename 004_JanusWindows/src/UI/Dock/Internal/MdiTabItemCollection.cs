/*
 * Keeps the ordered tab buttons of a tabbed MDI group, lays them out in one row, and tracks which
 * part of that row is scrolled into view. PerformLayout has to run first. It places every tab,
 * builds the close, active-files and scroll buttons inward from the right edge, and stores the
 * space left over as tabsArea. GetTabBounds, the visible-index properties, EnsureVisible and
 * UpdateScrollState all measure against that area. Scrolling is held as a first visible index,
 * which ScrollOffset turns into a pixel shift. A context menu mirrors the tabs, with one command
 * tagged with each added button.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Dock.Internal
{
	internal partial class MdiTabItemCollection : IEnumerable
	{
		/// <summary>
		/// When ScrollButtons is UseContextMenu, the active-files menu replaces scrolling, so
		/// scrollButtons is forced to Never and PerformLayout then builds no scroll buttons. Tab
		/// shapes are used only when the settings' a() is true and the style is not VS2010.
		/// tabGroup must be assigned before CreateContextMenu runs, because that method reads
		/// tabGroup.PanelManager.
		/// </summary>
		internal MdiTabItemCollection(UIMdiTabGroup tabControl)
		{
			this.showCloseButton = tabControl.PanelManager.TabbedMdiSettings.ShowCloseButton;
			this.scrollButtons = tabControl.PanelManager.TabbedMdiSettings.ScrollButtons;
			this.showCloseButtonOnSelectedTab = tabControl.PanelManager.TabbedMdiSettings.ShowCloseButtonOnSelectedTab;
			this.useActiveFilesMenu = (this.scrollButtons == TabScrollButtons.UseContextMenu);
			if (this.useActiveFilesMenu)
			{
				this.scrollButtons = TabScrollButtons.Never;
			}
			this.tabGroup = tabControl;
			this.tabShapeEnabled = (tabControl.PanelManager.TabbedMdiSettings.a() && !(tabControl.PanelManager.TabbedMdiSettings.cpw() == PanelVisualStyle.VS2010));
			this.tabIndent = 7;
			this.tabs = new ArrayList();
			this.CreateContextMenu();
		}
		/// <summary>
		/// The CommandClick handler is removed before disposing, so the menu no longer calls back
		/// into this collection. Both fields are nulled, so a second call does nothing.
		/// </summary>
		internal void ReleaseContextMenu()
		{
			if (this.contextMenu != null)
			{
				this.contextMenu.CommandClick -= new CommandEventHandler(this.ContextMenu_CommandClick);
				this.contextMenu.Dispose();
				this.contextMenu = null;
			}
			if (this.commandManager != null)
			{
				this.commandManager.Dispose();
				this.commandManager = null;
			}
		}
		/// <summary>
		/// Returns null whenever close buttons are turned off, whatever the field holds.
		/// </summary>
		internal TabButton CloseButton
		{
			get
			{
				if (this.showCloseButton)
				{
					return this.closeButton;
				}
				return null;
			}
		}
		internal TabButton ActiveFilesButton
		{
			get
			{
				if (this.useActiveFilesMenu)
				{
					return this.activeFilesButton;
				}
				return null;
			}
		}
		/// <summary>
		/// Returns the area stored by the last PerformLayout call.
		/// </summary>
		internal Rectangle GetTabsArea(Rectangle h)
		{
			return this.tabsArea;
		}
		/// <summary>
		/// Puts tab h beside tab i and repacks every tab from the first tab's old X. If h was left
		/// of i it lands after i, otherwise before it. Example: with A,B,C and A moved onto C,
		/// removing A puts C at index 1, and A.X &lt; C.X gives index 2, so the order is B,C,A.
		/// Each tab's X is the previous X plus width plus a(), with Y unchanged. Menu command order
		/// is not touched.
		/// </summary>
		internal void MoveTab(TabButton h, TabButton i)
		{
			int num = 0;
			if (this.Count > 0)
			{
				Point point = ((TabButton)this.tabs[0]).Location;
				num = point.X;
			}
			this.tabs.Remove(h);
			int num2 = this.tabs.IndexOf(i);
			Point point2 = h.Location;
			if (point2.X < i.Location.X)
			{
				num2++;
			}
			this.tabs.Insert(num2, h);
			foreach (TabButton jnsdd in this.tabs)
			{
				jnsdd.Location = new Point(num, jnsdd.Location.Y);
				num += jnsdd.Size.Width + jnsdd.a();
			}
		}
		/// <summary>
		/// Also adds a menu command whose key is a fixed prefix plus the new count and whose text
		/// is the tab text. Its Tag is the button, so ContextMenu_CommandClick can find the tab. It
		/// takes the MDI child's icon when an image holder exists.
		/// </summary>
		internal void Add(TabButton h)
		{
			if (this.useActiveFilesMenu)
			{
				this.tabs.Add(h);
			}
			else
			{
				this.tabs.Add(h);
			}
			UICommand uicommand = new UICommand(global::a.dbp("ᒬᓘᓖᓖᓊᓗᓍ") + this.tabs.Count, h.Text);
			uicommand.Tag = h;
			if (h.MdiChild != null)
			{
				PanelIcon jnscr = h.MdiChild.GetImageHolder();
				if (jnscr != null)
				{
					uicommand.Icon = jnscr.Icon;
				}
			}
			this.contextMenu.Commands.Add(uicommand);
			this.contextMenu.Commands.b();
		}
		/// <summary>
		/// Empties the tab list and the menu commands together, so the two stay in step.
		/// </summary>
		internal void Clear()
		{
			this.tabs.Clear();
			this.contextMenu.Commands.Clear();
		}
		internal int Count
		{
			get
			{
				return this.tabs.Count;
			}
		}
		internal ItemOrientation Orientation
		{
			get
			{
				return this.orientation;
			}
			set
			{
				this.orientation = value;
			}
		}
		/// <summary>
		/// The getter clamps lazily. An index past the end drops to Count - 1, which is -1 when
		/// empty, and -1 becomes 0 once tabs exist. The setter clamps to the range 0 to
		/// MaxFirstVisibleIndex, or to -1 when empty. It refreshes scroll state and the close
		/// button only on a real change. Example: with Count 5 and a maximum of 3, setting 7 stores
		/// 3 and setting -2 stores 0.
		/// </summary>
		internal int FirstVisibleIndex
		{
			get
			{
				if (this.firstVisibleIndex >= this.Count)
				{
					this.firstVisibleIndex = this.Count - 1;
				}
				else if (this.firstVisibleIndex == -1 && this.Count > 0)
				{
					this.firstVisibleIndex = 0;
				}
				return this.firstVisibleIndex;
			}
			set
			{
				int h = value;
				int num = this.MaxFirstVisibleIndex;
				if (h >= num)
				{
					h = num;
				}
				if (h < 0)
				{
					if (this.Count == 0)
					{
						h = -1;
					}
					else
					{
						h = 0;
					}
				}
				if (this.firstVisibleIndex != h)
				{
					this.firstVisibleIndex = h;
					this.UpdateScrollState();
					this.UpdateCloseButtonPosition();
				}
			}
		}
		/// <summary>
		/// In close-on-selected-tab mode, keeps the shared close button 17 px in from the selected
		/// tab's scrolled right edge. The button's Y is left as it is.
		/// </summary>
		internal void UpdateCloseButtonPosition()
		{
			if (this.tabGroup != null && this.tabGroup.PanelManager != null && this.tabGroup.PanelManager.TabbedMdiSettings.ShowCloseButtonOnSelectedTab && this.tabGroup.SelectedTab != null && this.closeButton != null)
			{
				Rectangle value = this.GetTabBounds(this[this.tabGroup.SelectedTab], false);
				this.closeButton.Location = new Point(value.Right - 17, this.closeButton.Location.Y);
			}
		}
		/// <summary>
		/// In active-files mode, with more than one tab, a tab is hidden once its right edge
		/// reaches within 1 px of the area's right edge. The first tab is always kept visible. In
		/// scroll mode, left is disabled at offset 0. Right is disabled once the last tab's
		/// scrolled right edge fits in the area, and an empty rectangle for it leaves right
		/// enabled. hasHiddenTabs ends true when any tab was hidden or either scroll button is
		/// enabled.
		/// </summary>
		private void UpdateScrollState()
		{
			this.hasHiddenTabs = false;
			if (this.useActiveFilesMenu)
			{
				if (this.tabs.Count > 1)
				{
					foreach (TabButton jnsdd in this.tabs)
					{
						jnsdd.Visible = jnsdd.DrawingRectangle.Right < this.tabsArea.Right - 1;
						if (!jnsdd.Visible)
						{
							this.hasHiddenTabs = true;
						}
					}
					TabButton jnsdd2 = this.tabs[0] as TabButton;
					jnsdd2.Visible = true;
				}
			}
			else
			{
				if (this.scrollLeftButton != null)
				{
					this.scrollLeftButton.IsDisabled = (this.ScrollOffset == 0);
				}
				if (this.scrollRightButton != null)
				{
					if (this.Count == 0)
					{
						this.scrollRightButton.IsDisabled = true;
					}
					else
					{
						Rectangle rectangle = this.GetTabBounds(this.Count - 1, false);
						if (rectangle.IsEmpty)
						{
							this.scrollRightButton.IsDisabled = false;
						}
						else
						{
							this.scrollRightButton.IsDisabled = (rectangle.Right < this.tabsArea.Right);
						}
					}
				}
				if ((this.scrollLeftButton != null && !this.scrollLeftButton.IsDisabled) || (this.scrollRightButton != null && !this.scrollRightButton.IsDisabled))
				{
					this.hasHiddenTabs = true;
				}
			}
		}
		/// <summary>
		/// Returns Rectangle.Empty for a tab before the first visible index or one starting past
		/// the area's right edge. Otherwise returns its rectangle (the shadowless one when i is
		/// true) shifted left by ScrollOffset. Example: indent 7 and the first visible tab at X 207
		/// give offset 200, so a tab at X 300 is reported at X 100.
		/// </summary>
		internal Rectangle GetTabBounds(int h, bool i)
		{
			if (h < this.FirstVisibleIndex)
			{
				return Rectangle.Empty;
			}
			Rectangle rectangle;
			if (i)
			{
				rectangle = this[h].RectangleNoShadow;
			}
			else
			{
				rectangle = this[h].DrawingRectangle;
			}
			int num = this.ScrollOffset;
			rectangle.Offset(-num, 0);
			if (rectangle.X > this.tabsArea.Right)
			{
				return Rectangle.Empty;
			}
			return rectangle;
		}
		internal TabButton FindTab(Form h)
		{
			if (this.tabs != null)
			{
				return this.GetTabByForm(h);
			}
			return null;
		}
		internal Rectangle GetTabBounds(TabButton h, bool i)
		{
			int h2 = this.tabs.IndexOf(h);
			return this.GetTabBounds(h2, i);
		}
		/// <summary>
		/// Returns true when it changed the first visible index or passed the tab to the group, and
		/// false when the form has no tab or its tab already fits. Otherwise it walks left from the
		/// tab, adding width plus a() onto tabIndent until the total exceeds the area width. The
		/// next tab to the right becomes first, or the tab itself if it alone overflows. Example:
		/// area 300, indent 7, widths 100, spacing 0, tab 5: 107, 207, 307 at j = 3, so tab 4
		/// becomes first. If the total never overflows, the first index becomes 0.
		/// </summary>
		internal bool EnsureVisible(Form h)
		{
			int i = this.IndexOf(h);
			if (i != -1)
			{
				if (i < this.FirstVisibleIndex)
				{
					this.FirstVisibleIndex = i;
					return true;
				}
				Rectangle rectangle = this.GetTabBounds(i, false);
				if (rectangle.IsEmpty || rectangle.Right > this.tabsArea.Right)
				{
					// In active-files mode a cut-off tab is handed to the group's c() instead of
					// scrolling. If FindTab finds nothing, control falls through to scrolling.
					if (this.useActiveFilesMenu)
					{
						TabButton jnsdd = this.FindTab(h);
						if (jnsdd != null)
						{
							this.tabGroup.c(jnsdd.MdiChild);
							return true;
						}
					}
					int num = this.TabIndent;
					for (int j = i; j >= 0; j--)
					{
						num += this[j].Size.Width + this[j].a();
						if (num > this.tabsArea.Width)
						{
							if (j == i)
							{
								this.FirstVisibleIndex = i;
							}
							else
							{
								this.FirstVisibleIndex = j + 1;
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
		/// Sums widths backward from the last tab, without indent or spacing, until the area width
		/// is exceeded. It returns the index after the overflowing tab, or the last index if that
		/// tab alone is too wide. Example: area 250 and widths 100 overflow at Count - 3, giving
		/// Count - 2. If every tab fits, it returns 0.
		/// </summary>
		internal int MaxFirstVisibleIndex
		{
			get
			{
				int num = 0;
				for (int i = this.Count - 1; i >= 0; i--)
				{
					num += this[i].Size.Width;
					if (num > this.tabsArea.Width)
					{
						if (i == this.Count - 1)
						{
							return i;
						}
						return i + 1;
					}
				}
				return 0;
			}
		}
		/// <summary>
		/// The first visible tab's X minus tabIndent. PerformLayout puts tab 0 at tabIndent, so its
		/// offset is 0. The getter is read first so the field is clamped before indexing.
		/// </summary>
		internal int ScrollOffset
		{
			get
			{
				if (this.FirstVisibleIndex >= 0)
				{
					return this[this.firstVisibleIndex].Location.X - this.tabIndent;
				}
				return 0;
			}
		}
		/// <summary>
		/// k is the strip bounds. l fixes the tab height, or -1 means measure every tab and take
		/// the tallest. The result is the full row width, including tabIndent on both sides,
		/// together with that height.
		/// </summary>
		internal Size PerformLayout(Graphics h, Font i, int j, Rectangle k, int l)
		{
			int x = this.tabIndent;
			int num = 0;
			int maxTabSize = this.tabGroup.PanelManager.TabbedMdiSettings.MaxTabSize;
			if (l != -1)
			{
				num = l;
			}
			else
			{
				foreach (TabButton jnsdd in this.tabs)
				{
					int num2 = jnsdd.CalcHeight(h, this.tabShapeEnabled, this.tabGroup.PanelManager.TabbedMdiSettings.cpw(), this.tabGroup.GetStyle(jnsdd.MdiChild, jnsdd.TabColor, false), i, j, this.orientation);
					if (num2 > num)
					{
						num = num2;
					}
				}
			}
			// Strip buttons are 16 by 16. Scroll buttons narrow to 11 below.
			int num3 = 16;
			int num4 = 16;
			// Each tab sits at the running x and is capped at MaxTabSize when that is positive.
			// Its own close button goes 17 px in from its right edge, centred vertically in the
			// tab height.
			foreach (TabButton jnsdd2 in this.tabs)
			{
				jnsdd2.Location = new Point(x, 0);
				jnsdd2.Size = jnsdd2.CalcSize(h, this.tabShapeEnabled, this.tabGroup.GetStyle(jnsdd2.MdiChild, jnsdd2.TabColor, false), i, j, this.orientation, num, this.tabGroup.SelectedTab == jnsdd2.MdiChild);
				if (maxTabSize > 0)
				{
					System.Drawing.Size size = jnsdd2.Size;
					if (size.Width > maxTabSize)
					{
						jnsdd2.Size = new Size(maxTabSize, jnsdd2.Size.Height);
					}
				}
				if (jnsdd2.closeButton != null)
				{
					Rectangle rectangle = this.GetTabBounds(jnsdd2, false);
					jnsdd2.closeButton.Location = new Point(rectangle.Right - 17, k.Y + 2 + (num - num4) / 2);
					jnsdd2.closeButton.Size = new Size(num3, num4);
					if (this.tabGroup.PanelManager.TabbedMdiSettings.cpw() == PanelVisualStyle.VS2010)
					{
						jnsdd2.closeButton.Location = new Point(jnsdd2.closeButton.Location.X - 2, jnsdd2.closeButton.Location.Y);
					}
				}
				x += jnsdd2.Size.Width + jnsdd2.a();
			}
			x += this.tabIndent;
			this.hasButtons = false;
			// num5 marks the right edge of the free space. It starts 3 px in from k.Right and
			// moves left as each button is placed.
			int num5 = k.Right - 3;
			if (this.showCloseButton)
			{
				// On-selected-tab close buttons ride on the selected tab and take no strip space.
				// Otherwise the close button is the rightmost strip button.
				if (this.tabGroup.PanelManager.TabbedMdiSettings.ShowCloseButtonOnSelectedTab && this.tabGroup.SelectedTab != null)
				{
					this.closeButton = new TabButton(TabButtonType.Close, null, this.tabGroup, false, false, this.tabGroup.PanelManager.TabbedMdiSettings.cpw());
					Rectangle rectangle2 = this.GetTabBounds(this[this.tabGroup.SelectedTab], false);
					this.closeButton.Location = new Point(rectangle2.Right - 17, k.Y + 2 + (num - num4) / 2);
					this.closeButton.Size = new Size(num3, num4);
				}
				else
				{
					num5 -= num3;
					this.closeButton = new TabButton(TabButtonType.Close, null, this.tabGroup, false, this.showCloseButtonOnSelectedTab, this.tabGroup.PanelManager.TabbedMdiSettings.cpw());
					this.closeButton.Location = new Point(num5, k.Y + 1 + (num - num4) / 2);
					this.closeButton.Size = new Size(num3, num4);
					this.hasButtons = true;
				}
				if (this.tabGroup.PanelManager.TabbedMdiSettings.cpw() == PanelVisualStyle.VS2010)
				{
					this.closeButton.Location = new Point(this.closeButton.Location.X - 2, this.closeButton.Location.Y);
				}
			}
			else
			{
				this.closeButton = null;
			}
			if (this.useActiveFilesMenu)
			{
				num5 -= num3;
				this.activeFilesButton = new TabButton(TabButtonType.ActiveFiles, null, this.tabGroup, false, this.showCloseButtonOnSelectedTab, this.tabGroup.PanelManager.TabbedMdiSettings.cpw());
				this.activeFilesButton.Location = new Point(num5, k.Y + 1 + (num - num4) / 2);
				this.activeFilesButton.Size = new Size(num3, num4);
				this.hasButtons = true;
			}
			else
			{
				this.activeFilesButton = null;
			}
			num3 = 11;
			if (this.hasButtons)
			{
				num5 -= 3;
			}
			// Example: k.Right 500 with a strip close button gives 497 - 16 = 481, then 478 after
			// the gap. If x is 600, right goes at 467, left at 456, and the area ends at 453.
			if (this.scrollButtons == TabScrollButtons.Always || (this.scrollButtons == TabScrollButtons.Automatic && num5 < x))
			{
				num5 -= num3;
				this.scrollRightButton = new TabButton(TabButtonType.ScrollRight, null, this.tabGroup, false, false, this.tabGroup.PanelManager.TabbedMdiSettings.cpw());
				this.scrollRightButton.Location = new Point(num5, k.Y + 1 + (num - num4) / 2);
				this.scrollRightButton.Size = new Size(num3, num4);
				num5 -= num3;
				this.scrollLeftButton = new TabButton(TabButtonType.ScrollLeft, null, this.tabGroup, false, false, this.tabGroup.PanelManager.TabbedMdiSettings.cpw());
				this.scrollLeftButton.Location = new Point(num5, k.Y + 1 + (num - num4) / 2);
				this.scrollLeftButton.Size = new Size(num3, num4);
				this.hasButtons = true;
				num5 -= 3;
			}
			else
			{
				// Without scroll buttons, if every tab fits the view returns to the first tab.
				if (num5 >= x)
				{
					this.FirstVisibleIndex = 0;
				}
				this.scrollLeftButton = null;
				this.scrollRightButton = null;
			}
			if (!this.hasButtons)
			{
				num5 = k.Right;
			}
			// Must be stored before UpdateScrollState, which measures against it.
			this.tabsArea = Rectangle.FromLTRB(k.X, k.Y, num5, k.Bottom);
			this.UpdateScrollState();
			return new Size(x, num);
		}
		internal bool HasButtons
		{
			get
			{
				return this.hasButtons;
			}
		}
		internal TabButton ScrollLeftButton
		{
			get
			{
				return this.scrollLeftButton;
			}
		}
		internal TabButton ScrollRightButton
		{
			get
			{
				return this.scrollRightButton;
			}
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.tabs.GetEnumerator();
		}
		internal TabButton this[int h]
		{
			get
			{
				return (TabButton)this.tabs[h];
			}
		}
		internal TabButton this[UIMdiChildTab h]
		{
			get
			{
				foreach (TabButton jnsdd in this.tabs)
				{
					if (jnsdd.MdiChild == h)
					{
						return jnsdd;
					}
				}
				return null;
			}
		}
		internal int TabIndent
		{
			get
			{
				return this.tabIndent;
			}
			set
			{
				this.tabIndent = value;
			}
		}
		internal Rectangle Bounds
		{
			get
			{
				return this.bounds;
			}
			set
			{
				this.bounds = value;
			}
		}
		/// <summary>
		/// Clears hover on the old tab and its close button before marking the new one. Assigning
		/// the same tab does nothing.
		/// </summary>
		internal TabButton HotTab
		{
			get
			{
				return this.hotTab;
			}
			set
			{
				TabButton h = value;
				if (this.hotTab != h)
				{
					if (this.hotTab != null)
					{
						this.hotTab.IsMouseOver = false;
						if (this.hotTab.closeButton != null)
						{
							this.hotTab.closeButton.IsMouseOver = false;
						}
					}
					this.hotTab = h;
					if (this.hotTab != null)
					{
						this.hotTab.IsMouseOver = true;
					}
				}
			}
		}
		internal TabButton GetTabByForm(Form h)
		{
			foreach (TabButton jnsdd in this.tabs)
			{
				if (jnsdd.MdiChild.Form == h)
				{
					return jnsdd;
				}
			}
			return null;
		}
		internal int IndexOf(Form h)
		{
			for (int i = 0; i < this.tabs.Count; i++)
			{
				if (this[i].MdiChild.Form == h)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Checks in a fixed precedence: strip close, active files, scroll left, scroll right, then
		/// form h's tab, then every tab in order. Form h's tab is tested before the others, so it
		/// wins where shapes overlap. Tab tests use scrolled bounds and the tab shape setting.
		/// </summary>
		internal TabButton HitTest(Form h, int i, int j)
		{
			if (this.showCloseButton && this.closeButton.IsChildRectSpecial(false, i, j))
			{
				return this.closeButton;
			}
			if (this.useActiveFilesMenu && this.activeFilesButton != null && this.activeFilesButton.IsChildRectSpecial(false, i, j))
			{
				return this.activeFilesButton;
			}
			if (this.scrollLeftButton != null && this.scrollLeftButton.IsChildRectSpecial(false, i, j))
			{
				return this.scrollLeftButton;
			}
			if (this.scrollRightButton != null && this.scrollRightButton.IsChildRectSpecial(false, i, j))
			{
				return this.scrollRightButton;
			}
			int num = this.IndexOf(h);
			if (num != -1)
			{
				TabButton jnsdd = this[num];
				if (jnsdd.IsChildRectSpecial(this.GetTabBounds(num, false), this.tabShapeEnabled, i, j))
				{
					return jnsdd;
				}
			}
			for (int k = 0; k < this.Count; k++)
			{
				TabButton jnsdd2 = this[k];
				if (jnsdd2.IsChildRectSpecial(this.GetTabBounds(k, false), this.tabShapeEnabled, i, j))
				{
					return jnsdd2;
				}
			}
			return null;
		}
		/// <summary>
		/// VS2005, VS2010 and Office2003 map directly to a menu style, and any other value gets
		/// OfficeXP. The handler added here is the one ReleaseContextMenu removes.
		/// </summary>
		private void CreateContextMenu()
		{
			this.commandManager = new UICommandManager();
			this.contextMenu = new UIContextMenu(this.commandManager, global::a.dbp("ᒪᓌᓝᓒᓟᓎᒯᓒᓕᓎᓜᒶᓎᓗᓞ"));
			this.commandManager.VisualStyleManager = this.tabGroup.PanelManager.VisualStyleManager;
			this.commandManager.ColorScheme = this.tabGroup.PanelManager.ColorScheme;
			switch (this.tabGroup.PanelManager.TabbedMdiSettings.cpw())
			{
			case PanelVisualStyle.VS2005:
				this.contextMenu.VisualStyle = VisualStyle.VS2005;
				break;
			case PanelVisualStyle.VS2010:
				this.contextMenu.VisualStyle = VisualStyle.VS2010;
				break;
			case PanelVisualStyle.Office2003:
				this.contextMenu.VisualStyle = VisualStyle.Office2003;
				break;
			default:
				this.contextMenu.VisualStyle = VisualStyle.OfficeXP;
				break;
			}
			this.contextMenu.CommandClick += new CommandEventHandler(this.ContextMenu_CommandClick);
		}
		/// <summary>
		/// Repaints only the button's rectangle, and only when the value changes.
		/// </summary>
		internal bool ActiveFilesButtonPressed
		{
			get
			{
				return this.activeFilesButtonPressed;
			}
			set
			{
				if (this.activeFilesButtonPressed != value)
				{
					this.activeFilesButtonPressed = value;
					this.tabGroup.Invalidate(this.activeFilesButton.DrawingRectangle);
				}
			}
		}
		/// <summary>
		/// Opens the menu at the button's bottom-left corner, converted to screen coordinates. A
		/// default TabbedMdiSettings style falls back to the manager's VisualStyle. A style matched
		/// by no case keeps the menu's current style. The pressed look is set before Show and
		/// cleared once Show returns.
		/// </summary>
		internal void ShowActiveFilesMenu()
		{
			Rectangle buttonBounds = this.activeFilesButton.DrawingRectangle;
			Point position = new Point(buttonBounds.X, this.activeFilesButton.DrawingRectangle.Bottom);
			this.ActiveFilesButtonPressed = true;
			PanelVisualStyle panelVisualStyle = this.tabGroup.PanelManager.TabbedMdiSettings.VisualStyle;
			if (panelVisualStyle == default(PanelVisualStyle))
			{
				panelVisualStyle = this.tabGroup.PanelManager.VisualStyle;
			}
			switch (panelVisualStyle)
			{
			case PanelVisualStyle.Office2003:
				this.contextMenu.VisualStyle = VisualStyle.Office2003;
				break;
			case PanelVisualStyle.Office2007:
				this.contextMenu.VisualStyle = VisualStyle.Office2007;
				break;
			case PanelVisualStyle.Office2010:
				this.contextMenu.VisualStyle = VisualStyle.Office2010;
				break;
			case PanelVisualStyle.Standard:
				this.contextMenu.VisualStyle = VisualStyle.OfficeXP;
				break;
			case PanelVisualStyle.VS2005:
				this.contextMenu.VisualStyle = VisualStyle.VS2005;
				break;
			case PanelVisualStyle.VS2010:
				this.contextMenu.VisualStyle = VisualStyle.VS2010;
				break;
			}
			if (this.tabGroup.PanelManager.UseThemes)
			{
				this.contextMenu.UseThemes = InheritableBoolean.True;
			}
			else
			{
				this.contextMenu.UseThemes = InheritableBoolean.False;
			}
			this.contextMenu.OfficeColorScheme = this.tabGroup.PanelManager.OfficeColorScheme;
			this.contextMenu.OfficeCustomColor = this.tabGroup.PanelManager.OfficeCustomColor;
			position = this.tabGroup.PointToScreen(position);
			this.contextMenu.Show(position);
			this.ActiveFilesButtonPressed = false;
		}
		private void ContextMenu_CommandClick(object h, CommandEventArgs i)
		{
			// Tags come from Add. A tab cut off on the right, by the same 1 px test
			// UpdateScrollState uses, goes to the group's c() first. Every tagged tab is then
			// passed to d().
			TabButton jnsdd = i.Command.Tag as TabButton;
			if (jnsdd != null)
			{
				if (jnsdd.DrawingRectangle.Right > this.tabsArea.Right - 1)
				{
					this.tabGroup.c(jnsdd.MdiChild);
				}
				this.tabGroup.d(jnsdd);
			}
		}

		// Fields
		internal bool showCloseButton;

		/// <summary>
		/// True when the settings ask for the active-files menu instead of scroll buttons.
		/// </summary>
		internal bool useActiveFilesMenu;

		internal bool showCloseButtonOnSelectedTab;

		private bool activeFilesButtonPressed;

		private TabButton activeFilesButton;

		private TabButton closeButton;

		private UIMdiTabGroup tabGroup;

		internal ArrayList tabs;

		private ItemOrientation orientation;

		private bool tabShapeEnabled;

		private TabScrollButtons scrollButtons;

		private UIContextMenu contextMenu;

		private UICommandManager commandManager;

		/// <summary>
		/// Recomputed by each UpdateScrollState call.
		/// </summary>
		internal bool hasHiddenTabs;

		/// <summary>
		/// -1 means no tab. The FirstVisibleIndex getter clamps it.
		/// </summary>
		private int firstVisibleIndex;

		/// <summary>
		/// Set only by PerformLayout. It is the tab space left after the strip buttons.
		/// </summary>
		private Rectangle tabsArea;

		private TabButton scrollLeftButton;

		private TabButton scrollRightButton;

		private bool hasButtons;

		/// <summary>
		/// Left and right margin of the row, 7 by default. ScrollOffset subtracts it.
		/// </summary>
		private int tabIndent;

		private Rectangle bounds;

		private TabButton hotTab;
	}
}
