/*
 * Keeps an ordered list of rows for one level of the grid and exposes it through ICollection and
 * the Janusu interface, whose members forward to the peer aep or to the parent row. Appending,
 * inserting and removing keep each row's aax position field in step with its index. j() and
 * c(Janusx) sort with the Januse comparer, which orders rows by the table's sort keys. Grouping,
 * filtering and pruning each build a new collection and hand it to aep.a rather than changing this
 * one. When aeq is set, the list holds group rows, and adds, searches and teardown step down into
 * each group row's child collection. The forward and backward filter searches use this recursion
 * to reach nested rows.
 */
using System;
using System.Collections;
namespace Janus.Windows.GridEX.Internal
{
    internal partial class Janusan : ICollection, Janusu
    {
        #region Ivars
        /// <summary>
        /// Rows within collection.
        /// </summary>
        private ArrayList rows;
        #endregion

        #region Vars / peer vars
        /// <summary>
        /// Peer that supplies the table, the children owner and the parent row, and receives each
        /// collection rebuilt by a(GridEXGroup), q(), a(GridEXTable) and g(); h() and l() set it to
        /// null.
        /// </summary>
        internal Janusj aep;
        /// <summary>
        /// Group whose group rows this collection holds, or null when it holds ordinary rows; this
        /// choice picks the grouped or plain path in h(), l(), g(), a(Janusx) and both searches.
        /// </summary>
        internal GridEXGroup aeq;
        /// <summary>
        /// Built lazily by m() and released by h() or l(); it is never placed in rows.
        /// </summary>
        private Janusx newRow;
        /// <summary>
        /// When true, a(Janusx) places plain rows in sort order with c(Janusx) instead of
        /// appending; j() sets it and CreateGroupRow seeds it from the table's sort keys.
        /// </summary>
        internal bool aes;
        #endregion

        #region Property accessors
        public Janusx ParentRow
        {
            get { return aep.a(); }
        }
        /// <summary>
        /// The explicit Janusu members only forward to the matching public properties and methods.
        /// </summary>
        Janusx Janusu.a()
        {
            return this.ParentRow;
        }
        public GridEXTable Table
        {
            get
            {
                if (aep != null)
                    return aep.a();
                return null;
            }
        }
        GridEXTable Janusu.a()
        {
            return this.Table;
        }
        public Janusn RowChildrenOwner
        {
            get
            {
                if (aep != null)
                    return aep.a();
                return null;
            }
        }
        Janusn Janusu.a()
        {
            return this.RowChildrenOwner;
        }
        #endregion

        // --- ICollection implementation --- //
        #region ICollection implementation
        /// <summary>
        /// Returns the number of Row objects in collection.
        /// </summary>
        public int Count {
            get { return rows.Count; }
        }

        /// <summary>
        /// Allows indexed access to Row objects in the collection.
        /// </summary>
        /// <param name="index">Index for Row object to be fetched.</param>
        /// <returns>Row object at index.</returns>
        public Janusx b(int index) {
            // ArrayList indexing throws ArgumentOutOfRangeException outside 0 to Count - 1.
            return (Janusx) rows[index];
        }

        /// <summary>
        /// Copy collection to specified output array.
        /// </summary>
        public void CopyTo(Array array, int index) {
            rows.CopyTo(array, index);
        }

        /// <summary>
        /// The collection is never read only.
        /// </summary>
        public bool r() {
            return false;
        }

        /// <summary>
        /// Process thread synchronised?
        /// </summary>
        public bool IsSynchronized {
            get { return rows.IsSynchronized; }
        }

        /// <summary>
        /// Object for syncronising threaded access.
        /// </summary>
        public Object SyncRoot {
            get { return rows.SyncRoot; }
        }
        #endregion

        // --- IEnumerable implementation --- //
        /// <summary>
        /// Enumerator object for enumerating the collection.
        /// </summary>
        public IEnumerator GetEnumerator() {
            return rows.GetEnumerator();
        }

        /// <summary>
        /// aax is set to Count before the add, so it equals the new index (3 rows gives aax 3); no
        /// other row moves, so no renumbering is needed.
        /// </summary>
        public void d(Janusx row) {
            row.aax = rows.Count;
            rows.Add(row);
            row.a(this);
        }

        /// <summary>
        /// The insert shifts later rows up by one; row.a(this) runs before UpdateIndices, which
        /// only renumbers rows whose ar() is this collection.
        /// </summary>
        public void a(int index, Janusx row) {
            rows.Insert(index, row);
            row.a(this);
            UpdateIndices();
        }

