/*
 * Maps numeric XML parser error codes held in ep to messages, building each message once in ao and
 * handing unlisted codes to the base class.
 */
namespace nsoftware.core
{
	internal class ibp31et:ibp31ez {
		internal ibp31et(int errID):base(errID, null)
		{
			
		}
		public override nsoftware.core.j2cs.ibp31d ao()
		{
			// The message is built only while eq is null, so later calls return it unchanged.
			if (eq == null) {
				switch (ep) {
					
					case 10201:
						eq = nsoftware.core.j2cs.ibp31d.a("Unbalanced element tag.");
						// Code 10201 is rewritten to 201 after its message is set; the other
						// listed codes keep their value.
						ep = 201;
						break;
					
					case 202:
						eq = nsoftware.core.j2cs.ibp31d.a("Unknown element prefix (can't find namespace).");
						break;
					
					case 203:
						eq = nsoftware.core.j2cs.ibp31d.a("Unknown attribute prefix (can't find namespace).");
						break;
					
					case 204:
						eq = nsoftware.core.j2cs.ibp31d.a("Invalid XML markup.");
						break;
					
					case 205:
						eq = nsoftware.core.j2cs.ibp31d.a("Invalid end state for parser..");
						break;
					
					case 206:
						eq = nsoftware.core.j2cs.ibp31d.a("Document contains unbalanced elements.");
						break;
					
					case 207:
						eq = nsoftware.core.j2cs.ibp31d.a("Invalid XPath.");
						break;
					
					case 208:
						eq = nsoftware.core.j2cs.ibp31d.a("No such child.");
						break;
					
					case 209:
						eq = nsoftware.core.j2cs.ibp31d.a("Top element does not match start of path.");
						break;
					
					case 210:
						eq = nsoftware.core.j2cs.ibp31d.a("DOM tree unavailable (set BuildDOM to true and reparse).");
						break;
					default: 
						// The base result is discarded; the method returns whatever eq holds
						// afterwards.
						base.ao();
						break;
					
				}
			}
			return eq;
		}
	}
}
