/*
 * Holds one grid row's flags and a TextFormat reference as plain fields behind getter and setter
 * pairs, with no validation or side effects. The constructor turns automatic sizing on and resize
 * handles off. The card-expanded flag starts true and the selected flag starts false, from their
 * field initializers.
 */
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Data
{
    internal class GridRowState
    {
        /// <summary>
        /// Starts true in the constructor, so automatic sizing is on until a caller clears it.
        /// </summary>
        bool _AutomaticSize;
        bool _ResizeHandles;
        /// <summary>
        /// Null until DesignerAdapter is assigned; nothing in this class creates one.
        /// </summary>
        TextFormat designerAdater;
        internal GridRowState()
        {
            this._AutomaticSize = true;
            this._ResizeHandles = false;
        }
        // The grid's state of the data row the object is kept on: whether the row is selected, and whether its card
        // is expanded.
        bool selected;
        bool cardExpanded = true;

        internal bool IsSelected()
        {
            return this.selected;
        }

        internal void SetSelected(bool value)
        {
            this.selected = value;
        }

        internal bool IsCardExpanded()
        {
            return this.cardExpanded;
        }

        internal void SetCardExpanded(bool value)
        {
            this.cardExpanded = value;
        }

        internal bool ResizeHandles
        {
            get { return _ResizeHandles; }
            set { _ResizeHandles = value; }
        }

        internal bool AutomaticSize
        {
            get { return this._AutomaticSize; }

            set { this._AutomaticSize = value; }
        }
        /// <summary>
        /// Stores whatever TextFormat is assigned, null included, and hands the same reference
        /// back.
        /// </summary>
        internal TextFormat DesignerAdapter
        {
            get { return this.designerAdater; }
            set { this.designerAdater = value; }
        }

    }
}
