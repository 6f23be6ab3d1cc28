/*
 * Template container for the template builder that discards every parsed child object.
 */
namespace Janus.Web.UI.CommandBars
{
    using System.Web.UI;

    [ControlBuilder(typeof(TemplateBuilder))]
    internal class DesignTimeCommandContainer : IParserAccessor
    {
        public DesignTimeCommandContainer()
        {
        }

        void IParserAccessor.AddParsedSubObject(object obj)
        {
        }
    }
}
