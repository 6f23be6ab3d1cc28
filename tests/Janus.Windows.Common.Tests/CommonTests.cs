using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.Common.Tests
{
    public class VisualStyleTests
    {
        private class StyledControl : Control, ISupportVisualStyles
        {
            public VisualStyleManager VisualStyleManager { get; set; }
            public string ColorScheme { get; set; }
        }

        [Fact]
        public void ManagerIsAppliedToChildControlsAndTellsWhenASchemeChanges()
        {
            VisualStyleManager manager = new VisualStyleManager(new Container());
            JanusColorScheme scheme = new JanusColorScheme("Blue");
            manager.ColorSchemes.Add(scheme);
            Panel panel = new Panel();
            StyledControl control = new StyledControl { ColorScheme = "Old" };
            panel.Controls.Add(control);

            manager.AddControl(panel, true);
            JanusColorScheme changed = null;
            manager.ColorSchemeChanged += (s, e) => changed = e.ColorScheme;
            scheme.VisualStyle = VisualStyle.Office2007;

            Assert.Same(manager, control.VisualStyleManager);
            Assert.Null(control.ColorScheme);
            Assert.Same(scheme, changed);
        }

        [Fact]
        public void OfficeRenderersTakeTheColorsOfTheirSchemeAndPaint()
        {
            Office2007ControlRenderer black = Office2007SchemeInformation.GetControlRenderer(OfficeColorScheme.Black, Color.Empty);
            Office2007ControlRenderer silver = Office2007SchemeInformation.GetControlRenderer(OfficeColorScheme.Silver, Color.Empty);
            Office2010ControlRenderer office2010 = Office2010SchemeInformation.GetControlRenderer(OfficeColorScheme.Black, Color.Empty);

            Assert.Equal(Color.FromArgb(137, 137, 137).ToArgb(), black.BorderColor.ToArgb());
            Assert.Equal(Color.FromArgb(134, 134, 134).ToArgb(), silver.BorderColor.ToArgb());
            Assert.NotEqual(black.BorderColor.ToArgb(), office2010.BorderColor.ToArgb());
            using (Bitmap bitmap = new Bitmap(20, 20))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                black.DrawBorder(g, new Rectangle(0, 0, 19, 19), false, false, false, false);
                Assert.Equal(black.BorderColor.ToArgb(), bitmap.GetPixel(10, 0).ToArgb());
            }
        }

        [Fact]
        public void CustomSchemeColorsFollowTheBrightnessOfTheCustomColor()
        {
            Office2007ControlRenderer dark = Office2007SchemeInformation.GetControlRenderer(OfficeColorScheme.Custom, Color.FromArgb(20, 20, 60));
            Office2007ControlRenderer light = Office2007SchemeInformation.GetControlRenderer(OfficeColorScheme.Custom, Color.FromArgb(230, 230, 250));

            Assert.True(dark.ControlColor.GetBrightness() > 0.5f);
            Assert.NotEqual(dark.ControlTextColor.ToArgb(), light.ControlTextColor.ToArgb());
        }

        [Fact]
        public void ChangingTheDefaultSchemeRenewsTheCachedColorsAndTheObsoleteName()
        {
            OfficeColorScheme saved = VisualStyleManager.DefaultOfficeColorScheme;
            try
            {
                VisualStyleManager.DefaultOfficeColorScheme = OfficeColorScheme.Blue;
                Color blue = Office2007SchemeInformation.GetSchemeColors()[17];
#pragma warning disable 618
                VisualStyleManager.DefaultOffice2007ColorScheme = Office2007ColorScheme.Black;
                Assert.Equal(OfficeColorScheme.Black, VisualStyleManager.DefaultOfficeColorScheme);
                Assert.Equal(Office2007ColorScheme.Black, VisualStyleManager.DefaultOffice2007ColorScheme);
#pragma warning restore 618
                Assert.NotEqual(blue.ToArgb(), Office2007SchemeInformation.GetSchemeColors()[17].ToArgb());
            }
            finally
            {
                VisualStyleManager.DefaultOfficeColorScheme = saved;
            }
        }
    }

    public class SuperTipTests
    {
        private static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private class HoverButton : Button
        {
            internal void Enter() { OnMouseEnter(EventArgs.Empty); }
            internal void Leave() { OnMouseLeave(EventArgs.Empty); }
        }

        [Fact]
        public void SuperTipShowsWhenTheMouseEntersAControlAndHidesWhenItLeaves()
        {
            using (Form form = new Form())
            using (JanusSuperTip superTip = new JanusSuperTip())
            {
                HoverButton button = new HoverButton();
                form.Controls.Add(button);
                form.Show();
                SuperTipSettings settings = new SuperTipSettings();
                settings.HeaderText = "Header";
                settings.Text = "Body text";
                settings.FooterText = "Footer";
                superTip.InitialDelay = 10;
                superTip.SetSuperTip(button, settings);
                SuperTipSettings shown = null;
                superTip.ToolTipPopUp += (s, e) => shown = e.ToolTipSettings;

                button.Enter();
                Pump(() => superTip.Active);
                Assert.True(superTip.Active);
                Assert.Same(settings, shown);

                button.Leave();
                Assert.False(superTip.Active);
            }
        }
    }

    public class LayoutTests
    {
        private class Layout : IJanusLayout
        {
            private readonly JanusLayoutReferenceCollection references = new JanusLayoutReferenceCollection();
            public string LayoutString { get; set; }
            public JanusLayoutReferenceCollection LayoutReferences { get { return references; } }
            public string DesignTimeName { get { return "Layout"; } }
            public object Owner { get { return null; } }
            public void Update() { }
            public void Serialize(JanusLayoutWriter janusWriter) { }
            public void Deserialize(JanusLayoutReader janusReader) { }
            public string Identifier { get { return null; } }
            public bool IsCollection { get { return false; } }
            public string CollectionElementName { get { return null; } }
        }

        private static SuperTipSettings Settings(string header, string text)
        {
            SuperTipSettings settings = new SuperTipSettings();
            settings.HeaderText = header;
            settings.Text = text;
            return settings;
        }

        private static Layout Store(string name, object value)
        {
            JanusLayoutWriter writer = new JanusLayoutWriter();
            writer.AddValue(name, value);
            Layout layout = new Layout();
            JanusLayoutWriter.StoreInLayout("Root", writer, layout);
            return layout;
        }

        private static SuperTipSettings Read(JanusLayoutReader reader)
        {
            SuperTipSettings settings = new SuperTipSettings();
            Assert.True(reader.DeserializeObject("SuperTip", settings));
            return settings;
        }

        [Fact]
        public void LayoutIsWrittenToXmlAndReadBack()
        {
            SuperTipSettings settings = Settings("Header", "Text");
            settings.Image = new Bitmap(4, 4);
            ((Bitmap)settings.Image).SetPixel(1, 2, Color.Red);
            MemoryStream stream = new MemoryStream();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            writer.AddValue("SuperTip", settings);
            writer.FillStream(stream);

            stream.Position = 0;
            SuperTipSettings read = Read(JanusLayoutReader.FromStream(stream));

            Assert.Equal("Header", read.HeaderText);
            Assert.Equal("Text", read.Text);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)read.Image).GetPixel(1, 2).ToArgb());
        }

        [Fact]
        public void MergedLayoutTakesTheChildValuesOverTheParentOnes()
        {
            Layout parent = Store("SuperTip", Settings("Parent header", "Parent text"));
            Layout child = Store("SuperTip", Settings("", "Child text"));
            Layout merged = new Layout();

            new JanusLayoutMerger().MergeLayouts(merged, parent, child);
            SuperTipSettings read = Read(JanusLayoutReader.FromLayout(merged)["Root"].GetLayoutReader());

            Assert.Equal("Parent header", read.HeaderText);
            Assert.Equal("Child text", read.Text);
        }

        [Fact]
        public void IncrementalLayoutMergedOnItsParentGivesBackTheChildLayout()
        {
            JanusLayoutReferenceCollection parentItems = new JanusLayoutReferenceCollection();
            parentItems.Add("A", null);
            parentItems.Add("B", null);
            JanusLayoutReferenceCollection childItems = new JanusLayoutReferenceCollection();
            childItems.Add("B", null);
            Layout parent = Store("Items", parentItems);
            Layout child = Store("Items", childItems);
            Layout incremental = new Layout();
            Layout merged = new Layout();

            new JanusLayoutMerger().CreateIncrementalLayout(incremental, parent, child);
            new JanusLayoutMerger().MergeLayouts(merged, parent, incremental);
            JanusLayoutReferenceCollection read = new JanusLayoutReferenceCollection();
            JanusLayoutReader.FromLayout(merged)["Root"].GetLayoutReader().DeserializeObject("Items", read);

            Assert.True(JanusLayoutMerger.IsIncrementalLayout(incremental.LayoutString));
            Assert.Equal(1, read.Count);
            Assert.Equal("B", read[0].ReferenceId);
        }

        [Fact]
        public void IncrementalLayoutKeepsAChangeOfCaseOnly()
        {
            Layout parent = Store("SuperTip", Settings("Header", "Total"));
            Layout child = Store("SuperTip", Settings("Header", "TOTAL"));
            Layout incremental = new Layout();
            Layout merged = new Layout();

            new JanusLayoutMerger().CreateIncrementalLayout(incremental, parent, child);
            new JanusLayoutMerger().MergeLayouts(merged, parent, incremental);
            SuperTipSettings read = Read(JanusLayoutReader.FromLayout(merged)["Root"].GetLayoutReader());

            Assert.Equal("TOTAL", read.Text);
        }

        private class NotSerializable { }

        [Serializable]
        private class Holder : ISerializable
        {
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.AddValue("Member", new NotSerializable());
            }
        }

        [Fact]
        public void ReferenceWhoseValueCannotBeSerializedIsReadBackWithoutIt()
        {
            JanusLayoutReferenceCollection items = new JanusLayoutReferenceCollection();
            items.Add("A", new Holder());
            MemoryStream stream = new MemoryStream();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            writer.AddValue("Items", items);
            writer.FillStream(stream);

            stream.Position = 0;
            JanusLayoutReferenceCollection read = new JanusLayoutReferenceCollection();
            JanusLayoutReader.FromStream(stream).DeserializeObject("Items", read);

            Assert.Equal("A", read[0].ReferenceId);
            Assert.Null(read[0].Instance);
        }

        [Fact]
        public void CustomPropertiesKeepTheirOrderAndOwnerThroughALayout()
        {
            JanusCustomPropertyCollection properties = new JanusCustomPropertyCollection();
            properties.Add("Width", 120);
            properties.Add("Title", "Orders");
            properties.Add("Back", Color.Red);
            MemoryStream stream = new MemoryStream();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            writer.AddValue("Properties", properties);
            writer.FillStream(stream);

            stream.Position = 0;
            JanusCustomPropertyCollection read = new JanusCustomPropertyCollection();
            JanusLayoutReader.FromStream(stream).DeserializeObject("Properties", read);

            Assert.Equal(3, read.Count);
            Assert.Equal("Title", ((JanusCustomProperty)read[1]).Name);
            Assert.Equal(Color.Red, ((JanusCustomProperty)read[2]).Value);
            Assert.Throws<InvalidOperationException>(() => read.Add("Width", 1));
        }
    }

    public class SettingsTests
    {
        [Fact]
        public void SettingsOfAComponentAreSavedAndLoaded()
        {
            Component component = new Component();
            // Mono's ApplicationSettingsBase(owner, key) needs a sited owner (it reads owner.Site without a check).
            new Container().Add(component);
            string key = "CommonTests";
            JanusApplicationSettings settings = new JanusApplicationSettings(component, key);
            byte[] saved = Guid.NewGuid().ToByteArray();
            settings.LayoutSettings = saved;
            settings.Save();

            JanusApplicationSettings loaded = new JanusApplicationSettings(component, key);

            Assert.Equal(saved, loaded.LayoutSettings);
        }
    }

    public class DesignTests
    {
        private class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            internal Control DroppedDown;
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                DroppedDown = control;
                ListBox list = (ListBox)control;
                list.SelectedIndex = list.Items.Count - 1;
            }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        private class Context : ITypeDescriptorContext
        {
            private readonly object instance;
            private readonly PropertyDescriptor property;
            internal Context(object instance, PropertyDescriptor property) { this.instance = instance; this.property = property; }
            public IContainer Container { get { return ((IComponent)instance).Site.Container; } }
            public object Instance { get { return instance; } }
            public PropertyDescriptor PropertyDescriptor { get { return property; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) { return null; }
        }

        private class DesignSite : ISite
        {
            private readonly IComponent component;
            internal DesignSite(IComponent component) { this.component = component; }
            public IComponent Component { get { return component; } }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void SitingInADesignerNeedsTheDesignTimeAssembly()
        {
            VisualStyleManager manager = new VisualStyleManager();

            Assert.Throws<Exception>(() => manager.Site = new DesignSite(manager));
        }

        [Fact]
        public void ColorSchemeEditorOfThePropertyGridPicksASchemeOfTheManager()
        {
            VisualStyleManager manager = new VisualStyleManager(new Container());
            manager.ColorSchemes.Add(new JanusColorScheme("First"));
            manager.ColorSchemes.Add(new JanusColorScheme("Second"));
            PropertyDescriptor property = TypeDescriptor.GetProperties(manager)["DefaultColorScheme"];
            UITypeEditor editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
            EditorService service = new EditorService();

            object value = editor.EditValue(new Context(manager, property), service, "First");

            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(new Context(manager, property)));
            Assert.Equal(3, ((ListBox)service.DroppedDown).Items.Count);
            Assert.Equal("Second", value);
        }
    }
}
