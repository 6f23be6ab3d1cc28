/*
 * Lets a designer read default and customized text for each GridEXBuiltInText id.
 */
namespace Janus.Web.GridEX
{
	public interface IDesignerBuiltInTextList
	{
		string GetDefaultValue(GridEXBuiltInText textID);

		string GetCustomizedValue(GridEXBuiltInText textID);
	}
}
