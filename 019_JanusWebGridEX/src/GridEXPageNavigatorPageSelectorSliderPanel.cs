/*
 * Defines a page-navigator panel that draws a slider page selector for the GridEX web grid. Each
 * setting lives in ViewState, and a default value is stored as null, so the getters return the
 * default and only changed values are kept. SerializePanel writes the non-default values to a
 * Janus layout, and DeserializePanel reads them back through the same setters. Render writes a
 * table cell holding a div with the track image and a hidden, absolutely positioned selector div,
 * with element ids built from the grid's ClientID and the panel Index. An optional client-side
 * template can be rendered to an HTML string.
 */
using System.IO;
using System.Text;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.WebControls;
using System.Windows.Forms.Design;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// ParseChildren(true) makes inner markup elements bind to properties such as
	/// ClientSideTemplate instead of becoming child controls.
	/// </summary>
	[
	  ParseChildren(true),
	  PersistChildren(false),
	   ControlBuilder(typeof(PageSelectorSliderPanelBuilder))
	]
	public class GridEXPageNavigatorPageSelectorSliderPanel : GridEXPageNavigatorPanel
	{
		/// <summary>
		/// Holds the markup template for ClientSideTemplate; it stays null unless the page or code
		/// sets one.
		/// </summary>
		ITemplate mtemplate = null;
		public GridEXPageNavigatorPageSelectorSliderPanel() :

			base()
		{
			// Tags this panel as the PageSelectorSlide kind through the inherited panelValue
			// field.
			this.panelValue = PageNavigatorPanel.PageSelectorSlide;

		}
		[Browsable(false), DefaultValue(null), PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(Janus.Web.GridEX.GridEXClientSideTemplate))]
		public ITemplate ClientSideTemplate
		{
			get
			{
				return mtemplate;
			}
			set
			{
				mtemplate = value;
			}
		}

		/// <summary>
		/// Instantiates the template into a new GridEXClientSideTemplate container and renders that
		/// container to a string. A null template, or any exception while instantiating or
		/// rendering, gives an empty string.
		/// </summary>
		internal string GetClientTemplate()
		{
			string s = string.Empty;
			if (mtemplate != null)
			{

				try
				{
					Janus.Web.GridEX.GridEXClientSideTemplate temp = new Janus.Web.GridEX.GridEXClientSideTemplate();
					mtemplate.InstantiateIn(temp);
					StringBuilder strB = new StringBuilder();
					StringWriter sw = new StringWriter(strB);
					HtmlTextWriter hw = new HtmlTextWriter(sw);
					temp.RenderControl(hw);
					s = strB.ToString();
				}
				catch
				{}
			}
			return s;

		}

		[Description(""), DefaultValue(false)]
		public bool SendRowsPositionsPerPage
		{
			get
			{
				// Only true is ever stored, because the setter turns false into null, so a missing
				// entry reads as false.
				object obj = ViewState["SendRowsPositionsPerPage"];
				return ((obj != null) && ((bool)ViewState["SendRowsPositionsPerPage"]));
			}
			set
			{
				if (!(value == true))
				{
					ViewState["SendRowsPositionsPerPage"] = (object)null;

				}
				else
				{

					ViewState["SendRowsPositionsPerPage"] = (object)value;

				}

			}
		}
		[DefaultValue("Page|of")]
		public string SliderPageSelectorText
		{
			get
			{
				// Both null and an empty stored value fall back to "Page|of".
				string s = (string)ViewState["SliderPageSelectorText"];
				if (!string.IsNullOrEmpty(s))
				{
					return s;
				}

				return "Page|of";
			}
			set
			{
				// The comparison ignores case, so "PAGE|OF" is also dropped to null and later
				// reads back as "Page|of".
				if (string.Compare(value, "Page|of", true) == 0)
				{
					ViewState["SliderPageSelectorText"] = (object)null;

				}
				else
				{

					ViewState["SliderPageSelectorText"] = (object)value;

				}
			}
		}

		[DefaultValue("")]
		public string SliderBackgroundImage

		{
			get
			{
				string s = ((string)ViewState["SliderBackgroundImage"]);
				if (!string.IsNullOrEmpty(s))
				{
					return s;
				}
				return "";
			}
			set
			{
				// A null value also compares unequal to "" and goes to the else branch, but
				// storing null there has the same effect of clearing the entry.
				if (string.Compare(value, "", true) == 0)
				{
					ViewState["SliderBackgroundImage"] = (object)null;

				}
				else
				{

					ViewState["SliderBackgroundImage"] = (object)value;

				}
			}
		}

		/// <summary>
		/// Builds the track image URL for Render. An empty setting is passed to the grid's
		/// GetWebResourceUrl, and any other path goes through TryResolveClientUrl.
		/// </summary>
		private string SliderBackgroundImageClient
		{

			get
			{
				GridEX g = this.OwnerControl;

				if (string.Compare(this.SliderBackgroundImage, "", true) == 0)
				{
					return g.GetWebResourceUrl(this.SliderBackgroundImage);

				}
				else
				{
					return g.TryResolveClientUrl(this.SliderBackgroundImage);

				}

			}

		}

		[DefaultValue(""), Description("")]
		public string SliderSelectorImage
		{
			get
			{
				object obj = ViewState["SliderSelectorImage"];
				return (obj != null) ? (string)obj : string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{

					ViewState["SliderSelectorImage"] = (object)null;

				}

				else
				{

					ViewState["SliderSelectorImage"] = value;

				}
			}
		}

		/// <summary>
		/// Resolves the stored selector image path through the owner grid; Render uses it as the
		/// src of the selector img.
		/// </summary>
		internal string SliderSelectorImageClient
		{
			get
			{
				GridEX g = this.OwnerControl;
				return g.TryResolveClientUrl(this.SliderSelectorImage);


			}
		}

		[DefaultValue(""), Description("")]
		public string SliderSelectorHotImage
		{
			get
			{
				object obj = ViewState["SliderSelectorHotImage"];
				return (obj != null) ? (string)obj : string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{

					ViewState["SliderSelectorHotImage"] = (object)null;

				}

				else
				{

					ViewState["SliderSelectorHotImage"] = value;

				}
			}
		}

		/// <summary>
		/// Same resolution as SliderSelectorImageClient, applied to the hot image path.
		/// </summary>
		internal string SliderSelectorHotImageClient
		{
			get
			{
				GridEX g = this.OwnerControl;
				return g.TryResolveClientUrl(this.SliderSelectorHotImage);


			}
		}

		[DefaultValue(""), Description("")]
		public string SliderSelectorPressedImage
		{
			get
			{
				object obj = ViewState["SliderSelectorPressedImage"];
				return (obj != null) ? (string)obj : string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{

					ViewState["SliderSelectorPressedImage"] = (object)null;

				}

				else
				{

					ViewState["SliderSelectorPressedImage"] = value;

				}
			}
		}

		/// <summary>
		/// Same resolution as SliderSelectorImageClient, applied to the pressed image path.
		/// </summary>
		internal string SliderSelectorPressedImageClient
		{
			get
			{
				GridEX g = this.OwnerControl;
				return g.TryResolveClientUrl(this.SliderSelectorPressedImage);


			}
		}

		[DefaultValue(typeof(Unit), "200px")]
		public Unit SliderSelectorWidth
		{
			get
			{
				object obj = ViewState["SliderSelectorWidth"];
				return (obj != null) ? (Unit)obj : new Unit(200, UnitType.Pixel);
			}
			set
			{
				// Unit equality compares value and type, so 200px is cleared to null, while 200pt
				// or 50% is stored.
				if (value == new Unit(200, UnitType.Pixel))
				{

					ViewState["SliderSelectorWidth"] = (object)null;

				}

				else
				{

					ViewState["SliderSelectorWidth"] = (object)value;

				}

			}
		}

		/// <summary>
		/// Writes only values that differ from the defaults the getters return, which keeps the
		/// layout small. The base panel state is written first.
		/// </summary>
		protected override void SerializePanel(JanusLayoutWriter writer)
		{
			base.SerializePanel(writer);

			if (string.Compare(SliderBackgroundImage, "", true) != 0)
				writer.AddValue("SliderBackgroundImage", SliderBackgroundImage);


			if (string.Compare(this.SliderPageSelectorText, "Page|of", true) != 0)
				writer.AddValue("SliderPageSelectorText"
					, this.SliderPageSelectorText);

			if (!string.IsNullOrEmpty(this.SliderSelectorImage))

				writer.AddValue("SliderSelectorImage", this.SliderSelectorImage);

			if (!string.IsNullOrEmpty(this.SliderSelectorHotImage))

				writer.AddValue("SliderSelectorHotImage", this.SliderSelectorHotImage);

			if (!string.IsNullOrEmpty(this.SliderSelectorPressedImage))

				writer.AddValue("SliderSelectorPressedImage", this.SliderSelectorPressedImage);

			if (this.SliderSelectorWidth != new Unit(200, UnitType.Pixel))

				writer.AddValue("SliderSelectorWidth"
					, this.SliderSelectorWidth);
		}



		/// <summary>
		/// A key that is absent from the layout yields the given default. The setter then turns
		/// that default into a null ViewState entry, so a restored panel matches a newly
		/// constructed one.
		/// </summary>
		protected override void DeserializePanel(JanusLayoutReader reader)
		{
			base.DeserializePanel(reader);

			this.SliderBackgroundImage = (string)(
				JanusLayoutReader.GetPropertyValue(reader, "SliderBackgroundImage", typeof(string), (object)string.Empty));

			this.SliderSelectorHotImage = (string)(
				JanusLayoutReader.GetPropertyValue(reader, "SliderSelectorHotImage", typeof(string), (object)string.Empty));


			this.SliderSelectorPressedImage = (string)(
				JanusLayoutReader.GetPropertyValue(reader, "SliderSelectorPressedImage", typeof(string), (object)string.Empty));

			this.SliderPageSelectorText = (string)(
				JanusLayoutReader.GetPropertyValue(reader, "SliderPageSelectorText", typeof(string), (object)"Page|of"));

			this.SliderSelectorImage = (string)(
				JanusLayoutReader.GetPropertyValue(reader, "SliderSelectorImage", typeof(string), (object)""));

			this.SliderSelectorWidth = (Unit)(
				JanusLayoutReader.GetPropertyValue(reader, "SliderSelectorWidth", typeof(Unit), (object)(new Unit(200, UnitType.Pixel))));



		}

		protected override void Render(HtmlTextWriter output, GridEXFormatStyle style)
		{
			base.Render(output, style);

			// Attributes added before RenderBeginTag attach to that next tag, so the panel's own
			// attributes go on the td.
			this.AddAttributesToRender(output);

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			// These styles and the id added below attach to the outer div opened at the end of
			// this group, not to the td.
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, this.SliderSelectorWidth.ToString());

			output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(20).ToString());

			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");

			output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");


			// An Index of -1 is treated as 0. For a grid with ClientID "grid1", the div id then
			// becomes "grid1_G2_0".
			int curindex = this.Index;
			if (curindex == -1)
			{
				curindex = 0;

			}
			output.AddAttribute(HtmlTextWriterAttribute.Id
				, string.Format("{0}_G2_{1}", OwnerControl.ClientID, curindex));
			output.RenderBeginTag(HtmlTextWriterTag.Div);


			//render the img background
			output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "2");

			output.AddStyleAttribute(HtmlTextWriterStyle.Width, this.SliderSelectorWidth.ToString());

			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(15).ToString());

			output.AddAttribute(HtmlTextWriterAttribute.Align, "top");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

			output.AddAttribute("BORDER-RIGHT", "0px");

			output.AddAttribute(HtmlTextWriterAttribute.Src, this.SliderBackgroundImageClient);

			output.RenderBeginTag(HtmlTextWriterTag.Img);
			output.RenderEndTag();

			// Everything from here to the id below is still pending after the img is closed, so
			// all of it lands on the inner selector div. That div is positioned absolutely, kept
			// behind the track and hidden.
			output.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");

			output.AddStyleAttribute(HtmlTextWriterStyle.Top, "2px");

			output.AddStyleAttribute(HtmlTextWriterStyle.Left, "0px");

			output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "1");

			output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");


			//render the hidden image selector
			output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");

			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(12).ToString());
			// The "_IM" suffix gives the selector div its own id, for example "grid1_G2_0_IM".
			output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_G2_{1}_IM", OwnerControl.ClientID, curindex));

			output.RenderBeginTag(HtmlTextWriterTag.Div);

			output.AddAttribute(HtmlTextWriterAttribute.Align, "top");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

			output.AddAttribute("BORDER-RIGHT", "0px");

			output.AddAttribute(HtmlTextWriterAttribute.Src, this.SliderSelectorImageClient);
			output.RenderBeginTag(HtmlTextWriterTag.Img);
			output.RenderEndTag();

			// Closes the selector div. The next two end tags close the outer div and the td, in
			// the reverse order they were opened.
			output.RenderEndTag();



			output.RenderEndTag();

			output.RenderEndTag();





		}






	}
}
