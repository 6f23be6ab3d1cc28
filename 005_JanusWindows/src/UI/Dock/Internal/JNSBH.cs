/*
 * Holds a saved docking layout as two root JNSBI nodes, one for docked and one for floating
 * panels, and converts it to and from a Janus layout stream. The LayoutStream getter writes this
 * object under a Content property, and the writer calls back into Serialize. The setter either
 * resets both roots, for null, or reads the stream and calls back into Deserialize.
 */
#pragma warning disable 1591

namespace Janus.Windows.UI.Dock.Internal
{
	using System;
	using Janus.Windows.Common.Layouts;
	using System.Runtime.InteropServices;
	
	/// <exclude/>
	internal class JNSBH : Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
	{

		private JNSBI docked;

		private JNSBI floating;
		
		private UIPanelManager manager;
		
		
		internal JNSBH(UIPanelManager manager)
		{
			this.manager = manager;
			this.docked = new JNSBI(System.Guid.Empty);
			this.docked.dockState = Janus.Windows.UI.Dock.PanelDockState.Docked;
			this.floating = new JNSBI(System.Guid.Empty);
			this.floating.dockState = Janus.Windows.UI.Dock.PanelDockState.Floating;
		}
		
		/// <summary>
		/// Any state other than Docked maps to the floating root.
		/// </summary>
		internal JNSBI this[Janus.Windows.UI.Dock.PanelDockState dockState]
		{
			get
			{
				if ((dockState == Janus.Windows.UI.Dock.PanelDockState.Docked))
				{
					return this.docked;
				}
				else
				{
					return this.floating;
				}
			}
		}

		internal JNSBI Docked
		{
			get
			{
				return this.docked;
			}
		}

		internal JNSBI Floating
		{
			get
			{
				return this.floating;
			}
		}
		
		/// <summary>
		/// Returns null when both roots are empty. Otherwise it returns a new MemoryStream, rewound
		/// to position 0 so callers read from the start. Each read builds a fresh stream.
		/// </summary>
		internal System.IO.Stream LayoutStream
		{
			get
			{
				if (((this.docked.Children.Count == 0) 
							&& (this.floating.Children.Count == 0)))
				{
					return null;
				}
				Janus.Windows.Common.Layouts.PropertyValue content = new Janus.Windows.Common.Layouts.PropertyValue("Content", this);
				Janus.Windows.Common.Layouts.JanusLayoutWriter writer = new Janus.Windows.Common.Layouts.JanusLayoutWriter(content, false);
				System.IO.MemoryStream stream = new System.IO.MemoryStream();
				writer.FillStream(stream);
				stream.Position = 0;
				return stream;
			}
			set
			{
				// A null stream resets both roots to the same empty state the constructor creates.
				if ((value == null))
				{
					this.docked = new JNSBI(System.Guid.Empty);
					this.docked.dockState = Janus.Windows.UI.Dock.PanelDockState.Docked;
					this.floating = new JNSBI(System.Guid.Empty);
					this.floating.dockState = Janus.Windows.UI.Dock.PanelDockState.Floating;
					return ;
				}
				Janus.Windows.Common.Layouts.JanusLayoutReader reader = Janus.Windows.Common.Layouts.JanusLayoutReader.FromStream(value);
				reader["Content"].DeserializeObject(this);
			}
		}
		
		/// <summary>
		/// Identifier and CollectionElementName are null and IsCollection is false: these are the
		/// values the layout reader and writer get for this single object.
		/// </summary>
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		
		bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}
		
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
		{
			// Both roots are rebuilt before reading, so children from an earlier layout are
			// dropped. A missing Docked.Children or Floating.Children entry leaves that root
			// empty.
			this.docked = new JNSBI(System.Guid.Empty);
			this.docked.dockState = Janus.Windows.UI.Dock.PanelDockState.Docked;
			this.floating = new JNSBI(System.Guid.Empty);
			this.floating.dockState = Janus.Windows.UI.Dock.PanelDockState.Floating;
			Janus.Windows.Common.Layouts.PropertyValue value = reader["Docked.Children"];
			if ((value != null))
			{
				value.DeserializeObject(this.docked.Children);
			}
			value = reader["Floating.Children"];
			if ((value != null))
			{
				value.DeserializeObject(this.floating.Children);
			}
		}
		
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info)
		{
			// Empty child lists are not written, and Deserialize handles their absence by leaving
			// that root empty.
			if ((this.docked.Children.Count > 0))
			{
				info.AddValue("Docked.Children", this.docked.Children);
			}
			if ((this.floating.Children.Count > 0))
			{
				info.AddValue("Floating.Children", this.floating.Children);
			}
		}
	}
}
