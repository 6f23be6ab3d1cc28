using System;
using System.Collections;
using Janus.Data;
using Janus.Web.GridEX.Data;

namespace Janus.Web.GridEX
{
    internal class GridEXRowMap
    {
        //The GridEXRowMap class is a collection of JanusRow objects used to synchronized a GridEXRow object
        //with the corresponding JanusRow object. More exactly, a JanusRow object may be shared bbetween
        //more than one GridEXRow object (in the cas of a child row) and the GridEXRowMap collection keep track of
        //the relation between a JanusRow and a GridEXRow object. Both JanusRow and GridEXRow objects map
        //the same record.

        Hashtable __Hashtable;
        private GridEX _GridEX;

        public Hashtable Items()
        {
            return this.__Hashtable;
        }

        public GridEXRowMap(GridEX gridex)
        {
            _GridEX = gridex;
            __Hashtable = new Hashtable();
        }

        public JanusRow this[int index]
        {
            get
            {
                if (__Hashtable.ContainsKey(index))
                {
                    return __Hashtable[index] as JanusRow;
                }
                else
                {
                    return null;
                }
            }
        }

        //Return the GridEXRow object associated with a JanusRow through the GridEXROW index.
        public GridEXRow GetRow(int index)
        {
            //negative indexes are reserved indexes
            if (index == -1)
            {
                return this._GridEX.NewRow;
            }
            if (index == -2)
            {
                return _GridEX.FilterRow;
            }
            if (index == -3)
            {
                return this._GridEX.GetTotalRow();
            }

            JanusRow row = this[index];
            if (row != null)
            {
                return this._GridEX.GetGridRow(row);
            }
            else
            {
                return null;
            }
        }

        //Return the GridEXRow object associated with a JanusRow through the JanusRow object reference.
        public GridEXRow GetRow(JanusRow row)
        {
            //The GridEXRowMap keep track of the GridEXRow objects by assosiating a GridEXROW key to a hashtable value
            //that holds the JanusRow oobject reference.

            if (__Hashtable.ContainsValue(row))
            {
                return this._GridEX.GetGridRow(row);
            }
            else
            {
                return null;
            }
        }

        //JanusRow by ID ( Web - StringFormat )
        public JanusRow this[string id]
        {
            get
            {
                foreach (object value in __Hashtable.Keys)
                {
                    string sh = string.Format("{0}_R{1}", this._GridEX.ClientID, (int)value);
                    if (string.Compare(sh, id.Trim(), true) == 0)
                    {
                        return (JanusRow)__Hashtable[value];
                    }
                }
                return null;
            }
        }


        //GridEXRow by ID ( Web - StringFormat )
        public GridEXRow GetRow(string id)
        {
            // The shown rows are worked out (which fills the map) before a row is looked up by its id.
            this._GridEX.GetShownRows();
            int indexr = id.LastIndexOf("_R", StringComparison.Ordinal);
            int value = int.Parse(id.Substring(indexr + 2));

            if (value == -1)
            {
                return this._GridEX.NewRow;
            }
            if (value == -2)
            {
                return _GridEX.FilterRow;
            }
            if (value == -3)
            {
                return this._GridEX.GetTotalRow();
            }

            foreach (object value1 in __Hashtable.Keys)
            {
                string sh = string.Format("{0}_R{1}", this._GridEX.ClientID, (int)value1);
                if (string.Compare(sh, id.Trim(), true) == 0)
                {
                    return GetRow((int)value1);
                }
            }
            return null;
        }

        //Return the GridEXRow object whose JanusRow tag holds the given row id
        public GridEXRow GetRowByIdRow(int idrow)
        {
            foreach (object value in __Hashtable.Values)
            {
                JanusRow myrow = value as JanusRow;
                if (((RowPositionTag)myrow.Tag).rowIndex == idrow)
                {
                    GridEXRow grrow = this.GetRow(myrow);
                    return grrow;
                }
            }

            return null;
        }

        //Add a new item to the Hashtable collection
        public void Add(int index, JanusRow row)
        {
            if (__Hashtable.Contains(index))
            {
                __Hashtable.Remove(index);
            }
            __Hashtable.Add(index, row);
        }

        //Clear the Hashtable collection
        public void Clear()
        {
            __Hashtable.Clear();
        }
    }

    internal class LogicalRowMap
    {
        //The LogicalRowMap class is a collection of JanusRow objects used to synchronized a GridEXRow object
        //with the corresponding JanusRow object. More exactly, a JanusRow object may be shared bbetween
        //more than one GridEXRow object (in the cas of a child row) and the LogicalRowMap collection keep track of
        //the relation between a JanusRow and a GridEXRow object. Both JanusRow and GridEXRow objects map
        //the same record.

        Hashtable __Hashtable;
        private GridEX _GridEX;

        public LogicalRowMap(GridEX gridex)
        {
            _GridEX = gridex;
            __Hashtable = new Hashtable();
        }

        public Hashtable Items()
        {
            return this.__Hashtable;
        }

        //Return a GridEXRow object base on JanusRow reference
        public GridEXRow this[JanusRow value]
        {
            get
            {
                if (__Hashtable.ContainsKey(value))
                {
                    return (GridEXRow)__Hashtable[value];
                }
                else
                {
                    return null;
                }                
            }
        }

        //Return a GridEXRow object base on RowIndex
        public GridEXRow this[int value]
        {
            get
            {
                foreach (object value1 in __Hashtable.Values)
                {
                    GridEXRow row = value1 as GridEXRow;
                    if (row != null)
                    {
                        if (row.LogicalRow != null && row.LogicalRow.Tag != null)
                        {
                            if ((row.LogicalRow.Tag as RowPositionTag).rowIndex == value)
                            {
                                return row;
                            }
                        }
                    }
                }
                return null;
            }
        }

        //Add a new item to the Hashtable collection
        public void Add(GridEXRow row)
        {
            if (__Hashtable.Contains(row.LogicalRow))
            {
                __Hashtable.Remove(row.LogicalRow);
            }
            __Hashtable.Add(row.LogicalRow, row);
        }

        //Clear the Hashtable collection
        public void Clear()
        {
            __Hashtable.Clear();
        }
    }
}
