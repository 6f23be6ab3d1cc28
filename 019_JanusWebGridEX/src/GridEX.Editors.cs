using System;
using System.Collections;
using System.Web.UI;
using System.Xml;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		// Set by GridEXExporter while it renders the grid to work out the rows' format styles.
		internal bool ahp;

		// Set by GridEXExporter once it has written the grid's rows.
		internal bool aho;

		// The client method of the grid's element that changes the page.
		internal const string JNS_PAGENAV_PAGECHANGE = "JNS_PAGENAV_PAGECHANGE";

		// The number of records before the current page, kept until the page changes (-1 when not yet worked out).
		internal int RetrievedTopIndex = -1;

		/// <summary>
		/// The first and last row of each page that the custom paging handler gave.
		/// </summary>
		internal ArrayList PageLimits
		{
			get { return this._pageLimits; }
		}

		/// <summary>
		/// The number of records before a page (0 for the first page).
		/// </summary>
		internal int GetTopIndex(int pageIndex)
		{
			bool current = pageIndex == this.GetCurrentPage() - 1;
			if (current && this.RetrievedTopIndex >= 0)
				return this.RetrievedTopIndex;
			int top;
			if (this.pageRanges != null && pageIndex >= 0 && pageIndex < this.pageRanges.Count)
				top = this.GetRowCountBeforePage(pageIndex);
			else
				top = Math.Max(pageIndex, 0) * this.GetPageSize();
			if (current)
				this.RetrievedTopIndex = top;
			return top;
		}

		/// <summary>
		/// The number of the last record of a page (counted from 1).
		/// </summary>
		internal int GetLastRowIndex(int pageIndex)
		{
			if (this.pageRanges != null && pageIndex >= 0 && pageIndex < this.pageRanges.Count)
				return this.GetRowCountThroughPage(pageIndex);
			return Math.Min((Math.Max(pageIndex, 0) + 1) * this.GetPageSize(), this.PageNavigatorSettings.RowsCount);
		}

		/// <summary>
		/// Whether the grid renders to answer a client callback.
		/// </summary>
		internal bool IsCallBackRendering()
		{
			return this.Page != null && this.Page.IsCallback;
		}

		/// <summary>
		/// The name of the product under which the registry keeps its installation.
		/// </summary>
		internal static string GetProductType()
		{
			return typeof(GridEX).Assembly.GetName().Name;
		}

		/// <summary>
		/// Marks the grid's stored layouts as changed, so that they report themselves dirty.
		/// </summary>
		internal void MarkLayoutsChanged()
		{
			if (this._layoutsCollection == null)
				return;
			foreach (GridEXLayout layout in this._layoutsCollection)
				layout.dirtyLayout = true;
		}

		/// <summary>
		/// Adds to the root tag of a control's callback answer the client ID of the grid that holds the control.
		/// </summary>
		internal static void AddAttributeOnXMLTag(XmlDocument doc, Control control)
		{
			Control parent = control.Parent;
			while (parent != null && !(parent is GridEX))
				parent = parent.Parent;
			if (parent == null || doc.DocumentElement == null)
				return;
			XmlAttribute attribute = doc.CreateAttribute("gridEX");
			attribute.Value = parent.ClientID;
			doc.DocumentElement.Attributes.Append(attribute);
		}

		/// <summary>
		/// Drops the grid rows made while the rows were written, so that the next render makes them afresh.
		/// </summary>
		internal void CleanUpRows()
		{
			this.rowMap = null;
		}

		/// <summary>
		/// Writes the parts of the grid's layout that the persistence mode names.
		/// </summary>
		internal void performSerialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer, LayoutPersistenceMode mode)
		{
			if ((mode & LayoutPersistenceMode.TableStructure) != 0)
				WriteTable(writer);
			if ((mode & LayoutPersistenceMode.FormatStyles) != 0)
				WriteFormatStyles(writer);
			if ((mode & LayoutPersistenceMode.DropDowns) != 0)
				WriteDropDowns(writer);
			if ((mode & LayoutPersistenceMode.AppearanceProperties) != 0)
				WriteAppearanceValues(writer);
			if ((mode & LayoutPersistenceMode.OtherProperties) != 0)
				WriteLayoutProperties(writer);
		}

		/// <summary>
		/// The page size list's post-back: the new size is the list's posted value.
		/// </summary>
		internal void ChangePageSizeFromPostBack(string eventArgument)
		{
			// A post-back without the client's event parameter field carries none.
			if (this.adw == null)
				this.adw = string.Empty;
			this.PageSizeChange(eventArgument);
		}

		/// <summary>
		/// Makes the grid's child controls for the rows just bound, the page navigator templates and the drop-downs
		/// (each bound), and keeps in the view state which ones they are, so that a post-back makes the same ones
		/// again (CreatePageNavigatorTemplates and CreateDropDowns).
		/// </summary>
		private void CreateBoundChildControls()
		{
			this.Controls.Clear();
			this.CreatePageNavigatorTemplates(true);
			this.CreateDropDowns(true);
			this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufUfncmbufQbhfObwjhbupsTfuujohtQfstjtufodfLfz")] =
				this._pageNavigatorTemplate != null ? (object)true : null;
			this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufUpqOjoPwfsmbqqjohPwfsmbqgmsLfzR")] =
				TemplatePanelIndexes(this.PageNavigatorSettings.TopPageNavigatorPanels);
			this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufCpuupoOjoQbhfObwjhbupsQbofmsLfzR")] =
				TemplatePanelIndexes(this.PageNavigatorSettings.BottomPageNavigatorPanels);
			this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufESptEpxot")] =
				this._dropDownList != null && this._dropDownList.Count > 0 ? (object)this._dropDownList.Count : null;
			this.ChildControlsCreated = true;
		}

		// The positions of the panels that hold a template, for which the grid makes a container (null for none).
		private static int[] TemplatePanelIndexes(GridEXPageNavigatorPanelCollection panels)
		{
			ArrayList indexes = new ArrayList();
			for (int i = 0; i < panels.Count; i++)
			{
				GridEXPageNavigatorTemplatePanel panel = panels[i] as GridEXPageNavigatorTemplatePanel;
				if (panel != null && panel.Template != null)
					indexes.Add(i);
			}
			return indexes.Count == 0 ? null : (int[])indexes.ToArray(typeof(int));
		}
	}
}
