// The manager's tabbed MDI: with TabbedMdi on and an MDI container as its ContainerControl, the MDI child
// forms are shown as tabs in tab groups over the MDI client (UIMdiTabGroupManager). Also the panel list the
// panel wizard reads (E).
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	public partial class UIPanelManager
	{
		private bool _tabbedMdi;
		private UIMdiTabGroupManager _mdiTabGroupManager;
		private VisualStyleManager _visualStyleManager;
		private string _colorScheme = "";

		/// <summary>
		/// Whether the MDI child forms of the container form are shown as tabs.
		/// </summary>
		[DefaultValue(false)]
		public bool TabbedMdi
		{
			get { return _tabbedMdi; }
			set
			{
				if (_tabbedMdi != value)
				{
					_tabbedMdi = value;
					UpdateTabbedMdi();
				}
			}
		}

		/// <summary>
		/// The visual style manager and colour scheme the panels and the menus the manager opens (the MDI
		/// tabs' menu of open forms) take.
		/// </summary>
		[DefaultValue(null)]
		public VisualStyleManager VisualStyleManager
		{
			get { return _visualStyleManager; }
			set
			{
				if (_visualStyleManager != null)
					_visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(VisualStyleManager_ColorSchemeChanged);
				_visualStyleManager = value;
				if (_visualStyleManager != null)
					_visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(VisualStyleManager_ColorSchemeChanged);
				ApplyColorScheme();
			}
		}

		[DefaultValue("")]
		public string ColorScheme
		{
			get { return _colorScheme; }
			set { _colorScheme = value; ApplyColorScheme(); }
		}

		// The panels take the style and the Office colours of the colour scheme; the painter and the colour table
		// are made again from them.
		private void ApplyColorScheme()
		{
			JanusColorScheme scheme = GetJanusColorScheme();
			if (scheme != null)
			{
				_visualStyle = (PanelVisualStyle)System.Enum.Parse(typeof(PanelVisualStyle), scheme.VisualStyle.ToString());
				_officeColorScheme = scheme.OfficeColorScheme;
				_officeCustomColor = scheme.OfficeCustomColor;
				_office2007ColorScheme = JNSCB.a(scheme.Office2007ColorScheme);
			}
			_painter = null; _colorTable = null;
			RefreshPanels();
		}

		private void VisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			if (e.ColorScheme == null || object.ReferenceEquals(e.ColorScheme, GetJanusColorScheme()))
				ApplyColorScheme();
		}

		// Starts or stops the tab groups as TabbedMdi, the container form and its IsMdiContainer allow.
		private void UpdateTabbedMdi()
		{
			Form form = _containerControl as Form;
			bool on = _tabbedMdi && !_initializing && form != null && form.IsMdiContainer;
			if (on && _mdiTabGroupManager != null && _mdiTabGroupManager.Form != form)
			{
				_mdiTabGroupManager.Dispose();
				_mdiTabGroupManager = null;
			}
			if (on && _mdiTabGroupManager == null)
			{
				_mdiTabGroupManager = new UIMdiTabGroupManager(this, form);
				foreach (Form child in form.MdiChildren)
					_mdiTabGroupManager.AddMdiChild(child);
				_mdiTabGroupManager.RecalcLayout();
			}
			else if (!on && _mdiTabGroupManager != null)
			{
				_mdiTabGroupManager.Dispose();
				_mdiTabGroupManager = null;
			}
		}

		// Disposing the manager stops the tab groups, which let go of the MDI client and the form's events.
		protected override void Dispose(bool disposing)
		{
			if (disposing && _mdiTabGroupManager != null)
			{
				_mdiTabGroupManager.Dispose();
				_mdiTabGroupManager = null;
			}
			base.Dispose(disposing);
		}

		// The panel wizard checks a new panel's name against every panel of the manager, members of groups included.
		internal ArrayList E()
		{
			return AllPanels;
		}

		// The painter of the MDI client: its empty workspace, the background under a group's forms and its border.
		internal UIPanelOuterGroupControl CreateUIPanelOuterGroupControl()
		{
			return new UIPanelOuterGroupControl(this);
		}
	}
}
