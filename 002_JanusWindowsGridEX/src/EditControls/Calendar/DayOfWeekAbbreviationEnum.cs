/*
 * Two ways to shorten day names: first letter or abbreviated name.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal enum DayOfWeekAbbreviationEnum
    {
        UseFirstLetter,
        UseAbbreviatedName
    }
}
