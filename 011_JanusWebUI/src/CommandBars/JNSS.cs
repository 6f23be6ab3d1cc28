/*
 * Marks a type built by TemplateBuilder whose AddParsedSubObject does nothing, so any parsed child
 * content passed to it is dropped.
 */
namespace Janus.Web.UI.CommandBars
{
	using System;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	[ ControlBuilderAttribute( typeof(TemplateBuilder) )]
	internal class JNSS : IParserAccessor
	{
		void IParserAccessor.AddParsedSubObject (Object obj) 
		{
		}
	}
}
