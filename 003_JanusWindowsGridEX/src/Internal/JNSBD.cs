/*
 * Value type holding four public integers named First through Fourth; copies are independent.
 */
namespace Janus.Windows.GridEX.Internal
{
	/// <exclude />
    internal struct JNSBD
    {
		public int First;

		public int Second;

		public int Third;

		public int Fourth;
    }
}
