/*
 * The commands of a command bar or of a parent command: each added command is attached to the collection, through which it reaches its bar, its
 * parent command and its command manager; the commands' view state is kept by position and the
 * collection goes into the layout.
 */
using System;
using System.Collections;
using System.Web.UI;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.CommandBars
{
	public class UICommandCollection : CollectionBase, IStateManager, IJanusXmlLayoutsSupport, ICommandCollectionDesign
	{
		private UICommand ownerCommand;
		private UICommandBar ownerBar;
		private bool marked;

		internal UICommandCollection(UICommand owner)
		{
			this.ownerCommand = owner;
		}

		internal UICommandCollection(UICommandBar owner)
		{
			this.ownerBar = owner;
		}

		public UICommand this[int index]
		{
			get
			{
				return (UICommand)this.InnerList[index];
			}
		}

		public UICommand this[string key]
		{
			get
			{
				foreach (UICommand command in this.InnerList)
					if (String.Compare(command.Key, key, true) == 0)
						return command;
				return null;
			}
		}

		/// <summary>
		/// The parent command, or null when the collection belongs to a bar.
		/// </summary>
		internal UICommand GetCollectionOwner()
		{
			return this.ownerCommand;
		}

		/// <summary>
		/// The bar, or null when the collection belongs to a parent command.
		/// </summary>
		internal UICommandBar GetCommandBarOwner()
		{
			return this.ownerBar;
		}

		internal UICommandManager GetCommandManagerFromCollection()
		{
			if (this.ownerBar != null)
				return this.ownerBar.CommandManager;
			return this.ownerCommand == null ? null : this.ownerCommand.GetCommandManagerFromCommand();
		}

		public int Add(UICommand command)
		{
			return this.List.Add(command);
		}

		/// <summary>
		/// Adds a new command of type Separator and returns it.
		/// </summary>
		public UICommand AddSeparator()
		{
			UICommand separator = new UICommand();
			separator.CommandType = CommandType.Separator;
			this.List.Add(separator);
			return separator;
		}

		public void Insert(int index, UICommand command)
		{
			this.List.Insert(index, command);
		}

		public int IndexOf(UICommand command)
		{
			return this.List.IndexOf(command);
		}

		public bool Contains(UICommand command)
		{
			return this.List.Contains(command);
		}

		public void Remove(UICommand command)
		{
			this.List.Remove(command);
		}

		void ICommandCollectionDesign.MoveUp(int index)
		{
			if (index <= 0 || index >= this.Count)
				return;
			object item = this.InnerList[index];
			this.InnerList.RemoveAt(index);
			this.InnerList.Insert(index - 1, item);
		}

		void ICommandCollectionDesign.MoveDown(int index)
		{
			if (index < 0 || index >= this.Count - 1)
				return;
			object item = this.InnerList[index];
			this.InnerList.RemoveAt(index);
			this.InnerList.Insert(index + 1, item);
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is UICommand))
				throw new InvalidCastException();
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			UICommand command = (UICommand)value;
			command.mCommandCollection = this;
			if (marked)
				((IStateManager)command).TrackViewState();
			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((UICommand)value).mCommandCollection = null;
			base.OnRemoveComplete(index, value);
		}

		#region IStateManager
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return marked;
			}
		}

		void IStateManager.TrackViewState()
		{
			marked = true;
			foreach (UICommand command in this.InnerList)
				((IStateManager)command).TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			object[] items = new object[this.Count];
			bool any = false;
			for (int i = 0; i < this.Count; i++)
			{
				items[i] = ((IStateManager)this[i]).SaveViewState();
				any |= items[i] != null;
			}
			return any ? items : null;
		}

		void IStateManager.LoadViewState(object state)
		{
			object[] items = state as object[];
			if (items == null)
				return;
			for (int i = 0; i < items.Length; i++)
			{
				if (i >= this.Count)
					this.Add(new UICommand());
				((IStateManager)this[i]).LoadViewState(items[i]);
			}
		}
		#endregion

		#region IJanusXmlLayoutsSupport
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			for (int i = 0; i < this.Count; i++)
				writer.AddValue("Command" + i, this[i]);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Clear();
			PropertyValue value;
			for (int i = 0; (value = reader["Command" + i]) != null; i++)
			{
				UICommand command = new UICommand();
				this.Add(command);
				value.DeserializeObject(command);
			}
		}
		#endregion
	}
}
