/*
 * Up-down editor that steps through a value list and keeps a value object and the shown text in
 * sync. Setting Value or ValueList goes through UpdateText. When the list replaces values and has
 * an item for the value, UpdateText shows that item's text, index and image; otherwise it shows
 * the value's string form. mUpdatingText stops the resulting TextChanged from rewriting the value.
 * Typed text flows the other way: OnTextChanged maps it to an item's value or keeps the raw
 * string, and each key press can auto-complete from the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Threading;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
  //UpDown control with support of value list
  [ToolboxItem(true)]
  [LicenseProvider(typeof (GridEXLicenseProvider))]
  public class ValueListUpDown : UpDownBase
  {
    private GridEXLicenseProvider.GridEXLicense mLicense;
    /// <summary>
    /// Key passed to LockContext and UnlockContext while the temporary license context is
    /// installed.
    /// </summary>
    private static readonly object mLicenseLock = new object();
    private object mValue;
    private GridEXValueListItemCollection mValueList;
    private bool mAutoComplete = true;
    private bool mUpdatingText;
    private int mSelectedIndex = -1;

    public ValueListUpDown()
    {
      this.CheckLicense();
      this.mValueList = new GridEXValueListItemCollection();
    }

    /// <summary>
    /// Lets internal callers skip license validation.
    /// </summary>
    internal ValueListUpDown(bool checkLicense)
    {
      if (checkLicense)
        this.CheckLicense();
      this.mValueList = new GridEXValueListItemCollection();
    }

    private void CheckLicense()
    {
      // At run time, the shared LicenseManager context is replaced by a JNSEK instance for the
      // duration of Validate. This happens under a lock on the LicenseManager type so that
      // concurrent constructions do not interleave. The finally blocks restore the previous
      // context and release the lock even if validation throws.
      if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
      {
        Type type = typeof (LicenseManager);
        Monitor.Enter(type);
        try
        {
          LicenseContext currentContext = LicenseManager.CurrentContext;
          try
          {
            LicenseManager.CurrentContext = new JNSEK();
            LicenseManager.LockContext(ValueListUpDown.mLicenseLock);
            this.mLicense = (GridEXLicenseProvider.GridEXLicense) LicenseManager.Validate(typeof (ValueListUpDown), (object) this);
          }
          finally
          {
            LicenseManager.UnlockContext(ValueListUpDown.mLicenseLock);
            LicenseManager.CurrentContext = currentContext;
          }
        }
        finally
        {
          Monitor.Exit((object) type);
        }
      }
      else
        this.mLicense = (GridEXLicenseProvider.GridEXLicense) LicenseManager.Validate(typeof (ValueListUpDown), (object) this);
    }

    [DefaultValue(null)]
    [Browsable(false)]
    public object Value
    {
      get
      {
        return this.mValue;
      }
      set
      {
        // This is a reference comparison: two separately boxed 5s count as a change, so the text
        // is refreshed and the value is flagged as changed.
        if (this.mValue == value)
          return;
        this.mValue = value;
        this.UpdateText();
        this.SetValueChanged(true);
      }
    }

    [Editor(typeof (ValueListEditor), typeof (UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public GridEXValueListItemCollection ValueList
    {
      get
      {
        return this.mValueList;
      }
      set
      {
        // A null value becomes an empty collection, so the lookups below never see a null list.
        this.mValueList = value ?? new GridEXValueListItemCollection();
        this.UpdateText();
      }
    }

    internal GridEXValueListItemCollection GetValueList()
    {
      return this.mValueList;
    }

    /// <summary>
    /// Unlike the ValueList setter, this method ignores null and does not refresh the text.
    /// </summary>
    internal void SetValueList(GridEXValueListItemCollection valueList)
    {
      if (valueList == null)
        return;
      this.mValueList = valueList;
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      // This is skipped while UpdateText sets Text, so a displayed item caption is not turned back
      // into a value.
      if (this.mUpdatingText)
        return;
      // Empty text clears the value. Text for which the indexer finds an item takes that item's
      // value. Anything else is kept as the raw string.
      if (this.Text.Length == 0)
      {
        this.mValue = (object) null;
      }
      else
      {
        GridEXValueListItem item = this.mValueList[this.Text];
        if (item != null)
          this.mValue = item.Value;
        else
          this.mValue = (object) this.Text;
      }
    }

    [DefaultValue(true)]
    public bool AutoComplete
    {
      get
      {
        return this.mAutoComplete;
      }
      set
      {
        this.mAutoComplete = value;
      }
    }

    protected internal override void OnKeyPressed()
    {
      base.OnKeyPressed();
      this.AutoCompleteText();
    }

    /// <summary>
    /// Runs only when AutoComplete is on and there is text. On a match, setting Value can rewrite
    /// Text. SetSelection then gets the new length as start and the typed length as end, for
    /// example 5 and 2 when "Ap" is shown as "Apple".
    /// </summary>
    private void AutoCompleteText()
    {
      if (!this.mAutoComplete || this.Text.Length <= 0)
        return;
      string str = this.Text;
      GridEXValueListItem valueListItem = this.ValueList.SearchValueItem(this.Text);
      if (valueListItem != null)
      {
        this.Value = valueListItem.Value;
        ((MaskEdit) this.TextBox).SetSelection(this.Text.Length, str.Length);
      }
      else
        this.mValue = (object) this.Text;
    }

    private void UpdateText()
    {
      this.mUpdatingText = true;
      // Only when ReplaceValues is set and an item is found for the value are the item's text,
      // index and image shown. Every other case falls through to the value's string form, or to an
      // empty string for null.
      if (this.mValueList.ReplaceValues)
      {
        GridEXValueListItem valueListItem = this.mValueList[this.mValue];
        if (valueListItem != null)
        {
          this.SelectedIndex = this.mValueList.IndexOf(valueListItem);
          this.Text = valueListItem.Text;
          if (this.TextBox != null)
            ((TextBoxBase) this.TextBox).SelectAll();
          if (this.HasImage)
          {
            // Image lookup errors, such as an index outside the ImageList, are ignored and leave
            // the current image in place.
            try
            {
              if (valueListItem.Image != null)
                this.Image = valueListItem.Image;
              else if (valueListItem.ImageIndex > -1 && this.ImageList != null)
                this.Image = this.ImageList.Images[valueListItem.ImageIndex];
              else
                this.Image = (Image) null;
            }
            catch
            {
            }
          }
          // The flag is reset before each return, so later edits by the user update the value
          // again.
          this.mUpdatingText = false;
          return;
        }
      }
      if (JNSCK.IsNull(this.mValue))
        this.Text = "";
      else
        this.Text = JNSCK.ToStringOrEmpty(this.mValue);
      this.mUpdatingText = false;
    }

    [Browsable(false)]
    public int SelectedIndex
    {
      get
      {
        return this.mSelectedIndex;
      }
      set
      {
        // -1 means no selection and clears Value. Any other index takes that item's value, so it
        // must lie within the list.
        if (this.mSelectedIndex == value)
          return;
        this.mSelectedIndex = value;
        if (this.mSelectedIndex == -1)
          this.Value = (object) null;
        else
          this.Value = this.mValueList[this.mSelectedIndex].Value;
      }
    }

    /// <summary>
    /// Up moves toward index 0 and stops there. From no selection it jumps to the last item.
    /// Example: with Count 4, the index goes -1, then 3, then 2. With an empty list, -1 maps to
    /// Count - 1 = -1, so nothing changes.
    /// </summary>
    protected override void UpButton()
    {
      if (this.mSelectedIndex > 0)
      {
        this.SelectedIndex = this.SelectedIndex - 1;
      }
      else
      {
        if (this.SelectedIndex != -1)
          return;
        this.SelectedIndex = this.mValueList.Count - 1;
      }
    }

    protected override void DownButton()
    {
      // Down stops at the last item, and from -1 it moves to 0. An empty list returns at once,
      // because -1 >= -1.
      if (this.mSelectedIndex >= this.mValueList.Count - 1)
        return;
      this.SelectedIndex = this.SelectedIndex + 1;
    }

    /// <summary>
    /// Starts editing with a single character that replaces the existing text. Without a mask, the
    /// character is set as Text with the caret at the end. With a mask, the text is cleared and the
    /// character goes through the mask insertion. In both cases OnKeyPressed then runs
    /// auto-complete.
    /// </summary>
    internal void TypeCharacter(char character)
    {
      if (this.TextBox == null)
        return;
      if (!(this.TextBox is MaskEdit) || ((MaskEdit) this.TextBox).Mask.Length == 0)
      {
        this.Text = character.ToString((IFormatProvider) Application.CurrentCulture);
        ((TextBoxBase) this.TextBox).SelectionStart = this.Text.Length;
        ((TextBoxBase) this.TextBox).ScrollToCaret();
        this.OnKeyPressed();
      }
      else
      {
        ((Control) this.TextBox).Text = "";
        ((MaskEdit) this.TextBox).InsertCharacter(character);
        this.OnKeyPressed();
      }
    }
  }
}
