/*
 * Modal design-time editor for SuperTipSettings values. EditValue looks among the designer's
 * extender providers for the JanusSuperTip whose site name ends the property's display name. If
 * none is found, it builds a new JanusSuperTip carrying the settings' image list. It then opens
 * SuperTipEditorForm on the settings and, on OK, returns them and raises the component change
 * notifications.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Janus.Windows.Common.Design
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class SuperTipSettingsEditor : UITypeEditor {
		public SuperTipSettingsEditor() {
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			if (context != null && context.Instance != null && provider != null) {
				IExtenderListService extenderListService = provider.GetService(typeof(IExtenderListService)) as IExtenderListService;
				JanusSuperTip jst = null;
				if (extenderListService != null) {
					IExtenderProvider[] ieps = extenderListService.GetExtenderProviders();
					// Upper-casing both sides makes the suffix match case-insensitive.
					string prop = context.PropertyDescriptor.DisplayName;
					prop = prop.ToUpper();
					foreach (IExtenderProvider iep in ieps) {
						jst = iep as JanusSuperTip;
						if (jst != null && prop.EndsWith(jst.Site.Name.ToUpper())) break;
					}
				}
				SuperTipSettings sts = value as SuperTipSettings;
				// A null value gets new settings, so the form always has an object to edit.
				if (sts == null)
					sts = new SuperTipSettings();
				if (jst == null) {
					jst = new JanusSuperTip();
					// A new JanusSuperTip takes images only from the settings' own
					// ImageListProvider.
					if (sts.ImageListProvider != null)
						jst.ImageList = sts.ImageListProvider.ImageList;
				}
				SuperTipEditorForm form = new SuperTipEditorForm();
				if (form.ShowEditor(context, provider, jst, sts) == DialogResult.OK) {
					value = sts;
					// OnComponentChanged is raised only when OnComponentChanging returns true; any
					// other dialog result returns the original value.
					if (context.OnComponentChanging()) {
						context.OnComponentChanged();
					}
				}
			}
			return value;
		}
	}
}
