/*
 * Serves an ObjectListView virtual list from a caller-supplied list of exceptions, answering
 * index, count and nth-row queries directly against that list. Sorting reorders the shared list in
 * place through MasterListSorter. The column and order are remembered so that ReSort can reapply
 * them after the list's contents change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrightIdeasSoftware;
using System.Collections;

namespace HexViewer
{
  internal class ExampleVirtualDataSource : AbstractVirtualListDataSource
  {
    OLVColumn m_LastSortedColumn;
    SortOrder m_LastSortOrder;

    public System.Windows.Forms.SortOrder LastSortOrder
    {
      get { return m_LastSortOrder; }
      set { m_LastSortOrder = value; }
    }

    public BrightIdeasSoftware.OLVColumn LastSortColumn
    {
      get { return m_LastSortedColumn; }
      set { m_LastSortedColumn = value; }
    }

    List<System.Exception> Objects = null;

    public ExampleVirtualDataSource(VirtualObjectListView listView, List<System.Exception> objectList) : base(listView) {
      Objects = objectList;
    }

    public override int GetObjectIndex(object model)
    {
      // Returns -1 when the model is not in the list.
      return Objects.IndexOf((System.Exception)model);
    }

    public override object GetNthObject(int n)
    {
      // The modulo wraps indexes past the end: with 5 items, n = 7 returns item 2. An empty list
      // makes the modulo throw.
      return Objects[n % Objects.Count];
    }

    public override int GetObjectCount()
    {
      return Objects.Count;
    }

    public override void Sort(OLVColumn column, SortOrder order)
    {
      // The column titled "Row" is ignored, which leaves both the list order and the remembered
      // sort unchanged.
      if (column.Text != "Row")
      {
        LastSortColumn = column; LastSortOrder = order;
        Objects.Sort(new MasterListSorter(column, order));
      }
    }

    public void ReSort()
    {
      // Does nothing until Sort has run on some column other than "Row".
      if (LastSortColumn != null) Sort(LastSortColumn, LastSortOrder);
    }

    public override int SearchText(string value, int first, int last, OLVColumn column)
    {
      return AbstractVirtualListDataSource.DefaultSearchText(value, first, last, column, this);
    }
  }

  internal class MasterListSorter : Comparer<System.Exception>
  {
    OLVColumn column;
    SortOrder sortOrder;

    public MasterListSorter(OLVColumn col, SortOrder order)
    {
      column = col;
      sortOrder = order;
    }

    public override int Compare(System.Exception x, System.Exception y)
    {
      IComparable comparable1 = this.column.GetValue(x) as IComparable;
      IComparable comparable2 = this.column.GetValue(y) as IComparable;

      int result = 0;
      // Values that are null or not IComparable sort before comparable ones when ascending, and
      // two such values count as equal.
      if (comparable1 == null || comparable2 == null)
      {
        if (comparable1 == null && comparable2 == null)
          result = 0;
        else if (comparable1 != null)
          result = 1;
        else
          result = -1;
      }
      else
        result = comparable1.CompareTo(comparable2);
      // Any order other than Ascending, including None, negates the result and so sorts
      // descending.
      if (this.sortOrder != SortOrder.Ascending)
        return -result;
      else
        return result;
    }
  }
}
