using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using Janus.Windows.GridEX;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using System.Collections;

namespace Janus.Windows.GridEX
{
   public partial class GridEX
   {
      /// <summary>
      /// Copies the client area and layout scroll offsets into the main painter's cell layout.
      /// Horizontal lines are centered in table view and near-aligned in the other views. The
      /// control style is the background only in alpha mode. The current font is recorded in
      /// oldFont.
      /// </summary>
      internal void persistenceSave()
      {
         CalculateClientArea();
         mainPainter.CellLayoutParm.Rectangle = ClientRectangle;
         mainPainter.CellLayoutParm.HorizontalScrollOffset = layoutHorizontalOffset;
         mainPainter.CellLayoutParm.VerticalScrollOffset = layoutVerticalOffset;
         if (viewMode == View.TableView)
         {
            mainPainter.CellLayoutParm.HLinesStyle = TextAlignment.Center;
         }
         else
         {
            mainPainter.CellLayoutParm.HLinesStyle = TextAlignment.Near;
         }
         if (backColorAlphaMode)
         {
            mainPainter.CellLayoutParm.Background = controlStyle;
         }
         else
         {
            mainPainter.CellLayoutParm.Background = null;  
         }
         oldFont = this.Font;
      }

      /// <summary>
      /// Clamps the value to the range 0 to scrollWidth minus the client width. For example,
      /// scrollWidth 1000 and width 400 turn 700 into 600. When the content is narrower than the
      /// client, the result is 0.
      /// </summary>
      private int ScrollPosition
      {
         get { return horizontalScrollOffset; }
         set
         {
            if (value < 0)
            {
               value = 0;
            }
            if (value != horizontalScrollOffset)
            {
               if (!needPaintCache)
               {
                  Draw3DBorder();
               }
               if (value + ClientRectangle.Width > scrollWidth)
               {
                  value = scrollWidth - ClientRectangle.Width;
               }
               if (value < 0)
               {
                  value = 0;
               }
               if (!isDesiredSize)
               {
                  PaintGridEX();
               }

               int oldPos = horizontalScrollOffset;
               horizontalScrollOffset = value;
               // The view painter may adjust the requested offset, so horizontalScrollOffset takes the
               // painter's actual offset.
               ViewPainter.Scroll(horizontalScrollOffset);
               horizontalScrollOffset = ViewPainter.HorizontalScrollOffset;
               if (!isDesiredSize
                   && ViewPainter.HorizontalScrollOffset !=
                   oldPos)
               {
                  // While UI updates are suspended it only invalidates. Otherwise it tries the
                  // incremental painter and falls back to a full invalidate and update.
                  if (suspendUpdateUI)
                  {
                     Invalidate();
                  }
                  else if (!Use3DPainter(oldPos, value))
                  {
                     Invalidate();
                     Update();
                  }
               }
               if (!isDesiredSize && !suspendUpdateUI)
               {
                  Update();
               }

               // Repositions the cell editor and raises Scroll after every real change.
               updateEditControl();

               OnScroll(EventArgs.Empty);
            }
         }
      }

      /// <summary>
      /// Paints at once through a Graphics created for the control. When immediate painting is not
      /// allowed, or the handle is missing or being disposed, it only sets needPaintCache.
      /// </summary>
      internal void Draw3DBorder()
      {
         if (!canPaintImmediately)
         {
            needPaintCache = true;
            return;
         }
         if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
         {
            needPaintCache = true;
            return;
         }
         Graphics gi = CreateGraphics();
         DrawGridEX(gi);
         gi.Dispose();
         gi = null;
      }

      private void DrawGridEX(Graphics gi)
      {
         if (dataSourceManager == null)
         {
            return;
         }

         // suspendUpdateUI is set so ScrollPosition changes made during this paint only
         // invalidate.
         suspendUpdateUI = true;
         AdjustControlsSize();
         if (viewMode == View.TableView)
         {
            if (ViewPainter != null)
               ViewPainter.VertPixelsPerStep = horizontalScrollIncrement;
            PaintTableView(gi);
         }
         else if (viewMode == View.CardView)
         {
            if (ViewPainter != null)
               ViewPainter.VertPixelsPerStep = 1;
            PaintCardView(gi);
         }
         else
         {
            if (ViewPainter != null)
               ViewPainter.VertPixelsPerStep = 1;
            PaintSingleRecordView(gi);
         }

         // Pending ghost drop feedback is cleared after the view is painted.
         if (ghostDropFeedBackSource != null)
         {
            ShowGhosting(null);
            ghostDropFeedBackSource = null;
         }
         // Filter painters of both headers and the field chooser are drawn last, over the view.
         Draw(headerPainter, gi);
         Draw(headerPainter2, gi);
         Draw(fieldChooserPainter, gi);
         Draw(buttonFlatPainter, gi);
         // An open cell editor is cancelled if its cell is no longer visible after painting.
         if (editContainer != null && !IsCellVisible(Row, Col))
         {
            tryEndEdit(false);
         }
         // The navigator gets the current root row on every paint. The new-record button is only
         // ever set visible here, never hidden.
         recordNavigator.SetRootRow(dataSourceManager.RootRow);
         if (RootTable != null && RootTable.GetDefaultOrGridEXAllowAddNew())
         {
            recordNavigator.SetNewRecordVisible(true);
         }
         suspendUpdateUI = false;
      }

      /// <summary>
      /// A null header painter is skipped. Only its filter painter is drawn here.
      /// </summary>
      internal void Draw(HeaderPainter painter, Graphics gi)
      {
         if (painter != null)
         {
            Draw(painter.FilterPainter, gi);
         }
      }

      /// <summary>
      /// A null field chooser painter is skipped. Only its filter painter is drawn here.
      /// </summary>
      internal void Draw(FieldChooserPainter painter, Graphics gi)
      {
         if (painter != null)
         {
            Draw(painter.FilterPainter, gi);
         }
      }
   }
}
