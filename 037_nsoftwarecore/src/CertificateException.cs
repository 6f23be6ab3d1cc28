/*
 * Maps numeric certificate error codes to fixed message text, building each message through
 * ibp31d.a from a switch on ep. The message is chosen on the first ao call that finds eq null, and
 * every later call returns that same value. Codes without a case are handed to the base class's
 * ao.
 */
namespace nsoftware.core
{
	internal class CertificateException : ibp31ez
	{
		internal CertificateException(int code, nsoftware.core.j2cs.ibp31d rs) : base(code, rs)
		{
		}

		internal CertificateException(int code) : base(code, null)
		{
		}
		public override nsoftware.core.j2cs.ibp31d ao()
		{
			// A value already in eq is kept, so it takes precedence over the switch.
			if (eq == null)
			{
				switch (ep)
				{
					case 10270:
						eq = nsoftware.core.j2cs.ibp31d.a("to implement");
						break;
					case 10271:
						eq = nsoftware.core.j2cs.ibp31d.a("The certificate store could not be opened.");
						break;
					case 10272:
						eq = nsoftware.core.j2cs.ibp31d.a("The certificate could not be found.");
						break;
					case 10273:
						eq = nsoftware.core.j2cs.ibp31d.a("to implement");
						break;
					case 10274:
						eq = nsoftware.core.j2cs.ibp31d.a("Can't get certificate chain");
						break;
					case 10275:
						eq = nsoftware.core.j2cs.ibp31d.a("to implement");
						break;
					case 10276:
						eq = nsoftware.core.j2cs.ibp31d.a("to implement");
						break;
					case 10283:
						eq = nsoftware.core.j2cs.ibp31d.a("to implement");
						break;
					case 10284:
						eq = nsoftware.core.j2cs.ibp31d.a("to implement");
						break;
					case 10279:
						eq = nsoftware.core.j2cs.ibp31d.a("to implement");
						break;
					case 10280:
						eq = nsoftware.core.j2cs.ibp31d.a("The certificate could not be decoded");
						break;
					case 10281:
						eq = nsoftware.core.j2cs.ibp31d.a("Cannot find the security provider.");
						break;
					default:
						// For an unlisted code such as 10277, the return value of base.ao() is
						// discarded and eq is read after the call.
						base.ao();
						break;
				}
			}
			nsoftware.core.j2cs.ibp31d retval_1_ = eq;
			return retval_1_;
		}
	}
}
