/*
 * A design-time URL editor for image properties. It first finds the web control that the edited
 * object belongs to, then opens the platform URL builder rooted at that control. For a format
 * style, the owner comes from mOwner.Control. For a panel, or a type descriptor that wraps one, the
 * owner is the panel's PanelManager. The picker is filtered to png, jpg, gif and bmp files and
 * returns relative URLs only.
 */
using System;

namespace Janus.Web.UI.Design
{
    using Janus.Web.UI.Dock;
    using System.ComponentModel;
    using System.Web.UI.Design;
    using System.Windows.Forms;
    using System.Web.UI;
    using System.Web.UI.WebControls;


    /// <summary>
    /// UIImageUrlEditor class.
    /// </summary>
    public class UIImageUrlEditor : ImageUrlEditor
    {
        public UIImageUrlEditor()
        {
        }

        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // When no instance is behind the property, the value comes back unchanged and no
            // dialog is shown.
            if (context.Instance != null)
            {
                WebControl currentWebControl = null;
                if (context.Instance is UIFormatStyle)
                {
                    UIFormatStyle fs = (UIFormatStyle) context.Instance;
                    if (fs.mOwner != null)
                    {
                        currentWebControl = fs.mOwner.Control;
                    }
                }
                else
                {
                    if (context.Instance is UIPanelBase || context.Instance is ICustomTypeDescriptor)
                    {
                        UIPanelBase p;
                        if (context.Instance is UIPanelBase)
                        {
                            p = (UIPanelBase) context.Instance;
                        }
                        else
                        {
                            // GetPropertyOwner(null) unwraps the descriptor. The cast throws
                            // InvalidCastException when the owner is not a UIPanelBase.
                            p = (UIPanelBase) ((ICustomTypeDescriptor) context.Instance).GetPropertyOwner(null);
                        }
                        currentWebControl = p.PanelManager;
                    }
                }

                // Also reached when a format style has no mOwner, or when a panel has no PanelManager.
                if (currentWebControl == null)
                {
                    throw new InvalidOperationException(@"Cannot locate component on your form.");
                }

                // A null value is passed as an empty string, so the builder opens with no URL
                // preselected. Its result is returned as the new property value.
                string url = UrlBuilder.BuildUrl(currentWebControl, (System.Windows.Forms.Control) null, 
                    value == null ? String.Empty : (string) value, @"Select Image", @"Image Files (*.png;*.jpg;*.gif;*.bmp)|*.png;*.jpg;*.gif;*.bmp", UrlBuilderOptions.NoAbsolute);

                return url;
            }
            else
            {
                return value;
            }
        }
    }
}
