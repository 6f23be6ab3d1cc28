using System;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private Janus.Windows.TimeLine.TimeLine timeLine1;

        // The Gantt-like time line: a few unbound items on a two-tier timescale (weeks over days) starting a
        // few days before today; an item is selected by a click and its text edited in place with F2.
        private void AddTimeLineSample()
        {
            timeLine1 = new Janus.Windows.TimeLine.TimeLine();
            timeLine1.Name = "timeLine1";
            timeLine1.Size = new System.Drawing.Size(520, 220);
            DateTime today = DateTime.Today;
            timeLine1.FirstDate = today.AddDays(-2);
            timeLine1.Items.Add(new Janus.Windows.TimeLine.TimeLineItem(today, today.AddDays(2), "Planning"));
            timeLine1.Items.Add(new Janus.Windows.TimeLine.TimeLineItem(today.AddDays(1), today.AddDays(4), "Design"));
            timeLine1.Items.Add(new Janus.Windows.TimeLine.TimeLineItem(today.AddDays(3), today.AddDays(6), "Build"));
            AddSample(timeLine1);
        }
    }
}
