namespace Janus.Windows.TimeLine.Internal
{
  // A sub-row used while items are packed onto a group row (TimeLine.AddRow, the print
  // document): it keeps how far, in bottom-tier cells, the sub-row is already filled.
  internal class RangeRow
  {
    private double end;
    // The record row the sub-row stands for.
    internal LayoutRow Row;

    public double GetEnd()
    {
      return this.end;
    }

    public void SetEnd(double value)
    {
      this.end = value;
    }
  }
}
