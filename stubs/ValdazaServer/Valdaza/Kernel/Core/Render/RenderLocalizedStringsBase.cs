// Stand-in for the server's render error messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Render
{
	public static class RenderLocalizedStringsBase
	{
		public const string ERR_DECIMAL = "The value must be a decimal number";
		public const string ERR_NUMBER = "The value must be a number";
		public const string ERR_POSITIVE = "The value must be positive";
		public const string ERR_IMAGE_FILE_NOT_FOUND = "Image file not found: {0}";
		public const string ERR_MISSING_DEFIMG = "missMode 'default' needs a defImg key";
		public const string ERR_PAGE_NOT_FOUND = "Page not found: {0}";
	}
}
