namespace SyveNor
{
    /// <summary>
    /// The per-user folders the program keeps its data in; Utils.getStoragePath maps each member
    /// to one folder under the user's application-data folder.
    /// </summary>
    public enum WorkPath
    {
        Settings,
        AppDataPerUser,
        Log,
        WorkingSet,
        WorkingSet_Undo,
        Storage = WorkingSet_Undo,
        eDetachedLocalStorage = WorkingSet_Undo,
        MapDefinitions
    }
}
