// The grid's colour-scheme helper GridEXScheme under the names its readable users call: the class of a scheme element,
// the scheme look (colours) applied to a style, the address of a scheme resource.
namespace Janus.Web.GridEX.Internal
{
	internal partial class GridEXScheme
	{
		public string GetClassName(GridEXSchemeElement element)
		{
			return this.a(element);
		}

		public string ApplyStyle(GridEXSchemeElement element)
		{
			return this.a(element);
		}

		public void ApplyStyle(GridEXFormatStyle formatStyle, GridEXSchemeElement element)
		{
			this.a(formatStyle, element);
		}

		public string GetImageUrl(string resourceName)
		{
			return this.a(resourceName);
		}

		public void GetColors(GridEXFormatStyle formatStyle, GridEXSchemeElement element)
		{
			this.a(formatStyle, element);
		}
	}
}
