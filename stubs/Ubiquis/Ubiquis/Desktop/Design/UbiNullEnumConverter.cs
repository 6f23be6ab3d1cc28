// Stand-in for the host designer's converter of nullable enumerations (named only in [TypeConverter] attributes).
using System.ComponentModel;

namespace Ubiquis.Desktop.Design
{
	public class UbiNullEnumConverter : StringConverter
	{
	}
}
