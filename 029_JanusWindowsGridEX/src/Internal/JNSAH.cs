/*
 * Has no members, and the private constructor blocks instantiation from outside.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal class JNSAH {
		private JNSAH() {
		}
	}
}
