/*
 * Selection modes where NoSelection is 3, after single (1) and multiple (2).
 */
namespace Janus.Web.GridEX
{
	public enum SelectionMode
	{
		SingleSelection = 0x00000001,
		MultipleSelection = 0x00000002,
		NoSelection = 0x00000003
	}
}
