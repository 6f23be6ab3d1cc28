using System;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using System.ComponentModel;

namespace Janus.Web.GridEX.Export
{
	/// <summary>
	/// Implements a GridEX exporter.
	/// </summary>
	public class GridEXExporter
	{
		private GridEX gridEX;
		private bool includeCollapsedRows;
		private bool includeChildTables;
		private bool includeHeaders;
		private bool includeFormatStyle;
		private ExportMode exportMode;
		private string sheetName;
		private bool includeExcelProcessingInstruction = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXExporter"/> class.
		/// </summary>
		public GridEXExporter()
		{
			this.Initialize();
		}

		private void Initialize()
		{
			this.includeCollapsedRows = true;
			this.includeChildTables = false;
			this.includeHeaders = true;
			this.includeFormatStyle = true;
			this.exportMode = ExportMode.AllRows;
			this.sheetName = "Sheet1";
		}

		/// <summary>
		/// Gets or sets a GridEX object that will be exported.
		/// </summary>
		/// <value>The GridEX object.</value>
		[DefaultValue(null)]
		public GridEX GridEX
		{
			get
			{
				return gridEX;
			}
			set
			{
				gridEX = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if should be included the
		/// ProcessingInstruction in the XML generated when exporting
		/// the GridEX object to Excel.
		/// </summary>
		[DefaultValue(true)]
		public bool IncludeExcelProcessingInstruction
		{
			get { return includeExcelProcessingInstruction; }
			set { includeExcelProcessingInstruction = value; }
		}

		/// <summary>
		/// Gets or sets the sheet name when export to Excel.
		/// </summary>
		/// <value>The name of the sheet that will contain the exported data.</value>
		[DefaultValue("Sheet1")]
		public string SheetName
		{
			get { return sheetName; }
			set { sheetName = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include collapsed rows.
		/// </summary>
		/// <value><c>true</c> if it should include collapsed row; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		public bool IncludeCollapsedRows
		{
			get
			{
				return includeCollapsedRows;
			}
			set
			{
				includeCollapsedRows = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include child tables.
		/// </summary>
		/// <value>true if child tables should be included; otherwise, false.</value>
		[DefaultValue(false)]
		public bool IncludeChildTables
		{
			get { return includeChildTables; }
			set { includeChildTables = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include headers.
		/// </summary>
		/// <value><c>true</c> to include headers; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		public bool IncludeHeaders
		{
			get
			{
				return includeHeaders;
			}
			set
			{
				includeHeaders = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to include format style.
		/// </summary>
		/// <value><c>true</c> to include format style; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		public bool IncludeFormatStyle
		{
			get
			{
				return includeFormatStyle;
			}
			set
			{
				includeFormatStyle = value;
			}
		}

		/// <summary>
		/// Performs the grid-exporting task.
		/// </summary>
		/// <param name="stream">The stream that receives the exported data.</param>
		public	void Export(Stream stream)
		{
			if(GridEX != null && GridEX.RootTable != null)
			{
				if(IncludeFormatStyle)
				{
					try
					{
						GridEX.ahp = true;	

						StringBuilder sb = new StringBuilder();
						StringWriter sw = new StringWriter(sb);	
						HtmlTextWriter writer = new HtmlTextWriter(sw);

						GridEX.RenderControl(writer);
					}
					catch
					{
					}
					finally
					{
						GridEX.ahp = false;
					}
				}

				Serialize(stream);
			}		 
		}

		/// <summary>
		/// Gets or sets a value that specifies the export mode.
		/// </summary>
		/// <value>The export mode.</value>
		[DefaultValue(ExportMode.AllRows)]
		public ExportMode ExportMode
		{
			get
			{
				return exportMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(ExportMode), value))
				{
					throw new InvalidEnumArgumentException();
				}

				exportMode = value;
			}
		}

		private void Serialize(Stream stream)
		{
			ExportRowSerializer serializer = new ExportRowSerializer();
			serializer.a(stream, this, gridEX.GetTopLevelRows(false));
			gridEX.aho = true;
		}
	}
}
