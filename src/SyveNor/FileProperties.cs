/*
 * Collects a file's metadata for display and editing in a property grid: size, name, path,
 * timestamps and attribute flags, plus a detected content type and any tag data a parser could
 * read. Each constructor works either from a FileAttrFromAPI or from a FileInfo and stores exactly
 * one of the two. Every later getter or setter for dates and attributes goes through whichever one
 * is held. The content type comes from comparing the stream's first bytes with the static
 * signature table. JPG types lead to image info; any other type tries ID3, then ASF only when no
 * ID3 tag was found, then RIFF only when no ASF object was built. Equality and hashing use only
 * the creation time captured at construction.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Permissions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Tags.ID3;
using Tags.ASF;
using gma.Drawing.ImageInfo;
using LogServices;

namespace SyveNor
{
  public class FileProperties : IEquatable<FileProperties>
  {
    #region private instance variables
    /// <summary>
    /// Snapshot values taken in the constructor. The date and attribute properties below read the
    /// info object instead, so these fields can differ from them after a later change.
    /// m_CreatedDate alone decides equality and the hash code.
    /// </summary>
    private DateTime m_CreatedDate;
    private long m_Size;
    private string m_Name;
    private string m_Path;
    private string m_DirectorName;
    private DateTime m_LastAccessTime;
    private DateTime m_LastWriteTime;
    private FileAttributes m_Attributes;

    /// <summary>
    /// After either constructor, exactly one of these two is non-null. FileInfoDataStream is tested
    /// first wherever the code chooses between them.
    /// </summary>
    private FileInfo FileInfoDataStream;
    private FileAttrFromAPI FileInfoAlternateDataStream;

    private Info m_imageInfo;

    private ID3Info m_Id3;
    private ASFTagInfo m_ASF;

    /// <summary>
    /// Filled only when no ID3 tag was found, no ASF object was built and the RIFF parser
    /// succeeded; otherwise it stays null.
    /// </summary>
    private Dictionary<string, RIFFPropertyFullInfo> m_RIFF;

    #endregion

    #region Public Methods
    public Dictionary<string, RIFFPropertyFullInfo> RIFFProps
    {
      get { return m_RIFF; }
      set { m_RIFF = value; }
    }

    public ASFTagInfo ASF
    {
      get { return m_ASF; }
      set { m_ASF = value; }
    }

    public ID3Info Id3
    {
      get { return m_Id3; }
      set { m_Id3 = value; }
    }

    public OleFileProperties OLeDocument
    {
      get { return m_ofp; }
      set { m_ofp = value; }
    }

    public Info ImageInfo
    {
      get { return m_imageInfo; }
      set { m_imageInfo = value; }
    }

    #region Handling Known File types
    /// <summary>
    /// Set by the constructors from CheckFileSignature. It stays Unknown when detection throws, or,
    /// in the FileInfo constructor, when the file is empty.
    /// </summary>
    private KnownFileType m_KnownFileType = KnownFileType.Unknown;
    public KnownFileType KnownFileType
    {
      get { return m_KnownFileType; }
      set { m_KnownFileType = value; }
    }

    /// <summary>
    /// Shared by all instances and replaceable through the public setter, so a change affects every
    /// later detection. Each entry maps a type to its leading bytes.
    /// </summary>
    private static Dictionary<KnownFileType, KnownFileTypeIentifier> m_KnownFileSignatures;
    public static Dictionary<KnownFileType, KnownFileTypeIentifier> KnownFileSignatures
    {
      get { return FileProperties.m_KnownFileSignatures; }
      set { FileProperties.m_KnownFileSignatures = value; }
    }

    /// <summary>
    /// Unknown is added last. Its empty signature matches any header in both comparison helpers, so
    /// whenever that entry is reached it returns Unknown.
    /// </summary>
    static FileProperties()
    {
      m_KnownFileSignatures = new Dictionary<KnownFileType, KnownFileTypeIentifier>();

      var item = new KnownFileTypeIentifier();
      item.Signature = new byte[] { (byte)'M', (byte)'Z', 0x90 };
      item.Description = "Windows executable";
      m_KnownFileSignatures.Add(KnownFileType.WindowsExecutable, item);

      item = new KnownFileTypeIentifier();
      item.Signature = new byte[] { 0xFF, 0xD8, 0xFF, 0xE1 };
      item.Description = "Generic 1 JPG";
      m_KnownFileSignatures.Add(KnownFileType.Jpg1, item);

      item = new KnownFileTypeIentifier();
      item.Signature = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 };
      item.Description = "Generic 2 JPG";
      m_KnownFileSignatures.Add(KnownFileType.Jpg2, item);

      item = new KnownFileTypeIentifier();
      item.Signature = new byte[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' };
      item.Description = "Wave Audio File";
      m_KnownFileSignatures.Add(KnownFileType.Wav, item);

      item = new KnownFileTypeIentifier();
      item.Signature = new byte[] { };
      item.Description = "Unknown File Format";
      m_KnownFileSignatures.Add(KnownFileType.Unknown, item);
    }
    #endregion
    #endregion

    #region Private Methods
    /// <summary>
    /// Starts as an empty instance. Only the FileInfo constructor replaces it, with the caller's
    /// object, which may be null.
    /// </summary>
    private OleFileProperties m_ofp = new OleFileProperties();

    /// <summary>
    /// Turns one attribute bit on (OR) or off (AND with the complement) on the held info object and
    /// writes the result back. Example: with attributes ReadOnly|Archive, Attribute = ReadOnly and
    /// value false, only Archive is left. Failures are shown in a message box and not rethrown, so
    /// the property setters that call this never see an exception.
    /// </summary>
    private void setFileAttribute(FileAttributes Attribute, bool value)
    {
      try
      {
        if (FileInfoDataStream != null)
        {
          if (value)
            FileInfoDataStream.Attributes = Attribute | FileInfoDataStream.Attributes;
          else
            FileInfoDataStream.Attributes =  FileInfoDataStream.Attributes & ~Attribute;
        }
        else if (FileInfoAlternateDataStream != null)
        {
          if (value)
            FileInfoAlternateDataStream.Attributes = Attribute | FileInfoAlternateDataStream.Attributes;
          else
            FileInfoAlternateDataStream.Attributes = FileInfoAlternateDataStream.Attributes & ~Attribute;
        }
      }
      catch (Exception err)
      {
        MessageBox.Show("Cannot modify File Attribte of the file: " + err.Message, "Cannot modify file property", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// Builds the properties of an alternate data stream. fileInfo is used as given or created from
    /// fileName, and the same Stream is handed to signature detection and to each tag parser in
    /// turn. Signature, ASF and RIFF failures are swallowed and ID3 failures are logged, so a
    /// partly readable stream still yields an object.
    /// </summary>
    public FileProperties(string fileName, FileAttrFromAPI fileInfo, VeryGenericStream Stream)
    {
      FileInfoDataStream = null;
      if (fileInfo == null) 
        FileInfoAlternateDataStream = new FileAttrFromAPI(fileName);
      else
        FileInfoAlternateDataStream = fileInfo;
      m_Size = FileInfoAlternateDataStream.Length;
      // Splits at the last backslash: C:\dir\a.mp3 gives Name a.mp3 and Path C:\dir. A name with
      // no backslash keeps Path empty.
      var pos = fileName.LastIndexOf('\\');
      if (pos > -1)
      {
        m_Name = fileName.Substring(pos + 1);
        m_Path = fileName.Substring(0, pos);
      }

      else
      {
        m_Name = fileName;
        m_Path = "";
      }

      m_CreatedDate = FileInfoAlternateDataStream.CreationTime;
      m_DirectorName = FileInfoAlternateDataStream.DirectoryName;

      m_LastAccessTime = FileInfoAlternateDataStream.LastAccessTime;
      m_LastWriteTime = FileInfoAlternateDataStream.LastWriteTime;
      m_Attributes = FileInfoAlternateDataStream.Attributes;

      m_KnownFileType = KnownFileType.Unknown;
      // Detection goes through a local variable so that an exception leaves the type at Unknown.
      var kft = KnownFileType.Unknown;
      try
      {
        kft = CheckFileSignature(Stream);
      }
      catch
      {
      }
      m_KnownFileType = kft;

      switch (this.KnownFileType)
      {
        case KnownFileType.Jpg1:
        case KnownFileType.Jpg2:
          {
            // The image is read through AlternateDataStreamInfo rather than Stream. Nothing here
            // catches exceptions, so a failure while opening or parsing it leaves the constructor
            // with that exception.
            var ai = new AlternateDataStreamInfo(fileName);
            var stream = ai.OpenRead();
            m_imageInfo = new Info(stream);
            stream.Close();
            break;
          }
        default:
          try
          {
            m_Id3 = new ID3Info(Stream);
          }
          catch (Exception err)
          {
            LogServices.Log.LogThis("Error getting ID3 Properties: " + err.Message, LogServices.eloglevel.info);
          }

          // Falls back to ASF when ID3 parsing threw (m_Id3 null) or found neither a v1 nor a v2
          // tag. && binds tighter than ||, so this reads as null OR (no v1 AND no v2).
          if (m_Id3 == null || !m_Id3.ID3v1Info.HaveTag && !m_Id3.ID3v2Info.HaveTag)
          {
            try
            {
              m_ASF = new ASFTagInfo(Stream);
            }
            catch (Exception)
            {
            }

            // A constructor call never yields null, so ASF is null only if ASFTagInfo threw. Any
            // ASF object that was built, tagged or not, ends the chain before RIFF.
            if (ASF == null)
            {
              try
              {
                var parser = new RiffParser(Stream);
                m_RIFF = parser.ParserInitialize(Stream);
              }
              catch
              {
              }
            }
          }
          break;
      }
    }

    /// <summary>
    /// Same flow as the alternate-stream constructor, but for a regular file through FileInfo, and
    /// it also keeps the caller's OLE properties. It skips signature and ID3 reading for a
    /// zero-length file and logs a failed JPG image read instead of throwing.
    /// </summary>
    public FileProperties(string fileName, FileInfo fileInfo, VeryGenericStream Stream, OleFileProperties oleFileProps)
    {
      FileInfoAlternateDataStream = null;
      if (fileInfo == null)
        FileInfoDataStream = new FileInfo(fileName);
      else
        FileInfoDataStream = fileInfo;
      m_Size = FileInfoDataStream.Length;
      var pos = fileName.LastIndexOf('\\');
      if (pos > -1)
      {
        m_Name = fileName.Substring(pos + 1);
        m_Path = fileName.Substring(0, pos);
      }
      else
      {
        m_Name = fileName;
        m_Path = "";
      }

      m_CreatedDate = FileInfoDataStream.CreationTime;
      m_DirectorName = FileInfoDataStream.DirectoryName;

      m_LastAccessTime = FileInfoDataStream.LastAccessTime;
      m_LastWriteTime = FileInfoDataStream.LastWriteTime;
      m_Attributes = FileInfoDataStream.Attributes;

      m_ofp = oleFileProps;

      m_KnownFileType = KnownFileType.Unknown;
      var kft = KnownFileType.Unknown;
      try
      {
        // For an empty file, detection is skipped and the type stays Unknown. The default branch
        // then still tries ASF and RIFF, because m_Id3 stays null.
        if (m_Size > 0)
          kft = CheckFileSignature(Stream);
      }
      catch (Exception)
      {
      }
      m_KnownFileType = kft;

      switch (this.KnownFileType)
      {
        case KnownFileType.Jpg1:
        case KnownFileType.Jpg2:
          {
            try
            {
              // Info is built from the file name here, not from Stream. On failure, m_imageInfo
              // stays null.
              m_imageInfo = new Info(fileName);
            }
            catch (Exception)
            {
              Log.LogThis("Error Getting Image Information for: " + fileName, eloglevel.error);
            }
            break;
          }
        default:
          try
          {
            if (m_Size > 0)
              m_Id3 = new ID3Info(Stream);
          }
          catch (Exception err)
          {
            LogServices.Log.LogThis("Error getting ID3 Properties: " + err.Message, LogServices.eloglevel.info);
          }

          if (m_Id3 == null || !m_Id3.ID3v1Info.HaveTag && !m_Id3.ID3v2Info.HaveTag)
          {
            try
            {
              m_ASF = new ASFTagInfo(Stream);
            }
            catch (Exception)
            {
            }

            if (m_ASF == null)
            {
              try
              {
                var parser = new RiffParser(Stream);
                m_RIFF = parser.ParserInitialize(Stream);
              }
              catch
              {
              }
            }
          }
          break;
      }
    }

    /// <summary>
    /// Reads up to 100 header bytes from the stream and returns the first table entry whose
    /// signature matches them. A null stream, or a read that reports no bytes, gives Unknown.
    /// </summary>
    public KnownFileType CheckFileSignature(VeryGenericStream Stream)
    {
      if (Stream != null)
      {
        var fileHeader = new byte[100];
        if (Stream.Read(ref fileHeader, 0) > 0)
          foreach (var sign in m_KnownFileSignatures.Keys)
          {
            if (CheckFileSignature(fileHeader, m_KnownFileSignatures[sign].Signature))
              return sign;
          }
      }
      return KnownFileType.Unknown;
    }

    public KnownFileType CheckFileSignature(string FileName)
    {
      // The search starts at index 2 to pass over a drive-letter colon. For
      // C:\dir\a.txt:meta:$DATA, pos finds the colon after a.txt, so fileName becomes C:\dir\a.txt
      // and streamName becomes meta:$DATA. The last colon and what follows are then cut, leaving
      // meta.
      var pos = FileName.IndexOf(':', 2);
      if (pos != -1)
      {
        var fileName = FileName.Substring(0, pos);
        var streamName = FileName.Substring(pos + 1);

        pos = streamName.LastIndexOf(":");
        if (pos != -1)
          streamName = streamName.Substring(0, pos);

        var ai = new AlternateDataStreamInfo(fileName, streamName, null, true);
        // The reader is disposed when a match is returned or when the loop ends. Each comparison
        // seeks back to the start, so the entries are tested independently.
        using (var br = new System.IO.BinaryReader(ai.OpenRead()))
          foreach (var sign in m_KnownFileSignatures.Keys)
          {
            if (CheckFileSignatue(br, m_KnownFileSignatures[sign].Signature))
              return sign;
          }
      }
      else
        using (var br = new System.IO.BinaryReader(File.OpenRead(FileName)))
          foreach (var sign in m_KnownFileSignatures.Keys)
          {
            if (CheckFileSignatue(br, m_KnownFileSignatures[sign].Signature))
              return sign;
          }
      return KnownFileType.Unknown;
    }

    /// <summary>
    /// Compares only the first min(header length, signature length) bytes, so an empty signature
    /// always matches. With the 100-byte header, every signature up to 100 bytes is compared in
    /// full.
    /// </summary>
    private static bool CheckFileSignature(byte[] fileHeader, byte[] Signature)
    {
      var minLength = Math.Min(fileHeader.Length, Signature.Length);
      for (int i = 0; i < minLength; ++i)
      {
        if (fileHeader[i] != Signature[i])
          return false;
      }
      return true;
    }

    /// <summary>
    /// Reads exactly Signature.Length bytes from the start of the file. A file shorter than the
    /// signature returns false for that entry, while an empty signature reads nothing and returns
    /// true.
    /// </summary>
    private static bool CheckFileSignatue(System.IO.BinaryReader br, byte[] Signature)
    {
      br.BaseStream.Seek(0, SeekOrigin.Begin);
      var fileHeader = new byte[Signature.Length];
      if (br.Read(fileHeader, 0, Signature.Length) == Signature.Length)
      {
        for (int i = 0; i < Signature.Length; ++i)
        {
          if (fileHeader[i] != Signature[i])
            return false;
        }
      }
      else
        return false;
      return true;
    }
    #endregion

    #region Public Properties

    #region General File Info
    /// <summary>
    /// ReadOnly here only affects how a property grid shows the field; the setter still works from
    /// code.
    /// </summary>
    [ReadOnly(true)]
    [System.ComponentModel.Category("File Info")]
    [Description("File name.")]
    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    [ReadOnly(true)]
    [System.ComponentModel.Category("File Info")]
    [Description("Size of the file.")]
    public long Size
    {
      get { return m_Size; }
      set { m_Size = value; }
    }

    /// <summary>
    /// Reads and writes the file's time through the held info object, not through the
    /// m_LastAccessTime snapshot. A failed write is shown in a message box instead of being thrown.
    /// </summary>
    [TypeConverter(typeof(DateTimeConverter))]
    [Editor(typeof(DateTimePickerEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ReadOnly(false)]
    [System.ComponentModel.Category("File Info")]
    [Description("Time when the file was last time accessed.")]
    public DateTime LastAccessTime
    {
      get
      {
        return FileInfoDataStream != null ? FileInfoDataStream.LastAccessTime : FileInfoAlternateDataStream.LastAccessTime;
      }
      set
      {
        try
        {
          if (FileInfoDataStream != null)
            FileInfoDataStream.LastAccessTime = value;
          else
            FileInfoAlternateDataStream.LastAccessTime = value;
        }
        catch (Exception err)
        {
          MessageBox.Show("Cannot modify Last Access Time of the file: " + err.Message, "Cannot modify file property", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }

    [TypeConverter(typeof(DateTimeConverter))]
    [Editor(typeof(DateTimePickerEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ReadOnly(false)]
    [System.ComponentModel.Category("File Info")]
    [Description("Time when the file was created.")]
    public DateTime CreateDate
    {
      // Same pattern as LastAccessTime, applied to the creation time. Changing it here does not
      // change m_CreatedDate, which equality uses.
      get { return FileInfoDataStream != null ? FileInfoDataStream.CreationTime : FileInfoAlternateDataStream.CreationTime; }
      set
      {
        try
        {
          if (FileInfoDataStream != null)
            FileInfoDataStream.CreationTime = value;
          else
            FileInfoAlternateDataStream.CreationTime = value;
        }
        catch (Exception err)
        {
          MessageBox.Show("Cannot modify Created Date of the file: " + err.Message, "Cannot modify file property", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }

    [TypeConverter(typeof(DateTimeConverter))]
    [Editor(typeof(DateTimePickerEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [ReadOnly(false)]
    [System.ComponentModel.Category("File Info")]
    [Description("Time when the file was momodified.")]
    public DateTime LastWriteTime
    {
      get
      {
        return FileInfoDataStream != null ? FileInfoDataStream.LastWriteTime : FileInfoAlternateDataStream.LastWriteTime;
      }
      set
      {
        try
        {
          if (FileInfoDataStream != null)
            FileInfoDataStream.LastWriteTime = value;
          else
            FileInfoAlternateDataStream.LastWriteTime = value;
        }
        catch (Exception err)
        {
          MessageBox.Show("Cannot modify Last Write Time of the file: " + err.Message, "Cannot modify file property", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
      }
    }
    #endregion

    #region Attributes Accessor methods
    /// <summary>
    /// Each attribute property maps one FileAttributes flag onto getAttribute and setFileAttribute.
    /// Those marked ReadOnly(true) are display-only in a property grid, but their setters still
    /// pass the change to setFileAttribute.
    /// </summary>
    [ReadOnly(false)]
    [System.ComponentModel.Category("Attributes")]
    [Description("ReadOnly file attribute.")]
    public bool ReadOnly
    {
      get { return getAttribute(FileAttributes.ReadOnly); }
      set { setFileAttribute(FileAttributes.ReadOnly, value); }
    }

    [ReadOnly(false)]
    [System.ComponentModel.Category("Attributes")]
    [Description("The file's archive status.")]
    public bool Archive
    {
      get { return getAttribute(FileAttributes.Archive); }
      set { setFileAttribute(FileAttributes.Archive, value); }
    }

    [ReadOnly(true)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is compressed.")]
    public bool Compressed
    {
      get { return getAttribute(FileAttributes.Compressed); }
      set { setFileAttribute(FileAttributes.Compressed, value); }
    }

    [ReadOnly(true)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is a sparse file.")]
    public bool SparseFile
    {
      get { return getAttribute(FileAttributes.SparseFile); }
      set { setFileAttribute(FileAttributes.SparseFile, value); }
    }

    [ReadOnly(true)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is encrypted.")]
    public bool Encrypted
    {
      get { return getAttribute(FileAttributes.Encrypted); }
      set { setFileAttribute(FileAttributes.Encrypted, value); }
    }

    [ReadOnly(false)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is hidden.")]
    public bool Hidden
    {
      get { return getAttribute(FileAttributes.Hidden); }
      set { setFileAttribute(FileAttributes.Hidden, value); }
    }

    [ReadOnly(true)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is normal (no other attributes set).")]
    public bool Normal
    {
      get { return getAttribute(FileAttributes.Normal); }
      set { setFileAttribute(FileAttributes.Normal, value); }
    }

    [ReadOnly(false)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file will not be indexed by the operating system's content indexing service.")]
    public bool NotContentIndexed
    {
      get { return getAttribute(FileAttributes.NotContentIndexed); }
      set { setFileAttribute(FileAttributes.NotContentIndexed, value); }
    }

    [ReadOnly(false)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is offline. The data of the file is not immediately available.")]
    public bool Offline
    {
      get { return getAttribute(FileAttributes.Offline); }
      set { setFileAttribute(FileAttributes.Offline, value); }
    }

    [ReadOnly(false)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is temporary.")]
    public bool Temporary
    {
      get { return getAttribute(FileAttributes.Temporary); }
      set { setFileAttribute(FileAttributes.Temporary, value); }
    }

    [ReadOnly(false)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file is a system file.")]
    public bool System
    {
      get { return getAttribute(FileAttributes.System); }
      set { setFileAttribute(FileAttributes.System, value); }
    }

    [ReadOnly(true)]
    [System.ComponentModel.Category("Attributes")]
    [Description("When 'True' the file contains a reparse point.")]
    public bool ReparsePoint
    {
      get { return getAttribute(FileAttributes.ReparsePoint); }
      set { setFileAttribute(FileAttributes.ReparsePoint, value); }
    }
    #endregion

    /// <summary>
    /// True only when every bit of fa is set in the held attributes. With Hidden|Archive present,
    /// fa = Hidden gives Hidden &amp; attrs == Hidden, so true; fa = System gives 0, so false.
    /// </summary>
    private bool getAttribute(FileAttributes fa)
    {
      return fa == (fa & (FileInfoDataStream != null ? FileInfoDataStream.Attributes : FileInfoAlternateDataStream.Attributes));
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Two instances are equal when their constructor-time creation dates match, even if they
    /// describe different files. An object of another type, or null, gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
      return obj is FileProperties && Equals((FileProperties)obj);
    }

    public bool Equals(FileProperties other)
    {
      return !ReferenceEquals(other, null) && m_CreatedDate == other.m_CreatedDate;
    }

    /// <summary>
    /// Hashes the same field that Equals compares, so equal objects share a hash code.
    /// </summary>
    public override int GetHashCode()
    {
      return this.m_CreatedDate.GetHashCode();
    }

    /// <summary>
    /// Handles a null left side explicitly, so null == null is true and null == x is false without
    /// calling a method on null. A null right side is handled by Equals.
    /// </summary>
    public static bool operator ==(FileProperties lhs, FileProperties rhs)
    {
      if (ReferenceEquals(lhs, null))
        return ReferenceEquals(rhs, null);
      return lhs.Equals(rhs);
    }

    public static bool operator !=(FileProperties lhs, FileProperties rhs)
    {
      return !(lhs == rhs);
    }

    #endregion
  }
}
