/*
 * Compares grid column headers, or column-set headers, for a non-generic sort by case-insensitive
 * caption, index or position, as chosen by a HeaderOrder value. The constructor fixes both the
 * kind of object compared and the ordering, and Compare reads them on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Janus.Windows.GridEX
{
    internal class JNSAO : IComparer
    {
         /// <summary>
         /// A value of 0 casts both arguments to GridEXColumn; any other value casts them to
         /// GridEXColumnSet, so passing the other type throws InvalidCastException.
         /// </summary>
         private int objectType;
         private HeaderOrder order;

         internal JNSAO(int objectType, HeaderOrder order)
         {
             this.objectType = objectType;
             this.order = order;
         }

         int IComparer.Compare(object x, object y)
         {
             if (this.objectType == 0)
             {
                 GridEXColumn gridEXColumn = (GridEXColumn)x;
                 GridEXColumn gridEXColumn2 = (GridEXColumn)y;
                 switch (this.order)
                 {
                     case HeaderOrder.Alphabetical:
                         // The true argument ignores case, so "name" and "Name" compare as equal.
                         return string.Compare(gridEXColumn.Caption, gridEXColumn2.Caption, true);
                     case HeaderOrder.Index:
                         return gridEXColumn.Index.CompareTo(gridEXColumn2.Index);
                     case HeaderOrder.Position:
                         return gridEXColumn.Position.CompareTo(gridEXColumn2.Position);
                 }
             }
             else
             {
                 GridEXColumnSet gridEXColumnSet = (GridEXColumnSet)x;
                 GridEXColumnSet gridEXColumnSet2 = (GridEXColumnSet)y;
                 switch (this.order)
                 {
                     case HeaderOrder.Alphabetical:
                         return string.Compare(gridEXColumnSet.Caption, gridEXColumnSet2.Caption, true);
                     case HeaderOrder.Index:
                         return gridEXColumnSet.Index.CompareTo(gridEXColumnSet2.Index);
                     case HeaderOrder.Position:
                         return gridEXColumnSet.Position.CompareTo(gridEXColumnSet2.Position);
                }
             }
             // Any HeaderOrder value not handled above makes every pair compare equal.
             return 0;
         }
    }
}
