/*
 * Internal edit state, Ready (1) or InEditOperation (2), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	internal enum EditStatus
	{
		Ready = 0x00000001,
		InEditOperation = 0x00000002
	}
}
