/*
 * Subclass of ibp31ez that only passes its two constructor arguments, unchanged, to the base
 * constructor.
 */
using System.Windows.Forms;


namespace nsoftware.core {
	using j2cs = nsoftware.core.j2cs.ibp31d;
	internal class ibp31s: ibp31ez {
internal ibp31s(int value, j2cs owner) : base(value, owner) {
    }
	}
}
