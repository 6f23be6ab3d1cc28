/*
 * One toolbar or menu bar of a UICommandManager: its commands, its type, visibility and the five styles the manager turns into CSS classes
 * (b, o, i, l and x plus the bar Index). RenderCommandBar writes the bar's cells between the left and
 * right edge cells the manager writes; each command on the bar writes its own td.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.UI.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.CommandBars
{
	[ParseChildren(false)]
	[PersistChildren(false)]
	[ControlBuilder(typeof(Janus.Web.UI.Design.UICommandBarBuilder))]
	public class UICommandBar : IStateManager, IParserAccessor, IJanusXmlLayoutsSupport, IWebControlOwner, ICommandManagerProvider
	{
		private StateBag viewState;
		private bool isTrackingViewState;
		private UICommandCollection commands;
		internal UICommandBarCollection mCollection;
		private UIFormatStyle commandBarLeftImageContainerFormatStyle;
		private UIFormatStyle commandOverImageFormatStyle;
		private UIFormatStyle commandImageFormatStyle;
		private UIFormatStyle commandLabelFormatStyle;
		private UIFormatStyle commandLeftImageContainerFormatStyle;

		public UICommandBar()
		{
		}

		private StateBag ViewState
		{
			get
			{
				if (this.viewState == null)
				{
					this.viewState = new StateBag();
					if (this.isTrackingViewState)
						((IStateManager)this.viewState).TrackViewState();
				}
				return this.viewState;
			}
		}

		[DefaultValue("")]
		public string Key
		{
			get
			{
				string s = (string)ViewState["Key"];
				return s == null ? string.Empty : s;
			}
			set
			{
				ViewState["Key"] = value;
			}
		}

		[DefaultValue(CommandBarType.ToolBar)]
		public CommandBarType CommandBarType
		{
			get
			{
				object o = ViewState["CommandBarType"];
				return o == null ? CommandBarType.ToolBar : (CommandBarType)o;
			}
			set
			{
				if (!Enum.IsDefined(typeof(CommandBarType), value))
					throw new ArgumentOutOfRangeException("value");
				ViewState["CommandBarType"] = value;
			}
		}

		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				object o = ViewState["Visible"];
				return o == null ? true : (bool)o;
			}
			set
			{
				ViewState["Visible"] = value;
			}
		}

		/// <summary>
		/// Position of the bar in the manager's CommandBars, or -1 outside one.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get
			{
				return this.mCollection == null ? -1 : this.mCollection.IndexOf(this);
			}
		}

		[Browsable(false)]
		public UICommandManager CommandManager
		{
			get
			{
				return this.mCollection == null ? null : this.mCollection.CommandManager;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public UICommandCollection Commands
		{
			get
			{
				if (this.commands == null)
				{
					this.commands = new UICommandCollection(this);
					if (this.isTrackingViewState)
						((IStateManager)this.commands).TrackViewState();
				}
				return this.commands;
			}
		}

		private UIFormatStyle GetStyle(ref UIFormatStyle field)
		{
			if (field == null)
			{
				field = new UIFormatStyle(this);
				if (this.isTrackingViewState)
					((IStateManager)field).TrackViewState();
			}
			return field;
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public UIFormatStyle CommandBarLeftImageContainerFormatStyle
		{
			get { return GetStyle(ref this.commandBarLeftImageContainerFormatStyle); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public UIFormatStyle CommandOverImageFormatStyle
		{
			get { return GetStyle(ref this.commandOverImageFormatStyle); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public UIFormatStyle CommandImageFormatStyle
		{
			get { return GetStyle(ref this.commandImageFormatStyle); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public UIFormatStyle CommandLabelFormatStyle
		{
			get { return GetStyle(ref this.commandLabelFormatStyle); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public UIFormatStyle CommandLeftImageContainerFormatStyle
		{
			get { return GetStyle(ref this.commandLeftImageContainerFormatStyle); }
		}

		/// <summary>
		/// The descriptors of the bar's styles, one a line.
		/// </summary>
		internal string StyleDefinition
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (UIFormatStyle style in new UIFormatStyle[] { commandBarLeftImageContainerFormatStyle, commandOverImageFormatStyle, commandImageFormatStyle, commandLabelFormatStyle, commandLeftImageContainerFormatStyle })
				{
					if (style == null)
						continue;
					if (sb.Length > 0)
						sb.Append("\n");
					sb.Append(style.GetCommandString());
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Tooltips of the bar's commands are written only when the manager shows them.
		/// </summary>
		internal bool AwakeStyles()
		{
			return this.CommandManager != null && this.CommandManager.ShowToolTips;
		}

		/// <summary>
		/// Builds the template containers of the bar's commands, so they join the control tree.
		/// </summary>
		internal void RegisterChildrenControls()
		{
			if (this.commands == null)
				return;
			foreach (UICommand command in this.commands)
				command.InitializeCommandTemplates();
		}

		/// <summary>
		/// Writes one td per command of the bar, then a filler td that takes the rest of the row.
		/// </summary>
		internal void RenderCommandBar(HtmlTextWriter output)
		{
			if (this.commands != null)
			{
				foreach (UICommand command in this.commands)
				{
					if (command.WillRender())
						command.RenderCommand(output);
				}
			}
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.RenderEndTag();
		}

		WebControl IWebControlOwner.Control
		{
			get
			{
				return this.CommandManager;
			}
		}

		UICommandManager ICommandManagerProvider.GetCommandManager()
		{
			return this.CommandManager;
		}

		void IParserAccessor.AddParsedSubObject(object obj)
		{
			if (obj is UICommand)
				this.Commands.Add((UICommand)obj);
		}

		#region IJanusXmlLayoutsSupport
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return this.Key;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			if (this.Key.Length > 0)
				writer.AddValue("Key", this.Key);
			if (this.CommandBarType != CommandBarType.ToolBar)
				writer.AddValue("CommandBarType", this.CommandBarType);
			if (!this.Visible)
				writer.AddValue("Visible", this.Visible);
			if (this.commands != null && this.commands.Count > 0)
				writer.AddValue("Commands", this.commands);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), string.Empty);
			this.CommandBarType = (CommandBarType)JanusLayoutReader.GetPropertyValue(reader, "CommandBarType", typeof(CommandBarType), CommandBarType.ToolBar);
			this.Visible = (bool)JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(bool), true);
			PropertyValue pv = reader["Commands"];
			if (pv != null)
				pv.DeserializeObject(this.Commands);
			else
				this.Commands.Clear();
		}
		#endregion

		#region IStateManager
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this.isTrackingViewState;
			}
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			if (this.viewState != null)
				((IStateManager)this.viewState).TrackViewState();
			if (this.commands != null)
				((IStateManager)this.commands).TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			object[] state = new object[2];
			state[0] = this.viewState == null ? null : ((IStateManager)this.viewState).SaveViewState();
			state[1] = this.commands == null ? null : ((IStateManager)this.commands).SaveViewState();
			return state[0] == null && state[1] == null ? null : state;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			if (state[0] != null)
				((IStateManager)this.ViewState).LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)this.Commands).LoadViewState(state[1]);
		}
		#endregion
	}
}
