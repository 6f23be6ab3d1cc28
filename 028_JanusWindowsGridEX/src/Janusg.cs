/*
 * Declares an internal interface with two overloads and a bool-taking delegate.
 */
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	internal interface Janusb
	{
		void a(bool value);
		void a();
	}

	internal delegate void Janusg(bool value);
}
