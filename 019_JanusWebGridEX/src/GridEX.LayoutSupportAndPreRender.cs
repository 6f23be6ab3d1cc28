using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Internal;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	#region GridEX
	public partial class GridEX:DataBoundControl,IGridEXOwner,IJanusXmlLayoutsSupport,IJanusControl,INamingContainer,IPostBackDataHandler,IPostBackEventHandler,ICallbackEventHandler
	{
		#region Support & Internal methods, properties and variables

		#region CallBackCSSDefinition
		/// <summary>
		/// Gets or sets the style definition kept in the view state. Supports the infrastructure of the GridEX control and is not intended to be used directly from your code.
		/// </summary>
		internal string CallBackCSSDefinition
		{
			get
			{
				string o = (string) this.ViewState["AbsDataViewName"];
				if(o != null)
					return o;
				else
					return string.Empty;
			}
			set
			{
				this.ViewState["AbsDataViewName"] = value;
			}
		}
		#endregion

		internal bool IsCallBackCSSDefinitionChanged(string value)
		{
			return !(String.Compare(CallBackCSSDefinition,value,true) == 0);
		}
		
		#region PreRenderAll
		private void PreRenderAll()
		{
			this.OnPreRender(EventArgs.Empty);
			if(_dropDownList != null)
			{
				foreach(GridEXDropDown dropDown in _dropDownList)
				{
					dropDown.OnPreRender(EventArgs.Empty);
				}
			}
		}
		#endregion


		#region CreateLayoutFromStream
		/// <summary>
		/// Creates a <see cref="IJanusLayout">IJanusLayout</see> from the given parameters. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="stream">A <see cref="Stream">Stream</see> where the layout data is stored.</param>
		IJanusLayout IJanusControl.CreateLayoutFromStream(Stream stream)
		{
			return GridEXLayout.FromStream(stream);
		}
		#endregion

		#region CreateLayoutFromXMLReader
		/// <summary>
		/// Creates a <see cref="IJanusLayout">IJanusLayout</see> from the given parameters. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="xmlReader">A <see cref="System.Xml.XmlReader">XmlReader</see> object that represents the layout XML definitions.</param>
		IJanusLayout IJanusControl.CreateLayoutFromXMLReader(System.Xml.XmlReader xmlReader)
		{
			return GridEXLayout.FromXMLReader(xmlReader);
		}
		#endregion

		#region CreateLayoutFromXMLString
		/// <summary>
		/// Creates a <see cref="IJanusLayout">IJanusLayout</see> from the given parameters. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="xmlString">A <see cref="String">String</see> containing the layout XML definitions.</param>
		IJanusLayout IJanusControl.CreateLayoutFromXMLString(string xmlString)
		{
			return GridEXLayout.FromXMLString(xmlString);
		}
		#endregion

		#region CreateObject
		/// <summary>
		/// Creates an object from the given type. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="type">A <see cref="Type">Type</see> for the object to be created. Supported types are IJanusControl and IJanusFilterCondition.</param>
		object IJanusControl.CreateObject(Type type)
		{
			if (type == typeof(IJanusControl))
			{
				return new GridEX();
			}
			else if (type == typeof(IJanusFilterCondition))
			{
				return new GridEXFilterCondition();
			}
			else
			{
				throw new System.NotSupportedException();
			}
		}
		#endregion

		#region CreateLayout
		/// <summary>
		/// Creates the current layout for the GridEX control. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <returns>A <see cref="IJanusLayout">IJanusLayout</see> representing the current layout.</returns>
		IJanusLayout IJanusControl.GetLayout()
		{
			return GetLayout();
		}
		#endregion

		#region GetVersion
		/// <summary>
		/// Gets the version of the GridEX control. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <returns>A <see cref="String">String</see> representing the version.</returns>
		string IJanusControl.GetVersion()
		{
			return GetVersion();
		}
		#endregion

		#region LayoutsCollection
		/// <summary>
		/// Saved layouts collection. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		IList IJanusControl.Layouts
		{
			get
			{
				return this._layoutsCollection;
			}
		}
		#endregion

		#region LoadJanusLayout(IJanusLayout)
		/// <summary>
		/// Loads the specified layout into the GridEX control. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="layout">A <see cref="IJanusLayout">IJanusLayout</see> representing the layout to be loaded.</param>
		void IJanusControl.LoadJanusLayout(IJanusLayout layout)
		{
			if (!(layout is GridEXLayout))
			{
				throw new System.InvalidOperationException();
			}

			LoadLayout((GridEXLayout) layout);
		}
		#endregion

		#region LoadLayoutFile(Stream)
		/// <summary>
		/// Loads a layout from the given stream. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="stream">A <see cref="Stream">Stream</see> from where the layout is loaded.</param>
		void IJanusControl.LoadLayout(Stream stream)
		{
			LoadLayoutFile(stream);
		}
		#endregion

		#region SaveLayoutFile(Stream)
		/// <summary>
		/// Saves a layout into the given stream. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="stream">A <see cref="Stream">Stream</see> where the layout is saved.</param>
		void IJanusControl.SaveLayout(Stream stream)
		{
            SaveLayoutFile(stream);
		}
		#endregion

		#region Identifier
		/// <summary>
		/// Gets the unique identifier of the control. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region IsCollection
		/// <summary>
		/// Gets whether the control is a collection. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		bool	IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Deserialize
		/// <summary>
		/// Deserializes the XML layout. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="info">Layout information.</param>
		void	IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			 LoadFromStream(info, default(LayoutPersistenceMode));
		}
		#endregion

		#region Serialize
		/// <summary>
		/// Serializes the XML layout. Supports the infrastructure of the Janus Web Controls and is not intended to be called directly from your code.
		/// </summary>
		/// <param name="writer">Layout output.</param>
		void	IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			this.Serialize(writer);
			if (_layoutsCollection != null && _layoutsCollection.Count > 0)
                writer.AddValue("Layouts", this._layoutsCollection);
		}
		#endregion

		#region Serialize(writer)
		private void Serialize(JanusLayoutWriter writer)
		{
            if (_layout != null)
            {
				_layout.Update();
				if ((_layout.PersistenceModeInternal & LayoutPersistenceMode.TableStructure) != 0)
                    WriteTable(writer);

				if ((_layout.PersistenceModeInternal & LayoutPersistenceMode.FormatStyles) != 0)
                    WriteFormatStyles(writer);

				if ((_layout.PersistenceModeInternal & LayoutPersistenceMode.DropDowns) != 0)
                    WriteDropDowns(writer);

				if ((_layout.PersistenceModeInternal & LayoutPersistenceMode.AppearanceProperties) != 0)
                    WriteAppearanceValues(writer);

				if ((_layout.PersistenceModeInternal & LayoutPersistenceMode.OtherProperties) != 0)
				{
                    WriteLayoutProperties(writer);
				}
			}
			else
			{
				WriteTable(writer);
				WriteFormatStyles(writer);
				WriteDropDowns(writer);
				WriteAppearanceValues(writer);
                WriteLayoutProperties(writer);
			}
		}
		#endregion

		#region WriteDropDowns
		private void WriteDropDowns(JanusLayoutWriter info)
		{
			if (_dropDownList != null && _dropDownList.Count >  0)
            {
				info.AddValue(Localization.Translate("ESptEpxot"), _dropDownList);
            }
		}
		#endregion

		#region WriteTable
		private void WriteTable(JanusLayoutWriter info)
		{
			if(RootTable != null)
				info.AddValue(Localization.Translate("sppuUbcmf"), RootTable);
		}
		#endregion

		#region WriteFormatStyles
		private void WriteFormatStyles(JanusLayoutWriter info)
		{
			if(_styles != null && _styles.Count > 0)
				info.AddValue(Localization.Translate("tuzmfTuzmfttUuzqfT"), _styles);
        }
		#endregion

		#region ClearFormatStyles
		private void ClearFormatStyles()
		{
			_alternatingRowStyle = null;
			_filterRowStyle = null;
			_focusCellStyle = null;
			_groupByBoxStyle = null;
			_groupByBoxInfoStyle = null;
			_groupRowStyle = null;
			_headerStyle = null;
			_newRowStyle = null;
			_pageNavigatorStyle = null;
			_previewRowStyle = null;
			_rowStyle = null;
			_selectedStyle = null;
			_tableHeaderStyle = null;
			_totalRowStyle = null;
		}
		#endregion

		#region ReadAppearance
		private void ReadAppearance(JanusLayoutReader info)
		{
			this.ClearFormatStyles();
			this.BackColor = (Color) JanusLayoutReader.GetPropertyValue(info, "BackColor",typeof(Color), Color.Empty);
			this.BorderColor = (Color) JanusLayoutReader.GetPropertyValue(info,"BorderColor",typeof(Color), Color.Empty);
			this.BorderStyle = (BorderStyle) JanusLayoutReader.GetPropertyValue(info,"BorderStyle",typeof(BorderStyle), BorderStyle.None);
			this.BorderWidth = (Unit) JanusLayoutReader.GetPropertyValue(info,"BorderWidth",typeof(Unit), Unit.Empty);
			
            this.Font.Bold = (bool) JanusLayoutReader.GetPropertyValue(info,"Font.Bold",typeof(bool), false);
			this.Font.Italic = (bool) JanusLayoutReader.GetPropertyValue(info,"Font.Italic",typeof(bool), false);
            this.Font.Name = (string) JanusLayoutReader.GetPropertyValue(info,"Font.Name",typeof(string), string.Empty);

            string strFontNames = (string)JanusLayoutReader.GetPropertyValue(info, "Font.Names", typeof(string), String.Empty);
            if (strFontNames != null && strFontNames.Length > 0)
                this.Font.Names = strFontNames.Split(',');
            else
                this.Font.Names = new string[] {};

			this.Font.Overline = (bool) JanusLayoutReader.GetPropertyValue(info,"Font.Overline",typeof(bool), false);
			this.Font.Size = (FontUnit) JanusLayoutReader.GetPropertyValue(info,"Font.Size",typeof(FontUnit), FontUnit.Empty);
			this.Font.Strikeout = (bool) JanusLayoutReader.GetPropertyValue(info,"Font.Strikeout",typeof(bool), false);
			this.Font.Underline = (bool) JanusLayoutReader.GetPropertyValue(info,"Font.Underline",typeof(bool), false);
			this.ForeColor = (Color) JanusLayoutReader.GetPropertyValue(info,"ForeColor",typeof(Color), Color.Empty);
			this.GridLineColor = (Color) JanusLayoutReader.GetPropertyValue(info,"GridLineColor",typeof(Color), SystemColors.ScrollBar);
			this.GridLines = (GridLines) JanusLayoutReader.GetPropertyValue(info,"GridLines",typeof(GridLines), Janus.Web.GridEX.GridLines.Both);
			this.GridLineStyle = (GridLineStyle) JanusLayoutReader.GetPropertyValue(info,"GridLineStyle",typeof(GridLineStyle), GridLineStyle.Solid);
			this.Height = (Unit) JanusLayoutReader.GetPropertyValue(info,"Height",typeof(Unit), Unit.Empty);
			this.Width = (Unit) JanusLayoutReader.GetPropertyValue(info,"Width",typeof(Unit), Unit.Empty);

            PropertyValue pv = null; 

			pv = info["AlternatingRowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.AlternatingRowFormatStyle);
			else
				_alternatingRowStyle = null;

			pv = info["FilterRowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.FilterRowFormatStyle);
			else
				_filterRowStyle = null;

			pv = info["FocusCellFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.FocusCellFormatStyle);
			else
				_focusCellStyle = null;

			pv = info["GroupByBoxFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.GroupByBoxFormatStyle);
			else
				_groupByBoxStyle = null;

			pv = info["GroupByBoxInfoFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.GroupByBoxInfoFormatStyle);
			else
				_groupByBoxInfoStyle = null;

			pv = info["GroupRowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.GroupRowFormatStyle);
			else
				_groupRowStyle = null;

			pv = info["GroupIndentFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.GroupIndentFormatStyle);
			else
				_groupIndentStyle = null;

			pv = info["GroupRowIndentJunctionFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.GroupRowIndentJunctionFormatStyle);
			else
				_groupRowIndentJunctionStyle = null;

			pv = info["GroupTotalRowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.GroupTotalRowFormatStyle);
			else
				_groupTotalRowStyle = null;

			pv = info["HeaderFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.HeaderFormatStyle);
			else
				_headerStyle = null;

			pv = info["NewRowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.NewRowFormatStyle);
			else
				_newRowStyle = null;

			pv = info["PageNavigatorFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.PageNavigatorFormatStyle);
			else
				_pageNavigatorStyle = null;

			pv = info["PreviewRowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.PreviewRowFormatStyle);
			else
				_previewRowStyle = null;

			pv = info["RowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.RowFormatStyle);
			else
				_rowStyle = null;

			pv = info["SelectedFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.SelectedFormatStyle);
			else
				_selectedStyle = null;

			pv = info["TableHeaderFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.TableHeaderFormatStyle);
			else
				_tableHeaderStyle = null;

			pv = info["TotalRowFormatStyle"];
			if ( pv != null)
				pv.DeserializeObject(this.TotalRowFormatStyle);
			else
				_totalRowStyle = null;
		}
		#endregion
		#endregion
	}
	#endregion
}
