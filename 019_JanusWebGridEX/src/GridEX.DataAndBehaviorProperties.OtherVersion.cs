using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
        internal string GetLoadingTemplate()
        {
            return HttpUtility.HtmlEncode(string.Format(this.afb, this.BuiltInTexts[GridEXBuiltInText.CallBackLoadingText], this.GetCallBackLoadingImageUrl()));
        }

        internal string GetBlankTemplate()
        {
            return HttpUtility.HtmlEncode(string.Format(this.afb, "\n\n\n\n\n\n", this.GetCallBackLoadingImageUrl()));
        }

        internal string GetFilteringTemplate()
        {
            return HttpUtility.HtmlEncode(string.Format(this.afb, this.BuiltInTexts[GridEXBuiltInText.CallBackFilteringText], this.GetCallBackLoadingImageUrl()));
        }

        internal string GetUpdatingTemplate()
        {
            return HttpUtility.HtmlEncode(string.Format(this.afb, this.BuiltInTexts[GridEXBuiltInText.CallBackUpdatingText], this.GetCallBackLoadingImageUrl()));
        }

        internal string GetProcessingTemplate()
        {
            return HttpUtility.HtmlEncode(string.Format(this.afb, this.BuiltInTexts[GridEXBuiltInText.CallBackProcessingText], this.GetCallBackLoadingImageUrl()));
        }

        internal string GetDropDownButtonImageUrl()
        {
            if (string.IsNullOrEmpty(this.aff))
            {
                if (string.IsNullOrEmpty(this.DropDownButtonImage))
                {
                    this.aff = this.ResolveClientUrl(GridEX.aen);
                }
                else
                {
                    this.aff = this.DropDownButtonImage;
                }
            }
            return this.aff;
        }
	}
}
