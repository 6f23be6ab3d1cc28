using System.Drawing;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Data;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
	internal class CheckBoxHeaderPainter : SortHeaderPainter
	{
		/// <summary>
		/// Drawing style for the check box, consulted only after the Standard and VS2010 visual
		/// styles of this.ds have been ruled out.
		/// </summary>
		private DrawingStyle checkStyle;

		internal CheckBoxHeaderPainter(IRenderContext owner, DrawingStyle drawingStyle, DrawingStyle checkStyle)
			: base(owner, drawingStyle)
		{
			this.checkStyle = checkStyle;
		}

		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			if (!this.ZeroSize(rect))
			{
				if (!item.Column.UseHeaderSelector)
				{
					base.PaintForeground(g, item, style, rect, selected, focused);
				}
				else
				{
					// Mapping: Checked gives True, Mixed gives Empty, Unchecked gives False; a
					// Value that is not a RowCheckState, null included, leaves False.
					TriState triState = TriState.False;
					object anonymous = item.Value;
					if (anonymous is RowCheckState)
					{
						RowCheckState rowCheckState = (RowCheckState)anonymous;
                        if (rowCheckState == RowCheckState.Checked)
                        {
                            triState = TriState.True;
                        }
                        else if (rowCheckState == RowCheckState.Mixed)
                        {
                            triState = TriState.Empty;
                        }
                        else if (rowCheckState == RowCheckState.Unchecked)
                        {
                            triState = TriState.False;
                        }
					}
					// Only the check box is drawn here and the caption from the base foreground is
					// skipped; PaintAddornments is not overridden, so sort arrows and borders are
					// unaffected.
					if (this.ds.VisualStyle == VisualStyle.Standard)
					{
						Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, null, this.ds.ColorTable, triState, true, item.Hot, item.Pressed, true, true);
					}
					else if (this.ds.VisualStyle == VisualStyle.VS2010)
					{
						Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawVS2010Check(g, rect, null, this.ds.ColorTable, triState, true, item.Hot, item.Pressed, true, true);
					}
					else if (this.checkStyle.IsOfficeStyle)
					{
						Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, null, this.ds.ColorTable, triState, true, item.Hot, item.Pressed, true, true);

					}
					else if (this.checkStyle.UseThemes == true)
					{
						Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, null, triState, item.Hot, item.Pressed, true, true, true);
					}
					else
					{
						Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, null, triState, true, true, true);
					}
				}
			}
		}
	}
}
