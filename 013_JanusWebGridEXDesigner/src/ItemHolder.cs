/*
 * Wraps one private JNSK field that GetItem exposes read-only; the constructor takes no arguments
 * and sets nothing.
 */
using System.Windows.Forms;
using Janus.Web.GridEX.Designer.Internal;
using Janus.Web.GridEX.Designer.Design;
namespace Janus.Web.GridEX.Designer
{
	internal class ItemHolder
	{
        private JNSK item;
        #region Métodos Públicos
        internal ItemHolder()
        { }
       
        [global::System.Runtime.CompilerServices.SpecialName]
        internal JNSK GetItem()
        {
            return item;
        }

        #endregion
		
	}
}
