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

            // The time line's pages in a print preview, and its designer dialog.
            System.Windows.Forms.Button preview = new System.Windows.Forms.Button();
            preview.Name = "timeLinePreviewButton";
            preview.Text = "TimeLine print preview";
            preview.Size = new System.Drawing.Size(160, 32);
            preview.Click += delegate
            {
                Janus.Windows.TimeLine.TimeLinePrintDocument document = new Janus.Windows.TimeLine.TimeLinePrintDocument();
                document.TimeLine = timeLine1;
                using (System.Windows.Forms.PrintPreviewDialog dialog = new System.Windows.Forms.PrintPreviewDialog())
                {
                    dialog.Document = document;
                    dialog.ShowDialog(this);
                }
            };
            samplesPanel.Controls.Add(preview);
            System.Windows.Forms.Button designer = new System.Windows.Forms.Button();
            designer.Name = "timeLineDesignerButton";
            designer.Text = "TimeLine designer";
            designer.Size = new System.Drawing.Size(160, 32);
            designer.Click += delegate { Janus.Windows.TimeLine.Design.DesignHelper.ShowTimeLineDesigner(timeLine1); };
            samplesPanel.Controls.Add(designer);
        }
    }
}
