/*
 * Hosts command bars in a docked control, arranging them in stacked rows (RebarRow) along the dock
 * edge and painting the strip behind them. Bars enter through IRebarOwner.OnBarAdded, which adds
 * them as child controls and places them. LayoutRows then stacks the rows and resizes the control
 * to their total extent. isHorizontal is set in OnDockChanged and picks the axis for layout, hit
 * testing and painting. autoArrange is switched off while rows are laid out or bars re-sorted, and
 * isInitializing is toggled by ISupportInitialize. OnResize defers bar arrangement to the next
 * OnPaint, and the IJanusXmlLayoutsSupport members save and restore the rows, styles and settings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Design;
using Janus.Windows.UI.Internal;
using BarPosition = Janus.Windows.UI.Internal.CommandBarOrderEntry;
using BarPositionComparer = Janus.Windows.UI.Internal.CommandBarOrderComparer;
using RebarThemeRenderer = Janus.Windows.UI.Internal.JNSCX;

namespace Janus.Windows.UI.CommandBars
{
	[ToolboxItem(false)]
	[Designer(typeof(RebarDesigner))]
	public partial class UIRebar : Control, IRebarOwner, IFormatStyleOwner, IJanusXmlLayoutsSupport, ISupportInitialize
	{
		/// <summary>
		/// Set between BeginInit and EndInit; lets OnParentChanged accept a missing command manager
		/// and is exposed to bars through IRebarOwner.IsInitializing.
		/// </summary>
		internal bool isInitializing = false;
		/// <summary>
		/// Set by OnResize when the length along the bars changes; consumed and cleared by the next
		/// OnPaint.
		/// </summary>
		private bool needsBarArrange = false;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True for Top and Bottom docking; rows then stack vertically and bars run along the
		/// width, otherwise rows stack horizontally.
		/// </summary>
		internal bool isHorizontal = true;
		private UIFormatStyle commandBarsFormatStyle = null;
		private UICommandBarCollection commandBars = null;
		private UIFormatStyle formatStyle;
		private VisualStyle visualStyle = VisualStyle.Default;
		/// <summary>
		/// Size recorded by OnResize on its early-return path and compared on the next resize to
		/// skip relayout.
		/// </summary>
		private Size lastSize;
		/// <summary>
		/// Raised around the relayout in OnResize; IsLayoutSuspended reports whether it is above
		/// zero.
		/// </summary>
		private int layoutSuspendCount = 0;
		private RebarThemeRenderer themeRenderer = null;
		private InheritableBoolean useThemes = InheritableBoolean.Default;
		internal UICommandManager commandManager = null;
		/// <summary>
		/// RebarRow objects in display order; LayoutRows reassigns each row's index from its
		/// position here.
		/// </summary>
		private ArrayList rows = null;
		private bool autoArrange = true;
		private bool dragging = false;
		/// <summary>
		/// Entries pairing a bar with an integer position, created lazily by AddBarPosition or
		/// GetBarPosition.
		/// </summary>
		private ArrayList barPositions = null;

		/// <summary>
		/// Builds a rebar with no command manager; one must be assigned before the control gets a
		/// parent outside BeginInit/EndInit, or OnParentChanged throws.
		/// </summary>
		public UIRebar()
			: this(null)
		{
		
		}
		
		/// <summary>
		/// manager may be null. The control docks to the top, paints double-buffered, and is
		/// neither selectable nor a tab stop, so it does not take keyboard focus.
		/// </summary>
		internal UIRebar(UICommandManager manager)
		{
			InitializeComponent();
			this.commandManager = manager;
			commandBars = new UICommandBarCollection(this);
			rows = new ArrayList();
			this.Dock = System.Windows.Forms.DockStyle.Top;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;
		}
		
		/// <summary>
		/// Hidden from the property grid and IntelliSense; OnPaint draws the background from themes
		/// or format styles.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public new System.Drawing.Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		
		/// <summary>
		/// Removes the control from its site container and disposes the event list on both paths;
		/// the components container is disposed only when disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this.Container != null)
			{
				this.Container.Remove(this);
			}
			this.Events.Dispose();
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Maps Dock to BarsDockStyle; None and Fill fall back to Top, so switches on this value,
		/// such as the Office 2003 fill in OnPaint, always meet one of the four cases.
		/// </summary>
		internal BarsDockStyle BarsDock
		{
			get
			{
				switch (this.Dock)
				{
					case System.Windows.Forms.DockStyle.Top:
						{
							return BarsDockStyle.Top;
						}
					case System.Windows.Forms.DockStyle.Left:
						{
							return BarsDockStyle.Left;
						}
					case System.Windows.Forms.DockStyle.Bottom:
						{
							return BarsDockStyle.Bottom;
						}
					case System.Windows.Forms.DockStyle.Right:
						{
							return BarsDockStyle.Right;
						}
					default:
						{
							return BarsDockStyle.Top;
						}
				}
			}
		}
		
		[DescriptionAttribute("Represents the format style properties used to draw the UICommandBar objects associated with this control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle CommandBarsFormatStyle
		{
			// Created on first access with this control as owner; Deserialize may replace it or
			// set it to null, after which the next read creates a fresh empty style.
			get
			{
				if (commandBarsFormatStyle == null)
				{
					commandBarsFormatStyle = new UIFormatStyle(this);
				}
				return commandBarsFormatStyle;
			}
		}
		
		/// <summary>
		/// Recomputes orientation, passes it to every row, and stretches each row across the full
		/// client width or height; the rows' positions along the stacking axis are left as they
		/// were.
		/// </summary>
		protected override void OnDockChanged(System.EventArgs e)
		{
			base.OnDockChanged(e);
			if (this.Dock == System.Windows.Forms.DockStyle.Top || this.Dock == System.Windows.Forms.DockStyle.Bottom)
			{
				this.isHorizontal = true;
			}
			else
			{
				this.isHorizontal = false;
			}
			foreach (RebarRow rebar in this.rows)
			{
				rebar.SetHorizontal(this.isHorizontal);
				Rectangle d = rebar.Bounds;
				if (this.isHorizontal)
				{
					d.Width = this.ClientRectangle.Width;
				}
				else
				{
					d.Height = this.ClientRectangle.Height;
				}
				rebar.SetBounds(d);
			}
			this.Invalidate();
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public UICommandBarCollection CommandBars
		{
			get
			{
				return commandBars;
			}
		}
		
		/// <summary>
		/// Hidden from the property grid; setting it raises OnDockChanged, which switches
		/// orientation.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(DockStyle.None)]
		public new DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}
		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
		public new bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[DescriptionAttribute("The format style properties used to draw the background of the control.")]
		public UIFormatStyle FormatStyle
		{
			get
			{
				if (formatStyle == null)
				{
					formatStyle = new UIFormatStyle(this);
				}
				return formatStyle;
			}
		}
		
		[LocalizableAttribute(false), DescriptionAttribute("Specifies after which appearance style the control will be formatted"), DefaultValue(VisualStyle.Default)]
		public Janus.Windows.UI.VisualStyle VisualStyle
		{
			get
			{
				return visualStyle;
			}
			// Undefined values are rejected with InvalidEnumArgumentException; a real change is
			// pushed to every bar through UpdateData.
			set
			{
				if (!Enum.IsDefined(typeof(VisualStyle), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (visualStyle != value)
				{
					visualStyle = value;
					this.UpdateData();
				}
			}
		}
		
		/// <summary>
		/// Default defers to the manager's UseThemes and yields false when there is no manager;
		/// True and False are taken as they are.
		/// </summary>
		private bool ThemesEnabled
		{
			get
			{
				if (this.useThemes == InheritableBoolean.Default)
				{
					return commandManager != null && commandManager.UseThemes;
				}
				if (this.useThemes == InheritableBoolean.True)
				{
					return true;
				}
				return false;
			}
		}
		
		/// <summary>
		/// Resolves this control's style first, then the manager's, then OfficeXP; for example, own
		/// Default with a manager set to Office2003 gives Office2003, and Default on both gives
		/// OfficeXP.
		/// </summary>
		internal VisualStyle EffectiveVisualStyle
		{
			get
			{
				if (this.visualStyle == VisualStyle.Default)
				{
					if (commandManager == null || commandManager.VisualStyle == VisualStyle.Default)
					{
						return VisualStyle.OfficeXP;
					}
					return commandManager.VisualStyle;
				}
				return this.VisualStyle;
			}
		}
		
		internal bool IsLayoutSuspended
		{
			get
			{
				if (this.layoutSuspendCount > 0)
				{
					return true;
				}
				return false;
			}
		}
		
		/// <summary>
		/// Only a change in the length along the bars, meaning width when horizontal and height
		/// when vertical, triggers a relayout; a change in the other dimension only records
		/// lastSize and returns.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (this.isHorizontal)
			{
				if (this.Size.Width == this.lastSize.Width)
				{
					this.lastSize = this.Size;
					return;
				}
			}
			else
			{
				if (this.Size.Height == lastSize.Height)
				{
					lastSize = this.Size;
					return;
				}
			}
			// The suspend count brackets LayoutRows so IsLayoutSuspended reads true meanwhile;
			// arranging the bars themselves is deferred to OnPaint through needsBarArrange.
			this.layoutSuspendCount += 1;
			this.LayoutRows();
			this.needsBarArrange = true;
			this.Invalidate();
			this.layoutSuspendCount -= 1;
		}
		
		/// <summary>
		/// Any press closes open command popups; a right press also opens the quick customize menu
		/// when the manager allows it.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (CommandManager != null)
			{
				CommandManager.HideCommands(false);
			}
			if (e.Button == System.Windows.Forms.MouseButtons.Right && CommandManager != null)
			{
				if (CommandManager.ShowQuickCustomizeMenu)
				{
					CommandManager.ShowCustomizeMenu(this);
				}
			}
		}
		
		/// <summary>
		/// Skipped while disposing; without a manager it throws InvalidOperationException unless
		/// BeginInit is in effect. Each bar is then handed the containing form.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (this.Disposing || this.IsDisposed)
			{
				return;
			}
			if (CommandManager == null)
			{
				if (!this.isInitializing)
				{
					throw new InvalidOperationException();
				}
			}
			Form frm = UIHelper.GetParentForm(this);
			foreach (UICommandBar commandBar in commandBars)
			{
				commandBar.OnParentChanged(frm);
			}
		}
		
		/// <summary>
		/// Draws either the themed background or the format-style background, then performs any bar
		/// arrangement deferred by OnResize; base.OnPaint runs last so Paint handlers draw on top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.ThemesEnabled && ThemeHelper.IsThemeActive())
			{
				if (this.themeRenderer == null)
				{
					// The renderer is built for each paint, flagged for Office 2003, and discarded
					// after End at the close of this branch.
					this.themeRenderer = new RebarThemeRenderer("BarBright", this.EffectiveVisualStyle == VisualStyle.Office2003);
				}
				Rectangle clipRect = UIHelper.GetTopLevelControl(this).ClientRectangle;
				this.themeRenderer.Paint(e.Graphics, base.ClientRectangle, clipRect, this.isHorizontal, this.Dock);
				// Outside Office 2003 the themed look separates rows: each row after the first
				// gets a white line on its top or left edge, and each row before the last gets a
				// darker line on its last bottom or right pixel. With three rows, row 0 gets only
				// the dark line, row 1 both lines, and row 2 only the white line.
				if (this.EffectiveVisualStyle != VisualStyle.Office2003)
				{
					if (this.Rows.Count > 0)
					{
						Pen darkPen = new Pen(Color.FromArgb(216, 210, 189));
						Pen lightPen = new Pen(Color.White);
						for (int i = 0; i < rows.Count; i++)
						{
							RebarRow rebarUi = (RebarRow)rows[i];
							if (i > 0)
							{
								if (this.isHorizontal)
								{
									e.Graphics.DrawLine(lightPen, rebarUi.Bounds.Left, rebarUi.Bounds.Top, rebarUi.Bounds.Right, rebarUi.Bounds.Top);
								}
								else
								{
									e.Graphics.DrawLine(lightPen, rebarUi.Bounds.Left, rebarUi.Bounds.Top, rebarUi.Bounds.Left, rebarUi.Bounds.Bottom);
								}
							}
							if (i < rows.Count - 1)
							{
								if (this.isHorizontal)
								{
									e.Graphics.DrawLine(darkPen, rebarUi.Bounds.Left, rebarUi.Bounds.Bottom - 1, rebarUi.Bounds.Right, rebarUi.Bounds.Bottom - 1);
								}
								else
								{
									e.Graphics.DrawLine(darkPen, rebarUi.Bounds.Right - 1, rebarUi.Bounds.Top, rebarUi.Bounds.Right - 1, rebarUi.Bounds.Bottom);
								}
							}
						}
						darkPen.Dispose();
						darkPen = null;
						lightPen.Dispose();
						lightPen = null;
					}
				}
				this.themeRenderer.End();
				this.themeRenderer = null;
			}
			else
			{
				// The manager's predefined Rebar style is combined with this control's
				// FormatStyle; this branch expects CommandManager to be set.
				UIFormatStyle fs = CommandManager.GetFormatStyle(PredefinedStyle.Rebar);
				fs = fs.ApplyTo(FormatStyle);
				if (this.EffectiveVisualStyle == VisualStyle.Office2003)
				{
					Rectangle clientRectangle = base.ClientRectangle;
					Color lightColor = fs.GetRenderingBackColor();
					Color darkColor = fs.GetRenderingBackColorGradient();
					SolidBrush brush = null;
					// Top and bottom docks are filled with the gradient colour, then a horizontal
					// light-to-dark gradient covers the first 700 pixels of width, leaving the
					// rest solid. Left docks are filled light and right docks dark.
					switch (this.BarsDock)
					{
						case BarsDockStyle.Top:
						case BarsDockStyle.Bottom:
							brush = new SolidBrush(darkColor);
							e.Graphics.FillRectangle(brush, clientRectangle);
							clientRectangle.Width = 700;
							// A zero-height rectangle is skipped because LinearGradientBrush
							// cannot be built from it.
							if (clientRectangle.Height > 0)
							{
								LinearGradientBrush gbrush = new LinearGradientBrush(clientRectangle, lightColor, darkColor, LinearGradientMode.Horizontal);
								e.Graphics.FillRectangle(gbrush, clientRectangle);
								gbrush.Dispose();
								gbrush = null;
							}
							break;
						case BarsDockStyle.Left:
							brush = new SolidBrush(lightColor);
							e.Graphics.FillRectangle(brush, clientRectangle);
							break;
						case BarsDockStyle.Right:
							brush = new SolidBrush(darkColor);
							e.Graphics.FillRectangle(brush, clientRectangle);
							break;
					}
					brush.Dispose();
					brush = null;
					// The style's background image is drawn over the fill; the Empty mode is drawn
					// like Stretch.
					Image image = fs.BackgroundImage;
					if (image != null)
					{
						switch (fs.BackgroundImageDrawMode)
						{
							case BackgroundImageDrawMode.Center:
								UIHelper.DrawImageCenter(e.Graphics, image, base.ClientRectangle);
								break;
							case BackgroundImageDrawMode.Stretch:
							case BackgroundImageDrawMode.Empty:
								UIHelper.DrawImageStretch(e.Graphics, image, base.ClientRectangle);
								break;
							case BackgroundImageDrawMode.Tile:
								UIHelper.DrawImageTile(e.Graphics, image, base.ClientRectangle);
								break;
						}
					}
				}
				else
				{
					// Other styles use the shared background drawing limited to the clip
					// rectangle, after which the combined style is disposed.
					DrawingUtilities.DrawBackground(e.Graphics, fs, e.ClipRectangle, base.ClientRectangle);
					fs.Dispose();
				}
			}
			// Runs once after each relaying resize. Visible, arranged bars whose left edge is at
			// or beyond this control's Right are arranged again, and those with zero width or
			// height are redrawn.
			if (this.needsBarArrange)
			{
				foreach (UICommandBar commandBar in this.CommandBars)
				{
					if (commandBar.Visible && commandBar.isArranged)
					{
						if (commandBar.Bounds.Left >= base.Right)
						{
							commandBar.Arrange();
						}
						else
						{
							if (commandBar.Height == 0 || commandBar.Width == 0)
							{
								commandBar.RedrawActually(true);
							}
						}
					}
				}
				this.needsBarArrange = false;
			}
			base.OnPaint(e);
		}
		
		[DefaultValue(InheritableBoolean.Default), Localizable(false), DescriptionAttribute("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
		public InheritableBoolean UseThemes
		{
			get
			{
				return useThemes;
			}
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (useThemes != value)
				{
					useThemes = value;
					this.UpdateData();
				}
			}
		}
		
		[Browsable(false)]
		public UICommandManager CommandManager
		{
			get
			{
				return commandManager;
			}
			// On a change, the rebar registers with the new manager if it already holds bars, and
			// the rows are laid out again.
			set
			{
				if (this.commandManager != value)
				{
					this.commandManager = value;
					if (this.commandBars.Count > 0)
					{
						this.commandManager.AddRebars(this);
					}
					this.LayoutRows();
				}
			}
		}
		
		/// <summary>
		/// Pushes settings to every bar and then repaints the strip.
		/// </summary>
		internal void UpdateData()
		{
			foreach (UICommandBar commandBar in commandBars)
			{
				commandBar.UpdateData();
			}
			this.Invalidate();
		}
		
		internal ArrayList Rows
		{
			get
			{
				return this.rows;
			}
		}
		
		/// <summary>
		/// Stops at the first row whose ArrangeLines reports a change, relays all rows and returns
		/// true; later rows are not asked in that call.
		/// </summary>
		internal bool ArrangeLines()
		{
			foreach (RebarRow rebarUi in this.Rows)
			{
				if (rebarUi.ArrangeLines())
				{
					this.LayoutRows();
					return true;
				}
			}
			return false;
		}
		
		internal bool AutoArrange
		{
			get
			{
				return this.autoArrange;
			}
			set
			{
				this.autoArrange = value;
			}
		}
		
		/// <summary>
		/// Moves each bar, in the sorted order for the current orientation, back to its saved row
		/// while keeping its coordinate along the bars, so only the row changes. isInitializing is
		/// forced false during the loop and restored afterwards, and AutoArrange is set back to
		/// true, not to its earlier value.
		/// </summary>
		internal void SortBars()
		{
			ArrayList bars = this.commandBars.GetSortedBars(isHorizontal);
			bool wasInitializing = this.isInitializing;
			this.isInitializing = false;
			this.AutoArrange = false;
			Point oldLocation;
			foreach (UICommandBar bar in bars)
			{
				oldLocation = bar.Location;
				bar.RearrangeBar(bar.savedRow);
				if (this.isHorizontal)
				{
					bar.Location = new Point(oldLocation.X, bar.Location.Y);
				}
				else
				{
					bar.Location = new Point(bar.Location.X, oldLocation.Y);
				}
			}
			this.AutoArrange = true;
			this.isInitializing = wasInitializing;
		}
		
		/// <summary>
		/// Maps a point in client coordinates to a target row while a bar is dragged, and returns 0
		/// when not dragging. A point within 10 pixels outside the free edge means a new row there:
		/// for a top dock with client height 50 and two rows, y = 55 returns 2 (rows.Count). For a
		/// bottom dock, y from -10 to 0 returns 0 with insertBefore set. Otherwise the row
		/// containing the point is returned, or -1. insertBefore is only ever set to true here, so
		/// the caller's initial value stands in all other cases.
		/// </summary>
		internal int GetRowIndexAt(int x, int y, ref bool insertBefore)
		{
			if (!dragging)
			{
				return 0;
			}
			
			if (this.isHorizontal)
			{
				if (this.Dock == System.Windows.Forms.DockStyle.Bottom)
				{
					if (y <= base.ClientRectangle.Y)
					{
						if (y >= base.ClientRectangle.Top - 10)
						{
							insertBefore = true;
							return 0;
						}
					}
					y -= 1;
				}
				else
				{
					if (y >= base.ClientRectangle.Bottom)
					{
						if (y <= base.ClientRectangle.Bottom + 10)
						{
							return this.rows.Count;
						}
					}
				}
			}
			else
			{
				if (this.Dock == System.Windows.Forms.DockStyle.Right)
				{
					if (x <= base.ClientRectangle.Left)
					{
						if (x >= base.ClientRectangle.Left - 10)
						{
							insertBefore = true;
							return 0;
						}
					}
					x -= 1;
				}
				else
				{
					if (x >= base.ClientRectangle.Right)
					{
						if (x <= base.ClientRectangle.Right + 10)
						{
							return this.rows.Count;
						}
					}
				}
			}
			foreach (RebarRow row in rows)
			{
				if (row.Bounds.Contains(x, y))
				{
					return row.GetIndex();
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Exchanges movedRow with the row at index, then lays out and refreshes; both must name
		/// existing rows.
		/// </summary>
		internal void SwapRebarsAt(RebarRow movedRow, int index)
		{
			int oldIndex = this.Rows.IndexOf(movedRow);
			RebarRow rebar = (RebarRow)rows[index];
			rows[index] = movedRow;
			rows[oldIndex] = rebar;
			this.LayoutRows();
			this.UpdateData();
		}
		
		/// <summary>
		/// After one row's extent changes, moves every later row to start where the previous one
		/// ends and resizes the control to the total. With extents 26, 30 and 26, if row 0 grows to
		/// end at 40, row 1 moves to 40, row 2 to 70, and the height becomes 96. Earlier rows are
		/// untouched, and rows not held here, a missing manager or a manager disposing rebars stop
		/// it.
		/// </summary>
		internal void RebarSizeInvalidate(RebarRow rebar)
		{
			if (!rows.Contains(rebar) || CommandManager == null || CommandManager.disposingRebars)
			{
				return;
			}
			
			int index = rebar.GetIndex();
			if (this.isHorizontal)
			{
				int top = rebar.Bounds.Bottom;
				if (index < rows.Count - 1)
				{
					for (int i = index + 1; i < rows.Count; i++)
					{
						RebarRow r1 = (RebarRow)rows[i];
						Rectangle r = r1.Bounds;
						r.Y = top;
						r1.SetBounds(r);
						top += r1.GetExtent();
					}
				}
				this.Height = top - base.ClientRectangle.Top;
			}
			else
			{
				int left = rebar.Bounds.Right;
				if (index < rows.Count - 1)
				{
					for (int i = index + 1; i < rows.Count; i++)
					{
						RebarRow r1 = (RebarRow)rows[i];
						Rectangle r = r1.Bounds;
						r.X = left;
						r1.SetBounds(r);
						left += r1.GetExtent();
					}
				}
				this.Width = left - base.ClientRectangle.Left;
			}
		}
		
		/// <summary>
		/// Lays out the rows, marks each for arrangement and arranges its visible bars. The bars
		/// are copied first so that changes Arrange makes to the row's own list do not break the
		/// enumeration.
		/// </summary>
		internal void RecomputeBarsSize()
		{
			LayoutRows();
			foreach (RebarRow r in rows)
			{
				r.SetNeedsArrange(true);
				ArrayList commands = new ArrayList();
				foreach (UICommandBar bar in r.GetBars())
				{
					commands.Add(bar);
				}
				foreach (UICommandBar bar in commands)
				{
					if (bar.Visible)
					{
						bar.Arrange();
					}
				}
			}
		}
		
		/// <summary>
		/// Re-applies each bar's current coordinate along the bars through SetLocationX or
		/// SetLocationY.
		/// </summary>
		internal void UpdateCommandsLocation()
		{
			foreach (RebarRow r in rows)
			{
				foreach (UICommandBar bar in r.GetBars())
				{
					if (this.isHorizontal)
					{
						bar.SetLocationX(bar.Location.X);
					}
					else
					{
						bar.SetLocationY(bar.Location.Y);
					}
				}
			}
		}
		
		/// <summary>
		/// Only flags the rows for arrangement; nothing is painted here.
		/// </summary>
		internal void RedrawActually()
		{
			if (rows != null)
			{
				foreach (RebarRow r in rows)
				{
					r.SetNeedsArrange(true);
				}
			}
		}
		
		/// <summary>
		/// Stacks the rows from zero, numbering each by position, and sizes each from MeasureExtent
		/// but advances by GetExtent. Two horizontal rows of extent 26 and 28 get bounds (0,0,W,26)
		/// and (0,26,W,28), and the height becomes 54; with no rows it becomes 0. The control is
		/// not resized while the manager is disposing rebars, and autoArrange is off during the
		/// pass and restored afterwards.
		/// </summary>
		internal void LayoutRows()
		{
			bool wasAutoArrange = autoArrange;
			autoArrange = false;
			int index = 0;
			int top = 0;
			int left = 0;
			foreach (RebarRow r in rows)
			{
				r.SetIndex(index);
				index++;
				if (this.isHorizontal)
				{
					int h = r.MeasureExtent();
					r.SetBounds(new Rectangle(0, top, base.ClientRectangle.Width, h));
					top += r.GetExtent();
				}
				else
				{
					int w = r.MeasureExtent();
					r.SetBounds(new Rectangle(left, 0, w, base.ClientRectangle.Height));
					left += r.GetExtent();
				}
			}
			if (this.isHorizontal)
			{
				if (CommandManager == null || !CommandManager.disposingRebars)
				{
					base.Height = top - base.ClientRectangle.Top;
				}
			}
			else
			{
				if (CommandManager == null || !CommandManager.disposingRebars)
				{
					base.Width = left - base.ClientRectangle.Left;
				}
			}
			autoArrange = wasAutoArrange;
		}
		
		/// <summary>
		/// Read by GetRowIndexAt; outside a drag every point maps to row 0.
		/// </summary>
		internal bool Dragging
		{
			get
			{
				return dragging;
			}
			set
			{
				if (dragging != value)
				{
					this.dragging = value;
				}
			}
		}
		
		/// <summary>
		/// Counts the other rows that belong before movedRow, using the current index for rows with
		/// no request (-1) and the requested index for the rest. If another row already requested
		/// this index, the bar only records RowIndex and the method returns with no relayout.
		/// Example: A (index 0, request -1), B (request 3), index 2: A counts and B does not, so
		/// movedRow is placed at position 1 with request 2.
		/// </summary>
		internal void StableSwapAt(RebarRow movedRow, int index, UICommandBar commandBar)
		{
			int actualIndex = 0;
			foreach (RebarRow r in rows)
			{
				if (movedRow != r)
				{
					if (r.GetRequestedIndex() == -1)
					{
						if (r.GetIndex() < index)
						{
							actualIndex += 1;
						}
					}
					else if (r.GetRequestedIndex() < index)
					{
						actualIndex += 1;
					}
					else if (r.GetRequestedIndex() == index)
					{
						commandBar.hasRowIndex = true;
						commandBar.RowIndex = index;
						return;
					}
				}
			}
			
			movedRow.SetRequestedIndex(index);
			if (actualIndex != movedRow.GetIndex())
			{
				this.Rows.Remove(movedRow);
				this.Rows.Insert(actualIndex, movedRow);
			}
			this.LayoutRows();
		}
		
		/// <summary>
		/// Removes the first entry for the bar; returning straight after Remove keeps the modified
		/// list from being enumerated further.
		/// </summary>
		internal void RemoveBarPosition(UICommandBar commandBar)
		{
			if (this.barPositions != null)
			{
				foreach (BarPosition position in barPositions)
				{
					if (position.Bar == commandBar)
					{
						this.barPositions.Remove(position);
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// Sorts the existing entries and then appends, so the new entry stays last until the next
		/// sort. A bar already listed gets a second entry, and lookups use the first match in list
		/// order.
		/// </summary>
		internal void AddBarPosition(UICommandBar commandBar, int x)
		{
			if (barPositions == null)
			{
				barPositions = new ArrayList();
			}
			
			BarPosition position = new BarPosition(commandBar, x);
			BarPositionComparer comparer = new BarPositionComparer();
			barPositions.Sort(comparer);
			barPositions.Add(position);
		}
		
		/// <summary>
		/// Returns a stored position if the bar has one.
		/// </summary>
		internal int GetBarPosition(UICommandBar commandBar, int X)
		{
			BarPosition s2 = null;
			if (barPositions == null)
			{
				barPositions = new ArrayList();
			}
			else
			{
				foreach (BarPosition position in barPositions)
				{
					if (position.Bar == commandBar)
					{
						return position.Position;
					}
				}
			}
			// The bar has no stored position yet.
			int previousX = X;
			// Walks the entries in list order; each entry at or below the running previousX moves
			// previousX past it and raises lastX by one. With entries 0, 1 and 5 and X = 1, the
			// result is 3. The new entry is added and the list resorted.
			int lastX = X;
			foreach (BarPosition position in barPositions)
			{
				if (position.Position <= previousX)
				{
					previousX = position.Position + 1;
					lastX += 1;
				}
			}
			s2 = new BarPosition(commandBar, lastX);
			barPositions.Add(s2);
			BarPositionComparer comparer = new BarPositionComparer();
			barPositions.Sort(comparer);
			return lastX;
		}

		bool IRebarOwner.IsInitializing
		{
			get { return isInitializing; }
		}
		
		/// <summary>
		/// The bar learns its rebar. If the rebar is not yet under a top-level control it registers
		/// with the manager, and the bar is then added as a child control and placed.
		/// </summary>
		void IRebarOwner.OnBarAdded(UICommandBar commandBar)
		{
			commandBar.SetRebar(this);
			if (UIHelper.GetTopLevelControl(this) == null)
			{
				if (this.commandManager != null)
				{
					this.commandManager.AddRebars(this);
				}
			}
			this.Controls.Add(commandBar);
			this.PlaceBar(commandBar);
		}
		
		/// <summary>
		/// Clears the bar's owner, removes it from its row and from Controls, and unregisters the
		/// rebar when no rows remain. The catch repeats the same steps once; an exception there
		/// propagates.
		/// </summary>
		void IRebarOwner.OnBarRemoved(UICommandBar commandBar)
		{
			commandBar.ownerRebar = null;
			try
			{
				if (commandBar.GetRow() != null)
				{
					commandBar.GetRow().GetBars().Remove(commandBar);
				}
				if (this.Controls.Contains(commandBar))
				{
					this.Controls.Remove(commandBar);
				}
				if (this.Rows != null)
				{
					if (this.Rows.Count == 0)
					{
						if (this.commandManager != null)
						{
							this.commandManager.RemoveRebars(this);
						}
					}
				}
			}
			catch
			{
				if (commandBar.GetRow() != null)
				{
					commandBar.GetRow().GetBars().Remove(commandBar);
				}
				if (this.Controls.Contains(commandBar))
				{
					this.Controls.Remove(commandBar);
				}
				if (this.Rows != null)
				{
					if (this.Rows.Count == 0)
					{
						if (this.commandManager != null)
						{
							this.commandManager.RemoveRebars(this);
						}
					}
				}
			}
		}
		
		UICommandManager IRebarOwner.GetCommandManagerOwner()
		{
			return CommandManager;
		}
		
		void IRebarOwner.Invalidate()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Any change in either owned format style repaints the strip.
		/// </summary>
		void IFormatStyleOwner.PropertyChange()
		{
			this.Invalidate();
		}
		
		Control IFormatStyleOwner.Owner
		{
			get
			{
				return this;
			}
		}
		
		#region Serialization
		/// <summary>
		/// Rows are rebuilt by deserializing into an empty RebarLayoutCollection tied to the
		/// manager, and each row then restores its bars. Styles are replaced by the stored ones, or
		/// set to null when absent so the getters recreate them. Visual style and themes bypass
		/// their setters, so UpdateData is not called here.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			PropertyValue val = reader["Rebar.Collection"];
			if (val != null)
			{
				RebarLayoutCollection ocoll = new RebarLayoutCollection(null, this.CommandManager);
				val.DeserializeObject(ocoll);
			}
			// Restore all the commands
			foreach (RebarRow r in this.Rows)
			{
				r.RestoreBars();
			}
			this.commandBarsFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader, "Rebar.Collection.FormatStyle", typeof(UIFormatStyle), null);
			if (this.commandBarsFormatStyle != null)
			{
				this.commandBarsFormatStyle.owner = this;
			}
			this.formatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader, "FormatStyle", typeof(UIFormatStyle), null);
			if (this.formatStyle != null)
			{
				this.formatStyle.owner = this;
			}
			this.visualStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(reader, "VisualStyle", typeof(VisualStyle), VisualStyle.Default);
			this.useThemes = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "UseThemes", typeof(InheritableBoolean), InheritableBoolean.Default);
			foreach (RebarRow r in rows)
			{
				r.SetNeedsArrange(true);
				r.SetNeedsArrange(false);
			}
		}
		
		/// <summary>
		/// Writes only non-default data under the keys Deserialize reads: bars in sorted order for
		/// the current orientation, styles only when not empty, and enum settings only when not
		/// Default.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (this.commandBars != null)
			{
				if (this.commandBars.Count > 0)
				{
					RebarLayoutCollection o = new RebarLayoutCollection(this.commandBars.GetSortedBars(this.isHorizontal, true), this.CommandManager);
					info.AddValue("Rebar.Collection", o);
				}
			}
			if (this.commandBarsFormatStyle != null)
			{
				if (!this.commandBarsFormatStyle.IsEmpty())
				{
					info.AddValue("Rebar.Collection.FormatStyle", this.commandBarsFormatStyle);
				}
			}
			if (this.formatStyle != null)
			{
				if (!this.formatStyle.IsEmpty())
				{
					info.AddValue("FormatStyle", this.formatStyle);
				}
			}
			if (this.visualStyle != VisualStyle.Default)
			{
				info.AddValue("VisualStyle", this.visualStyle);
			}
			if (this.useThemes != InheritableBoolean.Default)
			{
				info.AddValue("UseThemes", this.useThemes);
			}
		}
		#endregion

		#region ISupportInitialize Members
		
		void ISupportInitialize.BeginInit()
		{
			this.isInitializing = true;
		}
		
		/// <summary>
		/// Only clears the flag; no layout is run here.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			this.isInitializing = false;
		}
		
		#endregion
		
		#region IJanusXmlLayoutsSupport Members
		
		/// <summary>
		/// The layout identifier is the BarsDock name, so None and Fill docking both yield Top.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return this.BarsDock.ToString();
			}
		}
		
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
		    get { return null; }
		}

		/// <summary>
		/// The rebar is stored as a single element, which is why CollectionElementName is null.
		/// </summary>
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}
		
		#endregion
	}
}
