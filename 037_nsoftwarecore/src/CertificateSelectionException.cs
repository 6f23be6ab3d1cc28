/*
 * Extends CertificateException with one more code, 10144 for no certificate selected; any other
 * code falls through to the parent's ao, so the parent's cases still apply.
 */
namespace nsoftware.core
{
	internal class CertificateSelectionException : CertificateException
	{
		internal CertificateSelectionException(int code, j2cs.ibp31d rs) : base(code, rs)
		{
		}

		public override nsoftware.core.j2cs.ibp31d ao()
		{
			if (eq == null)
			{
				switch (ep)
				{
					case 10144:
						eq = nsoftware.core.j2cs.ibp31d.a("No certificate selected.  Please select a certificate first.");
						break;
					default:
						base.ao();
						break;
				}
			}
			nsoftware.core.j2cs.ibp31d retval_1_ = eq;
			return retval_1_;
		}
	}
}
