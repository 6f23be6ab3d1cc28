/*
 * Describes each pivot change the manager reports: its kind and the affected row and column
 * positions.
 */
namespace Janus.Data
{
  using System;

  public enum PivotChangeType
  {
    ValueChange,

    RowDelete,

    ColumnDelete,

    RowAdd,

    ColumnAdd,

    Reset
  }

  // Definition for pivot change events.
  public delegate void PivotManagerChangeEventHandler(object sender, PivotManagerChangeEventArgs e);

  public class PivotManagerChangeEventArgs: EventArgs
  {
    private PivotChangeType change;
    /// <summary>
    /// Row and Col are -1 when the change does not apply to that dimension; for Reset both are -1.
    /// </summary>
    private int janusRow;
    private int janusCol;

    internal PivotManagerChangeEventArgs(PivotChangeType changeType, int row, int col)
    {
      this.change = changeType;
      this.janusRow = row;
      this.janusCol = col;
    }

    public PivotChangeType ChangeType
    {
      get { return this.change; }
    }

    public int Row
    {
      get { return this.janusRow; }
    }

    public int Col
    {
      get { return this.janusCol; }
    }
  }
}
