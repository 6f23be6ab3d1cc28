using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represents a collection of <see cref="UICommandBar"/>s.
    /// </summary>
    public class UICommandBarCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }
 
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }
 
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "UICommandBar"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {

            int i = 0;
            PropertyValue prop = reader["UICommandBar" + i];
            while (prop != null)
            {
                UICommandBar commandBar = new UICommandBar();
                InnerList.Add(commandBar);
                i++;
                prop.DeserializeObject(commandBar);
                prop = reader["UICommandBar" + i];
            }
        }
 
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            foreach (UICommandBar commandBar in this)
            {
                info.AddValue(commandBar.Key, commandBar);
            }
            if (mergeResultBarsCollection != null)
                info.AddValue("MergeResultBarsCollection", mergeResultBarsCollection);
        }
        internal UICommandBarCollection(IRebarOwner owner, bool validateBars)
        {
            this.validateBars = validateBars;
            this.owner = owner;
        }
        internal UICommandBarCollection(IRebarOwner owner)
        {
            this.owner = owner;
        }
        /// <summary>
        /// Gets the command manager that handles commands for this list of command bars.
        /// </summary>
        internal UICommandManager CommandManager
        {
            get
            {
                return this.owner.GetCommandManagerOwner();
            }
        }

        /// <summary>
        /// Determines whether the current collection contains an item with the specified value.
        /// </summary>
        /// <param name="commandBar">The value of the member to locate in the collection.</param>
        /// <returns><b>true</b> if the object is found in the collection; otherwise, <b>false</b>.</returns>
        public bool Contains(UICommandBar commandBar)
        {
            return this.List.Contains(commandBar);
        }

        /// <summary>
        /// Returns the index in the collection of a specified <see cref="UICommandBar"/>.
        /// </summary>
        /// <param name="commandBar">The <see cref="UICommandBar"/> in the collection.</param>
        /// <returns>The zero-based index of <c>commandBar</c> in the list.</returns>
        public int IndexOf(UICommandBar commandBar)
        {
            return this.List.IndexOf(commandBar);
        }

        #region Indexed property for designer visible collection

        /// <summary>
        /// Gets a <see cref="UICommandBar"/> object by its position in the collection.
        /// </summary>
        /// <remarks>This member <b>is not</b> meant to be used directly from your code, it is for the 
        /// designer infrastructure to access the collection in a type safe way.
        /// </remarks>
        public UICommandBar this[int index]
        {
            get
            {
                return (UICommandBar)this.List[index];
            }
        }

        #endregion
        /// <summary>
        /// Adds a range of <see cref="UICommandBar"/> objects to the collection.
        /// </summary>
        /// <param name="commandBars">The list of <see cref="UICommandBar"/> objects to add.</param>
        public void AddRange(UICommandBar[] commandBars)
        {
            foreach (UICommandBar commandBar in commandBars)
                this.Add(commandBar);
        }

        /// <summary>
        /// Adds a <see cref="UICommandBar"/> to the collection.
        /// </summary>
        /// <param name="commandBar">The <see cref="UICommandBar"/> object to add.</param>
        public void Add(UICommandBar commandBar)
        {
            if (this.List.Contains(commandBar))
            {
                if
                (
                    this.owner.GetCommandManagerOwner() == null ||
                    this.owner.IsInitializing ||
                    this.owner.GetCommandManagerOwner().LoadingLayout
                ) return;

                throw new InvalidOperationException("You can't add an existing command bar to the CommandBars collection. To do so, you'll need to call Remove and then Add on the collection.");
            }

            if (this.owner is UICommandManager && !this.CommandManager.CanAdd(commandBar))
                return;

            this.List.Add(commandBar);
        }
        internal void AddCore(UICommandBar commandBar)
        {
            InnerList.Add(commandBar);
        }

        /// <summary>
        /// Removes the specified <see cref="UICommandBar"/> from the collection.
        /// </summary>
        /// <param name="commandBar">An element in the collection to remove.</param>
        public void Remove(UICommandBar commandBar)
        {
            if (this.owner is UICommandManager && !this.CommandManager.CanRemove(commandBar))
                return;

            this.List.Remove(commandBar);
        }

        /// <summary>
        /// Removes the object at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        public void RemoveAt(int index)
        {
            this.Remove(this[index]);
        }

        /// <summary>
        /// Gets the <see cref="UICommandBar"/> object with the specified key.
        /// </summary>
        public UICommandBar this[string key]
        {
            get
            {
                CultureInfo inv = CultureInfo.InvariantCulture;
                foreach (UICommandBar commandBar in this.List)
                {
                    if (string.Compare(commandBar.Key, key, true, inv) == 0)
                        return commandBar;
                }
                throw new ArgumentOutOfRangeException("Unable to find a CommandBar with the following key specified: "
                    + key + ".");
            }
        }

        ///<summary>
        ///Returns true if a key exists
        ///</summary>
        public bool Contains(string key)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            foreach (UICommandBar commandBar in this)
            {
                if (String.Compare(commandBar.Key, key, true, inv) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the <see cref="UICommandBar"/> object with the specified key.
        /// </summary>
        internal UICommandBar GetCommandBarByKey(string key)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            foreach (UICommandBar commandBar in this.List)
            {
                if (String.Compare(commandBar.Key, key, true, inv) == 0)
                    return commandBar;
            }
            return null;
        }

        /// <summary>
        /// Performs additional processing after a value is inserted into the collection.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            UICommandBar commandBar = (UICommandBar)value;

            this.UpdateIndexes();
            this.owner.OnBarAdded(commandBar);
        }
        /// <summary>
        /// Performs additional processing after a value is removed from the collection.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            UICommandBar commandBar = (UICommandBar)value;
            if (this.owner is UICommandManager)
            {
                commandBar.indexInCommandManager = -1;
            }
            if (this.owner != null)
            {
                this.owner.OnBarRemoved(commandBar);
            }
            this.UpdateIndexes();

        }

        protected override void OnInsert(int index, object value)
        {
            this.checkNotUsed((UICommandBar)value);
            base.OnInsert(index, value);
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < this.List.Count; )
            {
                UICommandBar commandBar = (UICommandBar)this.List[i];
                this.Remove(commandBar);
                if (this.List.Contains(commandBar))
                    i++;
            }
        }

        internal void ClearCore()
        {
            InnerList.Clear();
        }

        #region Private members

        private bool validateBars = true;
        internal IRebarOwner owner;
        private void checkNotUsed(UICommandBar commandBar)
        {
            if (validateBars && commandBar.CommandManager != null &&
                this.CommandManager != null && commandBar.CommandManager != this.CommandManager)
            {
                throw new InvalidOperationException("This command bar is already used by a command manager - you should remove it from"
                    + " the other manager before adding it to this command manager.");
            }
        }


        internal UICommandBarCollection mergeResultBarsCollection;

        internal void UpdateIndexes()
        {
            if (this.owner is UICommandManager)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    this[i].indexInCommandManager = i;
                }
            }
        }

        // The bar that a menu of the command was torn off into (its PrvParent is bound to the command's base);
        // null when there is none.
        internal UICommandBar a(UICommand command)
        {
            while (command != null && command.BaseCommand != null)
                command = command.BaseCommand;
            foreach (UICommandBar bar in this.List)
            {
                if (bar.J() != null && bar.J().BaseCommand == command)
                    return bar;
            }
            return null;
        }

        // The rows ask for their bars in order under this name.
        internal ArrayList a(bool horz, bool compareMergeRow)
        {
            return GetSortedBars(horz, compareMergeRow);
        }

        internal ArrayList GetSortedBars(bool horz, bool compareMergeRow)
        {
            return GetSortedBars(horz, compareMergeRow, false);
        }

        /// <summary>
        /// Returns a sorted copy of the command bars in the collection.
        /// </summary>
        internal ArrayList GetSortedBars(bool horz, bool compareMergeRow, bool compareOwner)
        {
            CommandBarComparer comparer = new CommandBarComparer(compareMergeRow, compareOwner, CommandManager);
            comparer.sortHorizontal = horz;
            ArrayList result = new ArrayList();
            foreach (UICommandBar bar in this.List)
                result.Add(bar);
            result.Sort(comparer);
            return result;
        }

        /// <summary>
        /// Returns a copy of the command bars in the collection, sorted by preferred row and position.
        /// </summary>
        internal ArrayList GetSortedBars(bool horz)
        {
            CommandBarHorzComparer comparer = new CommandBarHorzComparer(horz);
            ArrayList result = new ArrayList();
            foreach (UICommandBar bar in this.List)
                result.Add(bar);
            result.Sort(comparer);
            return result;
        }


        #endregion
    }


    internal class CommandBarComparer : IComparer
    {
        public bool resolveMergeBarFirst;
        public bool compareByRow;
        public bool sortHorizontal = true;
        private UICommandManager commandManager;
        internal CommandBarComparer(bool compareByRow, UICommandManager cmdManager)
        {
            this.compareByRow = compareByRow;
            this.commandManager = cmdManager;
        }
        internal CommandBarComparer(bool compareByRow, bool compareMergedValues, UICommandManager cmdManager)
        {
            this.compareByRow = compareByRow;
            this.resolveMergeBarFirst = compareMergedValues;
            this.commandManager = cmdManager;
        }
        #region IComparer Members

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Less than zero - x is less than y.
        /// Zero - x equals y.
        ///        Greater than zero - x is greater than y.
        /// </returns>
        public int Compare(object x, object y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            else
            {
                if (!(x is UICommandBar)
                    || !(y is UICommandBar))
                {
                    throw new InvalidOperationException();
                }
                
                int rslt;
                if (this.resolveMergeBarFirst)
                {
                    rslt = this.compareMergeBar(x, y);
                    if (rslt != 0)
                        return rslt;
                }
                rslt = 0;
                if (this.compareByRow)
                {
                    int x1 = ((UICommandBar)x).RowIndex;
                    int y1 = ((UICommandBar)y).RowIndex;

                    rslt = x1.CompareTo(y1);
                    if (rslt != 0)
                        return rslt;
                }
                int xIndex1, yIndex1;
                int xIndex2, yIndex2;
                if (sortHorizontal)
                {
                    xIndex1 = ((UICommandBar)x).getBarVisibleIndex().X;
                    yIndex1 = ((UICommandBar)y).getBarVisibleIndex().X;

                    rslt = xIndex1.CompareTo(yIndex1);
                    if (rslt == 0)
                    {
                        xIndex2 = ((UICommandBar)x).Location.X;
                        yIndex2 = ((UICommandBar)y).Location.X;
                        rslt = xIndex2.CompareTo(yIndex2);

                    }
                }
                else
                {
                    xIndex1 = ((UICommandBar)x).getBarVisibleIndex().Y;
                    yIndex1 = ((UICommandBar)y).getBarVisibleIndex().Y;

                    rslt = xIndex1.CompareTo(yIndex1);

                    if (rslt == 0)
                    {
                        xIndex2 = ((UICommandBar)x).Location.Y;
                        yIndex2 = ((UICommandBar)y).Location.Y;
                        rslt = xIndex2.CompareTo(yIndex2);
                    }

                }
                if (rslt == 0)
                {
                    if (commandManager != null)
                    {
                        int commandManagerIndexX = commandManager.CommandBars.IndexOf((UICommandBar)x);
                        int commandManagerIndexY = commandManager.CommandBars.IndexOf((UICommandBar)y);
                        rslt = commandManagerIndexX.CompareTo(commandManagerIndexY);
                        if (rslt != 0)
                            return rslt;
                    }
                    xIndex1 = ((UICommandBar)x).LastVisibleIndex;
                    yIndex1 = ((UICommandBar)y).LastVisibleIndex;
                    rslt = xIndex1.CompareTo(yIndex1);
                }

                return rslt;
            }
        }
        public int compareMergeBar(object x, object y)
        {
            UICommandBar bar1 = (UICommandBar)x;
            UICommandBar bar2 = (UICommandBar)y;
            int i = 0;

            if (compareByRow)
            {
                int prevRowIndexBar1 = bar1.MergeRowOrder;
                int prevRowIndexBar2 = bar2.MergeRowOrder;
                if (prevRowIndexBar1 >= 0 && prevRowIndexBar2 >= 0)
                {
                    i = prevRowIndexBar1.CompareTo(prevRowIndexBar2);
                    if (i != 0)
                        return i;

                }
            }

            int xBarVisibleLocation1, xBarVisibleLocation2;
            int yBarVisibleLocation1, yBarVisibleLocation2;
            if (sortHorizontal)
            {
                xBarVisibleLocation1 = bar1.MergedBarLocation.X;
                xBarVisibleLocation2 = bar2.MergedBarLocation.X;
                i = xBarVisibleLocation1.CompareTo(xBarVisibleLocation2);
            }
            else
            {
                yBarVisibleLocation1 = bar1.MergedBarLocation.Y;
                yBarVisibleLocation2 = bar2.MergedBarLocation.Y;
                i = yBarVisibleLocation1.CompareTo(yBarVisibleLocation2);
            }
            if (i == 0)
            {
                bool bar1Visible = bar1.IsMerging;
                bool bar2Visible = bar2.IsMerging;
                i = bar1Visible.CompareTo(bar2Visible);
            }
            if (i == 0)
            {
                int visibleIndexBar1 = bar1.LastVisibleIndex;
                int visibleIndexBar2 = bar2.LastVisibleIndex;
                i = visibleIndexBar1.CompareTo(visibleIndexBar2);
            }
            return i;
        }
        #endregion
    }

    internal class CommandBarHorzComparer : IComparer
    {
        public bool sortHorizontal = true;
        internal CommandBarHorzComparer(bool horizontal)
        {
            this.sortHorizontal = horizontal;
        }
        #region IComparer Members

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Less than zero - x is less than y.
        /// Zero - x equals y.
        ///        Greater than zero - x is greater than y.
        /// </returns>
        public int Compare(object x, object y)
        {
            if (!(x is UICommandBar)
                || !(y is UICommandBar))
            {
                throw new InvalidOperationException();
            }

            int rslt;
            rslt = 0;
            int x1 = ((UICommandBar)x).preferRowIndex;
            int y1 = ((UICommandBar)y).preferRowIndex;

            rslt = x1.CompareTo(y1);
            if (rslt != 0)
                return rslt;

            int xBarViewLocation1, xBarViewLocation2;
            int yBarViewLocation1, yBarViewLocation2;
            if (sortHorizontal)
            {
                xBarViewLocation1 = ((UICommandBar)x).getBarVisibleIndex().X;
                yBarViewLocation1 = ((UICommandBar)y).getBarVisibleIndex().X;

                rslt = xBarViewLocation1.CompareTo(yBarViewLocation1);
                if (rslt == 0)
                {
                    xBarViewLocation2 = ((UICommandBar)x).Location.X;
                    yBarViewLocation2 = ((UICommandBar)y).Location.X;
                    rslt = xBarViewLocation2.CompareTo(yBarViewLocation2);

                }
            }
            else
            {
                xBarViewLocation1 = ((UICommandBar)x).getBarVisibleIndex().Y;
                yBarViewLocation1 = ((UICommandBar)y).getBarVisibleIndex().Y;

                rslt = xBarViewLocation1.CompareTo(yBarViewLocation1);

                if (rslt == 0)
                {
                    xBarViewLocation2 = ((UICommandBar)x).Location.Y;
                    yBarViewLocation2 = ((UICommandBar)y).Location.Y;
                    rslt = xBarViewLocation2.CompareTo(yBarViewLocation2);
                }

            }
            return rslt;

        }
        #endregion
    }

}
