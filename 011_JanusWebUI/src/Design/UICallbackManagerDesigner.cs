/*
 * Design-time support for the callback manager: when the control has no HTML to show, the designer
 * renders a dashed grey placeholder box with its caption.
 */
namespace Janus.Web.UI.Design
{
    using System.Web.UI.Design;

    public class UICallbackManagerDesigner : ControlDesigner
    {
        public UICallbackManagerDesigner()
        {
        }

        protected override string GetEmptyDesignTimeHtml()
        {
            string html = "<div style=\"background:transparent; cursor: pointer; border: 1px dashed gray; width: 120px; height:70px; color:gray; text-align:center; vertical-align:middle; font-size: 11px; font-family: Tahoma;\">UI Callback Manager</div>";
            return base.CreatePlaceHolderDesignTimeHtml(html);
        }
    }
}
