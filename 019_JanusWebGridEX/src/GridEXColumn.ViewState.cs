/*
 * Saves and restores a grid column's state across postbacks through ASP.NET's IStateManager.
 * SaveViewState copies layout properties into ViewState, storing null for values equal to their
 * defaults, then packs the Base slot, the header, cell and image styles and the value list into a
 * five-slot array. When only the Base slot is filled it returns that slot alone, and when nothing
 * is filled it returns null. LoadViewState accepts either shape: it reloads the Base slot, copies
 * the layout keys back into properties, then restores the child states, drop-down, column-set
 * width and cell template.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using Janus.Web.Common;
using Janus.Data;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents a GridEX Column.
    /// </summary>
    public partial class GridEXColumn
    {
        #region Private Methods
        /// <summary>
        /// Copies each layout key found in ViewState back onto its property. A missing key leaves
        /// the property as it is, except DataTypeCode, which falls back to String because
        /// SavedLayoutSettings stores null when the type is String.
        /// </summary>
        private void LoadLayoutSettings()
        {
            if (ViewState["BoundMode"] != null)
                this.BoundMode = (ColumnBoundMode)ViewState["BoundMode"];
            if (ViewState["Caption"] != null)
                Caption = (string)ViewState["Caption"];
            if (ViewState["CompareIgnoreCase"] != null)
                CompareIgnoreCase = (bool)ViewState["CompareIgnoreCase"];
            if (ViewState["CompareTarget"] != null)
                CompareTarget = (ColumnCompareTarget)ViewState["CompareTarget"];
            if (ViewState["DataMember"] != null)
                DataMember = (string)ViewState["DataMember"];
            if (ViewState["DataTypeCode"] != null)
                DataTypeCode = (System.TypeCode)ViewState["DataTypeCode"];
            else
                DataTypeCode = System.TypeCode.String;
            if (ViewState["DefaultGroupInterval"] != null)
                DefaultGroupInterval = (GroupInterval)ViewState["DefaultGroupInterval"];
            if (ViewState["FormatMode"] != null)
                this.FormatMode = (FormatMode)ViewState["FormatMode"];
            if (ViewState["FormatString"] != null)
                FormatString = (string)ViewState["FormatString"];
            if (ViewState["GroupEmptyString"] != null)
                GroupEmptyString = (string)ViewState["GroupEmptyString"];
            if (ViewState["HasValueList"] != null)
                HasValueList = (bool)ViewState["HasValueList"];
            if (ViewState["Key"] != null)
                Key = (string)ViewState["Key"];
            if (ViewState["MultipleValues"] != null)
                MultipleValues = (bool)ViewState["MultipleValues"];
            if (ViewState["MultipleValueDataMember"] != null)
                MultipleValueDataMember = (string)ViewState["MultipleValueDataMember"];
            if (ViewState["NullText"] != null)
                NullText = (string)ViewState["NullText"];
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Load the GridEXColumn state from a saved state set.
        /// </summary>
        /// <param name="savedState">Previously saved state.</param>
        protected virtual void LoadViewState(object savedState)
        {
            // A null saved state restores nothing at all, so the drop-down, column-set width and
            // cell template keep their current values too.
            if (savedState == null) return;
            object[] myState;
            // An object array is the full five-slot shape from SaveViewState; any other object is
            // the Base slot that SaveViewState returned alone because every other slot was null.
            if (savedState is object[])
            {
                myState = (object[])savedState;
                // The slot count must match the five slots SaveViewState allocates, otherwise
                // ArgumentOutOfRangeException is thrown.
                if (myState.Length != 5)
                    throw new ArgumentOutOfRangeException();

                if (myState[(int)VS.Base] != null)
                    ((IStateManager)ViewState).LoadViewState(myState[(int)VS.Base]);

                // Runs after the Base slot is loaded, because the layout keys it reads live in
                // ViewState.
                LoadLayoutSettings();

                if (myState[(int)VS.HeaderStyle] != null)
                    ((IStateManager)HeaderStyle).LoadViewState(myState[(int)VS.HeaderStyle]);
                if (myState[(int)VS.CellStyle] != null)
                    ((IStateManager)CellStyle).LoadViewState(myState[(int)VS.CellStyle]);
                if (myState[(int)VS.ImageStyle] != null)
                    ((IStateManager)ImageStyle).LoadViewState(myState[(int)VS.ImageStyle]);
                if (myState[(int)VS.ValueList] != null)
                    ((IStateManager)ValueList).LoadViewState(myState[(int)VS.ValueList]);

            }
            else
            {
                //old
                ((IStateManager)ViewState).LoadViewState(savedState);
                // The single-object shape carries no style or value-list state, so only ViewState
                // and the layout keys are restored.
                LoadLayoutSettings();
            }
            if (ViewState["DropDown"] != null)
                this._dropDown = this.GridEX.DropDowns[(int)this.ViewState["DropDown"]];
            if (ViewState["colSetWidth"] != null)
                loadedColumnSetWidth = (int)ViewState["colSetWidth"];
            string tmp = (string)ViewState["CellTemplate"];
            // A non-empty CellTemplate key wins; the encCT key is read only when CellTemplate is
            // null or empty.
            if (tmp != null && tmp.Length > 0)
                ke = this.GridEX.CreateTemplate(tmp, TemplateType.Cell);
            else
            {
                tmp = (string)ViewState["encCT"];
                if (tmp != null && tmp.Length > 0)
                {
                    // The encCT value is HTML-encoded text, so it is decoded before being handed
                    // to CreateTemplate.
                    tmp = HttpUtility.HtmlDecode(tmp);
                    ke = this.GridEX.CreateTemplate(tmp, TemplateType.Cell);

                }
            }
        }

        /// <summary>
        /// The explicit interface member forwards to the protected virtual method so subclasses can
        /// override the behaviour.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            LoadViewState(savedState);
        }
        /// <summary>
        /// Writes each layout property into ViewState, setting the key to null when the value
        /// equals its default, so a default value adds nothing to the saved state. On load a
        /// missing key leaves the property untouched.
        /// </summary>
        private void SavedLayoutSettings()
        {
            ViewState["ReadOnly"] = ReadOnly;
            if (this.BoundMode != ColumnBoundMode.Bound)
                ViewState["BoundMode"] = this.BoundMode;
            else
                ViewState["BoundMode"] = null;
            if (Caption != string.Empty)
                ViewState["Caption"] = Caption;
            else
                ViewState["Caption"] = null;
            if (CompareIgnoreCase != false)
                ViewState["CompareIgnoreCase"] = CompareIgnoreCase;
            else
                ViewState["CompareIgnoreCase"] = null;
            if (CompareTarget != ColumnCompareTarget.Value)
                ViewState["CompareTarget"] = CompareTarget;
            else
                ViewState["CompareTarget"] = null;
            if (DataMember != string.Empty)
                ViewState["DataMember"] = DataMember;
            else
                ViewState["DataMember"] = null;
            if (DataTypeCode != System.TypeCode.String)
                ViewState["DataTypeCode"] = DataTypeCode;
            else
                ViewState["DataTypeCode"] = null;
            if (DefaultGroupInterval != GroupInterval.Value)
                ViewState["DefaultGroupInterval"] = DefaultGroupInterval;
            else
                ViewState["DefaultGroupInterval"] = null;
            if (FormatMode != Janus.Web.GridEX.FormatMode.UseDefault)
                ViewState["FormatMode"] = FormatMode;
            else
                ViewState["FormatMode"] = null;
            if (FormatString != string.Empty)
                ViewState["FormatString"] = FormatString;
            else
                ViewState["FormatString"] = null;
            if (GroupEmptyString != string.Empty)
                ViewState["GroupEmptyString"] = GroupEmptyString;
            else
                ViewState["GroupEmptyString"] = null;
            if (HasValueList != false)
                ViewState["HasValueList"] = HasValueList;
            else
                ViewState["HasValueList"] = null;
            if (Key != string.Empty)
                ViewState["Key"] = Key;
            else
                ViewState["Key"] = null;
            if (MultipleValues != false)
                ViewState["MultipleValues"] = MultipleValues;
            else
                ViewState["MultipleValues"] = null;
            // Unlike the other string checks, both null and empty count as the default here.
            if (!string.IsNullOrEmpty(MultipleValueDataMember))
                ViewState["MultipleValueDataMember"] = MultipleValueDataMember;
            else
                ViewState["MultipleValueDataMember"] = null;
            if (NullText != string.Empty)
                ViewState["NullText"] = NullText;
            else
                ViewState["NullText"] = null;
        }
        /// <summary>
        /// Save the GridEXColumn.
        /// </summary>
        /// <returns></returns>
        protected virtual object SaveViewState()
        {
            object[] myState = new object[5];
            // Layout settings are written only while tracking, so ViewState changes made before
            // tracking begins are not marked for saving.
            if (((IStateManager)this).IsTrackingViewState)
                SavedLayoutSettings();

            if (this._dropDown != null)
                ViewState["DropDown"] = _dropDown.Index;
            // Only written when a column set exists and loadedColumnSetWidth is not -1; the width
            // saved is read back from the column set, not from loadedColumnSetWidth.
            if (this.ColumnSet != null && this.loadedColumnSetWidth != -1)
                ViewState["colSetWidth"] = this.ColumnSet.GetColumnWidth(this.ColumnSetColumn);
            // Each style slot stays null when the style was never created or is empty, while the
            // value list is saved whenever it exists.
            myState[(int)VS.Base] = jt == null ? null : ((IStateManager)jt).SaveViewState();
            myState[(int)VS.HeaderStyle] = _headerStyle == null || _headerStyle.IsEmpty ? null : ((IStateManager)_headerStyle).SaveViewState();
            myState[(int)VS.CellStyle] = _cellStyle == null || _cellStyle.IsEmpty ? null : ((IStateManager)_cellStyle).SaveViewState();
            myState[(int)VS.ImageStyle] = _imageStyle == null || _imageStyle.IsEmpty ? null : ((IStateManager)_imageStyle).SaveViewState();
            myState[(int)VS.ValueList] = ValueList == null ? null : ((IStateManager)ValueList).SaveViewState();
            // Example: only jt has saved state, so the Base object itself is returned and
            // LoadViewState takes its non-array branch. If the header style is also non-empty, the
            // whole five-slot array is returned instead.
            if (myState[(int)VS.Base] != null &&
                myState[(int)VS.HeaderStyle] == null &&
                myState[(int)VS.CellStyle] == null &&
                myState[(int)VS.ImageStyle] == null &&
                myState[(int)VS.ValueList] == null)
                return myState[(int)VS.Base];
            else
            {
                // When any slot holds state the array is returned, even if the Base slot is null;
                // LoadViewState skips null slots individually.
                for (int i = 0; i < 5; i++)
                {
                    if (myState[i] != null) return myState;
                }
            }
            // Every slot was null, so the column contributes no saved state.
            return null;
        }

        object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }
        /// <summary>
        /// Notifies the GridEXColumn to track its view state changes.
        /// </summary>
        protected virtual void TrackViewState()
        {
            // Each child state object that already exists is switched to tracking along with the
            // column.
            js = true;
            if (jt != null)
                ((IStateManager)jt).TrackViewState();
            if (_headerStyle != null)
                ((IStateManager)_headerStyle).TrackViewState();
            if (_cellStyle != null)
                ((IStateManager)_cellStyle).TrackViewState();
            if (_imageStyle != null)
                ((IStateManager)_imageStyle).TrackViewState();
            if (ValueList != null)
                ((IStateManager)ValueList).TrackViewState();
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }

        /// <summary>
        /// Same key that LoadViewState reads as the fallback, HTML-encoded cell template.
        /// </summary>
        internal static string encCellTemplate = "encCT";
        #endregion
    }
}
