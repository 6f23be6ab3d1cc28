/*
 * Keeps an ordered list of dock panels that belongs either to a panel manager or to a panel group,
 * and wires each panel to that owner as it joins. Every way a panel comes in (Add, Insert,
 * CreateNewPanel) ends in InitializePanel, which sets parent links, selects the first child of a
 * group, starts view state tracking when the collection is tracking, and tells the manager the
 * collection changed. View state is saved either as a full list after a tracked Clear or as
 * index-keyed deltas. LoadViewState rebuilds or patches the list from whichever form it receives.
 * XML layouts are read back into existing panels matched by ObjectID.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.Dock {
    /// <summary>
    /// Represents a collection of <see cref="UIPanelBase"/> objects.
    /// </summary>
    public class UIPanelCollection : CollectionBase, IStateManager, IJanusXmlLayoutsSupport {
        /// <summary>
        /// Set only when the collection belongs directly to a panel manager. InitializePanel copies
        /// it onto each new panel, and RemoveAt clears it from a panel only if it still matches.
        /// </summary>
        private UIPanelManager parentManager;
        /// <summary>
        /// Set only when the collection holds a group's children; when present it also decides
        /// which manager PanelManager returns.
        /// </summary>
        private UIPanelGroup parentGroup;
        /// <summary>
        /// Indicates whether the collection has changed since the last time the view state was saved.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// Turned on by TrackViewState and never turned off here. While it is on, new panels start
        /// tracking at once and a Clear marks the whole list dirty.
        /// </summary>
        private bool isTracking;

        internal UIPanelCollection() { }

        internal UIPanelCollection(UIPanelManager panelManager)
            : this() {
            this.parentManager = panelManager;
        }

        internal UIPanelCollection(UIPanelGroup panelGroup)
            : this() {
            this.parentGroup = panelGroup;
        }

        /// <summary>
        /// Gets a <see cref="UIPanelBase"/> object by index.
        /// </summary>
        public UIPanelBase this[int index] {
            get {
                if (index < 0 || index >= this.Count)
                    throw new ArgumentOutOfRangeException();

                return (UIPanelBase)List[index];
            }
        }

        /// <summary>
        /// Gets a <see cref="UIPanelBase"/> object by key.
        /// </summary>
        public UIPanelBase this[string key] {
            get {
                foreach (UIPanelBase panel in this.List) {
                    // Keys match without regard to case, so with keys "Left" and "LEFT" the one
                    // earlier in the list wins; null is returned when no key matches.
                    if (string.Compare(panel.Key, key, true) == 0)
                        return panel;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the group that own's this collection.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public UIPanelGroup ParentGroup {
            get { return this.parentGroup; }
        }

        internal UIPanelManager PanelManager {
            // A group's collection asks the group for its manager, so a panel inside nested groups
            // reaches the manager through each enclosing group. Only a top-level collection uses
            // its own field, and a collection with neither owner gives null.
            get { return (this.parentGroup == null ? this.parentManager : this.parentGroup.PanelManager); }
        }

        /// <summary>
        /// Adds a new <see cref="UIPanelBase"/> object to the collection.
        /// </summary>
        /// <param name="panel"></param>
        public void Add(UIPanelBase panel) {
            this.InternalAdd(panel);
        }

        internal void AddInternal(UIPanelBase panel) {
            // Appends straight to the inner list, skipping InternalAdd's checks and
            // InitializePanel, so the panel gets no parent, no tracking and no change notice from
            // here.
            InnerList.Add(panel);
        }

        /// <summary>
        /// Used when view state or a layout describes more panels than exist. The new panel goes
        /// through List.Add, so CollectionBase's insert hooks run, and it is then initialized like
        /// any added panel, without selection events.
        /// </summary>
        internal UIPanelBase CreateNewPanel(UIPanelType panelType) {
            if (panelType == UIPanelType.PanelGroup) {
                UIPanelGroup panelGroup = new UIPanelGroup();
                List.Add(panelGroup);
                this.InitializePanel(panelGroup, false);
                return panelGroup;
            }
            UIPanel panel = new UIPanel();
            List.Add(panel);
            this.InitializePanel(panel, false);
            return panel;
        }

        /// <summary>
        /// Determines whether the collection contains a specific panel.
        /// </summary>
        /// <param name="panel">The panel to locate in the collection.</param>
        /// <returns>true if the collection contains the specified panel; otherwise, false</returns>
        public bool Contains(UIPanelBase panel) {
            if (panel == null)
                return false;

            return List.Contains(panel);
        }

        internal UIPanelBase GetPanel(string objectId) {
            foreach (UIPanelBase panel in this.List) {
                // Matches ObjectID without regard to case and returns the first hit or null; the
                // layout reader uses this to find the live panel for each saved entry.
                if (string.Compare(((Janus.Web.UI.Internal.IScriptObject)panel).ObjectID, objectId, true) == 0)
                    return panel;
            }
            return null;
        }

        /// <summary>
        /// Gets the index of a specified panel object in the collection.
        /// </summary>
        /// <param name="panel">The <see cref="UIPanelBase"/> object whose index is being sought.</param>
        /// <returns>The zero-based index of the panel, or -1 if the panel does not exist in the collection.</returns>
        public int IndexOf(UIPanelBase panel) {
            if (panel == null)
                return -1;

            return List.IndexOf(panel);
        }

        /// <summary>
        /// Inserts a panel object into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the panel should be inserted.</param>
        /// <param name="panel">The <see cref="UIPanelBase"/> object to insert.</param>
        public void Insert(int index, UIPanelBase panel) {
            if (panel == null)
                return;

            // An index equal to the count is allowed, so a panel can be appended.
            if (index < 0 || index > InnerList.Count)
                throw new ArgumentOutOfRangeException();

            if (!this.Contains(panel)) {
                // A panel not yet in the list is placed directly and initialized; unlike Add, its
                // existing parents are not checked.
                InnerList.Insert(index, panel);
                this.InitializePanel(panel);
            } else {
                // Moving an existing panel goes through SetPanelIndex, which removes it before
                // inserting, so a later target shifts down by one. With A B C D E, Insert(4, B)
                // becomes SetPanelIndex(B, 3) and gives A C D B E, leaving B just before the item
                // that was at 4.
                if (this.IndexOf(panel) < index) {
                    index--; //Account for item being deleted before insert.
                }
                this.SetPanelIndex(panel, index);
            }
        }

        /// <summary>
        /// Removes the specified panel from the collection.
        /// </summary>
        /// <param name="panel">The <see cref="UIPanelBase"/> object to remove.</param>
        public void Remove(UIPanelBase panel) {
            if (panel == null)
                return;

            int panelIndex = this.IndexOf(panel);
            if (panelIndex == -1)
                return;

            RemoveAt(panelIndex);
        }

        /// <summary>
        /// Removes the item at a specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the panel to remove.</param>
        public void RemoveAt(int index) {
            if (index < 0 || index >= this.Count)
                throw new ArgumentOutOfRangeException();

            UIPanelBase panel = this[index];
            // Parent links are cleared only when they point at this collection's owner, so a panel
            // that already belongs to another manager or group keeps that link.
            if (this.parentGroup == panel.ParentGroup) {
                panel.parentPanelGroup = null;
            }
            if (this.parentManager == panel.PanelManager) {
                panel.panelMgr = null;
            }

            // Going through List rather than InnerList runs CollectionBase's remove hooks before
            // the manager is told about the change.
            this.List.RemoveAt(index);
            this.PanelManager.NotifyPanelCollectionChanged();
        }

        /// <summary>
        /// Sets a panel to a specified index.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="index"></param>
        public void SetPanelIndex(UIPanelBase panel, int index) {
            // The target index counts positions after the panel has been taken out. When the index
            // is unchanged, nothing is moved or announced.
            int oldIndex = this.IndexOf(panel);

            if (oldIndex < 0)
                throw new ArgumentException("Cannot change the index of a panel which doesn't exist in the collection.");

            if (oldIndex != index) {
                this.List.Remove(panel);
                this.List.Insert(index, panel);
                this.PanelManager.NotifyPanelCollectionChanged();
            }
        }

        /// <summary>
        /// See <see cref="System.Collections.CollectionBase.OnClearComplete"/>
        /// </summary>
        protected override void OnClearComplete() {
            base.OnClearComplete();
            if (isTracking) {
                // Only a Clear made while tracking sets the dirty flag, which makes the next
                // SaveViewState write every panel instead of just the changed ones.
                _dirty = true;
            }
            // The group's selected panel is gone after a Clear, so the selection is reset, with no
            // events: view state and layouts clear a group before they restore its panels.
            if (this.parentGroup != null)
                this.parentGroup.SetSelectedPanelCore(null, false);
        }

        internal void ClearViewState() {
            for (int i = 0; i < this.Count; i++) {
                UIPanelBase panel = (UIPanelBase)List[i];
                panel.ClearViewState();
            }
        }

        private void InternalAdd(UIPanelBase panel) {
            // A panel must be non-null and free of any manager or group before it can join; a
            // panel already placed elsewhere has to be removed first.
            if (panel == null)
                throw new ArgumentNullException();

            if (panel.PanelManager != null)
                throw new InvalidOperationException();

            if (panel.ParentGroup != null)
                throw new InvalidOperationException();

            // TabSeparator panels are allowed only in a group whose GroupStyle is Tab, which also
            // keeps them out of a manager's top-level collection.
            if (panel is TabSeparator && (this.parentGroup == null || this.parentGroup.GroupStyle != PanelGroupStyle.Tab))
                throw new InvalidOperationException("TabSeparator object can only be added to a PanelGroup where the GroupStyle property is set to <i>PanelGroupStyle.Tab</i>.");

            InnerList.Add(panel);
            this.InitializePanel(panel);
        }

        /// <summary>
        /// Parents are set first so that PanelManager and the group selection below can be reached,
        /// and the change notice comes last, after tracking is set up.
        /// </summary>
        private void InitializePanel(UIPanelBase panel, bool raiseEvents = true) {
            //Initialize the parent manager
            if (this.parentManager != null)
                panel.panelMgr = this.parentManager;

            //Initialize the parent group
            if (this.parentGroup != null) {
                panel.parentPanelGroup = this.parentGroup;

                // Runs when the group has nothing selected yet. With no manager, or when
                // OnSelectedPanelChanging returns false, the field is set and OnSelectedPanelChanged
                // is called. When it returns true, the group is left without a selection here.
                // Panels created while view state or a layout is restored raise no events.
                if (panel.ParentGroup._selectedPanelObject == null) { //select the first child in the group by default
                    bool allowActivate = false;
                    if (this.PanelManager != null && raiseEvents)
                        allowActivate = this.PanelManager.OnSelectedPanelChanging(panel);

                    //Sets 'selectedPanel' field so we don't want to trigger EndUpdate logic with SelectedPanel property...
                    if (!allowActivate)
                        panel.ParentGroup._selectedPanelObject = panel;

                    if (this.PanelManager != null && !allowActivate && raiseEvents)
                        this.PanelManager.OnSelectedPanelChanged(panel);
                }
            }

            //Initialize the view state (if it's being tracked)
            if (this.isTracking) {
                // A panel that is not yet tracking has its view state cleared before tracking
                // starts; one already tracking keeps what it has recorded.
                if (!((IStateManager)panel).IsTrackingViewState)
                    panel.ClearViewState();

                ((IStateManager)panel).TrackViewState();
            }

            if (this.PanelManager != null)
                this.PanelManager.NotifyPanelCollectionChanged();
        }

        internal int GetOpenPanelCount() {
            // Counts panels whose Closed is false; an empty collection gives 0.
            int openPanels = 0;
            foreach (UIPanelBase panel in this.List) {
                if (!panel.Closed)
                    openPanels++;
            }
            return openPanels;
        }

        internal UIPanelBase[] CopyToArray() {
            // Returns a new array in list order, so later changes to the collection do not change
            // the array.
            UIPanelBase[] panels = new UIPanelBase[this.Count];
            this.List.CopyTo(panels, 0);
            return panels;
        }

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier {
            get { return null; }
        }

        // Written through the Windows layout classes: no element name is set for collections.
        string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection {
            get { return true; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
            for (int i = 0; i < List.Count; i++) {
                UIPanelBase panel = ((UIPanelBase)List[i]);
                // Entries are keyed panel0, panel1 and so on in list order; Deserialize depends on
                // this numbering having no gaps.
                writer.AddValue("panel" + i.ToString(), panel);
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) {
            // Reads in two passes. First it collects every numbered entry into throwaway panels to
            // learn their types, then it writes each entry into the live panel at its position.
            ArrayList panelList = null;
            PropertyValue panelValue = null;
            int index = 0;

            do {
                // Reading stops at the first missing number, so with panel0, panel1 and panel3
                // only two entries are read.
                panelValue = reader["panel" + index.ToString()];
                if (panelValue != null) {
                    if (panelList == null) {
                        panelList = new ArrayList();
                    }
                    UIPanelBase panel = new UIPanelBase();
                    panelValue.DeserializeObject(panel);
                    panelList.Add(panel);
                    index++;
                }
            } while (panelValue != null);

            if (panelList != null) {
                index = 0;
                for (; index < panelList.Count; index++) {
                    panelValue = reader["panel" + index.ToString()];

                    if (panelValue != null) {
                        UIPanelBase panel = (UIPanelBase)panelList[index];
                        // Each entry goes into the panel at its position (its ObjectID is the
                        // group's plus that index), or into a new panel of the saved type when the
                        // collection is shorter, as a group's panels are cleared before they are read.
                        UIPanelBase panelToSet = index < Count ? this[index] : CreateNewPanel(panel.panelType);

                        // When the collection is tracking, the target panel is made to track
                        // before its values are written, so those values are set while tracking is
                        // on.
                        if (isTracking) {
                            ((IStateManager)panelToSet).TrackViewState();
                        }

                        panelValue.DeserializeObject(panelToSet);
                    }
                }
            }
        }

        #endregion

        #region Overridden to Support Dynamic State Change Tracking
        // Purpose and implementation of these methods is same as in StateBag. See Help for more information on these methods
        bool IStateManager.IsTrackingViewState {
            get { return this.isTracking; }
        }

        void IStateManager.TrackViewState() {
            // Tracking covers the panels present now; panels added later start tracking in
            // InitializePanel.
            isTracking = true;
            for (int i = 0; i < List.Count; i++) {
                UIPanelBase panel = (UIPanelBase)List[i];
                ((IStateManager)panel).TrackViewState();
            }
        }

        object IStateManager.SaveViewState() {
            // After a tracked Clear, every panel is saved as Pair(panel type, state) in an
            // ArrayList, so loading can rebuild the whole list.
            if (this._dirty) {
                System.Collections.ArrayList panelBars = new ArrayList(this.Count);
                for (int i = 0; i < this.Count; i++) {
                    UIPanelBase panel = (UIPanelBase)List[i];
                    Pair p = new Pair(panel.panelType, ((IStateManager)panel).SaveViewState());
                    panelBars.Add(p);
                }

                return panelBars;
            } else {
                // Otherwise only panels with non-null state are saved, together with their
                // positions. For three panels where only the one at index 2 has state, the result
                // is Pair([2], [Pair(type, state)]); with no state at all it is null.
                System.Collections.ArrayList states = new ArrayList();
                System.Collections.ArrayList indexes = new ArrayList();

                for (int i = 0; i < Count; i++) {
                    UIPanelBase panel = (UIPanelBase)List[i];
                    object state = ((IStateManager)panel).SaveViewState();
                    if (state != null) {
                        indexes.Add(i);
                        states.Add(new Pair(panel.panelType, state));
                    }
                }
                if (states.Count == 0)
                    return null;
                else
                    return new Pair(indexes, states);
            }
        }

        //Implements: IStateManager.LoadViewState
        void IStateManager.LoadViewState(object savedState) {
            if (savedState == null)
                return;

            // A Pair means the delta form written by SaveViewState; anything else is read as the
            // full ArrayList form.
            if (savedState is Pair) {
                System.Collections.ArrayList indexes = (ArrayList)(((Pair)(savedState)).First);
                System.Collections.ArrayList states = (ArrayList)(((Pair)(savedState)).Second);
                for (int i = 0; i < indexes.Count; i++) {
                    int index = (int)indexes[i];
                    // An index inside the list loads into the panel at that position. An index
                    // past the end creates and appends a new panel, so positions rely on missing
                    // panels arriving in ascending order.
                    if (index < Count) {
                        UIPanelBase panel = this[index];
                        ((IStateManager)panel).LoadViewState(((Pair)(states[i])).Second);
                    } else {
                        object second = states[i];
                        UIPanelBase panel = this.CreateNewPanel((UIPanelType)((Pair)(second)).First);
                        ((IStateManager)panel).LoadViewState(((Pair)(states[i])).Second);
                    }

                }
            } else {
                // The full form replaces the list: it is cleared, then a new panel is created and
                // loaded for each saved entry in order.
                Clear();
                ArrayList states = (ArrayList)savedState;
                for (int i = 0; i < states.Count; i++) {
                    object saveData = states[i];
                    UIPanelBase panel = this.CreateNewPanel((UIPanelType)((Pair)(saveData)).First);
                    ((IStateManager)panel).LoadViewState(((Pair)(saveData)).Second);
                }
            }
        }
        #endregion
    
        // All the panels, as one row (UIPanelGroup's tab rows).
        internal UIPanelBase[] Full {
            get { return (UIPanelBase[])this.InnerList.ToArray(typeof(UIPanelBase)); }
        }

        internal void SetDirty() {
            foreach (UIPanelBase panel in this.List)
                panel.SetDirtyViewStateCore();
        }
}
}