        /// <summary>
        /// Removes by position, fetching the row first and reusing e(row) so renumbering happens
        /// once.
        /// </summary>
        public void c(int index) {
            Janusx L_0 = b(index);
            e(L_0);
        }

        /// <summary>
        /// ArrayList.Remove drops only the first occurrence and does nothing if the row is absent;
        /// later rows then move down and are renumbered.
        /// </summary>
        public void e(Janusx row) {
            rows.Remove(row);
            UpdateIndices();
        }

        /// <summary>
        /// Final teardown: plain rows are passed to a(null) only when their ar() is this
        /// collection, and group rows get ae(). Afterwards rows, aeq and aep are null, so any later
        /// member that reads them throws NullReferenceException.
        /// </summary>
        internal void h()
        {
            if (aeq == null)
            {
                foreach (Janusx row in rows)
                {
                    if (row.ar() == this)
                        row.a(null);
                }
            }
            else
            {
                foreach (Janusx row in rows)
                {
                    row.ae();
                }
            }
            
            rows.Clear();
            rows.TrimToSize();
            rows = null;
            aeq = null;
            aep = null;
            if (newRow != null)
            {
                newRow.ae();
                newRow = null;
            }
        }

        /// <summary>
        /// Teardown for grouped collections only; with aeq null nothing happens. Each group row
        /// gets ay() instead of ae(), and the list is not trimmed.
        /// </summary>
        internal void l()
        {
            if (aeq != null)
            {
                foreach (Janusx r in rows)
                {
                    r.ay();
                }
                rows.Clear();
                rows = null;
                aeq = null;
                aep = null;
                if (newRow != null)
                {
                    newRow.ae();
                    newRow = null;
                }
            }
        }
        /// <summary>
        /// Unlike h(), every row is passed to a(null) whatever its ar() is, and the list stays
        /// usable afterwards.
        /// </summary>
        public void e()
        {
            foreach (Janusx row in rows)
                row.a(null);
            rows.Clear();
        }
        /// <summary>
        /// Empties the list without calling anything on the rows.
        /// </summary>
        public void n()
        {
            rows.Clear();
        }

        #region ICollection extension methods
        /// <summary>
        /// The row kind follows the parent's ac(): Janusd.c gives Janusd.d, Janusd.a or Janusd.b
        /// give Janusd.e. Any other kind, or no parent row, leaves newRow null, so m() tries again
        /// on each call.
        /// </summary>
        private void CreateNewRow()
        {
            if (this.ParentRow == null) return;
            Janusd rt;
            switch (this.ParentRow.ac())
            {
                case Janusd.c:
                    rt = Janusd.d;
                    break;
                case Janusd.a:
                case Janusd.b:
                    rt = Janusd.e;
                    break;
                default:
                    return;
            }

            // Position -1 marks the row as outside the rows list.
            newRow = new Janusx(this, -1, rt, false, null);
        }


        public Janusx m()
        {
            if (newRow == null)
                this.CreateNewRow();
            return newRow;
        }

        /// <summary>
        /// Gets the next row in the collection.
        /// </summary>
        /// <value>The collection next row.</value>
        public Janusx k() {
            // The next collection is found by the children owner; with no owner the result is
            // null.
            Janusn ro = this.RowChildrenOwner;
            if (ro != null) return ro.c(this);
            return null;
        }

