/*
 * Shows an ordered list of files in a data grid that the user can reorder, sort, add to and remove
 * from. The list itself is the FileInfoCollection stored under the "FileList" resource, and every
 * action edits that collection directly. Buttons, routed command bindings and keyboard handlers
 * all call the same MoveUp, MoveDown and RemoveSelected helpers. Drag and drop does two jobs:
 * files dropped in the FileDrop format are appended, while a row dragged within the grid is moved
 * to the row nearest the drop point. The field rowItem is set on mouse press, read by the drop
 * handler and cleared on mouse release.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SyveNor
{
  /// <summary>
  /// Interaction logic for OrderedFileListUserControl_WPF.xaml
  /// </summary>
  public partial class OrderedFileListSelectDialog : UserControl
  {
    public OrderedFileListSelectDialog()
    {
      InitializeComponent();
      // Subscribing keeps the button enabled states in step with the item count, and the direct
      // call then sets them for the starting count.
      FileInfoCollection.CollectionChanged += FileInfoCollection_CollectionChanged;
      OnCollectionChanged();
    }

    private void FileInfoCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      OnCollectionChanged();
    }
    private void OnCollectionChanged()
    {
      // Moving and sorting need at least two items and removing needs one, so with a single item
      // only Remove is enabled.
      buttonDown.IsEnabled = FileInfoCollection.Count > 1;
      buttonUp.IsEnabled = FileInfoCollection.Count > 1;
      buttonSort.IsEnabled = FileInfoCollection.Count > 1;
      buttonRemove.IsEnabled = FileInfoCollection.Count > 0;
    }
    public FileInfoCollection FileInfoCollection
    {
      get
      {
        // The `as` cast yields null if the resource is missing or of another type, and every
        // member here dereferences the result.
        return Resources["FileList"] as FileInfoCollection;
      } 
    }
    #region Button logic

    /*****************************************/
    /* Button logic */
    /*****************************************/

    private void buttonAdd_Click(object sender, RoutedEventArgs e)
    {
      FileInfoCollection.Add();
    }

    private void buttonUp_Click(object sender, RoutedEventArgs e)
    {
      MoveUp();
    }

    private void buttonDown_Click(object sender, RoutedEventArgs e)
    {
      MoveDown();
    }

    private void buttonSort_Click(object sender, RoutedEventArgs e)
    {
      FileInfoCollection.ToggleSort();
      // After the order is toggled, the first row is selected so there is always a visible
      // selection to move from.
      filesDataGrid.SelectedIndex = 0;
    }

    private void buttonRemove_Click(object sender, RoutedEventArgs e)
    {
      RemoveSelected();
    }

    #endregion Button logic
   
    #region Data grid logic
    /*****************************************/
    /* Data grid logic */
    /*****************************************/

    private void filesDataGrid_Loaded(object sender, RoutedEventArgs e)
    {
      filesDataGrid.SelectedIndex = 0;
    }

    private void filesDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Tab cycles the selection through the rows and wraps: with 3 rows and index 2 selected,
      // (2+1) % 3 = 0 selects the first row. With no selection, -1 + 1 gives 0. The key is not
      // marked handled, so normal Tab processing still follows.
      if (e.Key == Key.Tab && filesDataGrid.Items.Count > 0)
      {
        int next = filesDataGrid.SelectedIndex;
        ++next;
        next = next % filesDataGrid.Items.Count;
        filesDataGrid.SelectedIndex = next;
      }
    }

    private void filesDataGrid_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
    {
      // Turns a cell selection into a full row selection and moves keyboard focus into the row's
      // first focusable element. A row that is not realized gives null and is skipped.
      if (filesDataGrid.SelectedIndex != -1 && e.AddedCells.Count > 0)
      {
        DataGridRow row = GetRowItem(filesDataGrid.SelectedIndex);
        if (row != null)
        {
          row.IsSelected = true;
          row.Focus();
          row.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        }
      }
    }
    #endregion Data grid logic

    #region Command binding
    /*****************************************/
    /* Command Binding */
    /*****************************************/

    private void CommandBindingAddFiles_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private void CommandBindingMoveUp_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      // These checks count the grid's items rather than the collection, using the same thresholds
      // as the buttons: two for moving and sorting, one for removing.
      e.CanExecute = filesDataGrid.Items.Count > 1;
    }

    private void CommandBindingMoveDown_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = filesDataGrid.Items.Count > 1;
    }

    private void CommandBindingSortAscending_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = filesDataGrid.Items.Count > 1;
    }

    private void CommandBindingSortDescending_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = filesDataGrid.Items.Count > 1;
    }

    private void CommandBindingRemoveSelected_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = filesDataGrid.Items.Count >= 1;
    }

    private void CommandBindingRemoveAll_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = filesDataGrid.Items.Count >= 1;
    }

    private void CommandBindingAddFiles_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      FileInfoCollection.Add();
    }

    private void CommandBindingMoveUp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      MoveUp();
    }

    private void CommandBindngMoveDown_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      MoveDown();
    }

    private void CommandBindingSortAscending_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      FileInfoCollection.Sort(ListSortDirection.Ascending);
    }

    private void CommandBindingSortDescending_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      FileInfoCollection.Sort(ListSortDirection.Descending);
    }

    private void CommandBindingRemoveSelected_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      RemoveSelected();
    }

    private void CommandBindingRemoveAll_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
      FileInfoCollection.Clear();
    }
    #endregion Command binding

    #region Drag and drop logic
    /*****************************************/
    /* Drag and drop logic */
    /*****************************************/

    // row on which the mouse was pressed down
    private DataGridRow rowItem;
    /// <summary>
    /// Matches the signature of the GetPosition methods on mouse and drag event arguments, so one
    /// hit-test routine can serve both mouse-down and drop events.
    /// </summary>
    public delegate Point GetPosition(IInputElement element);

    private void filesDataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // The row under the pointer at press time is kept in rowItem so that the drop handler knows
      // which item is being dragged.
      int currentRowIndex = GetCurrentRowIndex(e.GetPosition);
      rowItem = currentRowIndex != -1 ? GetRowItem(currentRowIndex) : null;
      if (rowItem == null)
      {
        return;
      }

      var dataRow = (FileInfoDetails)rowItem.Item;
      if (dataRow == null)
      {
        return;
      }
      DragDropEffects dde = DragDropEffects.Move;
      // DoDragDrop blocks until the drag ends, and the drop handler runs inside it. Every press on
      // a row therefore starts a drag. If the drop was accepted, the dragged item is selected
      // again afterwards.
      if (DragDrop.DoDragDrop(this.filesDataGrid, dataRow, dde) != DragDropEffects.None)
      {
        filesDataGrid.SelectedItem = dataRow;
      }
    }

    private void filesDataGrid_Drop(object sender, DragEventArgs e)
    {
      // Files dropped from outside are checked first and appended. Only otherwise is the drop
      // treated as an internal row move.
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
        AddFilesFromArray(files);
        return;
      }
      if (rowItem == null)
      {
        return;
      }

      // The target is the row nearest the pointer, so a drop below the last row or between rows
      // still resolves to an index.
      int dropRowIndex = GetClosestRowIndex(e.GetPosition);
      FileInfoDetails fileDetails = (FileInfoDetails)rowItem.Item;
      if (fileDetails != null)
      { 
        // Removal happens before insertion, so the index refers to the list without the dragged
        // item. With A,B,C,D, dragging A onto C (index 2) gives B,C,D and then B,C,A,D.
        FileInfoCollection.Remove(fileDetails);
        FileInfoCollection.Insert(dropRowIndex, fileDetails);
        filesDataGrid.SelectedIndex = dropRowIndex;
        filesDataGrid.Focus();
      }
    }

    private void AddFilesFromArray(string[] files)
    {
      foreach ( string file in files)
      {
        FileInfoCollection.Add(file);
      }
      filesDataGrid.Focus();
      // The last row is selected because the added paths go to the end of the collection.
      filesDataGrid.SelectedIndex = filesDataGrid.Items.Count - 1;
    }
    #endregion Drag and drop

    #region Utility funtions
    bool GetMouseTargetRow(Visual theTarget, GetPosition position)
    {
      // The bounds of the row's visual descendants are taken in the row's own coordinates, and the
      // pointer is measured relative to the same row, so the two are comparable.
      Rect rect = VisualTreeHelper.GetDescendantBounds(theTarget);
      Point point = position((IInputElement)theTarget);
      return rect.Contains(point);
    }

    double GetMouseClosestRowDistance(Visual theTarget, GetPosition position)
    {
      Rect rect = VisualTreeHelper.GetDescendantBounds(theTarget);
      Point point = position((IInputElement)theTarget);
      // Each axis distance is zero when the point lies within the rectangle's span on that axis.
      // For a rectangle X 0..100, Y 0..20 and the point (50,35): distX = 0, distY = 15, so the
      // result is 15.
      double distX = point.X < rect.X ? rect.X - point.X : point.X > rect.X + rect.Width ? point.X - rect.X - rect.Width : 0;
      double distY = point.Y < rect.Y ? rect.Y - point.Y : point.Y > rect.Y + rect.Height ? point.Y - rect.Y - rect.Height : 0;
      return Math.Sqrt(distX * distX + distY * distY);
    }

    /// <summary>
    /// Returns null while containers are still being generated, or when the index has no realized
    /// row. Callers skip a null and scan on.
    /// </summary>
    private DataGridRow GetRowItem(int index)
    {
      // Until the generator reports all containers generated, no row container is looked up at
      // all.
      if (filesDataGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
      {
        return null;
      }
      // ContainerFromIndex gives null for rows that are not realized, for example those scrolled
      // out of view under virtualization.
      DataGridRow row = filesDataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
      return row;
    }

    private int GetCurrentRowIndex(GetPosition pos)
    {
      int curIndex = -1;
      // Returns the first realized row whose bounds contain the pointer, or -1 when none does.
      for (int i = 0; i < filesDataGrid.Items.Count; i++)
      {
        DataGridRow itm = GetRowItem(i);
        if (itm == null)
        {
          continue;
        }
        if (GetMouseTargetRow(itm, pos))
        {
          curIndex = i;
          break;
        }
      }
      return curIndex;
    }

    private int GetClosestRowIndex(GetPosition pos)
    {
      double minDistance = double.MaxValue;
      int closestIndex = -1;
      for (int i = 0; i <= filesDataGrid.Items.Count - 1; i++)
      {
        DataGridRow itm = GetRowItem(i);
        if (itm == null)
        {
          continue;
        }
        double distance = GetMouseClosestRowDistance(itm, pos);
        // The strict comparison keeps the earlier row on a tie. The result is -1 when no row is
        // realized.
        if ( distance < minDistance )
        {
          minDistance = distance;
          closestIndex = i;
        }
      }
      return closestIndex;
    }
    private void RemoveSelected()
    {
      // The selected value is cast to FileInfoDetails, so the grid's selected value must be the
      // item object itself.
      var row = filesDataGrid.SelectedValue;
      if (row != null)
      {
        int idx = filesDataGrid.SelectedIndex;
        FileInfoDetails fileDetails = (FileInfoDetails)row;
        FileInfoCollection.Remove(fileDetails);
        // Selection stays at the same index, clamped to the new last row. Removing index 2 of 3
        // leaves 2 items, so Math.Min(2, 1) selects index 1. An emptied list gives -1.
        filesDataGrid.SelectedIndex = Math.Min(idx, filesDataGrid.Items.Count - 1);
      }
    }

    private void MoveUp()
    {
      if (filesDataGrid.SelectedIndex == -1)
      {
        return;
      }
      int currentIndex = filesDataGrid.SelectedIndex;
      // Clamping at 0 means moving the top row up re-inserts it at the same place.
      int newIndex = Math.Max(0, currentIndex - 1);
      MoveUpDownCommonCode(currentIndex, newIndex);
    }

    private void MoveDown()
    {
      if (filesDataGrid.SelectedIndex == -1)
      {
        return;
      }
      int currentIndex = filesDataGrid.SelectedIndex;
      // Clamping at the last index means moving the bottom row down leaves the order unchanged.
      int newIndex = Math.Min(filesDataGrid.Items.Count - 1, currentIndex + 1);
      MoveUpDownCommonCode(currentIndex, newIndex);
    }

    private void MoveUpDownCommonCode(int currentIndex, int newIndex)
    {
      // The item is read from the row container, so an unrealized selected row is not moved, but
      // the grid still takes focus.
      DataGridRow itmCur = GetRowItem(currentIndex);
      if (itmCur != null)
      {
        ChangeObjectPosition((FileInfoDetails)itmCur.Item, newIndex);
      }
      filesDataGrid.Focus();
    }

    private void ChangeObjectPosition(FileInfoDetails fileDetails, int newPosition)
    {
      // With A,B,C, moving B from index 1 to index 0 gives A,C after removal and then B,A,C after
      // insertion.
      FileInfoCollection.Remove(fileDetails); // remove item at old index first
      FileInfoCollection.Insert(newPosition, fileDetails);
      filesDataGrid.SelectedIndex = newPosition;
    }
    #endregion Utility functions

    private void filesDataGrid_PreviewKeyUp(object sender, KeyEventArgs e)
    {
    }

    private void filesDataGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Clearing the pressed row means a later drop that did not start from a press in this grid
      // is ignored by the move logic.
      this.rowItem = null;
    }
  }
}
