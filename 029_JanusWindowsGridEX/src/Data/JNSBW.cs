using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Data
{
    internal class JNSBW
    {
        bool _AutomaticSize;
        bool _ResizeHandles;
        JNSDQ designerAdater;
        internal JNSBW()
        {
            this._AutomaticSize = true;
            this._ResizeHandles = false;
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
        internal JNSDQ DesignerAdapter
        {
            get { return this.designerAdater; }
            set { this.designerAdater = value; }
        }

    }
}
