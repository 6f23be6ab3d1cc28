/*
 * Design-time support for Schedule that replaces the Dock and BackgroundImage entries in the
 * property grid with descriptors for this designer's private properties, which read and write the
 * same values on the designed Schedule.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
namespace Janus.Windows.Schedule.Design
{
	public partial class ScheduleDesigner : ParentControlDesigner
	{
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);
			// Set after the base call so these entries overwrite any the base filtering left under
			// the same keys.
			properties["Dock"] = TypeDescriptor.CreateProperty(typeof(ScheduleDesigner), "Dock", typeof(DockStyle), new Attribute[0]);
			properties["BackgroundImage"] = TypeDescriptor.CreateProperty(typeof(ScheduleDesigner), "BackgroundImage", typeof(Image), new Attribute[0]);
		}
		private DockStyle Dock
		{
			get
			{
				return ((Schedule)Control).Dock;
			}
			set
			{
				((Schedule)Control).Dock = value;
			}
		}
		private Image BackgroundImage
		{
			get
			{
				return ((Schedule)Control).BackgroundImage;
			}
			set
			{
				((Schedule)Control).BackgroundImage = value;
			}
		}
	}
}
