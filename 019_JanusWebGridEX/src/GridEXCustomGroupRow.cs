/*
 * Holds one custom group row's caption, image path, filter condition and two display flags, and
 * keeps each non-default value in a private StateBag so it survives postbacks. Values arrive by
 * three routes: markup parsing, layout files through Deserialize and Serialize, and view state
 * through the IStateManager members. Markup parsing only stores the parsed condition, and
 * UpdateConditionColumn applies it later. Each time a condition is rebuilt, its table field is set
 * from GetTable for the duration of the build and reset to null before the condition is assigned
 * to Condition. Changes are recorded for saving only after TrackViewState has been called.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.UI.Design;
using System.Web.UI;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
    [ControlBuilder(typeof(Janus.Web.GridEX.Design.CustomGroupRowControlBuilder))]
    public class GridEXCustomGroupRow : JanusCustomGroupRowBase, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        internal GridEXTable gh;
        /// <summary>
        /// Created lazily by the ViewState property and null until first use, which lets
        /// SaveViewState and Clear skip it.
        /// </summary>
        private StateBag stateBag;
        /// <summary>
        /// Condition parsed from markup, held aside until UpdateConditionColumn can resolve its
        /// column against the table.
        /// </summary>
        private GridEXFilterCondition condition2;
        /// <summary>
        /// Set only by IStateManager.TrackViewState; state bags created and conditions assigned
        /// afterwards start tracking at once when it is true.
        /// </summary>
        private bool isTrackingViewState;

        public GridEXCustomGroupRow() {
        }

        public GridEXCustomGroupRow(string groupCaption) : this(groupCaption, (GridEXFilterCondition)null) {
        }

        public GridEXCustomGroupRow(string groupCaption, GridEXFilterCondition condition) {
            this.GroupCaption = groupCaption;
            this.Condition = condition;
        }

        /// <summary>
        /// The caption comes from value.ToString(), so a value of 5 gives caption "5" and the
        /// condition column Equal 5; a null value leaves the caption at its base default but still
        /// builds an Equal condition against null.
        /// </summary>
        public GridEXCustomGroupRow(GridEXColumn column, object value) {
            if (value != null) {
                this.GroupCaption = value.ToString();
            }
            this.Condition = new GridEXFilterCondition(column, ConditionOperator.Equal, value);
        }

        public GridEXCustomGroupRow(string groupCaption, GridEXColumn column, object value) {
            this.GroupCaption = groupCaption;
            this.Condition = new GridEXFilterCondition(column, ConditionOperator.Equal, value);
        }

        [Description("Gets or sets the caption of the group row."), DefaultValue("")]
        public string GroupCaption {
            get {
                return base.BaseGroupCaption;
            }
            // An empty caption removes the view state entry instead of storing "", so only
            // non-default captions are saved; setting "" after "A" clears the saved entry.
            set {
                base.BaseGroupCaption = value;
                if (this.GroupCaption != string.Empty) {
                    this.ViewState["GroupCaption"] = this.GroupCaption;
                }
                else {
                    this.ViewState["GroupCaption"] = null;
                }
            }
        }

        [DefaultValue(""), Description("Gets or sets the path to the image that will be rendered for the group row. ")]
        public string GroupImage {
            // Null and empty both read back as String.Empty, and the setter stores null for
            // either, so the bag never holds an empty image path.
            get {
                string result = (string)this.ViewState["GroupImage"];

                if (string.IsNullOrEmpty(result))
                    return String.Empty;
                else
                    return result;
            }
            set {
                if (string.IsNullOrEmpty(value))
                    this.ViewState["GroupImage"] = null;
                else
                    this.ViewState["GroupImage"] = value;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty), DefaultValue((string)null), Description("The condition that rows need to meet to belong to the group row."), Editor(typeof(Janus.Web.GridEX.Design.FilterConditionEditor), typeof(UITypeEditor)), TypeConverter(typeof(Janus.Web.GridEX.Design.FilterConditionConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GridEXFilterCondition Condition {
            get {
                return (GridEXFilterCondition)base.BaseCondition;
            }
            set {
                // When tracking has already begun, the new condition is marked dirty only if it
                // is not tracking yet, and it is then made to track, so its later changes go into
                // the second slot of SaveViewState.
                base.BaseCondition = (GridEXFilterCondition) value;
                if (value != null && this.isTrackingViewState) {
                    if (!((IStateManager)value).IsTrackingViewState)
                        value.MarkStateDirty();
					((IStateManager)value).TrackViewState();
				}

            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GridEXTable GetTable() {
            if (this.gh != null) {
                return this.gh;
            }
            GridEXCustomGroup ownerCollection = this.CollectionOwner as GridEXCustomGroup;
            if (ownerCollection != null) {
                return ownerCollection.GetTable();
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTable(GridEXTable table) {
            this.gh = table;
        }

        [DefaultValue(false), Description("Gets or sets a value indicating whether the GroupRow contains all the rows that does not meet the condition of the other GridEXCustomGroupRows in the collection.")]
        public bool ShowRemainingRows {
            get {
                return base.BaseShowRemainingRows;
            }
            set {
                // Same pattern as GroupCaption: false is stored as null, so only true is kept in
                // view state.
                base.BaseShowRemainingRows = value;
                if (this.ShowRemainingRows) {
                    this.ViewState["ShowRemainingRows"] = this.ShowRemainingRows;
                }
                else {
                    this.ViewState["ShowRemainingRows"] = null;
                }
            }
        }

        [DefaultValue(false), Description("Gets or sets a value that determines whether the group row should be visible when no rows in the grid meet the condition of the group row.")]
        public bool ShowWhenEmpty {
            get {
                return base.BaseShowWhenEmpty; 
            }
            set {
                // Like ShowRemainingRows, only true is kept in view state.
                base.BaseShowWhenEmpty = value;
                if (this.ShowWhenEmpty) {
                    this.ViewState["ShowWhenEmpty"] = this.ShowWhenEmpty;
                }
                else {
                    this.ViewState["ShowWhenEmpty"] = null;
                }
            }
        }

        internal void UpdateConditionColumn() {
			// Does nothing when no condition was parsed. Otherwise the table is set only while
			// InitializeParsedConditions runs, and the condition is assigned through the Condition setter so the
			// tracking rules apply.
			if (this.condition2 != null) {
				this.condition2.tableOverride = this.GetTable();
				this.condition2.InitializeParsedConditions();
				this.condition2.tableOverride = null;
				this.Condition = this.condition2;
			}
        }

        // Marks all recorded values dirty, so the next SaveViewState writes them even if they were set before
        // tracking began.
        internal void SetDirty() {
            GridEXHelper.SetBagDirty(this.ViewState);
        }

        private StateBag ViewState {
            get {
                if (this.stateBag == null) {
                    this.stateBag = new StateBag(false);
                    // A bag created after TrackViewState must start tracking itself, or values set
                    // later would not be saved.
                    if (this.isTrackingViewState) {
                        ((IStateManager)this.stateBag).TrackViewState();
                    }
                }
                return this.stateBag;
            }
        }

		bool IJanusXmlLayoutsSupport.IsCollection {
			get {
				return false;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier {
			get {
				return null;
			}
		}

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) {
            // Missing entries fall back to defaults, so loading a layout resets any caption, image
            // or flag it does not list.
            this.GroupCaption = (string)JanusLayoutReader.GetPropertyValue(reader, "GroupCaption", typeof(string), string.Empty);
            this.GroupImage = (string)JanusLayoutReader.GetPropertyValue(reader, "GroupImage", typeof(string), string.Empty);
            PropertyValue condition = reader["Condition"];
            // The current condition is replaced only when the layout has one; otherwise the
            // existing condition is kept.
            if (condition != null) {
                GridEXFilterCondition condition2 = new GridEXFilterCondition();
                condition2.tableOverride = this.GetTable();
                condition.DeserializeObject(condition2);
                condition2.tableOverride = null;
                this.Condition = condition2;
            }
            this.ShowRemainingRows = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowRemainingRows", typeof(bool), false);
            this.ShowWhenEmpty = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowWhenEmpty", typeof(bool), false);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
            // Writes only non-default values, which match the defaults that Deserialize falls back
            // on.
            if (this.GroupCaption != string.Empty) {
                writer.AddValue("GroupCaption", this.GroupCaption);
            }
            if (this.GroupImage != string.Empty) {
                writer.AddValue("GroupImage", this.GroupImage);
            }
            if (this.Condition != null) {
                writer.AddValue("Condition", this.Condition);
            }
            if (this.ShowRemainingRows) {
                writer.AddValue("ShowRemainingRows", this.ShowRemainingRows);
            }
            if (this.ShowWhenEmpty) {
                writer.AddValue("ShowWhenEmpty", this.ShowWhenEmpty);
            }
        }

        void IParserAccessor.AddParsedSubObject(object obj) {
            // Other parsed sub-objects are ignored, and when several conditions are parsed the
            // last one wins.
            if (obj is GridEXFilterCondition) {
                this.condition2 = obj as GridEXFilterCondition;
            }
        }

        #region State Management functions implementation
        bool IStateManager.IsTrackingViewState {
            get { return this.isTrackingViewState; }
        }

        void IStateManager.TrackViewState() {
            // Passes tracking on to the bag if it already exists and to the current condition.
            this.isTrackingViewState = true;
            if (this.stateBag != null) {
                ((IStateManager)this.stateBag).TrackViewState();
            }
			if (this.Condition != null)
				((IStateManager)this.Condition).TrackViewState();
        }

        object IStateManager.SaveViewState() {
            // For example, a bag with no changed entries and no condition gives two nulls, and
            // null is returned instead of an empty Pair.
            object obj2 = (this.stateBag != null) ? ((IStateManager)this.stateBag).SaveViewState() : null;
            object obj3 = (this.Condition != null) ? ((IStateManager)this.Condition).SaveViewState() : null;
            if ((obj2 == null) && (obj3 == null))
                return null;

            Pair p = new Pair();
            p.First = obj2;
            p.Second = obj3;
            return p;
        }

        /// <summary>
        /// Runs the setters with the loaded bag values so the base properties match them.
        /// GroupImage is not handled here because its getter reads the bag directly.
        /// </summary>
        void LoadState() {
            if (this.ViewState["GroupCaption"] != null) {
                this.GroupCaption = (string)this.ViewState["GroupCaption"];
            }
            if (this.ViewState["ShowRemainingRows"] != null) {
                this.ShowRemainingRows = (bool)this.ViewState["ShowRemainingRows"];
            }
            if (this.ViewState["ShowWhenEmpty"] != null) {
                this.ShowWhenEmpty = (bool)this.ViewState["ShowWhenEmpty"];
            }
        }

        void IStateManager.LoadViewState(object state) {
			try {
				// State is either null or the Pair built by SaveViewState, with the bag state
				// first and the condition state second.
				if (state == null)
					return;

				Pair p = (Pair)state;
				if (p.First != null)
					((IStateManager)this.ViewState).LoadViewState(p.First);

				if (p.Second != null) {
					// The condition is rebuilt as a fresh object, with the table available only
					// while its state loads.
					GridEXFilterCondition fc = new GridEXFilterCondition();
					fc.tableOverride = this.GetTable();
					((IStateManager)fc).LoadViewState(p.Second);
					fc.tableOverride = null;
					this.Condition = fc;
				}
				this.LoadState();
			}
			catch (Exception e) {
				throw e;
			}
        }
		#endregion

		internal void Clear() {
			// Empties the bag through GridEXHelper.ClearStateBag only when it was created, then calls
			// MarkStateDirty on the current condition.
			if (this.stateBag != null)
				GridEXHelper.ClearStateBag(this.ViewState);
			if (this.Condition != null)
				this.Condition.MarkStateDirty();
		}
	}
}
