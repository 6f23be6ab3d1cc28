using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Data
{
    internal class JNSBW
    {
        bool _AutomaticSize;
        bool _ResizeHandles;
        TextFormat designerAdater;
        internal JNSBW()
        {
            this._AutomaticSize = true;
            this._ResizeHandles = false;
        }
        // The grid's state of the data row the object is kept on: whether the row is selected, and whether its card
        // is expanded.
        bool selected;
        bool cardExpanded = true;

        internal bool a()
        {
            return this.selected;
        }

        internal void a(bool value)
        {
            this.selected = value;
        }

        internal bool b()
        {
            return this.cardExpanded;
        }

        internal void b(bool value)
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
        internal TextFormat DesignerAdapter
        {
            get { return this.designerAdater; }
            set { this.designerAdater = value; }
        }

    }
}
