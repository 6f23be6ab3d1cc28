/*
 * Holds the layout state of one row in the timeline: its row kind, its parent row, and either a
 * data row or a group index. It also holds the rectangles and text that callers assign for its
 * bounds, label and expand glyph. Most members just store what callers set. Selected and Expanded
 * are computed from the data row on each read.
 */
using Janus.Data;
using Janus.Windows.TimeLine.Data;
using System.Drawing;

namespace Janus.Windows.TimeLine.Internal
{
  internal class LayoutRow
  {
    private LayoutRow parentRow;
    private JanusRow node;
    private TimeLineGroupRow groupRow;
    private bool highlighted;
    private Rectangle bounds = Rectangle.Empty;
    private Rectangle textBounds = Rectangle.Empty;
    private RowType rowType = RowType.Record;
    private Rectangle expandGlyphBounds = Rectangle.Empty;
    private string text = "";
    private int indent;
    /// <summary>
    /// Both indexes start at -1. The constructor that takes a node leaves groupIndex at -1, and the
    /// one that takes a group index leaves node null.
    /// </summary>
    private int rowIndex = -1;
    private int groupIndex = -1;
    
    public LayoutRow(RowType type, int groupIndex, LayoutRow parentRow)
    {
      this.rowType = type;
      this.groupIndex = groupIndex;
      this.parentRow = parentRow;
    }
    
    public LayoutRow(RowType type, JanusRow node, LayoutRow parentRow)
    {
      this.rowType = type;
      this.node = node;
      this.parentRow = parentRow;
    }
    
    public LayoutRow ParentRow
    {
      get
      {
        return this.parentRow;
      }
      set
      {
        this.parentRow = value;
      }
    }
    
    public JanusRow Node
    {
      get
      {
        return this.node;
      }
      set
      {
        this.node = value;
      }
    }
    
    public TimeLineGroupRow GroupRow
    {
      get
      {
        return this.groupRow;
      }
      set
      {
        this.groupRow = value;
      }
    }
    
    /// <summary>
    /// Reports true only when the node is a JanusGroupRow whose DataSourceManager is a
    /// TimeLineDataProvider. In that case the provider's matching TimeLineGroupRow decides. Plain
    /// records, and rows with no node, always report false.
    /// </summary>
    public bool Selected
    {
      get
      {
        JanusGroupRow janusGroupRow = this.node as JanusGroupRow;
        if (janusGroupRow != null)
        {
          TimeLineDataProvider dataManager = ((JanusRow) janusGroupRow).DataSourceManager as TimeLineDataProvider;
          if (dataManager != null)
          {
            TimeLineGroupRow timeLineGroupRow = dataManager.GetTimeLineGroupRow(janusGroupRow);
            return timeLineGroupRow.Selected;
          }
        }
        return false;
      }
    }
    
    public bool Highlighted
    {
      get
      {
        return this.highlighted;
      }
      set
      {
        this.highlighted = value;
      }
    }
    
    public Rectangle Bounds
    {
      get
      {
        return this.bounds;
      }
      set
      {
        this.bounds = value;
      }
    }
    
    public Rectangle TextBounds
    {
      get
      {
        return this.textBounds;
      }
      set
      {
        this.textBounds = value;
      }
    }
    
    internal RowType RowType
    {
      get
      {
        return this.rowType;
      }
      set
      {
        this.rowType = value;
      }
    }
    
    public Rectangle ExpandGlyphBounds
    {
      get
      {
        return this.expandGlyphBounds;
      }
      set
      {
        this.expandGlyphBounds = value;
      }
    }
    
    public string Text
    {
      get
      {
        return this.text;
      }
      set
      {
        this.text = value;
      }
    }
    
    public int Indent
    {
      get
      {
        return this.indent;
      }
      set
      {
        this.indent = value;
      }
    }
    
    public int RowIndex
    {
      get
      {
        return this.rowIndex;
      }
      set
      {
        this.rowIndex = value;
      }
    }
    
    public int GroupIndex
    {
      get
      {
        return this.groupIndex;
      }
      set
      {
        this.groupIndex = value;
      }
    }
    
    /// <summary>
    /// Rows with no node, such as those built from a group index, always count as expanded.
    /// Otherwise the node's own Expanded flag is returned on every read.
    /// </summary>
    public bool Expanded
    {
      get
      {
        if (this.node != null)
          return this.node.Expanded;
        return true;
      }
    }

    /// <summary>
    /// Starts at 0 and changes only through SetRecordCount, because RecordCount has no setter.
    /// </summary>
    private int recordCount;
    private int startPage;

    // The number of sub-rows the layout pass packed the row's items on.
    public int RecordCount
    {
      get
      {
        return this.recordCount;
      }
    }

    /// <summary>
    /// The only way to change RecordCount. The count is stored as given, with no range check.
    /// </summary>
    public void SetRecordCount(int count)
    {
      this.recordCount = count;
    }

    // The index among the printed rows at which the print document placed this row.
    public int StartPage
    {
      get
      {
        return this.startPage;
      }
      set
      {
        this.startPage = value;
      }
    }
  }
}
