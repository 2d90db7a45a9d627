/*
 * Serves an ObjectListView virtual list from an in-memory list of MatchFoundEventsArgs. The view
 * asks for the row count, the nth row and a row's index, and sorting reorders that list in place
 * through MasterListSorter. The last column and order used are kept so ReSort can apply them
 * again, for example after SetObjects swaps in a new list. A column whose header text is "Row" is
 * never sorted.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrightIdeasSoftware;
using HexViewer;

namespace SyveNor
{
    internal class ExampleVirtualDataSource : AbstractVirtualListDataSource
    {
        /// <summary>
        /// Stays null until Sort has been called with a column other than "Row", so ReSort does
        /// nothing before that.
        /// </summary>
        private OLVColumn m_LastSortedColumn;
        private SortOrder m_LastSortOrder;

        public SortOrder LastSortOrder
        {
            get
            {
                return m_LastSortOrder;
            }
            set
            {
                m_LastSortOrder = value;
            }
        }

        public OLVColumn LastSortColumn
        {
            get
            {
                return m_LastSortedColumn;
            }
            set
            {
                m_LastSortedColumn = value;
            }
        }

        /// <summary>
        /// Both the view's queries and Sort work on this reference directly, so sorting changes the
        /// caller's list too.
        /// </summary>
        private List<MatchFoundEventsArgs> Objects;

        public ExampleVirtualDataSource(VirtualObjectListView listView, List<MatchFoundEventsArgs> objectList)
            : base(listView)
        {
            this.Objects = objectList;
        }

        /// <summary>
        /// Only replaces the reference; the new list keeps its own order until ReSort or Sort runs.
        /// </summary>
        public void SetObjects(List<MatchFoundEventsArgs> objectList)
        {
            this.Objects = objectList;
        }

        /// <summary>
        /// Returns -1 when the model is not in the list, as List.IndexOf does.
        /// </summary>
        public override int GetObjectIndex(object model)
        {
            return this.Objects.IndexOf((MatchFoundEventsArgs)model);
        }

        public override object GetNthObject(int n)
        {
            // An empty list yields null rather than dividing by zero in the modulo below.
            if (this.Objects.Count == 0)
            {
                return null;
            }
            // The index wraps around the count, so with 3 entries n = 4 returns entry 1.
            return this.Objects[n % this.Objects.Count];
        }

        public override int GetObjectCount()
        {
            return this.Objects.Count;
        }

        public override void Sort(OLVColumn column, SortOrder order)
        {
            // The "Row" column is skipped, and the remembered column and order stay unchanged.
            if (column.Text != "Row")
            {
                this.LastSortColumn = column;
                this.LastSortOrder = order;
                // List.Sort is not stable, so entries with equal values may change their relative
                // order.
                this.Objects.Sort(new MasterListSorter(column, order));
            }
        }

        /// <summary>
        /// Reapplies the remembered column and order, so the current list shows the same ordering
        /// as before.
        /// </summary>
        public void ReSort()
        {
            if (this.LastSortColumn != null)
            {
                this.Sort(this.LastSortColumn, this.LastSortOrder);
            }
        }

        /// <summary>
        /// The library's default search reads each row's text through this source's GetNthObject.
        /// </summary>
        public override int SearchText(string value, int first, int last, OLVColumn column)
        {
            return AbstractVirtualListDataSource.DefaultSearchText(value, first, last, column, this);
        }
    }
}
