/*
 * Adapts MaskEdit for in-place editing. The selection is set through a posted message, single-line
 * left-aligned boxes get adjusted window styles, and a change of text alignment rebuilds the
 * handle so those styles are applied again. A paste routine inserts clipboard text and turns
 * carriage returns into spaces.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
  internal class JNSAV : MaskEdit
  {
    internal JNSAV()
    {
    }

    protected internal override void SetSelection(int start, int end)
    {
      // Because the message is posted, the selection takes effect when the message queue is
      // processed, after ScrollToCaret has already run.
      JNSCP.PostMessage(this.Handle, 177, (IntPtr) start, (IntPtr) end);
      base.ScrollToCaret();
    }

    protected override void OnTextAlignChanged(EventArgs e)
    {
      // CreateParams is read only when a handle is created, so recreating the handle lets the
      // style logic below follow the new alignment.
      base.RecreateHandle();
      base.OnTextAlignChanged(e);
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams createParams = base.CreateParams;
        // This applies only to single-line left-aligned text: bit 64 is cleared if it is set, and
        // then 132 is OR-ed in.
        if (!base.Multiline && base.TextAlign == HorizontalAlignment.Left)
        {
          if ((createParams.Style & 64) != 0)
            createParams.Style ^= 64;
          createParams.Style |= 132;
        }
        return createParams;
      }
    }

    private void PasteNoCR()
    {
      try
      {
        IDataObject dataObject = Clipboard.GetDataObject();
        if (dataObject == null)
          return;
        if (dataObject.GetDataPresent(typeof(string)))
        {
          string str = (string) dataObject.GetData(typeof(string));
          if (!this.Multiline)
            str = str.Replace("\r", " ");
          string s = this.Text;
          int num = 0;
          // The current selection is replaced, or the text is inserted at the caret. The result is
          // cut to MaxLength when MaxLength is positive. Example: with Text "abcd", SelectionStart
          // 1, SelectionLength 2 and clipboard "XY", the result is "aXYd" with the caret at 3.
          if (this.SelectionLength > 0)
            s = s.Substring(0, this.SelectionStart) + str + s.Substring(this.SelectionStart + this.SelectionLength);
          else
            s = s.Insert(this.SelectionStart, str);
          if (this.MaxLength > 0 && s.Length > this.MaxLength)
            s = s.Substring(0, this.MaxLength);
          num = this.SelectionStart + str.Length;
          this.Text = s;
          this.SelectionLength = 0;
          this.SelectionStart = num;
          this.ScrollToCaret();
        }
      }
      catch
      {
      }
    }
  }
}
