/*
 * Hosts a Janusv editor inside a Panel and scrolls it by moving the editor, not the panel. Each
 * offset becomes a negative Left or Top that keeps a 2-pixel horizontal and 4-pixel vertical
 * margin. Resizing this control or the editor re-decides whether each scroll bar is needed, and
 * when focus moves inside the editor the focused control is scrolled into view. Handlers attached
 * to the editor re-raise this control's two events, and the condition, table and
 * selected-condition accessors pass straight through to the editor.
 */
namespace Janus.Windows.GridEX.EditControls {using System;
using System.Drawing;
using Janus.Windows.GridEX;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

internal class Januse : ScrollableBase
{
	private Janusv filterEditor;
	private Panel panel;
	private EventHandler conditionChanged;
	private EventHandler selectedConditionChanged;
	public Januse()
	{
		SetStyle(ControlStyles.ResizeRedraw, true);
		Initialize();
	}

	private int horizontalOffset;
	private int verticalOffset;
	private void Initialize()
	{
		panel = new Panel();
		filterEditor = new Janusv();
		// (2, 4) equals the margins GetEditorBounds adds and the position SetHorizontalOffset and
		// SetVerticalOffset give at offset zero.
		filterEditor.Location = new Point(2, 4);
		filterEditor.Resize += new EventHandler(filterEditor_Resize);
		filterEditor.c(new EventHandler(filterEditor_ConditionChanged));
		filterEditor.b(new EventHandler(filterEditor_SelectedConditionChanged));
		filterEditor.d(new EventHandler(filterEditor_FocusedControlChanged));
		panel.Controls.Add(filterEditor);
		Controls.Add(panel);
		ThemedAreas = ThemedArea.None;
		s.ButtonAppearance = ButtonAppearance.Light3D;
	}

	private void filterEditor_FocusedControlChanged(object sender, EventArgs e)
	{
		Control control = filterEditor.o();
		EnsureVisible(control);
	}

	private void EnsureVisible(Control control)
	{
		ScrollToControl(control);
	}

	private void filterEditor_ConditionChanged(object sender, EventArgs e)
	{
		a(e);
	}

