using System.Web.UI;

namespace Janus.Web.UI.Dock
{
	/// <summary>
	/// Default builder for UIPanelStateBase.
	/// </summary>
	[ControlBuilderAttribute(typeof(TemplateBuilder))]
	internal class DefaultStateBuilder : IParserAccessor
	{
		/// <summary>
		/// Create a new DefaultStateBuilder object.
		/// </summary>
		public DefaultStateBuilder()
		{
		}

		void System.Web.UI.IParserAccessor.AddParsedSubObject(object obj)
		{
			
			// no op
		}
	}
}
