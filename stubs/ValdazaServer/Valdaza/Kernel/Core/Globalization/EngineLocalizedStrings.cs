// Stand-in for the server's formatted engine error messages.
using System;

namespace Valdaza.Kernel.Core.Globalization
{
	public class EngineLocalizedStrings : EngineLocalizedStringsBase
	{
		public const string ERR_LAYOUT_LOAD_FAIL = "Layout load failed";
		public const string ERR_MISSING_LAYOUT_TYPE = "Missing layout type";

		public static string ERR_MISSING_ATTRIBUTE_ON(string attribute, string element) { return ERR_MISSING_ATTRIBUTE + attribute + " on " + element; }
	}
}
