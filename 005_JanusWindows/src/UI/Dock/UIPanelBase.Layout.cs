// A panel as an entry of its manager's layout: its settings (Serialize/Deserialize), with the group it
// belongs to and whether it is a group, so a layout can build the panels it names.
using System;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Dock
{
	public abstract partial class UIPanelBase : IJanusXmlLayoutsSupport
	{
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			if (this is UIPanelGroup)
			{
				writer.AddValue("Group", true);
				writer.AddValue("GroupStyle", ((UIPanelGroup)this).GroupStyle);
			}
			if (ParentGroup != null)
				writer.AddValue("ParentId", ParentGroup.Id);
			writer.AddValue("Size", this.Size);
			Serialize(writer);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			Deserialize(reader);
			this.Size = (System.Drawing.Size)JanusLayoutReader.GetPropertyValue(reader, "Size", typeof(System.Drawing.Size), this.Size);
		}
	}
}
