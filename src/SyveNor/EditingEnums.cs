namespace SyveNor
{
    /// <summary>
    /// How a byte of the edited document came to be; the hex view colours each kind (Settings).
    /// </summary>
    public enum ByteType
    {
        Unchanged,
        Overwritten,
        Inserted
    }

    public enum ActionType
    {
        Insert,
        Remove,
        Replace
    }

    public enum UndoRedoAction
    {
        Undo,
        Redo
    }

    /// <summary>
    /// Where the bytes of one block live: in a byte array or in a memory-mapped stream.
    /// </summary>
    public enum DataLocation
    {
        Memory,
        MMS
    }

    /// <summary>
    /// What the first block of the document came from, which decides what Save and Flush write.
    /// </summary>
    public enum MainObjectType
    {
        None,
        Memory,
        File,
        MMS
    }
}
