/*
 * Two choices for day-name abbreviation: UseFirstLetter or UseAbbreviatedName.
 */
namespace Janus.Windows.TimeLine
{
	public enum DayOfWeekAbbreviation
	{
		UseFirstLetter,
		UseAbbreviatedName
	}
}
