using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Picks a data source among the components of a designer's container (the lists, list sources and
	/// data sets) and one of its lists (the data member), with a label above each choice.
	/// </summary>
	internal class DataSourceSelector : UserControl
	{
		private const string NoneText = "(none)";

		private readonly Label dataSourceLabel = new Label();
		private readonly ComboBox dataSourceCombo = new ComboBox();
		private readonly Label dataMemberLabel = new Label();
		private readonly ComboBox dataMemberCombo = new ComboBox();
		private bool updating;

		/// <summary>
		/// Occurs after another data source is chosen.
		/// </summary>
		public event EventHandler AfterDataSourceChanged;

		internal DataSourceSelector()
		{
			this.dataSourceLabel.Text = "DataSource:";
			this.dataSourceLabel.AutoSize = true;
			this.dataSourceLabel.Location = new Point(0, 0);
			this.dataSourceCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.dataSourceCombo.Location = new Point(0, 16);
			this.dataSourceCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dataSourceCombo.SelectedIndexChanged += new EventHandler(this.DataSourceCombo_SelectedIndexChanged);
			this.dataMemberLabel.Text = "DataMember:";
			this.dataMemberLabel.AutoSize = true;
			this.dataMemberLabel.Location = new Point(0, 44);
			this.dataMemberCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.dataMemberCombo.Location = new Point(0, 60);
			this.dataMemberCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(this.dataSourceLabel);
			this.Controls.Add(this.dataSourceCombo);
			this.Controls.Add(this.dataMemberLabel);
			this.Controls.Add(this.dataMemberCombo);
			this.Size = new Size(240, 88);
			this.dataSourceCombo.Width = this.Width;
			this.dataMemberCombo.Width = this.Width;
			this.dataSourceCombo.Items.Add(new SourceItem(null, NoneText));
			this.dataSourceCombo.SelectedIndex = 0;
		}

		/// <summary>
		/// An entry of the data source list: a component and the name it is shown by.
		/// </summary>
		private class SourceItem
		{
			internal readonly object Source;
			private readonly string name;

			internal SourceItem(object source, string name)
			{
				this.Source = source;
				this.name = name;
			}

			public override string ToString()
			{
				return this.name;
			}
		}

		internal void SetDataSourceLabel(string text)
		{
			this.dataSourceLabel.Text = text;
		}

		internal void SetDataMemberLabel(string text)
		{
			this.dataMemberLabel.Text = text;
		}

		/// <summary>
		/// Offers the container's components that can be bound: lists, list sources and data sets.
		/// </summary>
		internal void AddComponents(IContainer container)
		{
			if (container == null)
				return;
			foreach (IComponent component in container.Components)
			{
				if (component is IListSource || component is IList || component is DataSet)
				{
					string name = component.Site != null ? component.Site.Name : component.ToString();
					if (this.FindSource(component) < 0)
						this.dataSourceCombo.Items.Add(new SourceItem(component, name));
				}
			}
		}

		private int FindSource(object source)
		{
			for (int i = 0; i < this.dataSourceCombo.Items.Count; i++)
			{
				if (((SourceItem)this.dataSourceCombo.Items[i]).Source == source)
					return i;
			}
			return -1;
		}

		internal object GetDataSource()
		{
			SourceItem item = this.dataSourceCombo.SelectedItem as SourceItem;
			return item == null ? null : item.Source;
		}

		internal void SetDataSource(object dataSource)
		{
			int index = this.FindSource(dataSource);
			if (index < 0 && dataSource != null)
			{
				IComponent component = dataSource as IComponent;
				string name = component != null && component.Site != null ? component.Site.Name : dataSource.ToString();
				index = this.dataSourceCombo.Items.Add(new SourceItem(dataSource, name));
			}
			this.dataSourceCombo.SelectedIndex = Math.Max(0, index);
		}

		internal string GetDataMember()
		{
			string member = this.dataMemberCombo.SelectedItem as string;
			return member == null || member == NoneText ? "" : member;
		}

		internal void SetDataMember(string dataMember)
		{
			int index = string.IsNullOrEmpty(dataMember) ? -1 : this.dataMemberCombo.Items.IndexOf(dataMember);
			this.dataMemberCombo.SelectedIndex = index >= 0 ? index : (this.dataMemberCombo.Items.Count > 0 ? 0 : -1);
		}

		/// <summary>
		/// Gets whether a data source is chosen.
		/// </summary>
		internal bool IsSomeSourceSelected()
		{
			return this.GetDataSource() != null;
		}

		private void DataSourceCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.updating)
				return;
			this.updating = true;
			try
			{
				this.FillMembers(this.GetDataSource());
			}
			finally
			{
				this.updating = false;
			}
			if (this.AfterDataSourceChanged != null)
				this.AfterDataSourceChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Lists the data source's lists: the tables of a data set, or the source itself (an empty member).
		/// </summary>
		private void FillMembers(object dataSource)
		{
			this.dataMemberCombo.Items.Clear();
			this.dataMemberCombo.Items.Add(NoneText);
			DataSet dataSet = dataSource as DataSet;
			if (dataSet != null)
			{
				foreach (DataTable table in dataSet.Tables)
					this.dataMemberCombo.Items.Add(table.TableName);
				foreach (DataRelation relation in dataSet.Relations)
					this.dataMemberCombo.Items.Add(relation.ParentTable.TableName + "." + relation.RelationName);
			}
			this.dataMemberCombo.SelectedIndex = 0;
		}
	}
}
