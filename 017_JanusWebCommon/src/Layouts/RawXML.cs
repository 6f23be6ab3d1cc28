// Port of 024_JanusWindowsCommon's Janus.Windows.Common.Layouts.RawXML into the web namespace (the web assembly holds no copy of its own).
using System.Runtime.InteropServices;

namespace Janus.Web.Common.Layouts
{
	/// <summary>
	/// Represents RAW (unvalidated) XML.
	/// </summary>
	[ComVisible(false)]
	public struct RawXML
	{
		string xml;

		/// <summary>
		/// Initializes a new instance of the <see cref="RawXML"/> class with the specific XML data.
		/// </summary>
		/// <param name="xml">Raw XML string.</param>
		public RawXML(string xml)
		{
			this.xml = xml;
		}

		/// <summary>
		/// Gets or sets the raw XML string.
		/// </summary>
		public string XML
		{
			get { return xml; }
			set { xml = value; }
		}

		public override int GetHashCode()
		{
			return xml == null ? 0 : xml.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is RawXML && ((RawXML)obj).xml == this.xml;
		}
	}
}
