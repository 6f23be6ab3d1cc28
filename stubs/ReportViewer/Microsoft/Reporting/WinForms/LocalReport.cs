// Stand-in for the renderer's LocalReport (Microsoft.Reporting.WinForms). Not a report engine: it reads the definition's
// parameters and data sets, and Render writes the title, the parameters and the data-source rows into a plain PDF
// (iTextSharp.LGPLv2.Core) or into page images (enhanced metafiles, each holding its page as one bitmap record).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Microsoft.Reporting.WinForms
{
	public class LocalReport
	{
		private class DataSetDefinition
		{
			public string Name;
			public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		}

		private bool _loaded;
		private List<ReportParameterInfo> _parameters = new List<ReportParameterInfo>();
		private List<DataSetDefinition> _dataSets = new List<DataSetDefinition>();
		private ReportDataSourceCollection _dataSources = new ReportDataSourceCollection();

		public string DisplayName { get; set; }

		public bool EnableExternalImages { get; set; }

		public ReportDataSourceCollection DataSources
		{
			get { return _dataSources; }
		}

		public void LoadReportDefinition(Stream report)
		{
			XDocument doc = XDocument.Load(report);
			_parameters.Clear();
			_dataSets.Clear();
			foreach (XElement p in doc.Descendants().Where(e => e.Name.LocalName == "ReportParameter"))
			{
				_parameters.Add(new ReportParameterInfo((string)p.Attribute("Name")));
			}
			foreach (XElement d in doc.Descendants().Where(e => e.Name.LocalName == "DataSet"))
			{
				DataSetDefinition ds = new DataSetDefinition();
				ds.Name = (string)d.Attribute("Name");
				foreach (XElement f in d.Descendants().Where(e => e.Name.LocalName == "Field"))
				{
					XElement dataField = f.Elements().FirstOrDefault(e => e.Name.LocalName == "DataField");
					ds.Fields.Add(new KeyValuePair<string, string>((string)f.Attribute("Name"), dataField != null ? dataField.Value : (string)f.Attribute("Name")));
				}
				_dataSets.Add(ds);
			}
			_loaded = true;
		}

		public ReportParameterInfoCollection GetParameters()
		{
			_checkLoaded();
			return new ReportParameterInfoCollection(_parameters);
		}

		public void SetParameters(IEnumerable<ReportParameter> parameters)
		{
			_checkLoaded();
			foreach (ReportParameter p in parameters)
			{
				ReportParameterInfo info = _parameters.FirstOrDefault(i => i.Name == p.Name);
				if (info == null)
				{
					throw new ArgumentException("An attempt was made to set a report parameter '" + p.Name + "' that is not defined in this report.");
				}
				info.Values.Clear();
				foreach (string v in p.Values)
				{
					info.Values.Add(v);
				}
			}
		}

		public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
		{
			if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
			{
				throw new NotSupportedException("This stand-in renders PDF and page images only, not " + format + ".");
			}
			mimeType = "application/pdf";
			encoding = null;
			fileNameExtension = "pdf";
			streams = new string[0];
			warnings = new Warning[0];
			return _renderPdf(deviceInfo);
		}

		public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
		{
			if (!string.Equals(format, "Image", StringComparison.OrdinalIgnoreCase))
			{
				throw new NotSupportedException("This stand-in renders PDF and page images only, not " + format + ".");
			}
			warnings = new Warning[0];
			_renderImages(deviceInfo, createStream);
		}

		private void _checkLoaded()
		{
			if (!_loaded)
			{
				throw new InvalidOperationException("The report definition has not been specified.");
			}
		}

		private string _title
		{
			get { return string.IsNullOrEmpty(DisplayName) ? "Report" : DisplayName; }
		}

		private static string _value(object row, string path)
		{
			object v = row;
			foreach (string member in path.Split('.'))
			{
				if (v == null)
				{
					break;
				}
				PropertyInfo p = v.GetType().GetProperty(member);
				if (p != null)
				{
					v = p.GetValue(v, null);
				}
				else
				{
					FieldInfo f = v.GetType().GetField(member);
					v = f != null ? f.GetValue(v) : null;
				}
			}
			return v == null ? "" : Convert.ToString(v, CultureInfo.CurrentCulture);
		}

		/// <summary>Rows of each data set of the definition, from the data source of the same name.</summary>
		private List<KeyValuePair<DataSetDefinition, List<string[]>>> _rows()
		{
			_checkLoaded();
			List<KeyValuePair<DataSetDefinition, List<string[]>>> result = new List<KeyValuePair<DataSetDefinition, List<string[]>>>();
			foreach (DataSetDefinition ds in _dataSets)
			{
				ReportDataSource source = _dataSources.FirstOrDefault(s => s.Name == ds.Name);
				if (source == null)
				{
					throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + ds.Name + "'.");
				}
				List<string[]> rows = new List<string[]>();
				IEnumerable items = source.Value as IEnumerable;
				if (items != null && !(source.Value is string))
				{
					foreach (object item in items)
					{
						rows.Add(ds.Fields.Select(f => _value(item, f.Value)).ToArray());
					}
				}
				result.Add(new KeyValuePair<DataSetDefinition, List<string[]>>(ds, rows));
			}
			return result;
		}

		private static float _deviceCm(string deviceInfo, string name, float defaultCm)
		{
			try
			{
				XElement e = XElement.Parse(deviceInfo).Element(name);
				if (e != null && e.Value.EndsWith("cm"))
				{
					return float.Parse(e.Value.Substring(0, e.Value.Length - 2), CultureInfo.InvariantCulture);
				}
			}
			catch
			{
			}
			return defaultCm;
		}

		private byte[] _renderPdf(string deviceInfo)
		{
			List<KeyValuePair<DataSetDefinition, List<string[]>>> data = _rows();
			float pt = 72f / 2.54f;
			iTextSharp.text.Rectangle size = new iTextSharp.text.Rectangle(_deviceCm(deviceInfo, "PageWidth", 21f) * pt, _deviceCm(deviceInfo, "PageHeight", 29.7f) * pt);
			iTextSharp.text.Font titleFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14);
			iTextSharp.text.Font headFont = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 8);
			iTextSharp.text.Font font = FontFactory.GetFont(FontFactory.HELVETICA, 8);
			using (MemoryStream ms = new MemoryStream())
			{
				Document document = new Document(size, _deviceCm(deviceInfo, "MarginLeft", 1f) * pt, _deviceCm(deviceInfo, "MarginRight", 1f) * pt,
					_deviceCm(deviceInfo, "MarginTop", 1f) * pt, _deviceCm(deviceInfo, "MarginBottom", 1f) * pt);
				PdfWriter.GetInstance(document, ms);
				document.Open();
				document.Add(new Paragraph(_title, titleFont));

				PdfPTable parameters = new PdfPTable(2);
				parameters.WidthPercentage = 100;
				parameters.SetWidths(new float[] { 1f, 3f });
				parameters.SpacingBefore = 6;
				foreach (ReportParameterInfo p in _parameters)
				{
					parameters.AddCell(new Phrase(p.Name, headFont));
					parameters.AddCell(new Phrase(string.Join(", ", p.Values), font));
				}
				if (_parameters.Count > 0)
				{
					document.Add(parameters);
				}

				foreach (KeyValuePair<DataSetDefinition, List<string[]>> ds in data)
				{
					Paragraph name = new Paragraph(ds.Key.Name, headFont);
					name.SpacingBefore = 8;
					document.Add(name);
					if (ds.Key.Fields.Count == 0)
					{
						continue;
					}
					PdfPTable table = new PdfPTable(ds.Key.Fields.Count);
					table.WidthPercentage = 100;
					table.HeaderRows = 1;
					table.SplitLate = false;
					foreach (KeyValuePair<string, string> f in ds.Key.Fields)
					{
						table.AddCell(new Phrase(f.Key, headFont));
					}
					foreach (string[] row in ds.Value)
					{
						foreach (string cell in row)
						{
							table.AddCell(new Phrase(cell, font));
						}
					}
					document.Add(table);
				}
				document.Close();
				return ms.ToArray();
			}
		}

		private void _renderImages(string deviceInfo, CreateStreamCallback createStream)
		{
			List<string> lines = new List<string>();
			lines.Add(_title);
			foreach (ReportParameterInfo p in _parameters)
			{
				lines.Add(p.Name + " : " + string.Join(", ", p.Values));
			}
			foreach (KeyValuePair<DataSetDefinition, List<string[]>> ds in _rows())
			{
				lines.Add("");
				lines.Add(ds.Key.Name);
				foreach (string[] row in ds.Value)
				{
					lines.AddRange(string.Join(" | ", row).Split('\n'));
				}
			}

			const float dpi = 96f;
			int width = (int)(_deviceCm(deviceInfo, "PageWidth", 21f) / 2.54f * dpi);
			int height = (int)(_deviceCm(deviceInfo, "PageHeight", 29.7f) / 2.54f * dpi);
			int margin = (int)(_deviceCm(deviceInfo, "MarginLeft", 1f) / 2.54f * dpi);
			using (System.Drawing.Font font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8f))
			{
				int lineHeight = (int)Math.Ceiling(font.GetHeight(dpi));
				int perPage = Math.Max(1, (height - 2 * margin) / lineHeight);
				for (int page = 0; page * perPage < lines.Count; page++)
				{
					using (Bitmap bitmap = new Bitmap(width, height))
					{
						using (Graphics g = Graphics.FromImage(bitmap))
						{
							g.Clear(Color.White);
							int y = margin;
							foreach (string line in lines.Skip(page * perPage).Take(perPage))
							{
								g.DrawString(line, font, Brushes.Black, margin, y);
								y += lineHeight;
							}
						}
						Stream stream = createStream("page" + (page + 1).ToString(CultureInfo.InvariantCulture), "emf", null, "image/x-emf", true);
						_writeEmf(bitmap, dpi, stream);
						stream.Flush();
					}
				}
			}
		}

		// An enhanced metafile of three records: the header, a STRETCHDIBITS drawing the page's 24-bit bitmap, the end.
		private static void _writeEmf(Bitmap bitmap, float dpi, Stream stream)
		{
			int w = bitmap.Width, h = bitmap.Height, stride = (w * 3 + 3) & ~3;
			byte[] bits = new byte[stride * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color c = bitmap.GetPixel(x, h - 1 - y);
					int i = y * stride + x * 3;
					bits[i] = c.B; bits[i + 1] = c.G; bits[i + 2] = c.R;
				}
			const int headerSize = 108, recordHead = 80, infoSize = 40, eofSize = 20;
			int recordSize = recordHead + infoSize + bits.Length;
			BinaryWriter bw = new BinaryWriter(stream);
			int hmm = (int)(w * 2540 / dpi), vmm = (int)(h * 2540 / dpi);
			foreach (int v in new[] { 1, headerSize, 0, 0, w - 1, h - 1, 0, 0, hmm, vmm, 0x464D4520, 0x10000, headerSize + recordSize + eofSize, 3 })
				bw.Write(v);
			bw.Write((short)1); bw.Write((short)0);
			foreach (int v in new[] { 0, 0, 0, (int)(210 * dpi / 25.4f), (int)(297 * dpi / 25.4f), 210, 297, 0, 0, 0, 210000, 297000 })
				bw.Write(v);
			foreach (int v in new[] { 81, recordSize, 0, 0, w - 1, h - 1, 0, 0, 0, 0, w, h, recordHead, infoSize, recordHead + infoSize, bits.Length, 0, 0x00CC0020, w, h })
				bw.Write(v);
			foreach (int v in new[] { infoSize, w, h })
				bw.Write(v);
			bw.Write((short)1); bw.Write((short)24);
			foreach (int v in new[] { 0, bits.Length, 0, 0, 0, 0 })
				bw.Write(v);
			bw.Write(bits);
			foreach (int v in new[] { 14, eofSize, 0, 16, eofSize })
				bw.Write(v);
			bw.Flush();
		}
	}
}
