/*
 * The command bars of a UICommandManager: each
 * added bar is attached to the collection, through which it reaches the manager; the bars' view state
 * is kept by position and the collection goes into the layout.
 */
using System;
using System.Collections;
using System.Web.UI;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.CommandBars
{
	public class UICommandBarCollection : CollectionBase, IStateManager, IJanusXmlLayoutsSupport
	{
		private UICommandManager manager;
		private bool marked;

		internal UICommandBarCollection(UICommandManager manager)
		{
			this.manager = manager;
		}

		public UICommandManager CommandManager
		{
			get
			{
				return this.manager;
			}
		}

		public UICommandBar this[int index]
		{
			get
			{
				return (UICommandBar)this.InnerList[index];
			}
		}

		public UICommandBar this[string key]
		{
			get
			{
				foreach (UICommandBar bar in this.InnerList)
					if (String.Compare(bar.Key, key, true) == 0)
						return bar;
				return null;
			}
		}

		public int Add(UICommandBar bar)
		{
			return this.List.Add(bar);
		}

		public void AddRange(UICommandBar[] bars)
		{
			foreach (UICommandBar bar in bars)
				this.List.Add(bar);
		}

		public int IndexOf(UICommandBar bar)
		{
			return this.List.IndexOf(bar);
		}

		public bool Contains(UICommandBar bar)
		{
			return this.List.Contains(bar);
		}

		public void Remove(UICommandBar bar)
		{
			this.List.Remove(bar);
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is UICommandBar))
				throw new InvalidCastException();
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			UICommandBar bar = (UICommandBar)value;
			bar.mCollection = this;
			if (marked)
				((IStateManager)bar).TrackViewState();
			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((UICommandBar)value).mCollection = null;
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
			foreach (UICommandBar bar in this.InnerList)
				((IStateManager)bar).TrackViewState();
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
					this.Add(new UICommandBar());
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
				writer.AddValue("CommandBar" + i, this[i]);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Clear();
			PropertyValue value;
			for (int i = 0; (value = reader["CommandBar" + i]) != null; i++)
			{
				UICommandBar command = new UICommandBar();
				this.Add(command);
				value.DeserializeObject(command);
			}
		}
		#endregion
	}
}
