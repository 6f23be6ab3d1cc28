// Stand-in for the renderer's report parameter types (Microsoft.Reporting.WinForms): a name and its values.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Microsoft.Reporting.WinForms
{
	public class ReportParameter
	{
		private string _name;
		private StringCollection _values = new StringCollection();

		public ReportParameter(string name, string value)
		{
			_name = name;
			_values.Add(value);
		}

		public string Name
		{
			get { return _name; }
		}

		public StringCollection Values
		{
			get { return _values; }
		}
	}

	public class ReportParameterInfo
	{
		private string _name;
		private List<string> _values = new List<string>();

		internal ReportParameterInfo(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}

		public IList<string> Values
		{
			get { return _values; }
		}
	}

	public class ReportParameterInfoCollection : ReadOnlyCollection<ReportParameterInfo>
	{
		internal ReportParameterInfoCollection(IList<ReportParameterInfo> list)
			: base(list)
		{
		}
	}
}
