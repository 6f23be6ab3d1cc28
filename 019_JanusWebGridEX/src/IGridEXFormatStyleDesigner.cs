/*
 * Designer contract to get or set an untyped owner object.
 */
namespace Janus.Web.GridEX
{
	public interface IGridEXFormatStyleDesigner
	{
		object GetOwner();

		void SetOwner(object owner);
	}
}
