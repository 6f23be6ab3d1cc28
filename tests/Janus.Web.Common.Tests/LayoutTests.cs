using System;
using System.Collections;
using System.IO;
using System.Xml;
using Janus.Web.Common;
using Janus.Web.Common.Layouts;
using Xunit;

namespace Janus.Web.Common.Tests
{
	public class LayoutTests
	{
		// An object that writes itself into a layout and reads itself back, as the web controls' layouts do.
		public class PanelSettings : IJanusXmlLayoutsSupport
		{
			public string Caption = "";
			public int Width;
			public bool Visible;
			public char Hotkey;
			public DayOfWeek Day;
			public object Tag;

			public void Serialize(JanusLayoutWriter janusWriter)
			{
				janusWriter.AddValue("Caption", Caption);
				janusWriter.AddValue("Width", Width);
				janusWriter.AddValue("Visible", Visible);
				janusWriter.AddValue("Hotkey", Hotkey);
				janusWriter.AddValue("Day", Day);
				if (Tag != null)
					janusWriter.AddValue("Tag", Tag);
			}

			public void Deserialize(JanusLayoutReader janusReader)
			{
				Caption = (string)JanusLayoutReader.GetPropertyValue(janusReader, "Caption", typeof(string), "");
				Width = (int)JanusLayoutReader.GetPropertyValue(janusReader, "Width", typeof(int), 0);
				Visible = (bool)JanusLayoutReader.GetPropertyValue(janusReader, "Visible", typeof(bool), false);
				Hotkey = (char)JanusLayoutReader.GetPropertyValue(janusReader, "Hotkey", typeof(char), ' ');
				Day = (DayOfWeek)JanusLayoutReader.GetPropertyValue(janusReader, "Day", typeof(DayOfWeek), DayOfWeek.Sunday);
				Tag = JanusLayoutReader.GetPropertyValue(janusReader, "Tag", typeof(object), null);
			}

			public string Identifier { get { return "Main"; } }

			public bool IsCollection { get { return false; } }
		}

		// The smallest layout that the writer, the reader and the merger work on.
		class TestLayout : IJanusLayout
		{
			JanusLayoutReferenceCollection references = new JanusLayoutReferenceCollection();
			public string LayoutString { get; set; }
			public JanusLayoutReferenceCollection LayoutReferences { get { return references; } }
			public IJanusControl Owner { get { return null; } }
			public string Key { get; set; }
			public bool IsCurrentLayout { get; set; }
			public object DataSource { get; set; }
			public string DataMember { get; set; }
			public string Identifier { get { return Key; } }
			public bool IsCollection { get { return false; } }
			public void Update() { throw new NotSupportedException(); }
			public void Save(Stream stream) { throw new NotSupportedException(); }
			public void Save(XmlWriter xmlWriter) { throw new NotSupportedException(); }
			public string GetXmlString() { return LayoutString; }
			public IJanusLayout Clone() { throw new NotSupportedException(); }
			public bool IsDirty() { return false; }
			public void SetDataBinding(object dataSource, string dataMember) { throw new NotSupportedException(); }
			public void Serialize(JanusLayoutWriter janusWriter) { throw new NotSupportedException(); }
			public void Deserialize(JanusLayoutReader janusReader) { throw new NotSupportedException(); }
		}

		[Fact]
		public void LayoutWrittenToAStreamReadsBackIntoTheObject()
		{
			PanelSettings saved = new PanelSettings { Caption = "Orders <all>", Width = 240, Visible = true, Hotkey = 'O', Day = DayOfWeek.Friday };
			MemoryStream stream = new MemoryStream();
			new JanusLayoutWriter(new PropertyValue("Panel", saved), true).FillStream(stream);
			stream.Position = 0;

			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
			PanelSettings loaded = (PanelSettings)reader.GetValue("Panel", typeof(PanelSettings));

			Assert.Equal("Orders <all>", loaded.Caption);
			Assert.Equal(240, loaded.Width);
			Assert.True(loaded.Visible);
			Assert.Equal('O', loaded.Hotkey);
			Assert.Equal(DayOfWeek.Friday, loaded.Day);
			Assert.Contains("<Panel key=\"Main\">", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
		}

		[Fact]
		public void PropertyLookupIgnoresCaseAndFallsBackToTheDefault()
		{
			JanusLayoutReader reader = JanusLayoutReader.FromString("<Panel><Width>abc</Width><Height>12</Height></Panel>")["Panel"].GetLayoutReader();

			Assert.Equal(12, JanusLayoutReader.GetPropertyValue(reader, "HEIGHT", typeof(int), -1));
			Assert.Equal(-1, JanusLayoutReader.GetPropertyValue(reader, "Width", typeof(int), -1));
			Assert.Equal(-1, JanusLayoutReader.GetPropertyValue(reader, "Missing", typeof(int), -1));
		}

		[Fact]
		public void ValueWithoutTextFormIsStoredAsAReferenceOfTheLayout()
		{
			TestLayout layout = new TestLayout();
			ArrayList source = new ArrayList { 1, 2 };
			JanusLayoutWriter writer = new JanusLayoutWriter();
			writer.AddValue("Panel", new PanelSettings { Caption = "Bound", Tag = source });

			JanusLayoutWriter.StoreInLayout("Layout", writer, layout);
			PanelSettings loaded = (PanelSettings)JanusLayoutReader.FromLayout(layout)["Layout"].GetLayoutReader().GetValue("Panel", typeof(PanelSettings));

			Assert.Equal(1, layout.LayoutReferences.Count);
			Assert.Equal("Bound", loaded.Caption);
			Assert.Same(source, loaded.Tag);
		}

		[Fact]
		public void MergerLaysTheChildLayoutOverItsParent()
		{
			TestLayout parent = new TestLayout { LayoutString = "<Bars><Bar Key=\"A\"><Text>Parent</Text></Bar><Bar Key=\"B\" /><Bar Key=\"C\" /></Bars>" };
			TestLayout child = new TestLayout { LayoutString = "<Bars DeleteIfExistsInParent=\"True\"><Bar Key=\"A\"><Text>Child</Text></Bar><Bar Key=\"C\" DeleteIfExistsInParent=\"True\" /><Bar Key=\"D\" /></Bars>" };
			TestLayout merged = new TestLayout();

			new JanusLayoutMerger().MergeLayouts(merged, parent, child);

			XmlDocument doc = new XmlDocument { InnerXml = merged.LayoutString };
			Assert.Equal("Child", doc.SelectSingleNode("/Bars/Bar[@Key='A']/Text").InnerText);
			Assert.NotNull(doc.SelectSingleNode("/Bars/Bar[@Key='B']"));
			Assert.Null(doc.SelectSingleNode("/Bars/Bar[@Key='C']"));
			Assert.NotNull(doc.SelectSingleNode("/Bars/Bar[@Key='D']"));
			Assert.True(JanusLayoutMerger.IsIncrementalLayout(child.LayoutString));
			Assert.False(JanusLayoutMerger.IsIncrementalLayout(parent.LayoutString));
		}
	}

}
