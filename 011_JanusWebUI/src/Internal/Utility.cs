using System;
using System.Security;
using System.Security.Permissions;

namespace Janus.Web.UI.Internal
{
	internal sealed class Utility
	{
		public static int PixelValue(System.Web.UI.WebControls.Unit unit)
		{
			// Only pixel units are used for widths: client script cannot convert
			// other unit types when parsing the value with parseInt.
            if(unit.IsEmpty || unit.Type != System.Web.UI.WebControls.UnitType.Pixel)
				return 0;
			else
				return (int)unit.Value;
		}
		
		public static int PercentValue(System.Web.UI.WebControls.Unit unit)
		{
            if (unit.IsEmpty || unit.Type != System.Web.UI.WebControls.UnitType.Percentage)
				return 0; 
			else
				return (int)unit.Value;
		}
		public static string IndexedName(string name, int index)
		{
			return  string.Format("{0}{1}", name, index);
		}


		public static void ReplaceDashes(ref string tagName)
		{
			// remove any '-' in the tag name
			tagName = tagName.Replace('-', '_');
		}
		public static void MarkDirty(System.Web.UI.StateBag state)
		{
			if(state == null)
				return;
			System.Collections.ICollection x = state.Keys;
			foreach (String key in x)
			state.SetItemDirty(key, true);
		}

		public static byte[] ReadFile(string path)
		{
			// read in file
			System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			byte[] bytes = new byte[(int)fs.Length];
			fs.Read(bytes, 0, bytes.Length);
			fs.Close();
			return bytes;
		}
	}
}
