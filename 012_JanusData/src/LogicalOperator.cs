/*
 * Logical operators And, Or and Xor, with None as the zero value.
 */
namespace Janus.Data
{
    public enum LogicalOperator
    {
        None,
        And,
        Or,
        Xor,
    }
}
