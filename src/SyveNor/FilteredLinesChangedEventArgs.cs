/*
 * Carries a filter description, a flag for whether a filter is applied and a filtered-line count,
 * all fixed at construction and exposed read-only to event handlers.
 */
using System;

namespace SyveNor
{
  public class FilteredLinesChangedEventArgs : EventArgs
  {
    private string m_Description;
    private bool m_isFilterApplied;
    private int m_FilteredLinesCount;
    public FilteredLinesChangedEventArgs(string Description, bool isFilterApplied, int FilteredLinesCount)
    {
      this.m_Description = Description;
      this.m_isFilterApplied = isFilterApplied;
      this.m_FilteredLinesCount = FilteredLinesCount;
    }

    public string Description
    {
      get { return m_Description; }

    }

    public bool IsFilterApplied
    {
      get { return m_isFilterApplied; }

    }

    public int FilteredLinesCount
    {
      get { return m_FilteredLinesCount; }

    }
  }
}
