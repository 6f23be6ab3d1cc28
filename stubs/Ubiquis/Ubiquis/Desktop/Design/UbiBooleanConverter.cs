// Stand-in for the host designer's boolean converter (named only in [TypeConverter] attributes).
using System.ComponentModel;

namespace Ubiquis.Desktop.Design
{
	public class UbiBooleanConverter : BooleanConverter
	{
	}
}
