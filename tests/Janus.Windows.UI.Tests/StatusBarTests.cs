using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.StatusBar;
using Xunit;
using static Janus.Windows.UI.Tests.UserInput;

namespace Janus.Windows.UI.Tests
{
	// A UIStatusBar with a text panel that springs, a progress panel and a panel holding a control.
	public class StatusBarTests
	{
		[Fact]
		public void PanelsAreLaidOutAcrossTheBarAndAControlPanelHoldsItsControl()
		{
			using (Form form = new Form())
			{
				form.FormBorderStyle = FormBorderStyle.Sizable;
				form.ClientSize = new Size(600, 200);
				UIStatusBar bar = new UIStatusBar();
				bar.Dock = DockStyle.Bottom;
				CloseTrialNotice();

				UIStatusBarPanel text = new UIStatusBarPanel("Ready");
				text.AutoSize = StatusBarPanelAutoSize.Spring;
				UIStatusBarPanel progress = new UIStatusBarPanel();
				progress.PanelType = StatusBarPanelType.ProgressBar;
				progress.Width = 100;
				progress.ProgressBarValue = 40;
				UIStatusBarPanel host = new UIStatusBarPanel();
				host.PanelType = StatusBarPanelType.ControlContainer;
				host.Width = 80;
				TextBox box = new TextBox();
				host.Control = box;
				bar.Panels.Add(text);
				bar.Panels.Add(progress);
				bar.Panels.Add(host);
				form.Controls.Add(bar);
				form.Show();
				bar.Refresh();
				Application.DoEvents();

				// Left to right: the text panel takes what the fixed panels leave, then the progress and the
				// control panel at their widths, the grip of the sizable form at the right edge.
				Assert.Equal(100, progress.Bounds.Width);
				Assert.Equal(80, host.Bounds.Width);
				Assert.True(text.Bounds.Right < progress.Bounds.X && progress.Bounds.Right < host.Bounds.X);
				Assert.True(text.Bounds.Width > 300);
				Assert.True(host.Bounds.Right <= bar.ClientSize.Width - 18);
				Assert.Same(text, bar.GetPanelAt(text.Bounds.X + 5, bar.Height / 2));
				Assert.Same(progress, bar.GetPanelAt(progress.Bounds.X + 5, bar.Height / 2));

				// The control panel hosts its control in its bounds (a one-line text box keeps its own height).
				Assert.Same(bar, box.Parent);
				Assert.Equal(host.Bounds.Location, box.Location);
				Assert.Equal(host.Bounds.Width, box.Width);

				// A hidden panel gives its room to the springing one.
				int textWidth = text.Bounds.Width;
				progress.Visible = false;
				bar.Refresh();
				Application.DoEvents();
				Assert.True(text.Bounds.Width >= textWidth + 100);

				// A minimum raised above the progress value brings the value up to it.
				progress.ProgressBarMinValue = 50;
				Assert.Equal(50, progress.ProgressBarValue);

				// Panels cleared through the collection's list interface, as a collection editor clears them,
				// take their control off the bar.
				((System.Collections.IList)bar.Panels).Clear();
				Assert.Null(box.Parent);
				CloseTrialNotice();
			}
		}

		[Fact]
		public void AClickOnAPanelRaisesPanelClickWithThatPanel()
		{
			using (Form form = new Form())
			{
				form.ClientSize = new Size(600, 200);
				form.StartPosition = FormStartPosition.Manual;
				form.Location = new Point(0, 0);
				UIStatusBar bar = new UIStatusBar();
				CloseTrialNotice();
				UIStatusBarPanel text = new UIStatusBarPanel("Ready");
				text.AutoSize = StatusBarPanelAutoSize.Spring;
				UIStatusBarPanel mode = new UIStatusBarPanel("INS");
				mode.Width = 80;
				bar.Panels.Add(text);
				bar.Panels.Add(mode);
				UIStatusBarPanel clicked = null;
				bar.PanelClick += delegate(object sender, StatusBarEventArgs e) { clicked = e.Panel; };
				form.Controls.Add(bar);
				form.Show();
				Pump();

				Point p = bar.PointToScreen(new Point(mode.Bounds.X + mode.Bounds.Width / 2, bar.Height / 2));
				XDo("mousemove --sync " + p.X + " " + p.Y + " click 1");

				Assert.Same(mode, clicked);
			}
		}

		[Fact]
		public void ThePanelControlEditorClosedWithNothingPickedKeepsTheValue()
		{
			// A panel on no bar lists only the no-control entry, unselected; the drop-down is closed at once.
			UIStatusBarPanel panel = new UIStatusBarPanel("Ready");
			panel.Control = new TextBox();
			EditorHost host = new EditorHost(panel);
			Assert.Same(panel.Control, new Janus.Windows.UI.Design.StatusControlEditor().EditValue(host, host, panel.Control));
		}

		private sealed class EditorHost : System.ComponentModel.ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
		{
			private readonly object instance;
			public EditorHost(object instance) { this.instance = instance; }
			public System.ComponentModel.IContainer Container => null;
			public object Instance => instance;
			public System.ComponentModel.PropertyDescriptor PropertyDescriptor => null;
			public bool OnComponentChanging() => true;
			public void OnComponentChanged() { }
			public object GetService(System.Type serviceType) => serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { }
			public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
		}
	}
}
