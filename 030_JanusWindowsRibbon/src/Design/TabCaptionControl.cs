/*
 * Paints one rounded tab that holds the control's Text. OnPaint clears the client area with one
 * scheme color and then hands off to DrawTab. DrawTab sizes the tab to the measured text width
 * plus padding and fills it with a diagonal gradient. It then outlines the tab with border,
 * translucent inner and white highlight strokes, adds faint shadow lines, and centers the text in
 * black. Every scheme color comes from the JNSAT instance passed to the constructor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Design;

namespace Janus.Windows.Ribbon.Design;

internal class TabCaptionControl : Control
{
	/// <summary>
	/// Created in InitializeComponent and released in Dispose when disposing is true.
	/// </summary>
	private IContainer components;

	private JNSAT colorScheme;

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new Container();
	}

	public TabCaptionControl(string text, JNSAT colorScheme)
	{
		InitializeComponent();
		Text = text;
		this.colorScheme = colorScheme;
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		using (SolidBrush backBrush = new SolidBrush(colorScheme.x))
		{
			e.Graphics.FillRectangle(backBrush, ClientRectangle);
		}
		DrawTab(e.Graphics);
	}

	private void DrawTab(Graphics graphics)
	{
		// The caller's smoothing mode is saved here and restored before the text is drawn, so
		// anti-aliasing does not carry over to later painting on the same Graphics.
		SmoothingMode smoothingMode = graphics.SmoothingMode;
		graphics.SmoothingMode = SmoothingMode.AntiAlias;
		// The tab starts at x 5 and is 10 pixels wider than the truncated text width. For example,
		// text measuring 40.7 becomes 40, so the tab spans x 5 to 55. The extra height row pushes
		// the tab one pixel below the control.
		int textWidth = (int)graphics.MeasureString(Text, Font).Width;
		Rectangle tabBounds = new Rectangle(5, 0, textWidth + 10, Height);
		tabBounds.Height++;
		Rectangle innerBounds = tabBounds;
		// With a control height of 20, the tab is 21 high, the inset rectangle is 19 high starting
		// at y 1, and the fill rectangle is 20 high.
		innerBounds.Inflate(-1, -1);
		Rectangle fillBounds = innerBounds;
		fillBounds.Height++;
		// LinearGradientBrush rejects an empty rectangle, so a tiny control skips all tab and text
		// drawing.
		if (fillBounds.Height <= 0 || fillBounds.Width <= 0)
		{
			return;
		}
		Brush fillBrush = new LinearGradientBrush(fillBounds, colorScheme.ak, colorScheme.al, LinearGradientMode.ForwardDiagonal);
		try
		{
			graphics.FillRectangle(fillBrush, fillBounds);
		}
		finally
		{
			if (fillBrush != null)
			{
				fillBrush.Dispose();
			}
		}
		Pen borderPen = new Pen(colorScheme.y);
		// Draws 6x6 quarter arcs at both top corners, joined by the top, right and left lines. No
		// bottom line is drawn, so the tab stays open downward.
		graphics.DrawArc(borderPen, tabBounds.X, tabBounds.Y, 6, 6, -180, 90);
		graphics.DrawLine(borderPen, tabBounds.X + 2, tabBounds.Y, tabBounds.Right - 3, tabBounds.Y);
		graphics.DrawArc(borderPen, tabBounds.Right - 7, tabBounds.Y, 6, 6, -90, 90);
		graphics.DrawLine(borderPen, tabBounds.Right - 1, tabBounds.Y + 2, tabBounds.Right - 1, tabBounds.Bottom - 1);
		graphics.DrawLine(borderPen, tabBounds.X, tabBounds.Bottom - 1, tabBounds.X, tabBounds.Y + 2);
		// An alpha of 120 makes the inner outline partly transparent over the gradient.
		Pen innerPen = new Pen(Color.FromArgb(120, colorScheme.E));
		tabBounds.Inflate(-1, -1);
		graphics.DrawArc(innerPen, tabBounds.X, tabBounds.Y, 6, 6, -180, 90);
		graphics.DrawArc(innerPen, tabBounds.Right - 7, tabBounds.Y, 6, 6, -90, 90);
		graphics.DrawLine(innerPen, tabBounds.X, tabBounds.Y + 2, tabBounds.X, tabBounds.Bottom);
		graphics.DrawLine(innerPen, tabBounds.Right - 1, tabBounds.Y + 2, tabBounds.Right - 1, tabBounds.Bottom);
		// These two short diagonal strokes flare the inner outline outward at the bottom corners.
		graphics.DrawLine(innerPen, tabBounds.X, tabBounds.Bottom - 1, tabBounds.X - 1, tabBounds.Bottom);
		graphics.DrawLine(innerPen, tabBounds.Right - 1, tabBounds.Bottom - 1, tabBounds.Right, tabBounds.Bottom);
		Pen highlightPen = new Pen(Color.FromArgb(80, Color.White));
		graphics.DrawLine(highlightPen, tabBounds.X + 2, tabBounds.Y, tabBounds.Right - 3, tabBounds.Y);
		// The rectangle is inset a second time and grows one row, so the highlight lines reach the
		// bottom edge.
		tabBounds.Inflate(-1, -1);
		tabBounds.Height++;
		graphics.DrawLine(highlightPen, tabBounds.X, tabBounds.Y + 1, tabBounds.X, tabBounds.Bottom);
		graphics.DrawLine(highlightPen, tabBounds.Right - 1, tabBounds.Y + 1, tabBounds.Right - 1, tabBounds.Bottom);
		graphics.DrawArc(highlightPen, tabBounds.X, tabBounds.Y, 6, 6, -180, 90);
		graphics.DrawArc(highlightPen, tabBounds.Right - 7, tabBounds.Y, 6, 6, -90, 90);
		// Bounds is in the parent's coordinates, so these lines follow the control's Location. At
		// Location (0,0) with width 80, the first lines fall at x -1 and x 81.
		Rectangle shadowBounds = Bounds;
		shadowBounds.X--;
		Color shadowColor = colorScheme.D;
		Brush shadowBrush = new LinearGradientBrush(shadowBounds, Color.FromArgb(10, shadowColor), Color.FromArgb(20, shadowColor), LinearGradientMode.Vertical);
		Pen shadowPen = new Pen(shadowBrush);
		graphics.DrawLine(shadowPen, shadowBounds.X, shadowBounds.Y + 2, shadowBounds.X, shadowBounds.Bottom - 1);
		graphics.DrawLine(shadowPen, shadowBounds.Right + 2, shadowBounds.Y + 4, shadowBounds.Right + 2, shadowBounds.Bottom - 1);
		shadowBrush.Dispose();
		shadowPen.Dispose();
		// A fainter pass with alpha 5 to 15 sits one pixel further left than the first pass.
		shadowBrush = new LinearGradientBrush(shadowBounds, Color.FromArgb(5, shadowColor), Color.FromArgb(15, shadowColor), LinearGradientMode.Vertical);
		shadowPen = new Pen(shadowBrush);
		graphics.DrawLine(shadowPen, shadowBounds.X - 1, shadowBounds.Y + 3, shadowBounds.X - 1, shadowBounds.Bottom - 1);
		graphics.DrawArc(shadowPen, shadowBounds.X, shadowBounds.Y, 6, 6, -180, 90);
		// X is restored so this stronger pass, with alpha 50 to 60, lands on the right edge and
		// the top-right arc.
		shadowBounds.X++;
		shadowBrush.Dispose();
		shadowPen.Dispose();
		shadowBrush = new LinearGradientBrush(shadowBounds, Color.FromArgb(50, shadowColor), Color.FromArgb(60, shadowColor), LinearGradientMode.Vertical);
		shadowPen = new Pen(shadowBrush);
		graphics.DrawLine(shadowPen, shadowBounds.Right, shadowBounds.Y + 2, shadowBounds.Right, shadowBounds.Bottom - 1);
		graphics.DrawArc(shadowPen, shadowBounds.Right - 7, shadowBounds.Y, 6, 6, -90, 90);
		shadowPen.Dispose();
		shadowBrush.Dispose();
		innerPen.Dispose();
		highlightPen.Dispose();
		borderPen.Dispose();
		graphics.SmoothingMode = smoothingMode;
		// The rectangle is rebuilt because tabBounds was inset twice above. The text is centered
		// in the original tab area.
		tabBounds = new Rectangle(5, 0, textWidth + 10, Height);
		StringFormat format = new StringFormat();
		format.LineAlignment = StringAlignment.Center;
		format.Alignment = StringAlignment.Center;
		graphics.DrawString(Text, Font, Brushes.Black, tabBounds, format);
		format.Dispose();
	}
}
