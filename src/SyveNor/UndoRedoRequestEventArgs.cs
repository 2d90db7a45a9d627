/*
 * Carries one undo/redo request: which undo or redo action applies to which ActionItem, plus a
 * writable ReturnedError slot for an exception; all three are plain get/set fields with no checks.
 */
using System;

namespace SyveNor
{
    /// <summary>
    /// Defines the argument of the UndoRedoRequested event.
    /// </summary>
    public class UndoRedoRequestEventArgs : EventArgs
    {
        private UndoRedoAction m_undoRedoAction;
        public UndoRedoAction UndoRedoAction
        {
            get
            {
                return m_undoRedoAction;
            }
            set
            {
                m_undoRedoAction = value;
            }
        }

        private ActionItem m_ActionItem;
        public ActionItem ActionItem
        {
            get
            {
                return m_ActionItem;
            }
            set
            {
                m_ActionItem = value;
            }
        }

        private Exception m_ReturnedError;
        /// <summary>
        /// The constructor never sets this, so it stays null until something assigns it.
        /// </summary>
        public Exception ReturnedError
        {
            get
            {
                return m_ReturnedError;
            }
            set
            {
                m_ReturnedError = value;
            }
        }
        /// <summary>
        /// Initializes the newly created instance of the class.
        /// </summary>
        /// <param name="undoRedoAction"></param>
        /// <param name="actionItem"></param>
        public UndoRedoRequestEventArgs(UndoRedoAction undoRedoAction, ActionItem actionItem)
        {
            // Both arguments are stored exactly as given, with no null check, so a null ActionItem
            // is kept as null.
            m_undoRedoAction = undoRedoAction;
            m_ActionItem = actionItem;
        }
    }
}
