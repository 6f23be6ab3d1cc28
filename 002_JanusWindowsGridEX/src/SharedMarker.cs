/*
 * Declares an empty internal class with only a parameterless constructor.
 */
using System.Windows.Forms;
namespace Janus.Windows.GridEX
{
internal class SharedMarker
{
public SharedMarker() {}
}
}
