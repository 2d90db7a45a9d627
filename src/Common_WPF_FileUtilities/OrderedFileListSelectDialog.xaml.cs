/*
 * A WPF user control that keeps an ordered list of file entries in a FileInfoCollection, taken
 * from the control's resources under "FileList" and shown in filesDataGrid. Buttons and routed
 * command bindings mostly call the same helpers (MoveUp, MoveDown, RemoveSelected, and the
 * collection's Add, Sort and Clear). Files dropped from outside are appended. Dragging a row
 * inside the grid reorders it, with the dragged row held in rowItem from mouse-down until
 * mouse-up. After each collection change, the buttons are enabled or disabled by item count.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using Microsoft.Win32;
using System.Collections.Specialized;
using System.ComponentModel;

using SyveNor;


namespace Common_WPF_FileUtilities
{
	/// <summary>
	/// Interaction logic for OrderedFileListSelectDialog.xaml
	/// </summary>
	public partial class OrderedFileListSelectDialog : UserControl
	{

		public OrderedFileListSelectDialog()
		{
			InitializeComponent();
 
			// Subscribing here keeps the button states set by OnCollectionChanged in step with
			// every later add, remove or clear.
			FileInfoCollection.CollectionChanged +=
			    new System.Collections.Specialized.NotifyCollectionChangedEventHandler(FileInfoCollection_CollectionChanged);

			// Called once directly because no change event has fired yet, so the buttons start in
			// the right state for whatever the collection already holds.
			OnCollectionChanged();
		}


		private void FileInfoCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
            OnCollectionChanged();
		}


        private void OnCollectionChanged()
        {
            // Reordering and sorting need at least two entries, while removing needs one; with a
            // single file only Remove is enabled.
            buttonDown.IsEnabled = (FileInfoCollection.Count > 1);
            buttonUp.IsEnabled =  (FileInfoCollection.Count > 1);
            buttonSort.IsEnabled = (FileInfoCollection.Count > 1);
            buttonRemove.IsEnabled = (FileInfoCollection.Count > 0);        
        }


		public FileInfoCollection FileInfoCollection
		{
			get
			{
				// The as-cast yields null if the resource is not a FileInfoCollection, and the
				// callers use the result without a check.
				return this.Resources["FileList"] as FileInfoCollection;
			}
		}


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
            // After the order flips, selection is reset to the first row.
            filesDataGrid.SelectedIndex = 0;
        }

		private void buttonRemove_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelected();
		}


        private void filesDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            filesDataGrid.SelectedIndex = 0;
        }


        private void filesDataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab cycles the selection through the rows and wraps: with 3 items and index 2, (2 +
            // 1) % 3 = 0, and with no selection -1 becomes 0. The event is not marked handled.
            if (e.Key == Key.Tab && filesDataGrid.Items.Count > 0)
            {
                int i = filesDataGrid.SelectedIndex;
                i = (i + 1) % (filesDataGrid.Items.Count);
                filesDataGrid.SelectedIndex = i;
            }
        }


        private void filesDataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Acts only when something is selected and cells were added, ignoring changes that
            // only deselect.
            if (filesDataGrid.SelectedIndex != -1 && e.AddedCells.Count > 0)
            {
                // This next code need for auto scroll when navigate through keyboard
                DataGridRow row = GetRowItem(filesDataGrid.SelectedIndex);
                if (row != null)
                {
                    // Marking the container selected and moving focus to its first focusable child
                    // keeps keyboard focus on the selected row.
                    row.IsSelected = true;
                    row.Focus();
                    row.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                }
            }
        }


		private void CommandBindingAddFiles_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }


		private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // These checks use the same thresholds as OnCollectionChanged but read the grid's item
            // count, not the collection's.
            e.CanExecute = (filesDataGrid.Items.Count > 1);
        }


		private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (filesDataGrid.Items.Count > 1);
        }


		private void CommandBindingSortAscending_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (filesDataGrid.Items.Count > 1);
        }


		private void CommandBindingSortDescending_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (filesDataGrid.Items.Count > 1);
        }

 
		private void CommandBindingRemoveSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Removing one entry or all entries needs at least one row.
            e.CanExecute = (filesDataGrid.Items.Count >= 1);
        }

		private void CommandBindingRemoveAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (filesDataGrid.Items.Count >= 1);
        }


		private void CommandBindingAddFiles_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            FileInfoCollection.Add();
		}


		private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MoveUp();
		}


		private void CommandBindngMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MoveDown();
        }


		private void CommandBindingSortAscending_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command sorts use an explicit direction, whereas the Sort button calls
            // ToggleSort.
            FileInfoCollection.Sort(ListSortDirection.Ascending);
        }


        private void CommandBindingSortDescending_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            FileInfoCollection.Sort(ListSortDirection.Descending);
        }


        private void CommandBindingRemoveSelected_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveSelected();
        }


		private void CommandBindingRemoveAll_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            FileInfoCollection.Clear();
        }


		/// <summary>
		/// Row under the pointer at left-button-down. The Drop handler reads it to find the item
		/// being moved, and mouse-up clears it.
		/// </summary>
		private DataGridRow rowItem;


        /// <summary>
        /// Matches the signature of MouseEventArgs.GetPosition and DragEventArgs.GetPosition, so
        /// the hit-testing helpers accept either event's method group.
        /// </summary>
        public delegate Point GetPosition(IInputElement element);

        #region Row Drag and Drop
		
		private void filesDataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var currentRowIndex = GetCurrentRowIndex(e.GetPosition); // get the index
            rowItem = currentRowIndex != -1 ? GetRowItem(currentRowIndex) : null; // get the item
            if (rowItem == null) return; // if not is on some item then return
 
            // get the data for that item
            FileInfoDetails mouseDownItemData = (FileInfoDetails)rowItem.Item;
            if (mouseDownItemData == null) return; // if no data for the item then return
 
            // and the drag effect
            DragDropEffects dragEffect = DragDropEffects.Move;
 
            // set up the drag drop
            DragDropEffects dde = DragDrop.DoDragDrop(filesDataGrid, mouseDownItemData, dragEffect);
            // DoDragDrop returns only after the drop finishes, so the Drop handler has already
            // run; a result other than None re-selects the dragged item.
            if (dde != DragDropEffects.None)
            {
                // set the current selected item - this will do the selection change
				filesDataGrid.SelectedItem = mouseDownItemData;
            }
        }

		private void filesDataGrid_Drop(object sender, DragEventArgs e)
			{
				// External file drops are checked first. Otherwise the drop counts as a row move
				// only if a drag started on a row of this grid.
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
					AddFilesFromArray(files);
				}
				else if (rowItem != null)
				{
					// The target is the row nearest the pointer, so a drop in a gap or below the
					// last row still maps to a row index.
					int closestRowIndex = GetClosestRowIndex(e.GetPosition);
					FileInfoDetails mouseDownItemData = (FileInfoDetails)rowItem.Item;
					if (mouseDownItemData != null)
					{
						// Removing before inserting: in a 5-item list, dragging index 0 to nearest
						// row 3 leaves 4 items, then inserts at 3, so the item ends at position 3.
						FileInfoCollection.Remove(mouseDownItemData);
						FileInfoCollection.Insert(closestRowIndex, mouseDownItemData);
						filesDataGrid.SelectedIndex = closestRowIndex;
						filesDataGrid.Focus();
					}
				}
			}

			private void AddFilesFromArray(string[] files)
			{
				foreach (string s in files)
				{
					FileInfoCollection.Add(s);
				}
				
				filesDataGrid.Focus();
				// Selects the last row, which holds the last file just appended.
				filesDataGrid.SelectedIndex = filesDataGrid.Items.Count - 1;
			}

            private bool GetMouseTargetRow(Visual theTarget, GetPosition position)
			{
			    Rect rect = VisualTreeHelper.GetDescendantBounds(theTarget);
			    // The bounds are in the row's own coordinates and the pointer is measured relative
			    // to the same row, so Contains tells whether the pointer is over it.
			    return rect.Contains(position((IInputElement)theTarget));
			}
 
			private double GetMouseClosestRowDistance(Visual theTarget, GetPosition position)
			{
			    Rect rect = VisualTreeHelper.GetDescendantBounds(theTarget);
			    Point point  = position((IInputElement)theTarget);
                // dx and dy are zero when the point lies within the rectangle on that axis,
                // otherwise the gap to the nearer edge. With rect X 0..100 and Y 0..20, point (50,
                // 30) gives dx 0, dy 10 and distance 10.
                double dx = (point.X < rect.X) ? rect.X - point.X : ((point.X > rect.X + rect.Width) ? point.X - rect.X - rect.Width : 0);
                double dy = (point.Y < rect.Y) ? rect.Y - point.Y : ((point.Y > rect.Y + rect.Height) ? point.Y - rect.Y - rect.Height : 0);
                return Math.Sqrt(dx*dx + dy*dy);
			}
 
			private DataGridRow GetRowItem(int index)
			{
			    // Returns null until the generator has finished, and also for rows with no
			    // realized container.
			    if (filesDataGrid.ItemContainerGenerator.Status !=
			           System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
			           return null;
			    return filesDataGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
			}
 
			private int GetCurrentRowIndex(GetPosition pos)
			{
			    int curIndex = -1;
			    for (int i = 0; i < filesDataGrid.Items.Count; i++)
			    {
			          DataGridRow itm = GetRowItem(i);
			          // Rows without a container are skipped. If the pointer is
			          // over no generated row, the result is -1.
			          if (itm == null)
			               continue;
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
			    // Linear scan keeping the strictly smallest distance, so ties go to the lower
			    // index. The result stays -1 if no row has a container.
			    double minimal = double.MaxValue;
			    int closestRowIndex = -1;
			    for (int i = 0; i <= filesDataGrid.Items.Count - 1; i++)
			    {
			        DataGridRow itm = GetRowItem(i);
			        if (itm == null)
			              continue;
			        double closenessOfThisRow = GetMouseClosestRowDistance(itm, pos);
			        if (closenessOfThisRow < minimal)
			        {
			            minimal = closenessOfThisRow;
			            closestRowIndex = i;
			        }
			    }
			    return closestRowIndex;
			}


		#endregion


        private void RemoveSelected()
        {
            // The cast below treats SelectedValue as the selected FileInfoDetails item.
            object selectedItemObj = filesDataGrid.SelectedValue;
            if (selectedItemObj != null)
            {
                int oldIndex = filesDataGrid.SelectedIndex;
                FileInfoDetails aFileItem = (FileInfoDetails)selectedItemObj;
                FileInfoCollection.Remove(aFileItem);
                // Keeps the selection at the same position, clamped to the new last row: removing
                // index 4 of 5 selects 3, and removing the only item gives -1.
                filesDataGrid.SelectedIndex = Math.Min(oldIndex, filesDataGrid.Items.Count - 1);
            }
        }


        #region MoveUpDown

		private void MoveUp()
        {
            if (filesDataGrid.SelectedIndex == -1) return;

            int currentIndex = filesDataGrid.SelectedIndex;
            // At index 0, newIndex stays 0, so the item is removed and reinserted where it was.
            int newIndex = Math.Max(0, currentIndex - 1);
            MoveUpDownCommonCode(currentIndex, newIndex);
        }

		private void MoveDown()
        {
            if (filesDataGrid.SelectedIndex == -1) return;

            int currentIndex = filesDataGrid.SelectedIndex;
            // At the last index, newIndex is clamped to Count - 1, so the item stays in place.
            int newIndex = Math.Min(filesDataGrid.Items.Count - 1, currentIndex + 1);
            MoveUpDownCommonCode(currentIndex, newIndex);
        }

        private void MoveUpDownCommonCode(int currentIndex, int newIndex)
        {
            // The item is read through its row container. If that row is not generated, nothing
            // moves, but focus still returns to the grid.
            DataGridRow currentItem = GetRowItem(currentIndex);
            if (currentItem != null)
            {
                ChangeObjectPosition((FileInfoDetails)currentItem.Item, newIndex);
            }
            filesDataGrid.Focus();
        }


        private void ChangeObjectPosition(FileInfoDetails fileDetails, int newPosition)
        {
            // Inserts into the list after the removal: moving from 2 to 3 places the item after
            // its former next neighbour, and from 2 to 1 before its former previous neighbour.
            FileInfoCollection.Remove(fileDetails);
            FileInfoCollection.Insert(newPosition, fileDetails);
            filesDataGrid.SelectedIndex = newPosition;
        }

        #endregion


        private void filesDataGrid_PreviewKeyUp(object sender, KeyEventArgs e)
        { }
		
		private void filesDataGrid_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing here means a later drop that did not start as a row drag in this grid is
            // not treated as a reorder.
            rowItem = null;
        }

	}
}
