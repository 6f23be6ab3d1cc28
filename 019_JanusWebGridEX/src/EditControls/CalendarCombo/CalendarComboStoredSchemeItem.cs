/*
 * A stored style-scheme entry for the date-picker dropdown editor that adds no members and passes
 * its id and CSS class unchanged to the base constructor.
 */
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing.Text;
using System.Xml.Serialization;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	public class CalendarComboStoredSchemeItem:StoredSchemeItem
	{
		public CalendarComboStoredSchemeItem(int id, string css):base(id, css)
		{}
	}
}
