using System.IO;
using System.Xml;

namespace Janus.Web.Common
{
	using Janus.Windows.Common.Layouts;

	/// <summary>
	/// Represents a layout.
	/// </summary>
	public interface IJanusLayout : Janus.Windows.Common.IJanusLayout
	{
		/// <summary>
		/// Gets the control that owns this layout.
		/// </summary>
		new IJanusControl Owner { get; }

		string Key { get; set; }

		/// <summary>
		/// Gets or sets if the layout is the currently applied layout
		/// to the control.
		/// </summary>
		bool IsCurrentLayout { get; set; }

		/// <summary>
		/// Saves the layout to the specified Stream.
		/// </summary>
		/// <param name="stream">A Stream to receive the contents of the layout.</param>
		void Save(Stream stream);

		/// <summary>
		/// Saves the layout to the specified XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">XmlWriter that receives the layout data.</param>
		void Save(XmlWriter xmlWriter);

		/// <summary>
		/// Gets a string value that represents the Xml data for the
		/// layout object.
		/// </summary>
		string GetXmlString();

		IJanusLayout Clone();

		/// <summary>
		/// Determines if the layout has been updated since the last
		/// persist operation.
		/// </summary>
		/// <returns>True if layout is outdated.</returns>
		bool IsDirty();

		#region DataSource
		/// <summary>
		/// The data source to use when the layout has been completely deserialized.
		/// </summary>
		object DataSource
		{
			get;
			set;
		}

		/// <summary>
		/// The data member to use when the layout has been completely deserialized.
		/// </summary>
		string DataMember
		{
			get;
			set;
		}

		/// <summary>
		/// Convenience method to quickly set the DataSource and DataMember 
		/// properties all at once.
		/// </summary>
		void SetDataBinding(object dataSource, string dataMember);
		#endregion
	}
}
