/*
 * Builder named on UICallbackInstance: it keeps any base entries and adds one child tag, named by
 * a constant, that the parser builds as UICallbackUpdatableControl.
 */
namespace Janus.Web.UI.Design
{
	using System.Web.UI;
	using System.Windows.Forms;

	///	<summary>
	///	Provides a base implementation of <see cref="ControlBuilder" /> that indicates whether a property can be persisted
	///	as a child control or as an attribute.
	///	</summary>
	internal class UICallbackInstanceBuilder: FilteredPropertiesBuilder
	{
		public UICallbackInstanceBuilder(): base()
		{
		}

		protected override void FillFilteredProperties()
		{
			base.FillFilteredProperties();
			this.filteredProperties.Add(Janus.Web.UI.UISTR.JST124, typeof(Janus.Web.UI.Callback.UICallbackUpdatableControl));
		}
	}

}
