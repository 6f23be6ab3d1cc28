/*
 * Provides a seven-row month picker popup for MonthCalendarControl and a type converter that turns
 * object values into display strings. ShowPopup sizes the popup and places the given month in the
 * fourth row. It then turns the popup into a topmost top-level window and calls JNSCK.SetCapture.
 * Each mouse move selects the month under the pointer. When the pointer is above or below the
 * list, the list scrolls one month now and one more on each timer tick. Mouse-up closes the popup,
 * restores the old parent and passes the selection, or null, to the owner.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using Janus.Windows.GridEX.Internal;
	/// <summary>
	/// OnMouseMove divides by itemHeight and OnPaint uses it for row bounds, so ShowPopup must set
	/// it before the popup is used.
	/// </summary>
	[ToolboxItem(false)]
	internal class MonthListPopup : Control
	{
		/// <summary>
		/// Win32 tool-window extended style, applied in CreateParams so the popup gets no taskbar
		/// button.
		/// </summary>
		private const int WS_EX_TOOLWINDOW = 0x80;
		/// <summary>
		/// SetWindowPos flags for no size, no move and show window, so only the z-order changes.
		/// </summary>
		private const int SWP_NOSIZE_NOMOVE_SHOWWINDOW = 0x43;
		private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

		private Timer scrollTimer;
		internal MonthCalendarControl owner;
		/// <summary>
		/// Months added per timer tick: -1, 0 or +1, where 0 keeps the timer off.
		/// </summary>
		private int scrollDirection;
		protected int itemHeight;
		internal Color selectedBackColor;
		internal Color selectedForeColor;
		private object selectedValue = null;
		/// <summary>
		/// Month drawn in the top row; the list shows it and up to six following months.
		/// </summary>
		private System.DateTime firstMonth;
		/// <summary>
		/// Parent window saved by ShowPopup and restored by ClosePopup.
		/// </summary>
		private IntPtr previousHandle = IntPtr.Zero;
		private bool drawRightToLeft;

		public MonthListPopup()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			InitializeTimer();
		}

		private void InitializeTimer()
		{
			scrollTimer = new Timer();
			scrollTimer.Interval = 150;
			scrollTimer.Tick += new EventHandler(this.ScrollTimer_Tick);
		}

		protected void ScrollTimer_Tick(object sender, EventArgs e)
		{
			FirstMonth = firstMonth.AddMonths(scrollDirection);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Rectangle bounds = ClientRectangle;
			// Reset first so that moving back inside the list stops any scrolling.
			scrollDirection = 0;
			if (bounds.Contains(e.X, e.Y))
			{
				int offset = e.Y - bounds.Top;
				// Row under the pointer; for example, itemHeight 16 and offset 40 give row 2, two
				// months after firstMonth.
				int index = offset / itemHeight;
				try
				{
					// AddMonths throws beyond the DateTime range, and the catch then leaves the
					// old selection.
					SelectedValue = firstMonth.AddMonths(index);
				}
				catch
				{
				}
			}
			else
			{
				// Nothing is chosen while the pointer is outside, so releasing there closes with
				// null.
				SelectedValue = null;
				if (e.Y < bounds.Top)
				{
					try
					{
						// Scrolls once right away, and the timer repeats it. If the range is
						// exceeded, scrolling stays off.
						FirstMonth = firstMonth.AddMonths(-1);
						scrollDirection = -1;
					}
					catch
					{
						scrollDirection = 0;
					}
				}
				else if (e.Y > bounds.Bottom)
				{
					try
					{
						FirstMonth = firstMonth.AddMonths(1);
						scrollDirection = 1;
					}
					catch
					{
						scrollDirection = 0;
					}
				}
			}
			scrollTimer.Enabled = !(scrollDirection == 0);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			ClosePopup();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle itemBounds, bounds;
			Brush backBrush = new SolidBrush(BackColor);
			DateTime month;
			int row;
			int top;
			Janus.Windows.GridEX.Internal.TextFormat textRenderer = new Janus.Windows.GridEX.Internal.TextFormat(drawRightToLeft);
			textRenderer.Alignment = StringAlignment.Center;
			bounds = ClientRectangle;
			top = bounds.Top;
			month = firstMonth;
			for (row = 0; row < 7; row++)
			{
				itemBounds = new Rectangle(bounds.Left, top, bounds.Width, itemHeight);
				// Matched on month and year only, since the days in firstMonth and selectedValue
				// may differ.
				if (selectedValue != null && month.Month == ((DateTime)selectedValue).Month && month.Year == ((DateTime)selectedValue).Year)
				{
					Brush selectedBrush = new SolidBrush(selectedBackColor);
					e.Graphics.FillRectangle(selectedBrush, itemBounds);
					selectedBrush.Dispose();
					textRenderer.DrawText(e.Graphics, month.ToString(global::a.ciu("ᒶᒶᒶᒶᒉᓢᓢᓢᓢ"), Janus.Windows.GridEX.Internal.JNSCK.CultureInfo), itemBounds, Font, selectedForeColor);
				}
				else
				{
					e.Graphics.FillRectangle(backBrush, itemBounds);
					textRenderer.DrawText(e.Graphics, month.ToString(global::a.ciu("ᒶᒶᒶᒶᒉᓢᓢᓢᓢ"), Janus.Windows.GridEX.Internal.JNSCK.CultureInfo), itemBounds, Font, ForeColor);
				}
				top += itemHeight;
				// Stops drawing rows once the next month would pass DateTime.MaxValue.
				try
				{
					month = month.AddMonths(1);
				}
				catch
				{
					break;
				}
			}
			Janus.Windows.GridEX.Internal.JNSCK.DrawBackground(e.Graphics, SystemPens.WindowFrame, ClientRectangle);
			textRenderer.Dispose();
			backBrush.Dispose();
			backBrush = null;
		}

		internal object SelectedValue
		{
			get
			{
				return selectedValue;
			}
			set
			{
				if (value != null && !(value is DateTime))
				{
					throw new ArgumentException();
				}
				if (selectedValue != value)
				{
					selectedValue = value;
					Invalidate();
					Update();
				}
			}
		}

		internal System.DateTime FirstMonth
		{
			get
			{
				return firstMonth;
			}
			set
			{
				if (firstMonth != value)
				{
					firstMonth = value;
					Invalidate();
					Update();
				}
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				createParams.ExStyle |= WS_EX_TOOLWINDOW;
				return createParams;
			}
		}

		internal void ShowPopup(Point location, Size itemSize, System.DateTime month, bool rightToLeft)
		{
			drawRightToLeft = rightToLeft;
			itemHeight = itemSize.Height;
			// Moves up three rows plus one pixel so that the requested month, drawn in the fourth
			// row, lands at location; 16-pixel rows move it up 49.
			location.Y -= itemHeight * 3 + 1;
			// Seven rows plus two pixels; 16-pixel rows give 114.
			itemSize.Height = itemSize.Height * 7 + 2;
			this.Size = itemSize;
			try
			{
				// Close to DateTime.MinValue, three months back does not exist, so the list starts
				// at MinValue instead.
				FirstMonth = month.AddMonths(-3);
			}
			catch
			{
				FirstMonth = DateTime.MinValue;
			}
			// A null parent makes the popup a top-level window, so it can extend past its owner;
			// ClosePopup restores the returned parent.
			previousHandle = UnsafeNativeMethods.SetParent(Handle, IntPtr.Zero);
			this.Location = location;
			UnsafeNativeMethods.SetWindowPos(Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE_NOMOVE_SHOWWINDOW);
			Janus.Windows.GridEX.Internal.JNSCK.SetCapture(this, true);
		}

		internal void ClosePopup()
		{
			scrollTimer.Enabled = false;
			UnsafeNativeMethods.SetParent(Handle, previousHandle);
			previousHandle = IntPtr.Zero;
			// Passes the selection, or null when released outside the list, to owner.a, so owner
			// must be set before the popup closes.
			owner.a(SelectedValue);
		}
	}
}
namespace Janus.Windows.GridEX.Design
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.ComponentModel.Design;
	using Janus.Data;
	using Janus.Windows.GridEX.Internal;
	[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
	public class ObjectTypeConverter : TypeConverter
	{
		public ObjectTypeConverter()
		{
		}
		/// <summary>
		/// Only string is added here; other targets fall back to the base converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
				return true;
			return base.CanConvertTo (type);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// null, DBNull and the empty string each map to their own fixed text, so they stay
			// distinct from each other; other values use ToString.
			if (value == null)
				return a.ciu("ᓤᒷᓞᓕᓕᓦ");
			else if (value == System.DBNull.Value)
				return a.ciu("ᒑᒭᒫᒷᓞᓕᓕᒒ");
			else if (value is string && ((string) value).Length == 0)
				return a.ciu("ᓤᒮᓖᓙᓝᓢᒉᒼᓝᓛᓒᓗᓐᓦ");
			return value.ToString();
		}
	}
}
