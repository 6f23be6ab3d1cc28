using System;
using System.Text.RegularExpressions;
using Janus.Web.GridEX.EditControls;
using Janus.Web.UI.Tests;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// The stand-alone edit controls (GridEX/Editors.aspx): each renders its field and takes back the value a
	// browser posts in it.
	[Collection("Site")]
	public class EditorTests
	{
		SiteFixture site;

		public EditorTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void EditorsRenderAndTakeBackThePostedValues()
		{
			string html = site.Get("GridEX/Editors.aspx");
			Assert.Contains("name=\"Phone\"", html);
			Assert.Contains("name=\"Quantity_edit\"", html);
			string result = site.Post("GridEX/Editors.aspx", html,
				"Phone", "555-1234",
				"Quantity_edit", "7",
				"Delivery_CalendarPopup_value", "2024,6|2024,6,15",
				"Product_ComposedValue", "1_desk",
				"Send", "Send");
			Assert.Contains("Phone 555-1234; quantity 7; delivery 2024-06-15; product desk;", result);
		}

		// The calendar combo's masked text (dd/MM/yyyy) shows each date part once, though its id holds a d and a y.
		[Fact]
		public void CalendarComboRendersEachDatePartOnce()
		{
			string html = site.Get("GridEX/Editors.aspx");
			string text = Regex.Match(html, "id=\"Delivery_TextContainer\"[^>]*>(.*?)</td>").Groups[1].Value;
			Assert.Equal("01/05/2024", Regex.Replace(text, "<[^>]*>", ""));
			Assert.Equal(3, Regex.Matches(text, "<span id=\"Delivery_(dd|MM|yyyy)\"").Count);
		}

		// For a browser that runs the scripts, the masked box's client definition stands in a script block of its own.
		[Fact]
		public void MaskedEditBoxDefinitionIsOneScriptBlock()
		{
			string html = site.PostAs("Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)", "GridEX/Editors.aspx", site.Get("GridEX/Editors.aspx"), "Send", "Send");
			Assert.Contains("<script language=\"javascript\" id=\"Phone\">", html);
			Assert.DoesNotMatch("<script[^>]*>\\s*<script", html);
		}

		// A masked box whose view state goes out and comes back, as over a postback.
		class PostedMaskedEditBox : MaskedEditBox
		{
			public object Save()
			{
				TrackViewState();
				Mask = "AAA";
				Text = "123";
				return SaveViewState();
			}

			public void Load(object state)
			{
				TrackViewState();
				LoadViewState(state);
			}
		}

		// A mask set in code comes back with the view state, and the text is checked against it after the postback.
		[Fact]
		public void MaskSetInCodeChecksTheTextAfterAPostback()
		{
			object state = new PostedMaskedEditBox().Save();
			PostedMaskedEditBox box = new PostedMaskedEditBox();
			box.Load(state);
			Assert.Equal("123", box.Text);
			Assert.True(box.IsTextValid());
		}

		[Fact]
		public void TrialLicenceAlertsInTheBrowser()
		{
			string html = site.Get("GridEX/Editors.aspx");
			Assert.Contains("alert(", html);
		}

		[Fact]
		public void QuantityThatIsNoNumberKeepsThePreviousValue()
		{
			string html = site.Get("GridEX/Editors.aspx");
			string result = site.Post("GridEX/Editors.aspx", html, "Quantity_edit", "many", "Send", "Send");
			Assert.Contains("quantity 1;", result);
		}

		// A quantity posted beyond the up-down's range takes the nearest bound (Minimum 0, Maximum 99).
		[Fact]
		public void QuantityOutOfRangeTakesTheNearestBound()
		{
			string html = site.Get("GridEX/Editors.aspx");
			Assert.Contains("quantity 99;", site.Post("GridEX/Editors.aspx", html, "Quantity_edit", "150", "Send", "Send"));
			Assert.Contains("quantity 0;", site.Post("GridEX/Editors.aspx", html, "Quantity_edit", "-5", "Send", "Send"));
		}

		// An item that is not in the list, chosen after a list item, becomes the selected item.
		[Fact]
		public void ComboTakesAnItemOutsideItsList()
		{
			ComboBox combo = new ComboBox();
			combo.Items.Add(new ComboBoxItem("Chair", "chair"));
			combo.Items.Add(new ComboBoxItem("Desk", "desk"));
			combo.SelectedIndex = 1;
			ComboBoxItem other = new ComboBoxItem("Lamp", "lamp");
			combo.SelectedItem = other;
			Assert.Same(other, combo.SelectedItem);
		}

		// A combo bound to a data source takes back the item the client chose (by its position) once the page binds it.
		[Fact]
		public void BoundComboTakesBackTheChosenItem()
		{
			string html = site.Get("GridEX/Editors.aspx");
			string result = site.Post("GridEX/Editors.aspx", html, "Shade_ComposedValue", "2_blue", "Send", "Send");
			Assert.Contains("shade blue", result);
		}

		// The checked combo takes back the rows the client checked, posted as the list's client row ids.
		[Fact]
		public void CheckedComboTakesBackTheCheckedRows()
		{
			string html = site.Get("GridEX/Editors.aspx");
			string list = Regex.Match(html, "id=\"([^\"]*Colours_DropDownList)\"").Groups[1].Value;
			Assert.NotEqual("", list);
			string result = site.Post("GridEX/Editors.aspx", html, "Colours_Value", list + "_0," + list + "_2", "Send", "Send");
			Assert.Contains("colours red,blue", result);
		}

		// For a browser that runs the scripts, the checked combo's client definition runs in a script block, with no script text on the page.
		[Fact]
		public void CheckedComboDefinitionRunsInAScriptBlock()
		{
			string html = site.PostAs("Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)", "GridEX/Editors.aspx", site.Get("GridEX/Editors.aspx"), "Send", "Send");
			Assert.Matches("(^|[>\\s])<script language='javascript'>CheckedComboBoxes\\['Colours'\\]=new CheckedComboBox\\(", html);
			Assert.DoesNotContain("document.write(\"CheckedComboBoxes", html);
		}

		// The checked combo closes the div it opens, so the page's next paragraph stays outside the control.
		[Fact]
		public void CheckedComboClosesItsDiv()
		{
			string html = site.Get("GridEX/Editors.aspx");
			string combo = Regex.Match(html, "Colours: (.*?)<p>Shade:", RegexOptions.Singleline).Groups[1].Value;
			Assert.NotEqual("", combo);
			Assert.Equal(Regex.Matches(combo, "<div[ >]").Count, Regex.Matches(combo, "</div>").Count);
		}
	}
}
