/*
 * Holds a visual style, Standard by default, and a flag, false by default, and builds one JNSCX
 * color table from them when it is first requested.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal class JNSBH
    {
        internal Janus.Windows.GridEX.VisualStyle aju;

        internal bool ajv;

        private JNSCX colorTable;
        internal JNSBH()
        {
            this.ajv = false;
            this.aju = Janus.Windows.GridEX.VisualStyle.Standard;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal JNSCX a()
        {
            // The table is built once, so later changes to aju or ajv do not reach it.
            if (this.colorTable == null)
            {
                this.colorTable = new JNSCX(this.aju, this.ajv);
            }
            return this.colorTable;
        }
    }
}
