/*
 * Owner-drawn control that stores two filter conditions and paints the first one as word-wrapped
 * text. Setting either condition property invalidates the control so that OnPaint redraws it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
    [ToolboxItem(false)]
	internal class JNSEM : Control
	{
		private GridEXFilterCondition cond1;
		private GridEXFilterCondition cond2;

		public JNSEM()
		{
			// Resizing must repaint the whole control because the background and text rectangles
			// come from the client size.
			this.SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
		}

		public GridEXFilterCondition FilterCondition1
		{
			get
			{
				return cond1;
			}
			set
			{
				this.cond1 = value;
				Invalidate();
			}
		}

		public GridEXFilterCondition FilterCondition2
		{
			get
			{
				return cond2;
			}
			set
			{
				this.cond2 = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Fill the background witht the backcolor
			Brush brush = new SolidBrush(this.BackColor);
			e.Graphics.FillRectangle(brush, this.ClientRectangle);
			brush.Dispose();
			Rectangle rect = this.ClientRectangle;
			// For a 200x50 client area, the background spans x=4 with width 192. The text
			// rectangle then spans x=8, y=4, width 184 and height 42.
			rect.Inflate(-4, 0);
			JNSCK.DrawBackground(e.Graphics, SystemPens.ControlDark, rect);
			rect.Inflate(-4, -4);
			brush = null;
			TextFormat stringFormat = new TextFormat(true);
			stringFormat.WordWrap = true;
			string text;
			// With no first condition, a fixed centered message is drawn instead of a condition.
			if (this.cond1 != null)
			{
				text = this.cond1.ToString ();
				stringFormat.DrawText(e.Graphics, text, rect, this.Font, this.ForeColor);
			}
			else
			{
				stringFormat.Alignment = StringAlignment.Center;
				text = global::a.ciu("ᒬᓕᓒᓌᓔᒉᓒᓗᒉᓝᓑᓎᒉᒪᓍᓍᒉᒬᓘᓗᓍᓒᓝᓒᓘᓗᒉᓋᓞᓝᓝᓘᓗᒉᓝᓘᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᓗᓎᓠᒉᓏᓒᓕᓝᓎᓛᒉᓌᓘᓗᓍᓒᓝᓒᓘᓗ");
				stringFormat.DrawText(e.Graphics, text , rect, this.Font, this.ForeColor);
			}
			stringFormat.Dispose();
		}
	}
}
