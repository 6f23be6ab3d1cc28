using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using JanusWindowsVisualStyle = Janus.Windows.Common.VisualStyle;

// ScrollableBase.DrawBorder of 033 ScrollableBase.cs as the first commit holds it: nothing calls it, and its
// parameter type ScheduleDrawArgs stands in no part. Left out of the build.
namespace Janus.Windows.Schedule
{
    public partial class ScrollableBase
    {
        internal void DrawBorder(Graphics Graph, ScheduleDrawArgs drawArgs)
        {
            Rectangle rect = base.ClientRectangle;

            if ((this.ThemedAreas & ThemedArea.ControlBorder) == ThemedArea.ControlBorder
                && drawArgs != null && GetBorderStyle() != BorderStyle.None)
            {
                VisualStyle style = visualStyleAreas.ControlBorderStyle;

                if (style == VisualStyle.Default)
                {
                    style = this.VisualStyle;
                }

                if (ScheduleHelper.UseVisualStyleManagerSupport(style))
                {
                    Pen borderFlatPen = new Pen(drawArgs.FlatBorderColor);
                    rect = ScheduleHelper.BorderStyleRectangle(Graph, borderFlatPen, rect);
                    borderFlatPen.Dispose();
                    borderFlatPen = null;
                }
                else
                {
                    rect = ScheduleHelper.BorderStyleRectangle(Graph, drawArgs.WindowsXPBorderPen(), rect);
                    ScheduleHelper.BorderStyleRectangle(Graph, SystemPens.ControlLightLight, rect);
                }
            }
            else
            {
                ScheduleHelper.BorderStyleRectangle(Graph, scrollBarStyle, rect, GetBorderStyle());
            }
        }
    }
}
