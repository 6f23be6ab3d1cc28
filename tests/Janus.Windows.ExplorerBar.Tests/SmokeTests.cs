using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.ExplorerBar;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.ExplorerBar.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void Smoke()
		{
			Timer closer = new Timer { Interval = 200 };
			closer.Tick += (s, e) =>
			{
				List<Form> open = new List<Form>();
				foreach (Form f in Application.OpenForms) open.Add(f);
				foreach (Form f in open)
					if (f.GetType().FullName == "Janus.Windows.ExplorerBar.Design.NoLicense")
						((Button)f.AcceptButton).PerformClick();
			};
			closer.Start();
			Form form = new Form();
			ExplorerBar bar = new ExplorerBar { Dock = DockStyle.Fill };
			ExplorerBarGroup g = new ExplorerBarGroup("Tasks");
			g.Items.Add(new ExplorerBarItem("One"));
			g.Items.Add(new ExplorerBarItem("Two"));
			bar.Groups.Add(g);
			form.ClientSize = new Size(200, 300);
			form.Controls.Add(bar);
			form.Show();
			Application.DoEvents();
			Console.WriteLine("group header " + g.HeaderBounds + " item " + g.Items[0].Bounds);
			Bitmap b = new Bitmap(200, 300);
			bar.DrawToBitmap(b, new Rectangle(0, 0, 200, 300));
			b.Save("/tmp/eb.png");
			form.Close();
		}
	}
}
