/*
 * Internal contract through which an edit box scheme client exposes its WebControl.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.EditControls.Internal
{
    internal interface IEditBoxSchemeClient
    {
        WebControl Control { get; }
    }
}
