/*
 * Accepts markup parsed through a TemplateBuilder but keeps none of it, dropping each parsed
 * sub-object.
 */
namespace Janus.Web.GridEX
{
    using System.Web.UI;
    using System.Web.UI.WebControls;

    [ControlBuilder(typeof(TemplateBuilder))]
    internal class DesignTimeTemplateContent : IParserAccessor
    {
        // Methods
        public DesignTimeTemplateContent()
        {
        }

        /// <summary>
        /// Implemented explicitly, so the parser reaches it only through an IParserAccessor
        /// reference.
        /// </summary>
        void IParserAccessor.AddParsedSubObject(object obj)
        {
        }
    }

}
