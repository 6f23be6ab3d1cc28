/*
 * Implemented by objects that expose their GridEXTable as a read-only property.
 */
namespace Janus.Windows.GridEX
{
	internal interface ITableOwner
	{
		#region Properties

		GridEXTable Table { get; }

		#endregion
	}
}
