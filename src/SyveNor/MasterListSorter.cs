/*
 * Supplies the comparison ExampleVirtualDataSource.Sort uses, reading each entry's value through
 * the column. A value that is not IComparable is treated like null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrightIdeasSoftware;
using HexViewer;

namespace SyveNor
{
    // Compares two entries by the value of the given column, honouring the sort order
    internal class MasterListSorter : Comparer<MatchFoundEventsArgs>
    {
        private OLVColumn column;
        private SortOrder sortOrder;

        public MasterListSorter(OLVColumn col, SortOrder order)
        {
            this.column = col;
            this.sortOrder = order;
        }

        public override int Compare(MatchFoundEventsArgs x, MatchFoundEventsArgs y)
        {
            int result;

            // The "as" cast makes any value that does not implement IComparable null here, so it
            // sorts with nulls.
            IComparable xValue = column.GetValue(x) as IComparable;
            IComparable yValue = column.GetValue(y) as IComparable;

            // When ascending, null comes before a value: x null and y 5 gives -1, and two nulls
            // are equal.
            if (xValue == null || yValue == null)
            {
                if (xValue == null && yValue == null)
                {
                    result = 0;
                }
                else if (xValue != null)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            else
            {
                result = xValue.CompareTo(yValue);
            }

            // Any order other than Ascending, including None, negates the result, so descending
            // also puts nulls last.
            if (sortOrder == SortOrder.Ascending)
            {
                return result;
            }
            else
            {
                return -result;
            }
        }
    }
}
