// Stand-in for the renderer's data source types (Microsoft.Reporting.WinForms): a data set name and the caller's rows.
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace Microsoft.Reporting.WinForms
{
	public class ReportDataSource
	{
		private string _name;
		private object _value;

		public ReportDataSource(string name, object dataSourceValue)
		{
			_name = name;
			_value = dataSourceValue;
		}

		public string Name
		{
			get { return _name; }
		}

		public object Value
		{
			get { return _value; }
		}
	}

	public class ReportDataSourceCollection : Collection<ReportDataSource>
	{
	}

	public class Warning
	{
	}

	public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);
}
