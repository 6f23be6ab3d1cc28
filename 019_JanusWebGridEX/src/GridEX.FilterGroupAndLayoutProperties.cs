namespace Janus.Web.GridEX
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Web.UI;
  using System.Web.UI.Design;
  using System.Web.UI.WebControls;
  using Janus.Data;
  using Janus.Web.GridEX.Data;
  using Janus.Web.GridEX.Internal;

  public partial class GridEX
  {
    /// <summary>
    /// Gets or sets a value that determines the comparison to be used by default in cells of the filter row.
    /// </summary>
    [DefaultValue(FilterConditionOperator.Default), Description("Gets or sets a value that determines the comparison to be used by default in cells of the filter row.")]
    public FilterConditionOperator DefaultFilterRowComparison
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ")];
        if (obj1 != null)
          return (FilterConditionOperator) obj1;
        return FilterConditionOperator.Default;
      }
      set
      {
        if (System.Enum.IsDefined(typeof(FilterConditionOperator), (object) value) == false)
          throw new System.ComponentModel.InvalidEnumArgumentException();
        if (value == FilterConditionOperator.Default)
          this.ViewState[TextDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ")] = null;
        else
          this.ViewState[TextDecoder.Decode("ᒭᓎᓏᓊᓞᓕᓝᒯᓒᓕᓝᓎᓛᒻᓘᓠᒬᓘᓖᓙᓊᓛᓒᓜᓘᓗ")] = value;
      }
    }
    /// <summary>
    /// Gets or sets a value that determines which button style will be used in filter row cells.
    /// </summary>
    [DefaultValue(FilterRowButtonStyle.ClearButton),Description("Gets or sets a value that determines which button style will be used in filter row cells.")]
    public FilterRowButtonStyle FilterRowButtonStyle
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒫᓞᓝᓝᓘᓗᒼᓝᓢᓕᓎ")];
        if (obj1 != null)
          return (FilterRowButtonStyle) obj1;
        return FilterRowButtonStyle.ClearButton;
      }
      set
      {
        if (System.Enum.IsDefined(typeof(FilterRowButtonStyle), (object) value) == false)
          throw new System.ComponentModel.InvalidEnumArgumentException();
        if (value == FilterRowButtonStyle.Default)
          value = FilterRowButtonStyle.ClearButton;
        if (this.FilterRowButtonStyle != value)
        {
          if (value == FilterRowButtonStyle.ClearButton)
            this.ViewState[TextDecoder.Decode("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒫᓞᓝᓝᓘᓗᒼᓝᓢᓕᓎ")] = null;
          else
            this.ViewState[TextDecoder.Decode("ᒯᓒᓕᓝᓎᓛᒻᓘᓠᒫᓞᓝᓝᓘᓗᒼᓝᓢᓕᓎ")] = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value that determines if a filter row should be displayed and whether it filters row automatically.
    /// </summary>
    [Category("Behavior"), DefaultValue(Janus.Web.GridEX.FilterMode.None), Description("Gets or sets a value that determines if a filter row should be displayed and whether it filters row automatically.")]
    public FilterMode FilterMode
    {
      get
      {
        if (this.IsDropDown)
          return FilterMode.None;
        object obj1 = this.ViewState[TextDecoder.Decode("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ")];
        if (obj1 != null)
          return (FilterMode) obj1;
        return FilterMode.None;
      }
      set
      {
        if (System.Enum.IsDefined(typeof(FilterMode), (object) value) == false)
          throw new System.ComponentModel.InvalidEnumArgumentException();
        if (value != this.FilterMode)
        {
          if (value == FilterMode.None)
            this.RemoveFilters();
          if (value == FilterMode.None)
            this.ViewState[TextDecoder.Decode("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ")] = null;
          else
            this.ViewState[TextDecoder.Decode("ᒯᓒᓕᓝᓎᓛᒶᓘᓍᓎ")] = value;
        }
      }
    }
    /// <summary>
    /// Gets a GridEXRow object representing the row where filters can be set in automatic FilterMode.
    /// </summary>
    [Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DefaultValue(null)]
    public GridEXRow FilterRow
    {
      get
      {
        if (this.FilterMode == FilterMode.None)
          return null;
        if (this.RootTable == null)
          return null;
        else
        {
          JanusRow row = this.DataSourceManager.FilterRow;
          if (row != null)
            return this.GetGridRow(row);
          else
            return null;
        }
      }
    }
    /// <summary>
    /// Gets a GridEXFormatStyle object to be used when rendering filter rows in a GridEX control.
    /// </summary>
    [Category("Predefined Styles"), Description("Gets a GridEXFormatStyle object used to render cells in the filter row."), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty)]
    public GridEXFormatStyle FilterRowFormatStyle
    {
      get
      {
        if (this._filterRowStyle == null)
        {
          this._filterRowStyle = new GridEXFormatStyle(this, PredefinedStyle.FilterRowFormatStyle);

          if (this.IsTrackingViewState)
            ((IStateManager) this._filterRowStyle).TrackViewState();
        }
        return this._filterRowStyle;
      }
    }
    /// <summary>
    /// Gets a GridEXFormatStyle collection containing all custom format styles that at runtime are applied to an specific element based on a Format Condition.
    /// </summary>
    [Browsable(false),PersistenceMode(PersistenceMode.InnerProperty)]
    public GridEXFormatStyleCollection FormatStyles
    {
      get
      {
        if (this._styles == null)
        {
          this._styles = new GridEXFormatStyleCollection(this);
          if (this.IsTrackingViewState)
            (( IStateManager) this._styles).TrackViewState();
        }
        return this._styles;
      }
    }
    /// <summary>
    /// Gets a GridEXFormatStyle object to be used when the current cell in a GridEX has the focus.
    /// </summary>
        [Category("Predefined Styles"), Description("Gets the GridEXFormatStyle used to draw the selected cell in a GridEX control."), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty)]
    public GridEXFormatStyle FocusCellFormatStyle
    {
      get
      {
        if (this._focusCellStyle == null)
        {
          this._focusCellStyle = new GridEXFormatStyle(this, PredefinedStyle.FocusCellFormatStyle);
          if (this.IsTrackingViewState)
            ((IStateManager) this._focusCellStyle).TrackViewState();
        }
        return this._focusCellStyle;
      }
    }   
    /// <internalonly/>
    internal string ClientFilterValues
    {
      get
      {
        if (focusCellClassName == "" && focusRowClassName == "")
          return TextDecoder.Decode("ᓗᓞᓕᓕ");
        else
          return string.Format(TextDecoder.Decode("ᓄᓤᒙᓦᒕᓤᒚᓦᓆ"),
            (focusCellClassName == "" ? TextDecoder.Decode("ᓗᓞᓕᓕ") : string.Format(TextDecoder.Decode("ᒐᓤᒙᓦᒐ"), focusCellClassName)), (focusRowClassName == "" ? TextDecoder.Decode("ᓗᓞᓕᓕ") : string.Format(TextDecoder.Decode("ᒐᓤᒙᓦᒐ"), focusRowClassName)));
      }
    }
    internal GridEXFormatStyleCollection InternalFormatStyles
    {
      get
      {
        if (this._internalFormatStyles == null)
        {
          this._internalFormatStyles = new GridEXFormatStyleCollection(this);
        }
        return this._internalFormatStyles;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the 'Group By Box' should be shown.
    /// </summary>
    [Category("Table View"), DefaultValue(true), Description("Gets or sets a value indicating whether the 'Group By Box' should be shown.")]
    public virtual bool GroupByBoxVisible
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒿᓒᓜᓒᓋᓕᓎ")];
        return obj1 == null || (bool) obj1;
      }
      set
      {
        if (value != this.GroupByBoxVisible)
        {
          if (value)
            this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒿᓒᓜᓒᓋᓕᓎ")] = null;
          else
            this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒫᓢᒫᓘᓡᒿᓒᓜᓒᓋᓕᓎ")] = value;
        }
      }
    }
    /// <summary>
    /// Gets a GridEXFormatStyle object to be used when rendering a group rows in a GridEX control.
    /// </summary>
    [Category("Predefined Styles"), Description("Gets a GridEXFormatStyle object used to render group header rows."), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty)]
    public GridEXFormatStyle GroupRowFormatStyle
    {
      get
      {
        if (this._groupRowStyle == null)
        {
          this._groupRowStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupRowFormatStyle);
          if (this.IsTrackingViewState)
            ((IStateManager) this._groupRowStyle).TrackViewState();
        }
        return this._groupRowStyle;
      }
    }
    /// <summary>
    /// Gets a GridEXFormatStyle object to be used to render the indent section of group rows in a GridEX control. 
    /// </summary>
      [Category("Predefined Styles"), Description("Gets a GridEXFormatStyle object used to render the indent section of group header rows."), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty)]
    public GridEXFormatStyle GroupIndentFormatStyle
    {
      get
      {
        if (this._groupIndentStyle == null)
        {
          this._groupIndentStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupIndentFormatStyle);
          if (this.IsTrackingViewState)
            ((IStateManager) this._groupIndentStyle).TrackViewState();
        }
        return this._groupIndentStyle;
      }
    }
    /// <summary>
    /// Gets a GridEXFormatStyle object to be used to render the junction section of group rows in a GridEX control. 
    /// </summary>
    [Category("Predefined Styles"), Description("Gets a GridEXFormatStyle object used to render the junction section of group header rows."), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty)]
    public GridEXFormatStyle GroupRowIndentJunctionFormatStyle
    {
      get
      {
        if (this._groupRowIndentJunctionStyle == null)
        {
          this._groupRowIndentJunctionStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupRowIndentJunctionFormatStyle);
          if (this.IsTrackingViewState)
            ((IStateManager) this._groupRowIndentJunctionStyle).TrackViewState();
        }
        return this._groupRowIndentJunctionStyle;
      }
    }

    /// <summary>
    /// Gets or sets a value that specifies the visual style the control uses to draw group rows.
    /// </summary>
    [Category("Predefined Styles"), DefaultValue(Janus.Web.GridEX.GroupRowVisualStyle.Standard), Description("Gets or sets a value specifying the visual style the control uses to draw group rows.")]
    public GroupRowVisualStyle GroupRowVisualStyle
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒻᓘᓠᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ")];
        if (obj1 != null)
          return (GroupRowVisualStyle) obj1;
        return GroupRowVisualStyle.Standard;;
      }
      set
      {
        if (System.Enum.IsDefined(typeof(GroupRowVisualStyle), (object) value) == false)
          throw new System.ComponentModel.InvalidEnumArgumentException();
        if (value != this.GroupRowVisualStyle)
        {
          this.ApplyGroupRowVisualStyle(value);
          if (value == GroupRowVisualStyle.Standard)
            this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒻᓘᓠᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ")] = null;
          else
            this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒻᓘᓠᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ")] = value;
        }
      }
    }
    private void ApplyGroupRowVisualStyle(GroupRowVisualStyle value)
    {
      if (
        this.GroupRowFormatStyle.BackColor == this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleBackColor(this.GroupRowVisualStyle))
        this.GroupRowFormatStyle.BackColor = this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleBackColor(value);

      if (
        this.GroupRowIndentJunctionFormatStyle.BackColor == this.GroupRowIndentJunctionFormatStyle.GetDefaultGroupRowFormatStyleBackColor(this.GroupRowVisualStyle))
        this.GroupRowIndentJunctionFormatStyle.BackColor = this.GroupRowIndentJunctionFormatStyle.GetDefaultGroupRowFormatStyleBackColor(value);

      if (
        this.GroupRowFormatStyle.ForeColor == this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleForeColor(this.GroupRowVisualStyle))
        this.GroupRowFormatStyle.ForeColor = this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleForeColor(value);

      if (
        this.GroupRowFormatStyle.VerticalAlign == this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleVerticalAlign(this.GroupRowVisualStyle))
        this.GroupRowFormatStyle.VerticalAlign = this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleVerticalAlign(value);

      if (
        this.GroupRowFormatStyle.Height == this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleHeight(this.GroupRowVisualStyle))
        this.GroupRowFormatStyle.Height = this.GroupRowFormatStyle.GetDefaultGroupRowFormatStyleHeight(value);

      if (
        this.GroupIndentFormatStyle.BackColor == this.GroupIndentFormatStyle.GetDefaultGroupIndentFormatStyleBackColor(this.GroupRowVisualStyle))
        this.GroupIndentFormatStyle.BackColor = this.GroupIndentFormatStyle.GetDefaultGroupIndentFormatStyleBackColor(value);

      if (value == GroupRowVisualStyle.Outlook2003)
      {
        this.GroupRowFormatStyle.BorderBottomColor = GridEXColors.Outlook2003GroupRowBorder;
        this.SelectedFormatStyle.Height = Unit.Empty;
      }
      else
      {
        if (this.GroupRowFormatStyle.BorderBottomColor == GridEXColors.Outlook2003GroupRowBorder)
          this.GroupRowFormatStyle.BorderBottomColor = System.Drawing.Color.Empty;
        this.SelectedFormatStyle.Height = this.SelectedFormatStyle.GetDefaultSelectedFormatStyleHeight();
      }
    }
    /// <summary>
    /// Gets or sets the path to the image to be displayed in an expanded group row.
    /// </summary>
    [Category("Images"), DefaultValue(""), Description("Gets or sets a value that contains the collapse image to use in expanded groups."), Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
    public string GroupCollapseImage
    {
      get
      {
        string imageUrl = (string) this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒬᓘᓕᓕᓊᓙᓜᓎᒲᓖᓊᓐᓎ")];
        if (!string.IsNullOrEmpty(imageUrl))
          return imageUrl;
        return string.Empty;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒬᓘᓕᓕᓊᓙᓜᓎᒲᓖᓊᓐᓎ")] = null;
        else
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒬᓘᓕᓕᓊᓙᓜᓎᒲᓖᓊᓐᓎ")] = value;
      }
    }
    /// <summary>
    /// Gets or sets the path to the image to be displayed in an collapsed group row.
    /// </summary>
    [DefaultValue(""), Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)), Description("Gets or sets a value that contains the expand image to use in group header rows"), Category("Images")]
    public string GroupExpandImage
    {
      get
      {
        string imageUrl = (string) this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒮᓡᓙᓊᓗᓍᒲᓖᓊᓐᓎ")];
        if (!string.IsNullOrEmpty(imageUrl))
          return imageUrl;
        return string.Empty;
      }
      set
      {
        if (string.IsNullOrEmpty(value))
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒮᓡᓙᓊᓗᓍᒲᓖᓊᓐᓎ")] = null;
        else
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒮᓡᓙᓊᓗᓍᒲᓖᓊᓐᓎ")] = value;
      }
    }

    /// <summary>
    /// Gets or sets the distance the control uses to group levels.
    /// </summary>
    [Category("Table View"), DefaultValue(typeof(System.Web.UI.WebControls.Unit), "16px"), Description("Gets or sets the distance to indent group levels.")]
    public Unit GroupIndent
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝ")];
        if (obj1 != null)
          return (Unit) obj1;

        return Unit.Pixel(16);
      }
      set
      {
        if (value.Type != UnitType.Pixel)
        {
          throw new ArgumentException(TextDecoder.Decode("ᓞᓜᓎᒉᒾᓗᓒᓝᒽᓢᓙᓎᒗᒹᓒᓡᓎᓕᒉᓟᓊᓕᓞᓎᓜ"));
        }

        if (value == Unit.Pixel(16))
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝ")] = null;
        else
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒲᓗᓍᓎᓗᓝ")] = value;
      }      
    }
    /// <summary>
    /// Gets or sets a value indicating whether groups should be collapsed or expanded when they are generated.
    /// </summary>
    [DefaultValue(Janus.Web.GridEX.GroupMode.Expanded), Description("Gets or sets a value indicating whether groups should be collapsed or expanded when groups are calculated."), Category("Table View")]
    public GroupMode GroupMode
    {
      get
      {
        return Janus.Web.GridEX.Data.DataEnumConverter.ConvertOut(this.DataSourceManager.GroupMode);
      }
      set
      {
        this.DataSourceManager.GroupMode = Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(value);
        if (this.GroupMode != GroupMode.Expanded)
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒶᓘᓍᓎ")] = this.GroupMode;
        else
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒶᓘᓍᓎ")] = null;
      }
    }
    /// <summary>
    /// Gets or sets a value that determines when group total rows should be shown.
    /// </summary>
    [DefaultValue(Janus.Web.GridEX.GroupTotals.Never), Category("Table View"), Description("Gets or sets a value that determines when group total rows should be shown.")]
    public GroupTotals GroupTotals
    {
      get
      {
        return Janus.Web.GridEX.Data.DataEnumConverter.ConvertOut(this.DataSourceManager.GroupTotalRows);
      }
      set
      {
        this.DataSourceManager.GroupTotalRows = Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(value);
        if (this.GroupTotals != GroupTotals.Never)
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᓜ")] = this.GroupTotals;
        else
          this.ViewState[TextDecoder.Decode("ᒰᓛᓘᓞᓙᒽᓘᓝᓊᓕᓜ")] = null;
      }
    }
    /// <summary>
    /// Gets or sets the text to display in the body of the control when empty.
    /// </summary>
    [Browsable(false), Obsolete("'EmptyGridText' property is obsolete. Use GridEX.BuiltInTexts(GridEXBuiltInText.EmptyGridInfo) instead."), DefaultValue("There are no items to show in this view")]
    public string EmptyGridText
    {
      get
      {
        return this.BuiltInTexts[GridEXBuiltInText.EmptyGridInfo];
      }
      set
      {
        this.BuiltInTexts[GridEXBuiltInText.EmptyGridInfo] = value;
      }
    }
    /// <summary>
    /// Gets or sets the text that will be displayed in the GroupByBox section, when there are no groups defined.
    /// </summary>
    [Obsolete("'GroupByBoxInfoText' property is obsolete. Use GridEX.BuiltInTexts(GridEXBuiltInText.GroupByBoxInfo) instead."), DefaultValue("Drag a column header here to group by that column."), Browsable(false)]
    public string GroupByBoxInfoText
    {
      get
      {
        return this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo];
      }
      set
      {
        this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo] = value;
      }
    }
    /// <summary>
    /// Gets or sets the text that will be displayed in the GroupByBox section for down-level browsers.
    /// </summary>
    [DefaultValue("Click at the image in the column header for grouping..."), Browsable(false), Obsolete("'GroupByBoxInfoTextForDownLevelBrowsers' property is obsolete. Use GridEX.BuiltInTexts(GridEXBuiltInText.GroupByBoxInfoTextForDownLevelBrowsers) instead.")]
    public string GroupByBoxInfoTextForDownLevelBrowsers
    {
      get
      {
        return this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfoTextForDownLevelBrowsers];
      }
      set
      {
        this.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfoTextForDownLevelBrowsers] = value;
      }
    }
    /// <summary>
    /// Gets or sets the path to the ImagesFolderPath.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), Obsolete("Default images are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control")]
    public string ImagesFolderPath
    {
      get
      {
        string imagesFolderPath = (string) this.ViewState[TextDecoder.Decode("ᒲᓖᓊᓐᓎᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")];
        if (!string.IsNullOrEmpty(imagesFolderPath))
          return imagesFolderPath;
        return string.Empty;
      }
      set
      {
        if (string.Compare(value, TextDecoder.Decode("ᒘᓊᓜᓙᓗᓎᓝᓈᓌᓕᓒᓎᓗᓝᒘᓓᓊᓗᓞᓜᓈᓠᓎᓋᓈᓐᓛᓒᓍᓎᓡᒘᓒᓖᓊᓐᓎᓜ"), true) == 0)
          this.ViewState[TextDecoder.Decode("ᒲᓖᓊᓐᓎᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = null;
        else
          this.ViewState[TextDecoder.Decode("ᒲᓖᓊᓐᓎᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = value;
      }
    }
    /// <summary>
    /// Gets or sets the distance the control uses to indent child tables.
    /// </summary>
    [Category("Table View"), DefaultValue(typeof(System.Web.UI.WebControls.Unit), "18px"), Description("Gets or sets the distance to indent each of the child tables.")]
    public Unit Indent
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒲᓗᓍᓎᓗᓝ")];
        if (obj1 != null)
          return (Unit) obj1;

        return Unit.Pixel(18);
      }
      set
      {
        if (value == Unit.Pixel(18))
          this.ViewState[TextDecoder.Decode("ᒲᓗᓍᓎᓗᓝ")] = null;
        else
          this.ViewState[TextDecoder.Decode("ᒲᓗᓍᓎᓗᓝ")] = value;
      }
    }
    /// <summary>
    /// Gets or sets a value that determines the mode that will be used by the control to perform its operations.
    /// </summary>
    [DefaultValue(OperationMode.Server), Description("Gets or sets the mode that will use the control to operate.")]
    public OperationMode OperationMode
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")];
        if (obj1 != null)
          return (OperationMode) obj1;
        else
          return OperationMode.Server;
      }
      set
      {
        if (value != this.OperationMode)
        {
          if (value == OperationMode.Server)
            this.ViewState[TextDecoder.Decode("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")] = null;
          else
            this.ViewState[TextDecoder.Decode("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")] = value;
        }
      }
    }
    /// <summary>
    /// Gets or sets a value that defines the behavior the control when an invalid value is entered in a cell.
    /// </summary>
    [Category("Misc"), Description("Gets or sets a value that determines the behavior of the control when an invalid value has been entered by the user in a cell."), DefaultValue(Janus.Web.GridEX.InvalidValueAction.DiscardChanges)]
    public InvalidValueAction InvalidValueAction
    {
      get
      {
        object obj1 = this.ViewState[TextDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒿᓊᓕᓞᓎᒪᓌᓝᓒᓘᓗ")];
        if (obj1 != null)
          return (InvalidValueAction) obj1;
        return InvalidValueAction.DiscardChanges;
      }
      set
      {
        if (System.Enum.IsDefined(typeof(InvalidValueAction), (object) value) == false)
          throw new System.ComponentModel.InvalidEnumArgumentException();
        if (value == InvalidValueAction.Default || value == InvalidValueAction.DiscardChanges)
          this.ViewState[TextDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒿᓊᓕᓞᓎᒪᓌᓝᓒᓘᓗ")] = null;
        else
          this.ViewState[TextDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒿᓊᓕᓞᓎᒪᓌᓝᓒᓘᓗ")] = value;
      }
    }
    internal bool HasAppliedFilters
    {
      get
      {
        foreach (GridEXTable table in this.Tables)
        {
          if (table.FilterApplied != null)
          {
            return true;
          }
        }
        return false;
      }
    }
    internal bool IsDropDown
    {
      get
      {
        return this is GridEXDropDown;
      }
    }
    private bool IsRowUpdateBatch
    {
      get
      {
        return this.UpdateMode == UpdateMode.RowUpdateBatch;
      }
    }

    /// <summary>
    /// Gets a GridEXLayout found by its key in the collection of layouts. Return a nulll reference if not found.
    /// </summary>
    /// <param name="key">Defines the key of the GridEXLayout object to find.</param>
    public GridEXLayout FindLayout(string key)
    {
      return this.FindLayoutIn(this.Layouts, key);
    }
    private GridEXLayout FindLayoutIn(GridEXLayoutCollection layouts, string key)
    {
      GridEXLayout result;
      foreach (GridEXLayout layout in layouts)
      {
        if (string.Compare(layout.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
        {
          result = layout;
        }
        else
        {
          GridEXLayout findInChildLayout = this.FindLayoutIn(layout.ChildLayouts, key);
          if (findInChildLayout != null)
            result = findInChildLayout;
          else
            continue;
        }
        return result;
      }
      return null;
    }
    /// <summary>
    /// Gets a GridEXLayoutCollection containing layouts saved using the SaveLayout method.
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
    public GridEXLayoutCollection Layouts
    {
      get
      {
        if (this._layoutsCollection == null)
        {
          this._layoutsCollection = new GridEXLayoutCollection(this);
          if (this.IsTrackingViewState)
            ((IStateManager) this._layoutsCollection).TrackViewState();
        }
        return this._layoutsCollection;
      }
    }
    /// <summary>
    /// Gets a GridEXFormatStyle object to be used when rendering the new row in a GridEX control.
    /// </summary>
    [Category("Predefined Styles"), Description("Gets a GridEXFormatStyle object used to render cells in the top new row."), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty)]
    public GridEXFormatStyle NewRowFormatStyle
    {
      get
      {
        if (this._newRowStyle == null)
        {
          this._newRowStyle = new GridEXFormatStyle(this, PredefinedStyle.NewRowFormatStyle);
          if (this.IsTrackingViewState)
            ((IStateManager) this._newRowStyle).TrackViewState();
        }
        return this._newRowStyle;
      }
    }
    /// <summary>
    /// Gets or sets a value that determines the position where the new row should appear for editing: TopRow, BottomRow or None.
    /// </summary>
    [DefaultValue(NewRowPosition.TopRow), Category("Appearance")]
    public NewRowPosition NewRowPosition
    {
      get
      {
        return Janus.Web.GridEX.Data.DataEnumConverter.ConvertOut(this.DataSourceManager.NewRowPosition);
      }
      set
      {
        this.DataSourceManager.NewRowPosition = Janus.Web.GridEX.Data.DataEnumConverter.ConvertIn(value);
        if (this.NewRowPosition != NewRowPosition.TopRow)
          this.ViewState[TextDecoder.Decode("ᒷᓎᓠᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ")] = this.NewRowPosition;
        else
          this.ViewState[TextDecoder.Decode("ᒷᓎᓠᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ")] = null;
      }
    }
  }
}