	private void ScrollToControl(Control control)
	{
		// Works in panel client coordinates by going through screen coordinates from the control's
		// parent, so control must have a parent.
		if (control != null)
		{
			Rectangle bounds = control.Bounds;
			if (control is TextBox)
			{
				// Text boxes get 3 extra pixels left and right and 2 above and below, so their
				// edges come into view too.
				bounds.Inflate(3, 2);
			}
			Point location = bounds.Location;
			location = control.Parent.PointToScreen(location);
			location = panel.PointToClient(location);
			bounds.Location = location;
			Point target = bounds.Location;
			// The target is where the control should sit, and the offset grows by how far it must
			// move. A 60-pixel control at X=250 in a 200-pixel panel targets 140, adding 110. One
			// at X=-30 is clamped to 0, subtracting 30.
			if (bounds.Right > panel.ClientRectangle.Right)
			{
				target.X = panel.ClientRectangle.Right - bounds.Width;
			}
			if (target.X < 0)
			{
				target.X = 0;
			}
			if (bounds.Bottom > panel.ClientRectangle.Bottom)
			{
				target.Y = panel.ClientRectangle.Bottom - bounds.Height;
			}
			if (target.Y < 0)
			{
				target.Y = 0;
			}
			SetHorizontalOffset(horizontalOffset + (bounds.X - target.X));
			SetVerticalOffset(verticalOffset + (bounds.Y - target.Y));
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	[System.Runtime.CompilerServices.SpecialName]
	public void d(EventHandler value)
	{
		conditionChanged += value;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	[System.Runtime.CompilerServices.SpecialName]
	public void a(EventHandler value)
	{
		conditionChanged -= value;
	}

	protected virtual void a(EventArgs e)
	{
		if (conditionChanged != null)
		{
			conditionChanged(this, e);
		}
	}

	private void filterEditor_SelectedConditionChanged(object sender, EventArgs e)
	{
		b(e);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	[System.Runtime.CompilerServices.SpecialName]
	public void c(EventHandler value)
	{
		selectedConditionChanged += value;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	[System.Runtime.CompilerServices.SpecialName]
	public void b(EventHandler value)
	{
		selectedConditionChanged -= value;
	}

	protected virtual void b(EventArgs e)
	{
		if (selectedConditionChanged != null)
		{
			selectedConditionChanged(this, e);
		}
	}

	private void filterEditor_Resize(object sender, EventArgs e)
	{
		UpdateScrollBars();
	}

	protected override void OnClientResize()
	{
		base.OnClientResize();
		if (panel != null)
		{
			panel.Bounds = ClientRectangle;
		}
		UpdateScrollBars();
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.a(e.Graphics, null);
	}

	[System.Runtime.CompilerServices.SpecialName]
	private Rectangle GetEditorBounds()
	{
		if (filterEditor == null)
		{
			return Rectangle.Empty;
		}
		// The size grows by 4 in width and 8 in height before the rectangle moves to the origin,
		// so a 300x200 editor needs 304x208.
		Rectangle bounds = filterEditor.Bounds;
		bounds.Inflate(2, 4);
		bounds.Offset(-bounds.Left, -bounds.Top);
		return bounds;
	}

	private void UpdateScrollBars()
	{
		if (filterEditor == null)
		{
			return;
		}
		Rectangle editorBounds = GetEditorBounds();
		Rectangle clientBounds = ClientRectangle;
		// A bar is shown only when content exceeds the client area. Otherwise the offset is reset
		// to 0 first, so the editor is not left shifted with no bar to bring it back.
		if (editorBounds.Width > clientBounds.Width)
		{
			HScrollVisible = true;
			a(0, GetEditorBounds().Width, ClientRectangle.Width, horizontalOffset);
		}
		else
		{
			SetHorizontalOffset(0);
			HScrollVisible = false;
		}
		if (editorBounds.Height > clientBounds.Height)
		{
			VScrollVisible = true;
			b(0, GetEditorBounds().Height, ClientRectangle.Height, verticalOffset);
		}
		else
		{
			SetVerticalOffset(0);
			VScrollVisible = false;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	private int GetHorizontalOffset()
	{
		return horizontalOffset;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private void SetHorizontalOffset(int value)
	{
		if (value < 0)
		{
			value = 0;
		}
		// The stored offset is read back from the bar through k rather than taken from value. Left
		// becomes 2 minus that offset, so 50 gives -48.
		HorizontalScroll.e(value);
		horizontalOffset = HorizontalScroll.k();
		filterEditor.Left = -(horizontalOffset - 2);
	}

	[System.Runtime.CompilerServices.SpecialName]
	private int GetVerticalOffset()
	{
		return verticalOffset;
	}

	[System.Runtime.CompilerServices.SpecialName]
	private void SetVerticalOffset(int value)
	{
		if (value < 0)
		{
			value = 0;
		}
		VerticalScroll.e(value);
		verticalOffset = VerticalScroll.k();
		filterEditor.Top = -(verticalOffset - 4);
	}

	protected internal override void OnScrollBarScroll(int scrollType)
	{
		// Types 2 and 3 re-read the horizontal bar and 0 and 1 the vertical; any other type is
		// ignored.
		switch (scrollType)
		{
			case 2:
			case 3:
				SetHorizontalOffset(HorizontalScroll.k());
				break;
			case 0:
			case 1:
				SetVerticalOffset(VerticalScroll.k());
				break;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GridEXFilterCondition h()
	{
		return filterEditor.t();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(GridEXFilterCondition value)
	{
		filterEditor.c(value);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GridEXTable i()
	{
		return filterEditor.u();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void a(GridEXTable value)
	{
		filterEditor.a(value);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public GridEXFilterCondition f()
	{
		return filterEditor.n();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void b(GridEXFilterCondition value)
	{
		filterEditor.d(value);
		// After selecting, the editor returned by e for that condition, if any, is scrolled into
		// view.
		Janusv editor = filterEditor.e(value);
		if (editor != null)
		{
			EnsureVisible(editor);
		}
	}
}
}
