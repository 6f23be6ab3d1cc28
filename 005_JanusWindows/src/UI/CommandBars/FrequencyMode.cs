/*
 * Command frequency modes; AlwaysFrequent is zero, the field default.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum FrequencyMode
    {
        AlwaysFrequent,
        AlwaysInfrequent,
        Frequent,
        Infrequent
    }
}