        /// <summary>
        /// Finds a row in this collection that passes the filter condition.
        /// </summary>
        /// <param name="condition">The filter condition to meet.</param>
        /// <param name="startRow">The row to start since.</param>
        /// <returns></returns>
        public Janusx b(GridEXFilterCondition condition, Janusx startRow)
        {
            // If no start row must start from the first row

            bool ignoreRow = false;
            // deepStart is set when startRow is nested below one of these rows rather than being
            // one of them.
            bool deepStart = false;
            Janusx parentRow = this.ParentRow;

            if (startRow == null)
                ignoreRow = true;
            else
            {
                // If startRow is not an immediate child of this parent row we must process
                // the first child and some level deep
                if (startRow.at() != parentRow)
                    deepStart = true;

                // If startRow is the last child of the parent just return a null reference
                // because there is no other row to return that can match the filter.
                if (startRow == parentRow.i(startRow.ax()))
                {
                    // Searching after the last child restarts from the first row with no start
                    // row.
                    ignoreRow = true;
                    startRow = null;
                }
            }

            // Rows are skipped until ignoreRow turns true. With a deep start that happens at the
            // first row for which startRow.b(row) is true; otherwise it happens at startRow
            // itself, which is then tested too. For example, with rows [r0, r1, r2] and startRow
            // r1, r0 is skipped and r1 and r2 are checked.
            foreach (Janusx row in this)
            {
                if (!ignoreRow)
                {
                    if (deepStart)
                        ignoreRow = startRow.b(row);
                    else if (startRow == row)
                    {
                        ignoreRow = true;
                        startRow = null; // clear the start row so it's not processed anymore
                    }
                }
                // Once matching has begun, a row whose table differs from the condition's, or any
                // group row, is searched through its own descendants; otherwise the condition is
                // tested on the row alone.
                if (ignoreRow)
                    if (Table != condition.Table || aeq != null)
                    {
                        // startRow is still set only for the first row searched this way in a deep
                        // start, so the nested search resumes after it.
                        Janusx result = row.a(condition, FilterSearch.Forward, startRow);
                        if (result != null)
                            return result;
                        // Later rows are searched from their beginning.
                        startRow = null; // clear the start row so it's not processed anymore later
                    }
                    else
                        if (condition.b(row))
                            return row;
            }

            // Isn't any row that meets the condition
            return null;
        }

        /// <summary>
        /// Finds a row in this collection that passes the filter condition, searching backward.
        /// </summary>
        /// <param name="condition">The filter condition to meet.</param>
        /// <param name="startRow">The row to start since.</param>
        /// <returns></returns>
        public Janusx a(GridEXFilterCondition condition, Janusx startRow)
        {
            // If no start row must start from the last child row

            bool ignoreRow = false;
            // Same scheme as the forward search, walking rows from last to first.
            bool deepStart = false;
            Janusx parentRow = this.ParentRow;

            if (startRow == null)
                ignoreRow = true;
            else
            {
                // If startRow is not an immediate child of this parent row we must process
                // the last child and some level deep
                if (startRow.at() != parentRow)
                    deepStart = true;

                // Check if the rows is the first one
                if (startRow == parentRow.h(startRow.ax()))
                {
                    // A start at the first child wraps around to the last row.
                    ignoreRow = true;
                }

                // The last-row check uses g() for a parent of kind Janusd.c and q() for other
                // kinds.
                if (parentRow.ac() == Janusd.c)
                {
                    if (startRow == parentRow.g(startRow.ax()))
                        ignoreRow = true;
                }
                else
                {
                    if (startRow == parentRow.q(startRow.ax()))
                        ignoreRow = true;
                }

                // Any of these checks clears the start row, so the whole collection is searched
                // from its end.
                if (ignoreRow)
                    startRow = null;
            }

            // Rows are read by index in reverse because the enumerator only goes forward.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                Janusx row = this.b(i);
                if (!ignoreRow)
                {
                    if (deepStart)
                        ignoreRow = startRow.b(row);
                    else
                        ignoreRow = startRow == row;
                }
                if (ignoreRow)
                {
                    if (Table != condition.Table || aeq != null)
                    {
                        // startRow passes into the first descended row and is cleared at 357 only
                        // when that search finds nothing.
                        Janusx result = row.a(condition, FilterSearch.Backward, startRow);
                        if (result != null)
                            return result;
                        startRow = null; // clear the start row so it's not processed anymore later
                    }
                    else
                        if (condition.b(row))
                            return row;
                }
            }

            // Isn't any row that meets the condition
            return null;
        }

        
        /// <summary>
        /// Gets the previous row of the collection.
        /// </summary>
        public Janusx d() {
            Janusn ro = this.RowChildrenOwner;
            // Mirrors k() through the children owner's b(this).
            if (ro != null) return ro.b(this);
            return null;
        }

        /// <summary>
        /// Indicate if this row was expanded.
        /// </summary>
        public bool s() {
            Janusn ro = this.RowChildrenOwner;
            // With no children owner the collection counts as not expanded.
            if (ro != null) return ro.a(this);
            return false;
        }

        public Janusal DataManager {
            get {
                // Without a parent row there is no data manager and the result is null.
                if (ParentRow != null) 
                    return ParentRow.ar().a();
                return null;
            }
        }
        Janusal Janusu.a() {
            return this.DataManager;
        }

        public Janusan ParentList {
            get {
                // The collection is its own parent list for the Janusu interface.
                return this;
            }
        }
        Janusan Janusu.a() {
            return this.ParentList;
        }

