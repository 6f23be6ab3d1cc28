// ButtonBar.SetupLayoutsAndPresets.cs reads layout values as reader.GetPropertyValue(name, type, default); the reader
// writes that method as the static JanusLayoutReader.GetPropertyValue(reader, name, type, default).
using System;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
	internal static class JanusLayoutReaderExtensions
	{
		internal static object GetPropertyValue(this JanusLayoutReader reader, string propertyName, Type destinationType, object defaultValue)
		{
			return JanusLayoutReader.GetPropertyValue(reader, propertyName, destinationType, defaultValue);
		}
	}
}
