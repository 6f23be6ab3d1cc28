/*
 * Discards every parsed child object, so markup nested inside is dropped; TemplateBuilder parses
 * its content.
 */
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.UI.Dock {
	[
		ControlBuilder(typeof(TemplateBuilder))
	]
	internal class JNSF : IParserAccessor {
		public JNSF() {}
		void IParserAccessor.AddParsedSubObject(object obj) {}		
	}
}
