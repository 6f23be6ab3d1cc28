using System;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Represents an object displayed in the TimeLine, either an item or a group row.
    /// </summary>
    public interface ITimeLineObject
    {
        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        ItemType ItemType { get; }
        /// <summary>
        /// Gets the TimeLineItem represented by the object.
        /// </summary>
        TimeLineItem Item { get; }
        /// <summary>
        /// Gets the group row represented by the object.
        /// </summary>
        TimeLineGroupRow GroupRow { get; }
        /// <summary>
        /// Gets or sets whether the object is selected.
        /// </summary>
        bool Selected { get; set; }
    }

    internal interface IFormatStyleOwner
    {
        TimeLine TimeLine { get;}
    }

    internal interface IHourRangeContainer
    {
        TimeLine TimeLine { get;}
        void InvalidateWorkingTime();
        DayOfWeek FirstDayOfWeek { get;}
        DayOfWeek WorkWeek { get; }
        DateTime MinDate { get; }
    }

    internal delegate void JNSB(bool cancel);

    internal interface DropDownOwner
    {     
        void OnDropListHide(bool cancel);
    }

    internal interface IFlatBorderControl
    {
        Pen FlatBorderPen { get;}
        void OnControlStyleChanged();        
    }
}
