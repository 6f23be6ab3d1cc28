// The tab of one MDI child form in a UIMdiTabGroup.
// (UIMdiTabGroup, UIMdiTabGroupManager, MdiTabInfo, the MDI tab event args, the panel painters).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	public class UIMdiChildTab : IDisposable
	{
		private Form _form;
		private UIMdiTabGroup _group;

		internal UIMdiChildTab(Form form)
		{
			if (form == null)
				throw new ArgumentNullException("form");
			this._form = form;
		}

		/// <summary>
		/// The MDI child form the tab stands for.
		/// </summary>
		public Form Form
		{
			get { return this._form; }
		}

		/// <summary>
		/// The tab's text: the form's caption.
		/// </summary>
		public string Text
		{
			get { return this._form.Text; }
		}

		/// <summary>
		/// The group that shows the tab, or null.
		/// </summary>
		public UIMdiTabGroup TabGroup
		{
			get { return this._group; }
		}

		internal void SetTabGroup(UIMdiTabGroup group)
		{
			this._group = group;
		}

		/// <summary>
		/// The size of the form's icon on the tab, or empty when the form shows none.
		/// </summary>
		internal Size GetIconSize()
		{
			if (this._form.Icon == null || !this._form.ShowIcon)
				return Size.Empty;
			return new Size(16, 16);
		}

		/// <summary>
		/// The room of the close button drawn on the tab.
		/// </summary>
		// The panel that holds the tab's form, if a panel does (a plain MDI child has none).
		internal UIPanelBase DockControl
		{
			get
			{
				for (Control c = this._form.Parent; c != null; c = c.Parent)
				{
					if (c is UIPanelBase)
						return (UIPanelBase)c;
				}
				return null;
			}
		}

		internal Size CloseButtonSize
		{
			get { return new Size(16, 16); }
		}

		/// <summary>
		/// The form's icon as the painters draw it on the tab.
		/// </summary>
		internal Janus.Windows.UI.Dock.Internal.PanelIcon GetImageHolder()
		{
			Janus.Windows.UI.Dock.Internal.PanelIcon icon = new Janus.Windows.UI.Dock.Internal.PanelIcon();
			if (!this.GetIconSize().IsEmpty)
				icon.Icon = this._form.Icon;
			return icon;
		}

		/// <summary>
		/// Releases the tab (when the tabbed MDI is turned off or its group goes): it leaves its group,
		/// and the form stays open as a plain MDI child.
		/// </summary>
		public void Dispose()
		{
			this._group = null;
		}
	}
}
