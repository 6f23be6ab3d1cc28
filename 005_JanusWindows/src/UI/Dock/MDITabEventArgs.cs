using System;

namespace Janus.Windows.UI.Dock
{
    #region Event Argument Classes

    /// <summary>
    /// Class MdiTabGroupEventArgs
    /// </summary>
    public class MdiTabGroupEventArgs : EventArgs
    {
        /// <summary>
        /// The group is stored as passed, with no null check, so handlers should not assume Group
        /// is non-null.
        /// </summary>
        private UIMdiTabGroup _group;
        /// <summary>
        /// The constructor is internal, so only this assembly can raise events carrying these
        /// arguments.
        /// </summary>
        internal MdiTabGroupEventArgs(UIMdiTabGroup group)
        {
            _group = group;
        }
        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <value>The group.</value>
        public UIMdiTabGroup Group
        {
            get { return _group; }
        }
    }
    /// <summary>
    /// Class MdiTabEventArgs
    /// </summary>
    public class MdiTabEventArgs : EventArgs
    {
        /// <summary>
        /// The field is not readonly, yet no member of this class assigns it after construction, so
        /// Tab stays fixed.
        /// </summary>
        private UIMdiChildTab _tab;
        internal MdiTabEventArgs(UIMdiChildTab tab)
        {
            _tab = tab;
        }
        /// <summary>
        /// Gets the tab.
        /// </summary>
        /// <value>The tab.</value>
        public UIMdiChildTab Tab
        {
            get { return _tab; }
        }
    }
    /// <summary>
    /// Class MdiTabInitializeEventArgs
    /// </summary>
    public class MdiTabInitializeEventArgs : EventArgs
    {
        /// <summary>
        /// This type has the same shape as MdiTabEventArgs but is a separate class, so handlers for
        /// the two events are not interchangeable.
        /// </summary>
        private UIMdiChildTab _tab;
        internal MdiTabInitializeEventArgs(UIMdiChildTab tab)
        {
            _tab = tab;
        }

        /// <summary>
        /// Gets the tab.
        /// </summary>
        /// <value>The tab.</value>
        public UIMdiChildTab Tab
        {
            get { return _tab; }
        } 
    }

    /// <summary>
    /// Class MdiTabClosedEventArgs
    /// </summary>
    public class MdiTabClosedEventArgs : EventArgs
    {
        private UIMdiChildTab _tab;
        internal MdiTabClosedEventArgs(UIMdiChildTab tab)
        {
            _tab = tab;
        }

        /// <summary>
        /// Gets the tab.
        /// </summary>
        /// <value>The tab.</value>
        public UIMdiChildTab Tab
        {
            get { return _tab; }
        }
    }
    #endregion
}
