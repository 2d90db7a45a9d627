/*
 * Declares the enums and the struct shared across the viewer: size units, encryption direction,
 * dialog and search states, recognized file kinds, and a row record that holds a line both
 * unparsed and pre-split.
 */
#region Using Directives
using System;

using SyveNor;

#endregion

#pragma warning disable 1591

// ReSharper disable CheckNamespace

namespace HexViewer
{
    /// <summary>
    /// Each member's value is its size in bytes, so MegaByte equals 1024 KiloBytes.
    /// </summary>
    enum SizeUnits
    {
        Byte = 1,
        KiloByte = 1024,
        MegaByte = 1048576
    }

    enum EncryptionDecryptionAction
    {
        Encrypt,
        Decrypt
    }

    internal enum DialogStatus
    {
        Ready,
        OperationInProgress,
        CancelPending
    }
}

namespace SyveNor
{
    public enum KnownFileType
    {
        WindowsExecutable,
        Jpg1,
        Jpg2,
        Wav,
        Text,
        Binary,
        XML,
        MPEG3File,
        MP3File,
        WordDocument,
        ExcelFile,
        Unknown,
    }

    public struct RawListItem
    {
        public int RowNumber;
        public string unParsedLine;
        public string[] preParsedLine;
    }

    enum SearchStatus
    {
        Ready,
        InProGress,
        CompletedNoResults,
        CompletedWithResults
    }

}
