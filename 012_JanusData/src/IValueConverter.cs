/*
 * Converts values to display text and parses text back into values.
 */
namespace Janus.Data
{
    public interface IValueConverter
    {
        #region Methods

        string FormatValue(object value);
        object ParseText(string text);
        #endregion
    }
}
