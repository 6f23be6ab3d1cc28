/*
 * The frames of a UIPanel: each added frame is
 * attached to the collection, which keeps their view state by position and goes into the layout.
 */
using System;
using System.Collections;
using System.Web.UI;
using Janus.Web.UI.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.Dock
{
	public class UIInnerContainerFrameCollection : CollectionBase, IStateManager, IJanusXmlLayoutsSupport
	{
		private UIPanel panel;
		private bool marked;

		internal UIInnerContainerFrameCollection(UIPanel panel)
		{
			this.panel = panel;
		}

		internal UIPanel Panel
		{
			get
			{
				return this.panel;
			}
		}

		public UIInnerContainerFrame this[int index]
		{
			get
			{
				return (UIInnerContainerFrame)this.InnerList[index];
			}
		}

		public UIInnerContainerFrame this[string key]
		{
			get
			{
				foreach (UIInnerContainerFrame frame in this.InnerList)
					if (String.Compare(frame.Key, key, true) == 0)
						return frame;
				return null;
			}
		}

		public int Add(UIInnerContainerFrame frame)
		{
			return this.List.Add(frame);
		}

		public int IndexOf(UIInnerContainerFrame frame)
		{
			return this.List.IndexOf(frame);
		}

		public bool Contains(UIInnerContainerFrame frame)
		{
			return this.List.Contains(frame);
		}

		public void Remove(UIInnerContainerFrame frame)
		{
			this.List.Remove(frame);
		}

		/// <summary>
		/// Marks every frame's saved state dirty, so the whole collection is saved again.
		/// </summary>
		internal void SetDirty()
		{
			foreach (UIInnerContainerFrame frame in this.InnerList)
				frame.SetDirty();
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is UIInnerContainerFrame))
				throw new InvalidCastException();
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			UIInnerContainerFrame frame = (UIInnerContainerFrame)value;
			frame._Collection = this;
			if (marked)
				((IStateManager)frame).TrackViewState();
			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((UIInnerContainerFrame)value)._Collection = null;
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
			foreach (UIInnerContainerFrame frame in this.InnerList)
				((IStateManager)frame).TrackViewState();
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
					this.Add(new UIInnerContainerFrame());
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
				writer.AddValue("Frame" + i, this[i]);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Clear();
			PropertyValue value;
			for (int i = 0; (value = reader["Frame" + i]) != null; i++)
			{
				UIInnerContainerFrame frame = new UIInnerContainerFrame();
				value.DeserializeObject(frame);
				this.Add(frame);
			}
		}
		#endregion
	}
}
