namespace SyveNor
{
    /* VBAProject dir stream*/
    public class DecodedDirStream
    {
        /// <summary>
        /// These fields hold values decoded from the decompressed dir stream, and a field stays at
        /// its default when no value was set for it.
        /// </summary>
        public SysKinds SysKind;                // specifies the platform for which the VBAProject is created.
        public int CodePage;                    // specifies the code page used to store VBAProject item names.
        public string ProjectName;              // specifies a VBAProject name.
        public string ProjectDocString;         // specifies a descriptive string for the VBAProject.
        public string ProjectHelpPath1;         // specifies the path of the VBAProject help file.
        public string ProjectHelpPath2;         // specifies an alternative path, in a platform locale encoding, for the VBAProject help file.
        /// <summary>
        /// HelpContext is an identifier within the help file given by the help path fields.
        /// </summary>
        public int HelpContext;                 // specifies the VBAProject help topic Identifier in the Help file.
        public int VersionMajor;                // specifies the major version number.
        public int VersionMinor;                // specifies the minor version number.
        public string ProjectConstants;         // specifies the VBAProject conditional compilation statement.
    }
}
