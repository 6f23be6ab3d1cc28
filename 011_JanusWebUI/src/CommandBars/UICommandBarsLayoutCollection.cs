/*
 * Holds the ordered command-bar layouts owned either by a command manager or by a parent layout,
 * and keeps them in step with an XML layout document and with ASP.NET view state. The
 * CollectionBase hooks check what may be added, attach each new layout to this collection and give
 * it an index alias, and detach it on removal or clear, clearing the manager's current layout if that was
 * the one removed. Once TrackViewState has run, a clear or removal sets a flag that makes
 * SaveViewState write every layout's state by position instead of only changed entries with their
 * indexes. Layouts added after that start tracking at once.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Security;

using System.Web;
using System.Web.UI;
using Janus.Web.UI;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Dock;
using Janus.Web.UI.Internal;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.CommandBars
{
	/// <summary>
	/// Represents a collection of UICommandBarsLayout objects
	/// </summary>
	public class UICommandBarsLayoutCollection :
		// container
		CollectionBase,
		// xml layout
		IJanusXmlLayoutsSupport,
		// IState
		IStateManager
	{
		#region Private fields

		/// <summary>
		/// Each constructor sets only one of these two references; the other stays null.
		/// </summary>
		private UICommandManager	mgr;
		private UICommandBarsLayout	owner;

		/// <summary>
		/// clearedState turns true after a clear or removal while tracking and selects the
		/// full-list form in SaveViewState; marked records that TrackViewState has been called.
		/// </summary>
		private bool clearedState;
		private bool marked;

		#endregion

		#region Constructor

		/// <summary>
		/// Instantiates a new instance of UICommandBarsLayoutCollection
		/// </summary>
		/// <param name="commandManager">Command manager</param>
		internal UICommandBarsLayoutCollection(UICommandManager commandManager)
		{
			mgr = commandManager;
		}

		/// <summary>
		/// Instantiates a new instance of UICommandBarsLayoutCollection
		/// </summary>
		/// <param name="parentLayout">Parent UICommandBarsLayout</param>
		internal UICommandBarsLayoutCollection(UICommandBarsLayout parentLayout)
		{
			owner = parentLayout;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the command manager owner.
		/// </summary>
		public UICommandManager CommandManager
		{
			// Prefers the manager given at construction and otherwise asks the parent layout for
			// its manager.
			get
			{
				// we can have null command manager
				// however, that doesn't mean that on item level we cannot assign to command manager

				if (mgr != null)
				{
					return mgr;
				}

				return owner.GetCurrentCommandManager();
			}
		}

		/// <summary>
		/// Same source order as CommandManager except that owner is checked first, so a collection
		/// built with neither owner nor manager returns null here.
		/// </summary>
		internal UICommandManager PrivateGetCommandManagerOwner()
		{
			if (owner == null)
			{
				return mgr;
			}

			return owner.GetCurrentCommandManager();
		}


		/// <summary>
		/// Gets a layout by its unique key value.
		/// </summary>
		/// <param name="key">Key value.</param>
		/// <returns>UICommandBarsLayout object.</returns>
		public UICommandBarsLayout this[string key]
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Linear scan with a case-insensitive comparison: keys "Main" and "MAIN" both find
				// a layout keyed "main". If keys repeat, the first match wins; a missing key gives
				// null, not an exception.
				for (int i = 0; i < this.Count; i++)
				{
					UICommandBarsLayout layout = (UICommandBarsLayout)this.InnerList[i];
					if (String.Compare(layout.Key, key, true) == 0)
					{
						return layout;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Gets a UICommandBarsLayout from this collection by its index.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <returns>UICommandBarsLayout object.</returns>
		public UICommandBarsLayout this[int index]
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Unlike the key indexer, a position outside 0 to Count - 1 throws.
				if (index < 0 || index >= this.Count)
				{
					// Argument Outside of Range
					throw new ArgumentOutOfRangeException();
				}

				// return
				return (UICommandBarsLayout)this.InnerList[index];
			}
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// Gets the parent layout containing this collection
		/// </summary>
		internal UICommandBarsLayout Parent
		{
			get
			{
				return owner;
			}
		}

		#endregion

		#region IJanusXmlLayoutsSupport Members

		// Written through the Windows layout classes: no element name is set for collections.
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		/// <summary>
		/// Tells the layout reader and writer this object is a list; it has no identifier of its
		/// own.
		/// </summary>
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Replaces the contents with entries read under consecutive numbered names, the encoded
		/// base name followed by 0, 1, 2 and so on, stopping at the first missing number. With
		/// saved entries 0, 1 and 3, only the first two are loaded. Each entry is read into a new
		/// layout before Add, so the insert checks run on it.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			// Clearing while tracking also switches SaveViewState to its full form.
			this.Clear();

			int i = 0;
			PropertyValue propValue;
			do
			{
				propValue = reader[ StringHelper.Decrypt("ᒵᓊᓢᓘᓞᓝ") + i]; // $NON-NLS-1$
				if (propValue != null)
				{
					UICommandBarsLayout layoutItem = new UICommandBarsLayout();
					propValue.DeserializeObject(layoutItem);
					this.Add(layoutItem);
					i++;
				}
			}
			while (propValue != null);
		}

		/// <summary>
		/// Writes each layout under the numbered names Deserialize reads, from 0 with no gaps, so a
		/// round trip keeps the order.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			for (int i = 0; i < this.Count; i++)
			{
				UICommandBarsLayout layout	= this[i];
				writer.AddValue(StringHelper.Decrypt("ᒵᓊᓢᓘᓞᓝ") + i, layout); // $NON-NLS-1$
			}
		}

		#endregion

		#region IStateManager Members

		bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return marked;
			}
		}

		/// <summary>
		/// Accepts the two shapes SaveViewState produces. An object array holds every layout's
		/// state and rebuilds the list from scratch; a Pair of parallel index and state lists
		/// updates only the listed positions.
		/// </summary>
		void System.Web.UI.IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
			{
				return;
			}

			// Each new layout is added before its state is loaded, so it is already attached, and
			// tracking if the collection is, when the state arrives.
			if (savedState is object[])
			{
				this.Clear();

				// Loop through all items of this collection
				object[] items = (object[])savedState;
				for (int i = 0; i < items.Length; i++)
				{
					UICommandBarsLayout pair = new UICommandBarsLayout();
					this.Add(pair);
					((IStateManager)pair).LoadViewState(items[i]);
				}
			}
			else
			{
				// First holds the positions that had state, Second their states, in the same
				// order. A position inside the current list updates that layout; a position past
				// the end appends a new layout at the end. With two layouts and saved indexes 1
				// and 4, layout 1 is updated and a third layout is appended for index 4.
				ArrayList indexes = (ArrayList)((Pair)savedState).First;
				ArrayList lays = (ArrayList)((Pair)savedState).Second;

				for (int i = 0; i < indexes.Count; i++)
				{
					int index = (int)indexes[i];

					if (index < this.Count)
					{
						((IStateManager)this.InnerList[index]).LoadViewState(lays[i]);
					}
					else
					{
						// Loading a pair here
						UICommandBarsLayout pair = new UICommandBarsLayout();
						this.Add(pair);
						((IStateManager)pair).LoadViewState(lays[i]);
					}
				}
			}
		}

		/// <summary>
		/// Returns null when no layout has state to save, so an unchanged collection adds nothing
		/// to the page's view state.
		/// </summary>
		object System.Web.UI.IStateManager.SaveViewState()
		{
			// Simple case
			if (this.clearedState)
			{
				// Return a place holder to indicate that the collection was cleared
				object[] temp2 = new object[this.Count];
				// After a clear or removal, every layout's state is saved by position, nulls
				// included, so LoadViewState can rebuild the whole list; the array is returned
				// only if at least one entry is non-null.
				for (int i = 0; i < this.Count; i++)
				{
					UICommandBarsLayout p = this[i];
					temp2[i] = ((IStateManager)p).SaveViewState();
				}

				for (int i = 0; i < temp2.Length; i++)
				{
					if (temp2[i] != null)
					{
						return temp2;
					}
				}
			}
			else
			{
				// We've to save the indexes as well (no object/String mapping allowed
				ArrayList indexes = new ArrayList();
				// Otherwise only layouts with state are saved, each with its position. If only
				// layout 2 of three has state, the result is a Pair of [2] and [that state].
				ArrayList lays = new ArrayList();

				// Loop through all items of this collection
				for (int i = 0; i < this.Count; i++)
				{
					UICommandBarsLayout pair = (UICommandBarsLayout)this.List[i];
					object layoutState = ((IStateManager)pair).SaveViewState();
					if (layoutState != null)
					{
						indexes.Add(i);
						lays.Add(layoutState);
					}
				}

				// Every entry in lays is non-null by construction, so the Pair is returned
				// whenever at least one layout had state.
				for (int i = 0; i < lays.Count; i++)
				{
					if (lays[i] != null)
					{
						return new Pair(indexes, lays);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Tracking starts here and reaches every current layout; layouts added later are switched
		/// on in OnInsertComplete.
		/// </summary>
		void System.Web.UI.IStateManager.TrackViewState()
		{
			marked = true;

			foreach (UICommandBarsLayout pair in this)
			{
				((IStateManager)pair).TrackViewState();
			}
		}

		#endregion

		#region Public methods and functions

		/// <summary>
		/// Adds the specified command layout definition to this collection.
		/// </summary>
		/// <param name="layout">Layout object.</param>
		public void Add(UICommandBarsLayout layout)
		{
			// Going through List rather than InnerList runs the insert hooks, which check the
			// layout and attach it.
			this.List.Add(layout);
		}

		/// <summary>
		/// Checks whether a layout exists in this collection.
		/// </summary>
		/// <param name="key">Key to search.</param>
		/// <returns>True if a layout exists, otherwise false.</returns>
		public bool Contains(string key)
		{
			UICommandBarsLayout layout = this[key];
			if (layout != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Chekcs whether a layout exists in this collection.
		/// </summary>
		/// <param name="layout">Command Bars layout item.</param>
		/// <returns>True if layout exists, otherwise false</returns>
		public bool Contains(UICommandBarsLayout layout)
		{
			return this.List.Contains(layout);
		}

		/// <summary>
		/// Returns the index position of a layout in this collection.
		/// </summary>
		/// <param name="layout">UICommandBarsLayout layout.</param>
		/// <returns>Index of the layout, or -1 if it is not found.</returns>
		public int IndexOf(UICommandBarsLayout layout)
		{
			return this.List.IndexOf(layout);
		}

		/// <summary>
		/// Removes the specified layout.
		/// </summary>
		/// <param name="layout">Layout to remove.</param>
		public void Remove(UICommandBarsLayout layout)
		{
			// Removal through List runs OnRemoveComplete, which detaches the layout so another
			// collection may take it.
			this.List.Remove(layout);
		}
		#endregion

		#region Collection overrides

		/// <summary>
		/// Called before the collection is cleared
		/// </summary>
		protected override void OnClear()
		{
			// Each layout is detached as on removal, so another collection may take it.
			for (int i = 0; i < this.Count; i++)
			{
				this.OnRemoveComplete(i, this.InnerList[i]);
			}
		}

		/// <summary>
		/// Called after the collection is cleared
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();

			// A clear before tracking is part of the initial setup and is not recorded for view
			// state.
			if (marked)
			{
				clearedState = true;
			}
		}

		/// <summary>
		/// Called before an item is inserted into the collection
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// Rejects null, any type other than exactly UICommandBarsLayout (subclasses included),
			// and a layout already held by a collection. A layout that is not StandAlone is
			// accepted only when this collection belongs to a parent layout, so a top-level
			// collection takes only stand-alone layouts.
			if (value == null)
			{
				throw new ArgumentNullException();
			}

			if (value.GetType() != typeof(UICommandBarsLayout))
			{
				throw new InvalidCastException();
			}

			UICommandBarsLayout layout = (UICommandBarsLayout)value;

			if (layout.LayoutCollection != null)	// A given layout can only live within one collection at any given time
			{
				throw new InvalidOperationException();
			}

			// if not standalone, you can only add if inside a parentLayout

			if ((owner == null) && (layout.StandAlone == false))
			{
				throw new InvalidOperationException(StringHelper.Decrypt("ᒸᓗᓕᓢᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓊᓍᓍᓎᓍᒉᓝᓘᒉᓝᓑᓎᒉᓛᓘᓘᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓕᓊᓢᓘᓞᓝᓜᒗ")); // $NON-NLS-1$
			}
		}

		/// <summary>
		/// Called after an item is inserted into the collection
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			// Set collection
			UICommandBarsLayout layout = (UICommandBarsLayout)value;
			// Once attached, the layout is refused by OnInsert in any other collection until it is
			// removed from this one.
			layout.LayoutCollection = this;

			// Set index alias
			layout.SetIndexAlias();

			// A layout added after tracking began must track as well, or its later changes would
			// be left out of SaveViewState.
			if (marked)
			{
				if (!((IStateManager)layout).IsTrackingViewState)
				{
					// If we are marked, then it's important to mark all new items as tracking.
					((IStateManager)layout).TrackViewState();
				}

				((IStateManager)layout).TrackViewState();
			}
		}

		/// <summary>
		/// Called after an item is removed from the collection
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// The manager's current layout is reset only when it is this very object, so removing
			// any other layout leaves the selection as it was.
			UICommandManager cmdMgr = PrivateGetCommandManagerOwner();

			if (cmdMgr != null)
			{
				// reset only if the same
				if (cmdMgr.CurrentLayout == (UICommandBarsLayout)value)
				{
					cmdMgr.CurrentLayout = null;
				}
			}

			((UICommandBarsLayout)value).LayoutCollection = null;

			//
			// Reset state
			//
			if (marked)
			{
				// As with a clear, a removal while tracking switches saving to the full form,
				// since earlier positions no longer line up with the list.
				clearedState = true;
			}
		}
		#endregion

		#region Private functions

		// Named by the layouts and the manager: the layout whose
		// reference key (see UICommandBarsLayout.LocateLayout) matches, and the layout whose stored
		// current flag is set, each searched depth first through the child layouts.
		internal UICommandBarsLayout InnerFindLayout(string objectId)
		{
			foreach (UICommandBarsLayout layout in this)
			{
				UICommandBarsLayout found = layout.LocateLayout(objectId);
				if (found != null)
					return found;
			}
			return null;
		}

		internal UICommandBarsLayout FindCurrentLayout()
		{
			foreach (UICommandBarsLayout layout in this)
			{
				UICommandBarsLayout found = layout.FindCurrentLayout();
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Looks through the layouts of this collection for a defined layout
		/// with the specified key.
		/// </summary>
		/// <param name="key">Key</param>
		/// <returns>UICommandBarsLayout or null</returns>
		internal UICommandBarsLayout FindDefinedLayoutByKey(string key)
		{
			// 1. Local
			foreach (UICommandBarsLayout layout in this)
			{
				// Each layout runs its own search; the first non-null answer in collection order
				// is returned, and an empty collection gives null.
				UICommandBarsLayout resLayout = layout.FindDefinedLayoutByKey(key);
				if (resLayout != null)
				{
					return resLayout;
				}
			}

			return null;
		}

		/// <summary>
		/// Looks through the layouts of this collection and returns the first
		/// defined layout found.
		/// </summary>
		/// <returns>UICommandBarsLayout or null</returns>
		internal UICommandBarsLayout FindDefinedLayoutCollection()
		{
			foreach (UICommandBarsLayout layout in this)
			{
				// Same first-match order as FindDefinedLayoutByKey, with the search itself left to
				// each layout.
				UICommandBarsLayout found = layout.FindDefinedLayoutCollection();
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}
		#endregion
	}
}
