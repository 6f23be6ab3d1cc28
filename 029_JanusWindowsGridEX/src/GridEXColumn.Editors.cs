// Called by the grid's designer page (Design/Designer/JNSFC), column wizard (003 Design/ColumnWizardForm) and
// value list designer (002 Design/ValueListDesigner).
using System.ComponentModel;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXColumn
	{
		/// <summary>
		/// Attaches an item the designer is editing to the collection it will join, so that its table is known while
		/// its properties are edited (null detaches it again before it is added: a collection takes no item that
		/// already has a parent).
		/// </summary>
		internal void SetCollection(JanusCollectionBase collection)
		{
			this.BaseSetParentCollection(collection);
		}

		/// <summary>
		/// Gets or sets how the column's values are formatted for display (with IFormattable, String.Format, the
		/// input mask, or ToString): the field's format mode of Janus.Data, whose members stand in the same order.
		/// The value list designer sets it on its preview grid.
		/// </summary>
		[DefaultValue(FormatMode.UseIFormattable)]
		[Description("Determines how the values of the column are formatted for display.")]
		public FormatMode FormatMode
		{
			get { return (FormatMode)(int)this.BaseFormatMode; }
			set { this.BaseFormatMode = (Janus.Data.FormatMode)(int)value; }
		}
	}
}
