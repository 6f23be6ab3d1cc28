using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    #region Event Argument Classes

    /// <summary>
    /// A panel action that a handler may cancel (closing a panel).
    /// </summary>
    public class PanelActionCancelEventArgs : PanelActionEventArgs
    {
        private bool _cancel;

        internal PanelActionCancelEventArgs(UIPanelBase panel) : base(panel)
        {
        }

        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }

    /// <summary>
    /// A panel dropped on another place of the layout.
    /// </summary>
    public class PanelDragDropEventArgs : PanelActionEventArgs
    {
        private readonly Point _location;

        internal PanelDragDropEventArgs(UIPanelBase panel, Point location) : base(panel)
        {
            _location = location;
        }

        /// <summary>
        /// Where the panel was dropped, in screen coordinates.
        /// </summary>
        public Point Location
        {
            get { return _location; }
        }
    }

    /// <summary>
    /// The panel a group shows is changing; a handler may keep the current one.
    /// </summary>
    public class GroupSelectedPanelChangingEventArgs : CancelEventArgs
    {
        private readonly UIPanelGroup _group;
        private readonly UIPanelBase _panel;

        internal GroupSelectedPanelChangingEventArgs(UIPanelGroup group, UIPanelBase panel)
        {
            _group = group;
            _panel = panel;
        }

        public UIPanelGroup Group
        {
            get { return _group; }
        }

        /// <summary>
        /// The panel about to be shown.
        /// </summary>
        public UIPanelBase Panel
        {
            get { return _panel; }
        }
    }

    /// <summary>
    /// A group shows another panel.
    /// </summary>
    public class GroupSelectedPanelChangedEventArgs : EventArgs
    {
        private readonly UIPanelGroup _group;
        private readonly UIPanelBase _panel;

        internal GroupSelectedPanelChangedEventArgs(UIPanelGroup group, UIPanelBase panel)
        {
            _group = group;
            _panel = panel;
        }

        public UIPanelGroup Group
        {
            get { return _group; }
        }

        public UIPanelBase Panel
        {
            get { return _panel; }
        }
    }

    /// <summary>
    /// The tab of an MDI child form is closing; a handler may keep it open.
    /// </summary>
    public class MdiTabClosingEventArgs : MdiTabEventArgs
    {
        private bool _cancel;

        internal MdiTabClosingEventArgs(UIMdiChildTab tab) : base(tab)
        {
        }

        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }

    /// <summary>
    /// A mouse action on the tab of an MDI child form.
    /// </summary>
    public class MdiTabMouseEventArgs : MdiTabEventArgs
    {
        private readonly MouseButtons _button;
        private readonly Point _location;

        internal MdiTabMouseEventArgs(UIMdiChildTab tab, MouseButtons button, Point location) : base(tab)
        {
            _button = button;
            _location = location;
        }

        public MouseButtons Button
        {
            get { return _button; }
        }

        /// <summary>
        /// Where the mouse is, in the tab group's coordinates.
        /// </summary>
        public Point Location
        {
            get { return _location; }
        }
    }

    /// <summary>
    /// A new group of MDI tabs was made.
    /// </summary>
    public class MdiTabGroupCreatedEventArgs : MdiTabGroupEventArgs
    {
        internal MdiTabGroupCreatedEventArgs(UIMdiTabGroup group) : base(group)
        {
        }
    }

    /// <summary>
    /// An MDI child form named in a layout is to be opened again; a handler supplies it.
    /// </summary>
    public class RestoreMdiChildFormEventArgs : EventArgs
    {
        private readonly string _key;
        private Form _form;

        internal RestoreMdiChildFormEventArgs(string key)
        {
            _key = key;
        }

        /// <summary>
        /// The name the layout keeps for the form.
        /// </summary>
        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// The form to show for the key, set by the handler.
        /// </summary>
        public Form Form
        {
            get { return _form; }
            set { _form = value; }
        }
    }

    #endregion
}
