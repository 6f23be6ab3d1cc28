/*
 * Holds a grid pager's panels in order and keeps them in step across page requests and saved
 * layouts. Panels come from callers through Add and AddRange, or are rebuilt by CreateInstance
 * from a PageNavigatorPanel value when view state or a layout is read back. Each panel gets a
 * back-reference to this collection and cannot join another one until OnClear detaches it. Saving
 * has two forms, chosen by _viewStateTrashed: a Pair of changed positions and states while the
 * list keeps its shape, or a full array of type and state pairs once panels were added or the list
 * was rebuilt. TrackViewState must run before changes are recorded, because adding a panel
 * switches to the full form only while tracking.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Web;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// A strongly-typed class that contains a collection of <see cref="Janus.Web.GridEX.GridEXPageNavigatorPanel"/> objects.
    /// </summary>
    public class GridEXPageNavigatorPanelCollection : System.Collections.CollectionBase, IJanusXmlLayoutsSupport, IStateManager
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
    #region Private and Protected Members

        /// <summary>
        /// Set by TrackViewState; from then on new panels are tracked, and adding one switches
        /// saving to the full form.
        /// </summary>
        private bool _isTrackingViewState;
        /// <summary>
        /// When true, SaveViewState writes every panel with its type instead of only changed
        /// positions, so the next request can rebuild the whole list; set by adding a panel while
        /// tracking, by a full-form load and by layout reading while tracking.
        /// </summary>
        private bool _viewStateTrashed;
        /// <summary>
        /// Owning pager settings, handed in at construction and returned unchanged by GetSettings.
        /// </summary>
        private GridEXPageNavigatorSettings _settings = null;

    #endregion

    #region Constructors

        internal GridEXPageNavigatorPanelCollection(GridEXPageNavigatorSettings settings)
        {
            _settings = settings;
        }

    #endregion

    #region Public Properties

        /// <summary>
        /// Gets the <see cref="Janus.Web.GridEX.GridEXPageNavigatorPanel"/> at the specified index.
        /// </summary>
        public GridEXPageNavigatorPanel this[int index]
        {
            get 
            {
                // Only 0 to Count - 1 is valid; for example with three panels, index 3 or -1
                // throws.
                if (index < 0 || index >= List.Count)
                {
                    throw new ArgumentOutOfRangeException();
                }
                
                return (GridEXPageNavigatorPanel)List[index];
            }
        }

    #endregion


        /// <summary>
        /// Counts panels whose runtime type is GridEXPageNavigatorTemplatePanel; an empty list
        /// gives 0.
        /// </summary>
        internal int GetCountTemps() 
        { 
            int results = 0;
            foreach(GridEXPageNavigatorPanel panel in List) 
            {
                if(panel is GridEXPageNavigatorTemplatePanel) 
                {
                    results++;
                }
            }
            return results;
        }

        internal GridEXPageNavigatorSettings GetSettings()
        {
            return _settings;
        }
    
    #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return _isTrackingViewState;
            }
        }

        /// <summary>
        /// Turns on tracking for the collection and every panel it holds now; panels added later
        /// are tracked by InternalAdd or CreateInstance.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            foreach (GridEXPageNavigatorPanel panel in this)
            {
                ((IStateManager)panel).TrackViewState();
            }
        }

        void IStateManager.LoadViewState(object state)
        {
            // A null state means nothing was saved, so the panels from markup stay as they are.
            if (state == null)
            {
                return;
            }

            // A Pair is the differential form from SaveViewState: a list of positions and, at the
            // same places, Pairs of panel type and panel state.
            if (state is Pair)
            {
                Pair pair = (Pair) state;
                ArrayList indexes = (ArrayList)pair.First;
                ArrayList savedStates = (ArrayList)pair.Second;

                for (int i = 0; i < indexes.Count; i++)
                {
                    int index = (int) indexes[i];
                    // A position inside the current list updates the existing panel; the saved
                    // type is used only when a panel has to be created.
                    if(index < this.List.Count)
                    {
                        GridEXPageNavigatorPanel panel = (GridEXPageNavigatorPanel)List[index];
                        Pair state2 = (Pair)savedStates[i];
                        ((IStateManager)panel).LoadViewState(state2.Second);
                    }
                    else
                    {
                        // A position past the end means the panel is not in the list yet, so
                        // CreateInstance appends a panel of the saved type, which then gets its
                        // state; for example saved position 4 with two panels in the list appends
                        // a third panel.
                        GridEXPageNavigatorPanel p = null;

                        Pair state2 = (Pair)savedStates[i];
                        p = CreateInstance(( PageNavigatorPanel)state2.First);
                        
                        if(p != null)
                        {
                            ((IStateManager)p).LoadViewState(state2.Second);
                        }
                    }
                }
            }
            else
            {
                // Any other state is the full array of type and state pairs: Clear detaches the
                // old panels through OnClear, and each panel is rebuilt in saved order. Marking
                // the list trashed keeps the next save in full form too.
                this.Clear();
                _viewStateTrashed = true;
                object[] items = (object[])state;
                for (int i = 0; i < items.Length; i++)
                {
                    GridEXPageNavigatorPanel panel = null;
                    Pair pair = (Pair)items[i];

                    panel = CreateInstance((PageNavigatorPanel)pair.First);

                    if (panel != null)
                    {
                        ((IStateManager)panel).LoadViewState(pair.Second);
                    }
                }
            }
        }

        object IStateManager.SaveViewState()
        {
            // An empty collection always saves null, whatever _viewStateTrashed holds.
            if (this.List.Count == 0)
            {
                return null;
            }

            if (_viewStateTrashed)
            {
                // Full form: one Pair per panel holding its PanelType, so LoadViewState can
                // recreate the right panel class.
                object[] pairs = new object[List.Count];
                for (int	i = 0; i < List.Count; i++)
                {
                    GridEXPageNavigatorPanel panel = (GridEXPageNavigatorPanel)List[i];
                    pairs[i] = new Pair(panel.PanelIdentifier,((IStateManager)panel).SaveViewState());
                }
                
                // The array is returned only if at least one panel has state; if none do, the
                // method falls through to null.
                for (int i=0; i < pairs.Length; i++)
                {
                    Pair pair = (Pair)pairs[	i];
                    if(pair.Second != null)
                    {
                        return pairs;
                    }
                }
            }
            else
            {
                // Differential form: only panels with state are written, each with its position
                // and type; for example, three panels where only the second changed give Pair([1],
                // [Pair(type, state)]).
                ArrayList indexes = new ArrayList();
                ArrayList savedStates = new ArrayList();
                for (int i = 0; i < List.Count; i++)
                {
                    GridEXPageNavigatorPanel panel = (GridEXPageNavigatorPanel)List[i];
                    object savedState = ((IStateManager)panel).SaveViewState();
                    if (savedState != null)
                    {
                        indexes.Add(i);
                        savedStates.Add(new Pair(panel.PanelIdentifier,savedState));
                    }
                }
                if (indexes.Count > 0)
                {
                    return new Pair(indexes, savedStates);
                }
            }
            return null;
        }

    #endregion

    #region IJanusXmlLayoutsSupport Members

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

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // The layout is read twice: the first pass reads each entry into a plain
            // GridEXPageNavigatorPanel only to learn its PanelType, since the concrete panel class
            // is not known beforehand.
            ArrayList substituteList = new ArrayList();

            int i = 0;
            PropertyValue info = null;
            // Entries are named DefaultPropertyName plus 0, 1, 2 and so on; reading stops at the
            // first missing number, so a gap ends the list.
            do
            {
                info = reader[JanusLayoutWriter.DefaultPropertyName + i];
                if (info != null)
                {
                    GridEXPageNavigatorPanel panel = new GridEXPageNavigatorPanel();
                    info.DeserializeObject(panel);
                    substituteList.Add(panel);
                    i++;
                }
            } while (info != null);

            // Second pass: CreateInstance appends a panel of the right class, and the same entry
            // is read again into it; existing panels are kept, so the read panels follow them.
            for(int j = 0; j < substituteList.Count; j++)
            {
                info = reader[JanusLayoutWriter.DefaultPropertyName + j];
                if(info != null)
                {
                    GridEXPageNavigatorPanel substitute = (GridEXPageNavigatorPanel)substituteList[j];
                    GridEXPageNavigatorPanel panel = CreateInstance(substitute.PanelIdentifier);
                    
                    // A panel created while tracking is tracked before it receives its values, and
                    // the list switches to the full save form.
                    if (_isTrackingViewState)
                    {
                        ((IStateManager)panel).TrackViewState();
                        _viewStateTrashed = true;
                    }
                    info.DeserializeObject(panel);

                    panel.ParentCollection = this;
                }
            }

            // The substitute panels were never added to the list, so dropping them leaves only the
            // real ones.
            substituteList.Clear();
            substituteList = null;
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            // Writes each panel under DefaultPropertyName plus its index, the names Deserialize
            // reads back in order.
            for (int i = 0; i < Count; i++)
            {
                GridEXPageNavigatorPanel info = this[i];
                writer.AddValue(JanusLayoutWriter.DefaultPropertyName + i, info);
            }
        }

    #endregion

    #region Private Members

        private void InternalAdd(GridEXPageNavigatorPanel panel)
        {
            // A panel may belong to one collection only; OnClear resets the back-reference, so a
            // panel from a cleared collection can be added again.
            if(panel.ParentCollection !=null)
            {
                // Panel already assigned to a collection.
                throw new InvalidOperationException();
            }

            this.List.Add(panel);

            //add to ViewState control if its the case
            if(_isTrackingViewState)
            {
                // Added while tracking: a panel not yet tracking first gets
                // InternalClearDefaultState, then is tracked, and the list switches to the full
                // save form because the saved positions no longer match the markup.
                if(! ((IStateManager)panel).IsTrackingViewState)
                {
                    panel.InternalClearDefaultState();
                }

                ((IStateManager)panel).TrackViewState();
                _viewStateTrashed = true;
            }

            // In full form every panel, not only the new one, goes through
            // InternalClearDefaultState.
            if(_viewStateTrashed)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    ((GridEXPageNavigatorPanel)List[i]).InternalClearDefaultState();
                }
            }

            // The back-reference is set last, after the panel is in the list.
            panel.ParentCollection = this;
        }

        /// <summary>
        /// Creates, appends and returns the panel class matching type; a value with no case label
        /// creates nothing and leaves panel null.
        /// </summary>
        private GridEXPageNavigatorPanel CreateInstance(PageNavigatorPanel type)
        {
            GridEXPageNavigatorPanel panel = null;

            switch(type)
            {
                case PageNavigatorPanel.Empty:
                    GridEXPageNavigatorEmptyPanel p1 = new GridEXPageNavigatorEmptyPanel();
                    List.Add(p1);
                    panel = p1;
                    break;

                case PageNavigatorPanel.ItemCount:
                    GridEXPageNavigatorItemCountPanel p2 = new GridEXPageNavigatorItemCountPanel();
                    List.Add(p2);
                    panel = p2;
                    break;

                case PageNavigatorPanel.NextBlock:
                    GridEXPageNavigatorNextBlockPanel p3 = new GridEXPageNavigatorNextBlockPanel();
                    List.Add(p3);
                    panel = p3;
                    break;

                case PageNavigatorPanel.NextPage:
                    GridEXPageNavigatorNextPagePanel p4 = new GridEXPageNavigatorNextPagePanel();
                    List.Add(p4);
                    panel = p4;
                    break;

                case PageNavigatorPanel.PreviousBlock:
                    GridEXPageNavigatorPreviousBlockPanel p5 = new GridEXPageNavigatorPreviousBlockPanel();
                    List.Add(p5);
                    panel = p5;
                    break;

                case PageNavigatorPanel.PreviousPage:
                    GridEXPageNavigatorPreviousPagePanel p6 = new GridEXPageNavigatorPreviousPagePanel();
                    List.Add(p6);
                    panel = p6;
                    break;

                case PageNavigatorPanel.PageSelectorDropDown:
                    GridEXPageNavigatorPageSelectorDropDownPanel p7 = new GridEXPageNavigatorPageSelectorDropDownPanel();
                    List.Add(p7);
                    panel = p7;
                    break;

                case PageNavigatorPanel.PageSizeSelectorDropDown:
                    GridEXPageNavigatorPageSizeSelectorDropDownPanel p8 = new GridEXPageNavigatorPageSizeSelectorDropDownPanel();
                    List.Add(p8);
                    panel = p8;
                    break;

                case PageNavigatorPanel.Template:
                    GridEXPageNavigatorTemplatePanel p9 = new GridEXPageNavigatorTemplatePanel();
                    List.Add(p9);
                    panel = p9;
                    break;

                case PageNavigatorPanel.PageSelectorSlide:
                    GridEXPageNavigatorPageSelectorSliderPanel p10 = new GridEXPageNavigatorPageSelectorSliderPanel();
                    List.Add(p10);
                    panel = p10;
                    break;
                
            }
            //add to ViewState control if its the case
            if(_isTrackingViewState)
            {
                // Same tracking steps as InternalAdd, but without switching to the full save form;
                // the callers that need that form set _viewStateTrashed themselves.
                if(!((IStateManager)panel).IsTrackingViewState)
                {
                    panel.InternalClearDefaultState();
                }

                ((IStateManager)panel).TrackViewState();
            }
        
            if(panel !=null)
            {
                panel.ParentCollection = this;
            }

            return panel;
        }

    #endregion

    #region Public Members
        /// <summary>
        /// Adds the specified <see cref="Janus.Web.GridEX.GridEXPageNavigatorPanel"/> to the collection.
        /// </summary>
        public void Add(GridEXPageNavigatorPanel panel)
        {
            InternalAdd(panel);

            //add to ViewState control if its the case
            if(_isTrackingViewState)
            {
                if(!((IStateManager)panel).IsTrackingViewState)
                {
                    panel.InternalClearDefaultState();
                }

                ((IStateManager)panel).TrackViewState();
            }
        }

        /// <summary>
        /// Adds a range of <see cref="Janus.Web.GridEX.GridEXPageNavigatorPanel"/> objects to the collection.
        /// </summary>
        public void AddRange(GridEXPageNavigatorPanel[] panels)
        {
            // A null array or any null element throws ArgumentNullException; elements before the
            // null one stay added.
            if (panels == null)
            {
                throw new ArgumentNullException();
            }

            foreach (GridEXPageNavigatorPanel panel in panels)
            {
                if (panel == null)
                {
                    throw new ArgumentNullException();
                }

                InternalAdd(panel);
            }
        }

        /// <summary>
        /// Determines the index of a specific <see cref="Janus.Web.GridEX.GridEXPageNavigatorPanel"/> in the collection.
        /// </summary>
        public int IndexOf(GridEXPageNavigatorPanel panel)
        {
            // A null panel gives -1 without searching.
            if (panel == null)
            {
                return -1;
            }

            return List.IndexOf(panel);
        }

    #endregion

    #region Protected Overrides

        /// <summary>
        /// Performs additional custom processes before removing the contents of the collection
        /// </summary>
        protected override void OnClear()
        {
            // CollectionBase calls OnClear before removing the items, so the panels can still be
            // enumerated here and are freed to join another collection.
            base.OnClear();

            foreach (GridEXPageNavigatorPanel panel in this)
            {
                panel.ParentCollection = null;
            }
        }

    #endregion
    }
}
