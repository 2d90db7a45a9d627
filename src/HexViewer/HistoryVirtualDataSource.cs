using System;
using System.Collections.Generic;
using BrightIdeasSoftware;
using System.Windows.Forms;
using SyveNor;
using static SyveNor.WindowsNativeAPI;

namespace HexViewer
{
    class HistoryVirtualDataSource : AbstractVirtualListDataSource
    {
        OLVColumn m_LastSortedColumn;
        SortOrder m_LastSortOrder;

        public SortOrder LastSortOrder
        {
            get { return m_LastSortOrder; }
            set { m_LastSortOrder = value; }
        }

        public OLVColumn LastSortColumn
        {
            get { return m_LastSortedColumn; }
            set { m_LastSortedColumn = value; }
        }

        List<SyveNor.ActionItem> m_Objects;

        public HistoryVirtualDataSource(VirtualObjectListView listView, List<SyveNor.ActionItem> objectList)
            : base(listView)
        {
            m_Objects = objectList;
        }

        public void AppendObject(ActionItem actionItem)
        {
            m_Objects.Add(actionItem);
        }

        public void SetObjects(List<ActionItem> objectList)
        {
            m_Objects = objectList;
        }

        public override int GetObjectIndex(object model)
        {
            return m_Objects.IndexOf((ActionItem)model);
        }

        public override object GetNthObject(int n)
        {
            // Note: we do a modulo N on the requested index
            return this.m_Objects[n % this.m_Objects.Count];
        }

        public List<ActionItem> Objects
        {
            get { return m_Objects; }
            set { m_Objects = value; }
        }

        #region IVirtualListDataSource Members

        public override int GetObjectCount()
        {
            return this.m_Objects.Count;
        }

        // Sorting is not supported for the history list
#if !__old__
        public override void Sort(OLVColumn column, SortOrder order)
        {
        }

        public void ReSort()
        {
            if (LastSortColumn != null)
            {
                Sort(LastSortColumn, LastSortOrder);
            }
        }
#endif
        public override int SearchText(string value, int first, int last, OLVColumn column)
        {
            return AbstractVirtualListDataSource.DefaultSearchText(value, first, last, column, this);
        }

        #endregion
    }
    /// <summary>
    /// A Comparer for action items
    /// </summary>
    class HistoryMasterListSorter : Comparer<ActionItem>
    {
        /// <summary>
        /// Create a HistoryMasterListSorter sorter that will sort the list
        /// by the values in the given column using the given sort order.
        /// </summary>
        public HistoryMasterListSorter(OLVColumn col, SortOrder order)
        {
            this.column = col;
            this.sortOrder = order;
        }
        private OLVColumn column;
        private SortOrder sortOrder;

        /// <summary>
        /// Compare the two action items
        /// </summary>
        public override int Compare(ActionItem x, ActionItem y)
        {
            // We cast to IComparable because we know that ObjectListView will only
            // sort on columns whose values implement that interface.
            IComparable xValue = this.column.GetValue(x) as IComparable;
            IComparable yValue = this.column.GetValue(y) as IComparable;

            // Handle nulls. Null values come last
            int compareResult;
            if (xValue == null || yValue == null)
            {
                if (xValue == null && yValue == null)
                    compareResult = 0;
                else if (xValue != null)
                    compareResult = 1;
                else
                    compareResult = -1;
            }
            else
                compareResult = xValue.CompareTo(yValue);

            if (this.sortOrder == SortOrder.Ascending)
                return compareResult;
            else
                return 0 - compareResult;
        }
    }
}
