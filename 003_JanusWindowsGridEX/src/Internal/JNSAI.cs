using System.Drawing;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Data;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
	internal class JNSAI : JNSAH
	{
		private DrawingStyle checkStyle;

		internal JNSAI(IRenderContext owner, DrawingStyle drawingStyle, DrawingStyle checkStyle)
			: base(owner, drawingStyle)
		{
			this.checkStyle = checkStyle;
		}

		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			if (!this.a(rect))
			{
				if (!item.Column.UseHeaderSelector)
				{
					base.PaintForeground(g, item, style, rect, selected, focused);
				}
				else
				{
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
					if (this.ds.VisualStyle == VisualStyle.Standard)
					{
						JNSDT.a(g, rect, null, this.ds.a(), triState, true, item.Hot, item.Pressed, true, true);
					}
					else if (this.ds.VisualStyle == VisualStyle.VS2010)
					{
						JNSDT.b(g, rect, null, this.ds.a(), triState, true, item.Hot, item.Pressed, true, true);
					}
					else if (this.checkStyle.a() == true)
					{
						JNSDT.a(g, rect, null, this.ds.a(), triState, true, item.Hot, item.Pressed, true, true);

					}
					else if (this.checkStyle.UseThemes == true)
					{
						JNSDT.a(g, rect, null, triState, item.Hot, item.Pressed, true, true, true);
					}
					else
					{
						JNSDT.a(g, rect, null, triState, true, true, true);
					}
				}
			}
		}
	}
}
