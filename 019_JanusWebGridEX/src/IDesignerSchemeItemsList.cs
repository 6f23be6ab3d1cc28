/*
 * Designer access to scheme items by int id: read default or customized values, write customized
 * ones.
 */
namespace Janus.Web.GridEX
{
	public interface IDesignerSchemeItemsList
	{
		string GetDefaultValue(int itemID);

		string GetCustomizedValue(int itemID);

		void SetCustomizedValue(int itemID, string value);
	}
}