        public Janusf GetRowManager() {
            // Uses the same ParentRow.ar().a() chain as DataManager, returning null without a
            // parent row.
            if (ParentRow != null)
                return ParentRow.ar().a();
            return null;
        }
        Janusf Janusu.a() {
            return this.GetRowManager();
        }

        /// <summary>
        /// Gets the first row in the collection.
        /// </summary>
        public Janusx i() {
            // Returns null on an empty collection rather than throwing.
            if (rows.Count > 0)
                return (Janusx) rows[0];
            else
                return null;
        }

        /// <summary>
        /// Gets the last row in the collection.
        /// </summary>
        public Janusx o() {
            // Returns null on an empty collection rather than throwing.
            if (rows.Count > 0)
                return (Janusx) rows[rows.Count-1];
            else
                return null;
        }


        public void j()
        {
            // Sorting is skipped for 0 or 1 rows, but aes is still updated from the table, so
            // Table must not be null.
            if (Count > 1)
            {
                Januse rtc = new Januse(Table);
                DataManager.d();
                // ArrayList.Sort is not stable, so rows that compare equal may change order.
                rows.Sort(rtc);
                // Sorting moves rows, so every aax must be renumbered.
                UpdateIndices();
                // Januse caches built GridEXRow objects in aao while comparing; clearing them
                // drops those cached rows.
                foreach (Janusx row in rows)
                    row.aao = null;
            }
            aes = Table.SortKeys.Count > 0;
        }

        /// <summary>
        /// Inserts before the first row that compares greater or equal, so a new row goes ahead of
        /// rows with equal keys. For example, with keys [1, 3, 5] a new 3 goes to index 1 and a new
        /// 7 is appended.
        /// </summary>
        public void c(Janusx row)
        {
            row.a(this);
            IComparer rtc = new Januse(Table);
            for (int i = 0; i < rows.Count; i++)
            {
                if (rtc.Compare(row, rows[i]) <= 0)
                {
                    a(i, row);
                    return;
                }
                
            }
            d(row);

        }

        /// <summary>
        /// Adds without setting aax or calling row.a(this), unlike d().
        /// </summary>
        public void b(Janusx row)
        {
            rows.Add(row);
        }
        
        
        
        
        /// <summary>
        /// Places a new row in its sorted or grouped position. For grouped collections it recurses
        /// down the group levels and creates missing group rows along the way.
        /// </summary>
        public void a(Janusx newRow)
        {
            // When the data manager's d() is present, the row is passed to its i() first and any
            // cached aao is dropped.
            if (DataManager != null && DataManager.d() != null)
            {
                DataManager.d().i(newRow);
                newRow.aao = null;
            }
            if (aeq == null)
            {
                if(aes)
                    c(newRow);
                else
                    d(newRow);
                return;
            }
            
            bool found = false;
            // find the subgroup to insert this row
            foreach (Janusx row in rows)
            {
                // A group row matches when the column's compare of the new row's group value and
                // the row's abc is 0; the new row then recurses into that group's child
                // collection.
                found = aeq.Column.a(aeq, newRow.a(aeq), row.abc, true) == 0;
                if (found)
                {
                    Janusan couSubGroup = row.e(0); 
                    couSubGroup.a(newRow);
                    break;
                }
            }
            if (!found)
            {
                // insert new subgroup
                Janusx tuGroupRows = CreateGroupRow(newRow, aeq);
                // Below the last group, the new subgroup's child collection is tagged with the
                // next group so the recursion at 544 builds another level.
                if(aeq.su < this.Table.Groups.Count - 1)
                    tuGroupRows.e(0).aeq = this.Table.Groups[aeq.Index+1];
                int result;
                bool inserted = false;
                for (int i = 0; i < rows.Count; i++)
				{
					// result compares the new key with an existing group key; a negative value
					// means the new key sorts first.
					result = aeq.Column.a(aeq, newRow.a(aeq), this.b(i).abc, true);
                    // For example, with ascending keys [A, C] a new key B compares greater than A
                    // and less than C, so its group row is inserted at index 1; descending order
                    // uses the opposite test.
                    if (aeq.SortOrder == SortOrder.Ascending)
                    {
                        if (result <= 0)
                        {
                            a(i, tuGroupRows);
                            inserted = true;
                            break;
                        }
                    }
                    else if (aeq.SortOrder == SortOrder.Descending)
                    {
                        if (result >= 0)
                        {
                            a(i, tuGroupRows);
                            inserted = true;
                            break;
                        }
                    }
                    else
                    {
                        // Unsorted groups are appended at the end
                        d(tuGroupRows);
                        inserted = true;
                        break;
                    }
                }
                if(!inserted)
                    d(tuGroupRows);
                // The new row is added into the new group's child collection, which may group it
                // again.
                tuGroupRows.e(0).a(newRow);
            }
        }

