/*
 * Lets a designer pick an image URL for a property of a UIFormatStyle or a panel through the URL
 * builder dialog. The dialog needs a WebControl to resolve paths against, so EditValue first finds
 * one: the style's owner control, or the PanelManager of a panel. The panel is reached directly or
 * through a type descriptor wrapper.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Janus.Web.UI.Dock;

namespace Janus.Web.UI.Design
{
	public class UIImageUrlEditor : ImageUrlEditor
	{
		public UIImageUrlEditor():base()
		{
		}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context.Instance != null)
            {
                WebControl control = null;
                if (context.Instance is UIFormatStyle)
                {
                    UIFormatStyle uitps = ((UIFormatStyle)context.Instance);
                    if (uitps.OwnerControl != null)
                    {
                        control = uitps.OwnerControl.Control;
                    }
                }
                else if (context.Instance is UIPanelBase ||
                    context.Instance is ICustomTypeDescriptor)
                {
                    UIPanelBase panel;
                    if (context.Instance is UIPanelBase)
                    {
                        panel = (UIPanelBase)context.Instance;
                    }
                    else
                    {
                        // A wrapper such as a property-grid descriptor exposes the real panel
                        // through GetPropertyOwner.
                        panel = (UIPanelBase)((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(null);
                    }
                    control = panel.PanelManager;
                }

                if (control == null)
                {
                    throw new InvalidOperationException("Control is null!,Control");
                }

                // A null value opens the dialog with an empty URL. The filter offers GIF, JPEG,
                // PNG and SWF files or all files, and NoAbsolute asks for a URL that is not
                // absolute.
                string url = UrlBuilder.BuildUrl(control, null, (value == null ? String.Empty : (string)value),
                    "Image_Files(*.gif, *.jpg, *.png, *.swf)|*.gif; *.jpg; *.png; *.swf|All_Files (*.*)|*.*",
                    String.Empty, UrlBuilderOptions.NoAbsolute);

                return url;
            }

            return value;
        }
    }
}
