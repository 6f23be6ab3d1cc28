using System.Resources;
using System.Drawing;
using System.Globalization;

namespace Janus.Windows.Schedule
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class ResourceFile
	{
		static ResourceManager resourceMan;
		static CultureInfo resourceCulture;

		internal ResourceFile()
		{
		}

		internal static ResourceManager ResourceManager
		{ get {
			if (object.ReferenceEquals(resourceMan, null))
				resourceMan = new ResourceManager("Janus.Windows.Schedule.ResourceFile", typeof(ResourceFile).Assembly);
			return resourceMan;
		} }

		internal static CultureInfo Culture
		{ get { return resourceCulture; } set { resourceCulture = value; } }
		internal static byte[] ScheduleLicense
		{ get { object obj = ResourceManager.GetObject("ScheduleLicense", resourceCulture);
				return ((byte[])(obj)); } }
		internal static Bitmap Schedule_header
		{ get { object obj = ResourceManager.GetObject("Schedule_header", resourceCulture);
				return ((Bitmap)(obj)); } }
		internal static Bitmap Schedule_footer
		{ get { object obj = ResourceManager.GetObject("Schedule_footer", resourceCulture);
				return ((Bitmap)(obj)); } }
		internal static Bitmap Calendar_images
		{ get { object obj = ResourceManager.GetObject("Calendar_images", resourceCulture);
				return ((Bitmap)(obj)); } }
		internal static Bitmap Calendar_Navigator_Icon_Prev
		{ get { object obj = ResourceManager.GetObject("Calendar_Navigator_Icon_Prev", resourceCulture);
				return ((Bitmap)(obj)); } }
		internal static Bitmap Calendar_Navigator_Icon_Prev_Disabled
		{ get { object obj = ResourceManager.GetObject("Calendar_Navigator_Icon_Prev_Disabled", resourceCulture);
				return ((Bitmap)(obj)); } }
		internal static Bitmap Calendar_Navigator_Icon_Next
		{ get { object obj = ResourceManager.GetObject("Calendar_Navigator_Icon_Next", resourceCulture);
				return ((Bitmap)(obj)); } }
		internal static Bitmap Calendar_Navigator_Icon_Back
		{ get { object obj = ResourceManager.GetObject("Calendar_Navigator_Icon_Back", resourceCulture);
				return ((Bitmap)(obj)); } }
	}
}