        /// <summary>
        /// Linear search for the first row whose ad() equals id, or null.
        /// </summary>
        public Janusx a(int id)
        {
            foreach (Janusx row in rows)
            {
                if (row.ad() == id)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// Renumbers every row and calls a(this) on each, without the ar() check that UpdateIndices
        /// makes.
        /// </summary>
        public void f()
        {
            int index = 0;
            foreach (Janusx r in rows)
            {
                r.aax = index;
                r.a(this);
                index++;
            }
        }
        /// <summary>
        /// Rebuilds grouping from scratch: rows are first sorted with Janusam so that equal group
        /// keys sit next to each other, which a(GridEXGroup) needs.
        /// </summary>
        public void c()
        {
            IComparer rtc = new Janusam(Table);
            DataManager.d();
            rows.Sort(rtc);
            
            ArrayList sts;
            Janusx couRow = ParentRow;
            // Each group level fetches the parent row's collections again with e(Table), after the
            // previous level's a(group) calls, and groups each one.
            foreach (GridEXGroup tuGR in Table.Groups)
            {
                sts = couRow.e(Table);
                foreach (Janusan couSubGroup in sts)
                {
                    couSubGroup.a(tuGR);
                }
                sts.Clear();
            }

            // With sort keys, each resulting collection is then sorted in place by j().
            if (Table.SortKeys.Count > 0)
            {
                sts = ParentRow.e(Table);
                foreach (Janusan couSubGroup in sts)
                {
                    couSubGroup.j();
                }
                sts.Clear();                
            }
            
            foreach (Janusx row in rows)
                row.aao = null;
        }
        /// <summary>
        /// Walks the already sorted rows and starts a new group row whenever a row's key differs
        /// from the current group row's abc. For example, keys [A, A, B] give group A with two rows
        /// and group B with one. Unsorted input would produce repeated groups.
        /// </summary>
        internal void a(GridEXGroup group)
        {
            Janusan couSubGroup;
            Janusan couNextGroup = null;
            Janusx tuRow = null;
            bool rowdif = true;
            couSubGroup = new Janusan(aep, null);
            
            foreach (Janusx row in rows)
            {
                if (tuRow != null)
                    rowdif = group.Column.a(group, row.a(group), tuRow.abc, true) != 0;
                if (rowdif)
                {
                    // Before a new group starts, the finished group's list is trimmed.
                    if (couNextGroup != null)
                        couNextGroup.p();
                    tuRow = CreateGroupRow(row, group);
                    couSubGroup.d(tuRow);
                    couNextGroup = tuRow.e(0);
                }
                if (couNextGroup != null)
                    couNextGroup.d(row);
            }
            // The new collection is tagged with the group and handed to the peer; this collection
            // is left unchanged.
            couSubGroup.aeq = group;
            aep.a(couSubGroup);
        }
        /// <summary>
        /// Copies the rows that pass the table's applied filter into a new collection for the peer;
        /// FilterApplied must not be null.
        /// </summary>
        internal void q()
        {
            Janusan couSubGroup = new Janusan(aep, null);
            GridEXFilterCondition exp = Table.FilterApplied;
            
            foreach (Janusx row in rows)
            {
                if (exp.b(row))
                {
                    couSubGroup.d(row);
                }
            }
            aep.a(couSubGroup);
        }

        /// <summary>
        /// Keeps rows whose child collection for the table is missing or non-empty, dropping only
        /// rows whose child collection exists but is empty.
        /// </summary>
        internal void a(GridEXTable table)
        {
            Janusan couSubGroup = new Janusan(aep, null);
            Janusan sts;
            foreach (Janusx row in rows)
            {
                sts = row.d(table);
                if (sts == null || sts.Count > 0)
                    couSubGroup.d(row);
            }
            
            aep.a(couSubGroup);
        }

        /// <summary>
        /// Crea la fila de grupo con los valores de la fila para el grupo indicado
        /// </summary>
        /// <param name="row">Fila de origen</param>
        /// <param name="group">Grupo</param>
        /// <returns>Fila de grupo</returns>
        private Janusx CreateGroupRow(Janusx row, GridEXGroup group)
        {
            // Create group row
            Janusx result = new Janusx(null, -1, Janusd.c, true, null);
            // abc holds the group key used by the comparisons in a(Janusx) and a(GridEXGroup); abd
            // takes row.b(group).
            result.abc = row.a(group);
            result.abd = row.b(group);

            // Create a subgroup collection
            Janusan sts = new Janusan(result, null);
            // The child collection sorts rows added later only when the table has sort keys.
            sts.aes = Table.SortKeys.Count>0;

            result.a(sts);
            result.b(Table.ExpandedGroups);
            return result;
        }

        public void p()
        {
            rows.TrimToSize();
        }

        #endregion
        /// <summary>
        /// Renumbering costs one pass per insert or remove; rows whose ar() is another collection
        /// keep their aax.
        /// </summary>
        private void UpdateIndices() {
            for (int i = 0; i < rows.Count; i++) {
                Janusx couIndexed = (Janusx) rows[i];
                if (couIndexed.ar() == this)
                    couIndexed.aax = i;
            }
        }

        /// <summary>
        /// Prunes grouped collections depth first: each group row's child collection runs g()
        /// first, and the group row is kept only if its child collection still has rows, so emptied
        /// subgroups drop their group row at every level. Plain collections do nothing.
        /// </summary>
        internal void g()
        {
            if (aeq != null)
            {
                Janusan couSubGroup = new Janusan(aep, null);
                couSubGroup.aeq = aeq;
                Janusan sts;
                foreach (Janusx row in rows)
                {
                    
                    sts = row.e(0);
                    sts.g();

                    if (row.e(0).Count > 0) 
                        couSubGroup.d(row);
                }
                aep.a(couSubGroup);
            }
        }
        
    }

    internal partial class Januse : IComparer
    {
        /// <summary>
        /// Table whose SortKeys decide the order.
        /// </summary>
        internal GridEXTable a;
        int IComparer.Compare(object x, object y)
        {
            try
            {
                // Without sort keys, rows are ordered by their ad() values.
                if (a.SortKeys.Count == 0)
                {
                    IComparable c = ((Janusx)x).ad();
                    object y1 = ((Janusx)y).ad();
                    return c.CompareTo(y1);
                }
                GridEXRow couRow1 = ((Janusx)x).aao;
                GridEXRow couRow2 = ((Janusx)y).aao;
                int result = 0;
                // Keys are tried in order and the first non-zero result decides. If the first key
                // gives 0 and a Descending second key gives 2, Compare returns -2.
                foreach (GridEXSortKey sk in a.SortKeys)
                {
                    GridEXColumn col = sk.Column;
                    // Image columns never affect the order.
                    if(col.ColumnType == ColumnType.BoundImage)
						result = 0;
					else if(col.CompareTarget == CompareTarget.Value)
                    {
                       // Unbound columns have their values read from a GridEXRow built by GridEX.b
                       // and cached in aao, so each row is built at most once per sort.
                       if (!col.Bound)
                        {
                            if (couRow1 == null)
                            {
                                couRow1 = this.a.GridEX.b((Janusx) x);
                                ((Janusx)x).aao = couRow1;
                            }
                            if (couRow2 == null)
                            {
                                couRow2 = a.GridEX.b((Janusx)y);
                                ((Janusx)y).aao = couRow2;
                            }
                            result = col.a(couRow1.Cells[col.nu].Value, couRow2.Cells[col.nu].Value);
                        }
                        else
                            result = col.a(col.a((Janusx)x), col.a((Janusx)y));
                    }
                    else
                    {
                        // Text comparison always needs the built rows, cached the same way.
                        if (couRow1 == null)
                        {
                            couRow1 = a.GridEX.b((Janusx)x);
                            ((Janusx)x).aao = couRow1;
                        }
                        if (couRow2 == null)
                        {
                            couRow2 = a.GridEX.b((Janusx)y);
                            ((Janusx)y).aao = couRow2;
                        }
                        result = col.a(couRow1.Cells[col.nu].Text, couRow2.Cells[col.nu].Text);
                    }
                    if (result != 0)
                    {
                        if (sk.SortOrder == SortOrder.Descending)
                            return -result;
                        return result;
                    }
                }
                // All keys tied, so the result is 0.
                return result;
            }
            catch
            {
                // Any failure makes the pair compare equal instead of stopping the sort.
                return 0;
            }

        }
    }
}
