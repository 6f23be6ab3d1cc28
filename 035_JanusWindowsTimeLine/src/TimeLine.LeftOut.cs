// First-commit lines that the built TimeLine cannot hold, kept here as the first commit has them.
// The project leaves this file out of the build; each piece says where it stood and why it is out.

// Design/FilterConditionEditor.cs and Design/FilterConditonEditorForm.cs opened with this using, and
// RecurrencePatternBase.cs, WorkingHourRecurrenceCalculator.cs and WorkingHourRecurrencePattern.cs with
// the next one. No part declares either namespace (CS0246), so the built files go without them.
using Janus.Windows.TimeLine.Properties;
using Janus.Windows.TimeLine.Properties;
using Janus.Windows.TimeLine.Recurrence;
using Janus.Windows.TimeLine.Recurrence;
using Janus.Windows.TimeLine.Recurrence;

namespace Janus.Windows.TimeLine
{
	// TimeLine.AppearanceAndCurrent.cs's class header. Janus.Windows.TimeLine.cs puts the same attributes on TimeLine (the
	// licence provider by its full name), and a second copy is CS0579, so TimeLine.AppearanceAndCurrent.cs keeps only the
	// Designer attribute.
	[LicenseProvider(typeof(TimeLineLicenseProvider))]
	[DefaultProperty("DataSource")]
	[ListBindable(true)]
	[ToolboxItem(true)]
	public partial class TimeLine
	{
	}
}

namespace Janus.Windows.TimeLine.Data
{
	class DataEnumConverter
	{
		// Data/DataEnumConverter.cs's conversion as the first commit has it. Janus.Data.FormatMode (012) has no
		// UseHeaderFormatStyle (CS0117), so the built copy goes without that case label.
		internal static FormatMode ConvertToFormatMode(Janus.Data.FormatMode formatMode)
		{
			switch (formatMode)
			{
				case Janus.Data.FormatMode.UseIFormattable:
					return FormatMode.UseIFormattable;
				case Janus.Data.FormatMode.UseStringFormat:
				case Janus.Data.FormatMode.UseHeaderFormatStyle:
					return FormatMode.UseStringFormat;
				case Janus.Data.FormatMode.UseDefault:
					return FormatMode.UseDefault;
				default:
					throw new InvalidEnumArgumentException();
			}
		}
	}
}
