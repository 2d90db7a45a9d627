/*
 * Shows a file's properties in a user control with three tabs, each holding a PropertyGrid: Common
 * for file-system data, Extended for OLE document data, and File Specific for data from one
 * format. Each setFileName overload builds a FileProperties object into fp, fills PropertyBag
 * objects with PropertySpec rows, shows or hides tabs, and then binds the bags to the grids.
 * Values are not stored in the bags. Each bag raises GetValue when a grid asks for a value, and
 * the matching handler answers from the current fp by spec name, and for the extended bag also by
 * category. Every grid update passes through SetBagToProperyGrid, which moves the call to the UI
 * thread. Cleanup and SetGenericCommonPropertyBag reset the grids from outside.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Tags.ID3.ID3v2Frames;
using Tags.ID3.ID3v2Frames.TextFrames;
using Tags.Objects;
using gma.Drawing.ImageInfo;
namespace HexViewer
{
    public class FilePropertiesControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Path of the file on display. InitSetFlieName sets it before any check, and setFileName
        /// then passes it to the FileProperties constructor.
        /// </summary>
        string m_FileName;
        /// <summary>
        /// Maps each ID3v2 frame display name to that frame's text. Only populateID3V2Properties
        /// fills it, and only ExtendedPropertiesBag_GetValue reads it, and only for specs in
        /// category "ID3.V2". Those specs are created only next to the entries, so entries left
        /// over from an earlier file are never asked for by specs of a file without an ID3v2 tag.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> TextFramesValues = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Properties of the file now shown. Every GetValue and SetValue handler reads this field
        /// rather than anything captured in a bag, so a grid always shows what fp holds when it
        /// repaints. Each setFileName call that passes validation replaces it.
        /// </summary>
        SyveNor.FileProperties fp;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControlProperites;
        private System.Windows.Forms.TabPage tabPageCommonProperties;
        private System.Windows.Forms.TabPage tabPageExtra;
        private System.Windows.Forms.PropertyGrid propertyGridExtendedProperites;
        private System.Windows.Forms.PropertyGrid propertyGridCommonProperties;
        private System.Windows.Forms.TabPage tabPageOleProperites;
        private System.Windows.Forms.PropertyGrid propertyGridOleProperties;
        /// <summary>
        /// Translates only the three tab captions. Spec names and categories stay as fixed English
        /// strings because the GetValue handlers switch on those exact strings, so translating them
        /// would stop every lookup from matching.
        /// </summary>
        public void ApplyLanguage()
        {
            tabPageCommonProperties.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Common");
            tabPageOleProperites.Text = Common_Globalization.CommonGlobalization.Instance.Translate("Extended");
            tabPageExtra.Text = Common_Globalization.CommonGlobalization.Instance.Translate("File Specific");
        }

        /// <summary>
        /// Performs basic initial validation.
        /// </summary>

        bool InitSetFlieName(string FileName, bool doCleanup)
        {
            // Stored before any check, so a name that is then rejected still replaces the previous
            // path.
            m_FileName = FileName;
            // Clears all three grids first, even when this method goes on to return false. The old
            // bags fetch their values through fp, which the caller is about to replace, so an old
            // spec list left bound would be resolved against the new file's data.
            SetBagToProperyGrid(propertyGridCommonProperties, null);
            SetBagToProperyGrid(propertyGridExtendedProperites, null);
            SetBagToProperyGrid(propertyGridOleProperties, null);
            // A null or empty name leaves all grids empty and returns false without calling
            // Cleanup.
            if (string.IsNullOrEmpty(FileName))
                return false;
            // With doCleanup false, a path that does not exist still returns true and loading goes
            // on. Only a caller passing true stops on a missing file, and it runs Cleanup before
            // returning false.
            if (System.IO.File.Exists(m_FileName) == false && doCleanup)
            {
                Cleanup();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one read-only string row per ID3v2 text frame. The frame's display name from
        /// FramesInfo.GetFrame serves as both name and description, and the frame text is the
        /// default value. The same name is recorded in TextFramesValues so the getter can find the
        /// text again later.
        /// </summary>
        private void populateID3V2Properties(SyveNor.FileProperties fp, SyveNor.PropertyBag ExtendedPropertiesBag)
        {
            // A fresh dictionary keeps frame texts from a previously shown file out of the lookup.
            TextFramesValues = new System.Collections.Generic.Dictionary<string, string>();

            SyveNor.PropertySpec prop = null;
            foreach (Tags.ID3.ID3v2Frames.TextFrames.TextFrame frm in fp.Id3.ID3v2Info.TextFrames)
            {
                // Two frames with the same display name give two rows with the same name. Both
                // rows then read the one dictionary entry.
                prop = new SyveNor.PropertySpec(Tags.ID3.ID3v2Frames.FramesInfo.GetFrame(frm.FrameID).Name, typeof(string),
                                    "ID3.V2", Tags.ID3.ID3v2Frames.FramesInfo.GetFrame(frm.FrameID).Name,
                                    frm.Text, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                ExtendedPropertiesBag.Properties.Add(prop);
                // The frame display name is the dictionary key, and a later frame with the same
                // name replaces the earlier text.
                TextFramesValues[Tags.ID3.ID3v2Frames.FramesInfo.GetFrame(frm.FrameID).Name] = frm.Text;
            }

        }

        /// <summary>
        /// Adds one read-only row per RIFFProps entry. The name is the ToString of the entry's
        /// RIFFProperties value and the category is its RiffType. Type, description and value come
        /// straight from the entry. The getter uses the spec name as a key into RIFFProps, so a row
        /// resolves only where the dictionary key equals that ToString text.
        /// </summary>
        private void populateRIFFProperties(SyveNor.FileProperties fp, SyveNor.PropertyBag ExtendedPropertiesBag)
        {
            SyveNor.PropertySpec prop = null;
            foreach (SyveNor.RIFFPropertyFullInfo riffPropertyInfo in fp.RIFFProps.Values)
            {
                SyveNor.RIFFProperties property = riffPropertyInfo.Property;
                prop = new SyveNor.PropertySpec(property.ToString(), riffPropertyInfo.PropertyType,
                    riffPropertyInfo.RiffType, riffPropertyInfo.PropertyDescription,
                    riffPropertyInfo.PropertyValue, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
                ExtendedPropertiesBag.Properties.Add(prop);
            }
        }

        /// <summary>
        /// When ContentDescription is null, nothing is added, not even the extended descriptors.
        /// The caller still shows the File Specific tab in that case, with an empty grid.
        /// </summary>
        private void populateASFProperties(SyveNor.FileProperties fp, SyveNor.PropertyBag ExtendedPropertiesBag)
        {
            if (fp.ASF.ContentDescription != null)
            {
                //
                //  Populate CD
                //
                SyveNor.PropertySpec prop = new SyveNor.PropertySpec("Author",
                                                                typeof(string), "ASF", "Author",
                                                                fp.ASF.ContentDescription.Author, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                ExtendedPropertiesBag.Properties.Add(prop);
                prop = new SyveNor.PropertySpec("Copyright",
                                                                typeof(string), "ASF", "Copyright",
                                                                fp.ASF.ContentDescription.Copyright, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                ExtendedPropertiesBag.Properties.Add(prop);
                prop = new SyveNor.PropertySpec("Description",
                                                                typeof(string), "ASF", "Description",
                                                                fp.ASF.ContentDescription.Description, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                ExtendedPropertiesBag.Properties.Add(prop);
                // Ratings get a row only when there is at least one. Each entry is cast to string
                // and followed by "/", so ratings "A" and "B" give "A/B/". The StringBuilder
                // itself is stored as the default value, and the getter rebuilds the same text as
                // a string on each read.
                if (fp.ASF.ContentDescription.Ratings.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < fp.ASF.ContentDescription.Ratings.Count; i++)
                    {
                        sb.Append((string)fp.ASF.ContentDescription.Ratings[i]);
                        sb.Append("/");
                    }
                    prop = new SyveNor.PropertySpec("Ratings",
                                                                    typeof(string), "ASF", "Ratings", sb, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                    ExtendedPropertiesBag.Properties.Add(prop);
                }
                prop = new SyveNor.PropertySpec("Title",
                                                                 typeof(string), "ASF", "Title",
                                                                 fp.ASF.ContentDescription.Title, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                ExtendedPropertiesBag.Properties.Add(prop);

                //
                //  Populate Exended CD
                //

                foreach (Tags.Objects.Descriptor d in fp.ASF.ExContentDescription)
                {
                    prop = new SyveNor.PropertySpec(d.Name,
                                                        d.DataType, "ASF", d.Name,
                                                        d.Value, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                    ExtendedPropertiesBag.Properties.Add(prop);
                }
            }
        }

        /// <summary>
        /// Album, Artist, Genre and Title are always added. Comment and Year are skipped when they
        /// equal the empty string, and Track Number is skipped when it is 0 or less. A tag with
        /// track 0, no comment and no year therefore shows just four rows.
        /// </summary>
        private void populateID3V1Properties(SyveNor.FileProperties fp, SyveNor.PropertyBag ExtendedPropertiesBag)
        {
            SyveNor.PropertySpec prop = new SyveNor.PropertySpec("Album",
                                                                 typeof(string), "ID3.V1", "Album Title", fp.Id3.ID3v1Info.Album, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            ExtendedPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Artist",
                                                                 typeof(string), "ID3.V1", "Artist", fp.Id3.ID3v1Info.Artist, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            ExtendedPropertiesBag.Properties.Add(prop);
            if (fp.Id3.ID3v1Info.Comment != "")
            {
                prop = new SyveNor.PropertySpec("Comment",
                                                                 typeof(string), "ID3.V1", "Comment", fp.Id3.ID3v1Info.Comment, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                ExtendedPropertiesBag.Properties.Add(prop);
            }
            prop = new SyveNor.PropertySpec("Genre",
                                                                 typeof(string), "ID3.V1", "Genre", fp.Id3.ID3v1Info.Genre, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            ExtendedPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Title",
                                                                 typeof(string), "ID3.V1", "Title", fp.Id3.ID3v1Info.Title, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            ExtendedPropertiesBag.Properties.Add(prop);
            if (fp.Id3.ID3v1Info.TrackNumber > 0)
            {
                prop = new SyveNor.PropertySpec("Track Number",
                                                                 typeof(string), "ID3.V1", "Track Number", fp.Id3.ID3v1Info.TrackNumber, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                ExtendedPropertiesBag.Properties.Add(prop);
            }
            if (fp.Id3.ID3v1Info.Year != "")
            {
                prop = new SyveNor.PropertySpec("Year",
                                                                 typeof(string), "ID3.V1", "Year", fp.Id3.ID3v1Info.Year, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                ExtendedPropertiesBag.Properties.Add(prop);
            }

        }

        /// <summary>
        /// Fills the "Summary" category from fp.OLeDocument. Text fields are always listed, counts
        /// only when greater than 0, dates only when non-null, and Version unless it is exactly
        /// "0.0". A document with PageCount 3 and SlideCount 0 gets a Page Count row but no Slide
        /// Count row. "OLE Properties" and "Custom" rows follow, and finally the tab is made
        /// visible.
        /// </summary>
        private void populateOleProperties(SyveNor.FileProperties fp, SyveNor.PropertyBag OlePropertiesBag)
        {
            SyveNor.PropertySpec prop;
            prop = new SyveNor.PropertySpec("Application Name", typeof(string), "Summary", "Application Name", fp.OLeDocument.ApplicationName, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Author", typeof(string), "Summary", "Author", fp.OLeDocument.Author, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            if (fp.OLeDocument.BCharacterCount > 0)
            {
                prop = new SyveNor.PropertySpec("Character Count", typeof(int), "Summary", "Character Count", fp.OLeDocument.BCharacterCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.BCharacterCountWithSpaces > 0)
            {
                prop = new SyveNor.PropertySpec("Character Count With Spaces", typeof(int), "Summary", "Character Count With Spaces", fp.OLeDocument.BCharacterCountWithSpaces, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.ByteCount > 0)
            {
                prop = new SyveNor.PropertySpec("Byte Count", typeof(int), "Summary", "Byte Count", fp.OLeDocument.ByteCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            prop = new SyveNor.PropertySpec("Category", typeof(string), "Summary", "Category", fp.OLeDocument.Category, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Comments", typeof(string), "Summary", "Comments", fp.OLeDocument.Comments, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Company", typeof(string), "Summary", "Company", fp.OLeDocument.Company, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            // Each date is cast only after its null test. OlePropertiesBag_GetValue casts the same
            // fields without testing them, and it reaches that cast only for names that have a
            // row, which exist only when the date was set.
            if (fp.OLeDocument.DateCreated != null)
            {
                prop = new SyveNor.PropertySpec("Date Created", typeof(DateTime), "Summary", "Date document was created", (DateTime)fp.OLeDocument.DateCreated, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.DateLastPrinted != null)
            {
                prop = new SyveNor.PropertySpec("Date Last Printed", typeof(DateTime), "Summary", "Date document was last time printed", (DateTime)fp.OLeDocument.DateLastPrinted, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.DateLastSaved != null)
            {
                prop = new SyveNor.PropertySpec("Date Last Saved", typeof(DateTime), "Summary", "Date document was last time saved", (DateTime)fp.OLeDocument.DateLastSaved, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.HiddenSlideCount > 0)
            {
                prop = new SyveNor.PropertySpec("Hidden Slide Count", typeof(int), "Summary", "Hidden Slide Count", fp.OLeDocument.HiddenSlideCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            prop = new SyveNor.PropertySpec("Keywords", typeof(string), "Summary", "Keywords", fp.OLeDocument.Keywords, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Last Saved By", typeof(string), "Summary", "Last Saved By", fp.OLeDocument.LastSavedBy, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            if (fp.OLeDocument.LineCount > 0)
            {
                prop = new SyveNor.PropertySpec("Line Count", typeof(int), "Summary", "Line Count", fp.OLeDocument.LineCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            prop = new SyveNor.PropertySpec("Manager", typeof(string), "Summary", "Manager", fp.OLeDocument.Manager, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            if (fp.OLeDocument.MultimediaClipCount > 0)
            {
                prop = new SyveNor.PropertySpec("Multimedia Clip Count", typeof(int), "Summary", "Multimedia Clip Count", fp.OLeDocument.MultimediaClipCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            prop = new SyveNor.PropertySpec("Name", typeof(string), "Summary", "Name", fp.OLeDocument.Name, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            if (fp.OLeDocument.NoteCount > 0)
            {
                prop = new SyveNor.PropertySpec("Note Count", typeof(int), "Summary", "Note Count", fp.OLeDocument.NoteCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.PageCount > 0)
            {
                prop = new SyveNor.PropertySpec("Page Count", typeof(int), "Summary", "Page Count", fp.OLeDocument.PageCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.ParagraphCount > 0)
            {
                prop = new SyveNor.PropertySpec("Paragraph Count", typeof(int), "Summary", "Paragraph Count", fp.OLeDocument.ParagraphCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            prop = new SyveNor.PropertySpec("Path", typeof(string), "Summary", "Path", fp.OLeDocument.Path, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Presentation Format", typeof(string), "Summary", "Presentation Format", fp.OLeDocument.PresentationFormat, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Revision Number", typeof(string), "Summary", "Revision Number", fp.OLeDocument.RevisionNumber, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Shared Document", typeof(bool), "Summary", "Shared Document", fp.OLeDocument.SharedDocument, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            if (fp.OLeDocument.SlideCount > 0)
            {
                prop = new SyveNor.PropertySpec("Slide Count", typeof(int), "Summary", "Slide Count", fp.OLeDocument.SlideCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            prop = new SyveNor.PropertySpec("Subject", typeof(string), "Summary", "Subject", fp.OLeDocument.Subject, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Template", typeof(string), "Summary", "Template", fp.OLeDocument.Template, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Title", typeof(string), "Summary", "Title", fp.OLeDocument.Title, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            OlePropertiesBag.Properties.Add(prop);
            if (fp.OLeDocument.TotalEditTime > 0)
            {
                prop = new SyveNor.PropertySpec("Total Edit Time", typeof(int), "Summary", "Total Edit Time", fp.OLeDocument.TotalEditTime, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.Version != "0.0")
            {
                prop = new SyveNor.PropertySpec("Version", typeof(string), "Summary", "Version", fp.OLeDocument.Version, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }
            if (fp.OLeDocument.WordCount > 0)
            {
                prop = new SyveNor.PropertySpec("Word Count", typeof(int), "Summary", "Word Count", fp.OLeDocument.WordCount, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }

            // CLSID, ProgID, format and type are listed under "OLE Properties" only when IsOleFile
            // is true.
            if (fp.OLeDocument.IsOleFile)
            {
                prop = new SyveNor.PropertySpec("CLSID", typeof(string), "OLE Properties", "Document CLSID", fp.OLeDocument.CLSID, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
                prop = new SyveNor.PropertySpec("ProgID", typeof(string), "OLE Properties", "ProgID", fp.OLeDocument.ProgID, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
                prop = new SyveNor.PropertySpec("OLE Document Format", typeof(string), "OLE Properties", "OLE Document Format", fp.OLeDocument.OleDocumentFormat, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
                prop = new SyveNor.PropertySpec("OLE Document Type", typeof(string), "OLE Properties", "OLE Document Type", fp.OLeDocument.OleDocumentType, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                OlePropertiesBag.Properties.Add(prop);
            }

            // Each custom property keeps its key as both name and description, under category
            // "Custom". Its dso type picks the grid type: bool, DateTime, double, long, string, or
            // object for unknown. Any other type value matches no case and adds no row.
            foreach (string propName in fp.OLeDocument.CustomProperties.Keys)
            {
                switch (fp.OLeDocument.CustomProperties[propName].Type)
                {
                    case interop.dsoFile.dsoFilePropertyType.dsoPropertyTypeBool:
                        prop = new SyveNor.PropertySpec(propName, typeof(bool), "Custom", propName, fp.OLeDocument.CustomProperties[propName].Value, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                        OlePropertiesBag.Properties.Add(prop);
                        break;
                    case interop.dsoFile.dsoFilePropertyType.dsoPropertyTypeDate:
                        prop = new SyveNor.PropertySpec(propName, typeof(DateTime), "Custom", propName, fp.OLeDocument.CustomProperties[propName].Value, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                        OlePropertiesBag.Properties.Add(prop);
                        break;
                    case interop.dsoFile.dsoFilePropertyType.dsoPropertyTypeDouble:
                        prop = new SyveNor.PropertySpec(propName, typeof(double), "Custom", propName, fp.OLeDocument.CustomProperties[propName].Value, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                        OlePropertiesBag.Properties.Add(prop);
                        break;
                    case interop.dsoFile.dsoFilePropertyType.dsoPropertyTypeLong:
                        prop = new SyveNor.PropertySpec(propName, typeof(long), "Custom", propName, fp.OLeDocument.CustomProperties[propName].Value, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                        OlePropertiesBag.Properties.Add(prop);
                        break;
                    case interop.dsoFile.dsoFilePropertyType.dsoPropertyTypeString:
                        prop = new SyveNor.PropertySpec(propName, typeof(string), "Custom", propName, fp.OLeDocument.CustomProperties[propName].Value, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                        OlePropertiesBag.Properties.Add(prop);
                        break;
                    case interop.dsoFile.dsoFilePropertyType.dsoPropertyTypeUnknown:
                        prop = new SyveNor.PropertySpec(propName, typeof(object), "Custom", propName, fp.OLeDocument.CustomProperties[propName].Value, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                        OlePropertiesBag.Properties.Add(prop);
                        break;
                }
            }
            // Re-adds the tab because the FileInfo overload removes it whenever no usable document
            // is found. The Contains test stops the same page from being added twice.
            if (tabControlProperites.TabPages.Contains(tabPageOleProperites) == false)
                tabControlProperites.TabPages.Add(tabPageOleProperites);
        }

        /// <summary>
        /// Every row here is read-only. The names must match the bag_GetValue cases character for
        /// character, spaces included as in "Last Access Time", or the grid gets no value for that
        /// row.
        /// </summary>
        private void populateCommonProperties(SyveNor.FileProperties fp, SyveNor.PropertyBag CommonPropertiesBag)
        {
            SyveNor.PropertySpec prop;

            //
            //	Populate FileInfo  info
            //
            prop = new SyveNor.PropertySpec("Name", typeof(string), "File Info", "File name.", fp.Name, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Size", typeof(long), "File Info", "Size of the file.", fp.Size, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Last Access Time", typeof(DateTime), "File Info", "Time when the file was accessed for the last time.", fp.LastAccessTime, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Create Date", typeof(DateTime), "File Info", "Time when the file was created.", fp.CreateDate, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Last Write Time", typeof(DateTime), "File Info", "Time when the file was modified.", fp.LastWriteTime, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("ReadOnly", typeof(bool), "Attributes", "ReadOnly file attribute.", fp.ReadOnly, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Archive", typeof(bool), "Attributes", "The file's archive status.", fp.Archive, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Compressed", typeof(bool), "Attributes", "When 'True' the file is compressed.", fp.Compressed, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("SparseFile", typeof(bool), "Attributes", "When 'True' the file is a sparse file.", fp.SparseFile, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Encrypted", typeof(bool), "Attributes", "When 'True' the file is encrypted.", fp.Encrypted, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Hidden", typeof(bool), "Attributes", "When 'True' the file is hidden.", fp.Hidden, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Normal", typeof(bool), "Attributes", "When 'True' the file is normal (no other attributes set).", fp.Normal, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("NotContentIndexed", typeof(bool), "Attributes", "When 'True' the file will not be indexed by the operating system's content indexing service.", fp.NotContentIndexed, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Offline", typeof(bool), "Attributes", "When 'True' the file is offline. The data of the file is not immediately available.", fp.Offline, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("Temporary", typeof(bool), "Attributes", "When 'True' the file is temporary.", fp.Temporary, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("System", typeof(bool), "Attributes", "When 'True' the file is a system file.", fp.System, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
            prop = new SyveNor.PropertySpec("ReparsePoint", typeof(bool), "Attributes", "When 'True' the file contains a reparse point.", fp.ReparsePoint, typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
            prop.Attributes = new Attribute[] { ReadOnlyAttribute.Yes };
            CommonPropertiesBag.Properties.Add(prop);
        }

        /// <summary>
        /// Loads a file described by API attributes. The name is checked without cleanup, fp is
        /// rebuilt, and common rows plus at most one format's rows are added. Only the Common and
        /// File Specific grids are then bound. The Extended grid keeps the null that
        /// InitSetFlieName gave it, and the Extended tab's visibility is left as it was.
        /// </summary>
        public void setFileName(string FileName, SyveNor.FileAttrFromAPI fileInfo, SyveNor.VeryGenericStream Stream)
        {

            // Returning here happens before fp is replaced, so after an empty name fp still
            // describes the previous file while all grids are empty.
            if (!InitSetFlieName(FileName, false))
                return;

            SyveNor.PropertySpec prop;

            //
            //  Create a PropertyBag
            //
            SyveNor.PropertyBag CommonPropertiesBag = new SyveNor.PropertyBag();
            // Only the common bag gets a SetValue handler. The extended and OLE bags answer reads
            // only.
            CommonPropertiesBag.GetValue += new SyveNor.PropertySpecEventHandler(this.bag_GetValue);
            CommonPropertiesBag.SetValue += new SyveNor.PropertySpecEventHandler(this.bag_SetValue);

            SyveNor.PropertyBag ExtendedPropertiesBag = new SyveNor.PropertyBag();
            ExtendedPropertiesBag.GetValue += new SyveNor.PropertySpecEventHandler(this.ExtendedPropertiesBag_GetValue);

            SyveNor.PropertyBag OlePropertiesBag = new SyveNor.PropertyBag();
            OlePropertiesBag.GetValue += new SyveNor.PropertySpecEventHandler(this.OlePropertiesBag_GetValue);

            //
            //	Init FileProperties
            //
            fp = new SyveNor.FileProperties(m_FileName, fileInfo, Stream);

            //
            //  Populate common props
            //
            this.populateCommonProperties(fp, CommonPropertiesBag);

            //
            //  Check if we have an ImageProperties
            //

            if (fp.ImageInfo != null)
            {

                //
                //  Populate PropertyBag 2
                //

                foreach (PropertyTagId id in fp.ImageInfo.PropertyItems.Keys)
                {
                    // Null items are skipped. The row's type is the runtime type of the item and
                    // its value comes from GetDisplayPropertyValue. The name comes from
                    // PropertyTagName, which the getter maps back through PropertyNameToTagId, so
                    // the two must stay inverse.
                    if (fp.ImageInfo.PropertyItems[id] == null) continue;
                    prop = new SyveNor.PropertySpec(PropertyTag.PropertyTagName(id), fp.ImageInfo.PropertyItems[id].GetType(),
                        "Image Info", PropertyTag.PropertyDescription(id), fp.ImageInfo.GetDisplayPropertyValue(id, fp.ImageInfo.PropertyItems[id]), typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                    ExtendedPropertiesBag.Properties.Add(prop);
                }
                if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                    tabControlProperites.TabPages.Add(tabPageExtra);
            }
            else
            {
                //  Check if we have ID3
                if (fp.Id3 != null && (fp.Id3.ID3v1Info.HaveTag || fp.Id3.ID3v2Info.HaveTag))
                {
                    if (fp.Id3.ID3v1Info.HaveTag)
                        populateID3V1Properties(fp, ExtendedPropertiesBag);
                    if (fp.Id3.ID3v2Info.HaveTag)
                        populateID3V2Properties(fp, ExtendedPropertiesBag);
                    if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                        tabControlProperites.TabPages.Add(tabPageExtra);
                }
                else
                {
                    if (fp.ASF != null)
                    {
                        populateASFProperties(fp, ExtendedPropertiesBag);
                        if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                            tabControlProperites.TabPages.Add(tabPageExtra);
                    }
                    else
                    {
                        // check first if we have RIFF extenden info
                        if (fp.RIFFProps != null)
                        {
                            populateRIFFProperties(fp, ExtendedPropertiesBag);
                            if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                                tabControlProperites.TabPages.Add(tabPageExtra);
                        }
                        else
                        {
                            // No format source was found, so the File Specific tab is hidden. The
                            // empty bag is still bound below. In WinForms, removing a page that is
                            // not in the collection does nothing.
                            tabControlProperites.TabPages.Remove(tabPageExtra);
                        }

                    }
                }
            }
            // Set them on PropertyGrids!
            SetBagToProperyGrid(propertyGridCommonProperties, CommonPropertiesBag);
            SetBagToProperyGrid(propertyGridExtendedProperites, ExtendedPropertiesBag);
        }

        /// <summary>
        /// Loads a file from a FileInfo and optional OLE properties. This overload stops and cleans
        /// up when the file does not exist, and it also handles the Extended tab and grid. The File
        /// Specific logic matches the other overload.
        /// </summary>
        public void setFileName(string FileName, System.IO.FileInfo fileInfo, SyveNor.VeryGenericStream Stream, SyveNor.OleFileProperties oleFileProps)
        {
            if (!InitSetFlieName(FileName, true))
                return;

            //
            //  Create a PropertyBag
            //

            SyveNor.PropertyBag CommonPropertiesBag = new SyveNor.PropertyBag();
            CommonPropertiesBag.GetValue += new SyveNor.PropertySpecEventHandler(this.bag_GetValue);
            CommonPropertiesBag.SetValue += new SyveNor.PropertySpecEventHandler(this.bag_SetValue);

            SyveNor.PropertyBag ExtendedPropertiesBag = new SyveNor.PropertyBag();
            ExtendedPropertiesBag.GetValue += new SyveNor.PropertySpecEventHandler(this.ExtendedPropertiesBag_GetValue);

            // An OLE bag exists only when oleFileProps is given. Otherwise null is bound to the
            // Extended grid at the end, which leaves that grid empty.
            SyveNor.PropertyBag OlePropertiesBag = null;
            if (oleFileProps != null)
            {
                OlePropertiesBag = new SyveNor.PropertyBag();
                OlePropertiesBag.GetValue += new SyveNor.PropertySpecEventHandler(this.OlePropertiesBag_GetValue);
            }
            //
            //	Init FileProperties
            //
            fp = new SyveNor.FileProperties(m_FileName, fileInfo, Stream, oleFileProps);

            //
            //  Populate common props
            //
            this.populateCommonProperties(fp, CommonPropertiesBag);

            //
            //  Check if we have an OLE document
            //

            if (fp.OLeDocument != null && string.IsNullOrEmpty(fp.OLeDocument.Error))
            {

                //
                //  Populate PropertyBag 2
                //
                this.populateOleProperties(fp, OlePropertiesBag);
            }
            else
            {
                if (tabControlProperites.TabPages.Contains(tabPageOleProperites))
                    tabControlProperites.TabPages.Remove(tabPageOleProperites);
            }

            //
            //  Check if we have an ImageProperties
            //

            if (fp.ImageInfo != null)
            {
                // Declared inside this branch because, unlike the other overload, this method uses
                // it only for image rows.
                SyveNor.PropertySpec prop;

                //
                //  Populate PropertyBag 2
                //

                foreach (PropertyTagId id in fp.ImageInfo.PropertyItems.Keys)
                {
                    // Same rule as the other overload: null items get no row.
                    if (fp.ImageInfo.PropertyItems[id] != null)
                    {
                        prop = new SyveNor.PropertySpec(PropertyTag.PropertyTagName(id), fp.ImageInfo.PropertyItems[id].GetType(),
                        "Image Info", PropertyTag.PropertyDescription(id), fp.ImageInfo.GetDisplayPropertyValue(id, fp.ImageInfo.PropertyItems[id]), typeof(SyveNor.DateTimePickerEditor), typeof(SyveNor.DateTimeConverter));
                        ExtendedPropertiesBag.Properties.Add(prop);
                    }
                }
                if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                    tabControlProperites.TabPages.Add(tabPageExtra);
            }
            else
            {
                //  Check if we have ID3
                if (fp.Id3 != null && (fp.Id3.ID3v1Info.HaveTag || fp.Id3.ID3v2Info.HaveTag))
                {
                    if (fp.Id3.ID3v1Info.HaveTag)
                        populateID3V1Properties(fp, ExtendedPropertiesBag);
                    if (fp.Id3.ID3v2Info.HaveTag)
                        populateID3V2Properties(fp, ExtendedPropertiesBag);
                    if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                        tabControlProperites.TabPages.Add(tabPageExtra);
                }
                else
                {
                    if (fp.ASF != null)
                    {
                        populateASFProperties(fp, ExtendedPropertiesBag);
                        if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                            tabControlProperites.TabPages.Add(tabPageExtra);
                    }
                    else
                    {
                        // check first if we have RIFF extenden info
                        if (fp.RIFFProps != null)
                        {
                            populateRIFFProperties(fp, ExtendedPropertiesBag);
                            if (tabControlProperites.TabPages.Contains(tabPageExtra) == false)
                                tabControlProperites.TabPages.Add(tabPageExtra);
                        }
                        else
                        {
                            // Here the removal is guarded by Contains, while the other overload
                            // relies on Remove ignoring a missing page. Either way the tab ends up
                            // hidden.
                            if (tabControlProperites.TabPages.Contains(tabPageExtra))
                                tabControlProperites.TabPages.Remove(tabPageExtra);
                        }
                    }
                }
            }

            //
            //  Set them on PropertyGrids!
            //

            SetBagToProperyGrid(propertyGridCommonProperties, CommonPropertiesBag);
            // Binding happens after all filling, as in the other overload.
            SetBagToProperyGrid(propertyGridExtendedProperites, ExtendedPropertiesBag);
            // Binds the OLE bag, or null when no oleFileProps was given, in which case the
            // Extended grid is cleared.
            SetBagToProperyGrid(propertyGridOleProperties, OlePropertiesBag);
        }

        /// <summary>
        /// Answers each OLE row on demand by exact, case-sensitive name from fp.OLeDocument, so
        /// edits made to that object appear on the next repaint. Fixed Summary and OLE names are
        /// matched first. A custom property sharing one of those names is therefore answered from
        /// the fixed field.
        /// </summary>
        private void OlePropertiesBag_GetValue(object sender, SyveNor.PropertySpecEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "Application Name":
                    e.Value = fp.OLeDocument.ApplicationName;
                    break;
                case "Is OLE file":
                    e.Value = fp.OLeDocument.IsOleFile;
                    break;
                case "CLSID":
                    e.Value = fp.OLeDocument.CLSID;
                    break;
                case "ProgID":
                    e.Value = fp.OLeDocument.ProgID;
                    break;
                case "OLE Document Format":
                    e.Value = fp.OLeDocument.OleDocumentFormat;
                    break;
                case "OLE Document Type":
                    e.Value = fp.OLeDocument.OleDocumentType;
                    break;
                case "Dirty":
                    e.Value = fp.OLeDocument.IsDirty;
                    break;
                case "ReadOnly":
                    e.Value = fp.OLeDocument.IsReadOnly;
                    break;
                case "Author":
                    e.Value = fp.OLeDocument.Author;
                    break;
                case "Character Count":
                    e.Value = fp.OLeDocument.BCharacterCount;
                    break;
                case "Character Count With Spaces":
                    e.Value = fp.OLeDocument.BCharacterCountWithSpaces;
                    break;
                case "Byte Count":
                    e.Value = fp.OLeDocument.ByteCount;
                    break;
                case "Category":
                    e.Value = fp.OLeDocument.Category;
                    break;
                case "Comments":
                    e.Value = fp.OLeDocument.Comments;
                    break;
                case "Company":
                    e.Value = fp.OLeDocument.Company;
                    break;
                case "Date Created":
                    // The cast expects a value. The matching row is added only when DateCreated is
                    // non-null, and the same holds for the two dates below.
                    e.Value = (DateTime)fp.OLeDocument.DateCreated;
                    break;
                case "Date Last Printed":
                    e.Value = (DateTime)fp.OLeDocument.DateLastPrinted;
                    break;
                case "Date Last Saved":
                    e.Value = (DateTime)fp.OLeDocument.DateLastSaved;
                    break;
                case "Hidden Slide Count":
                    e.Value = fp.OLeDocument.HiddenSlideCount;
                    break;
                case "Keywords":
                    e.Value = fp.OLeDocument.Keywords;
                    break;
                case "Last Saved By":
                    e.Value = fp.OLeDocument.LastSavedBy;
                    break;
                case "Line Count":
                    e.Value = fp.OLeDocument.LineCount;
                    break;
                case "Manager":
                    e.Value = fp.OLeDocument.Manager;
                    break;
                case "Multimedia Clip Count":
                    e.Value = fp.OLeDocument.MultimediaClipCount;
                    break;
                case "Name":
                    e.Value = fp.OLeDocument.Name;
                    break;
                case "Note Count":
                    e.Value = fp.OLeDocument.NoteCount;
                    break;
                case "Page Count":
                    e.Value = fp.OLeDocument.PageCount;
                    break;
                case "Paragraph Count":
                    e.Value = fp.OLeDocument.ParagraphCount;
                    break;
                case "Path":
                    e.Value = fp.OLeDocument.Path;
                    break;
                case "Presentation Format":
                    e.Value = fp.OLeDocument.PresentationFormat;
                    break;
                case "Revision Number":
                    e.Value = fp.OLeDocument.RevisionNumber;
                    break;
                case "Shared Document":
                    e.Value = fp.OLeDocument.SharedDocument;
                    break;
                case "Slide Count":
                    e.Value = fp.OLeDocument.SlideCount;
                    break;
                case "Subject":
                    e.Value = fp.OLeDocument.Subject;
                    break;
                case "Template":
                    e.Value = fp.OLeDocument.Template;
                    break;
                case "Title":
                    e.Value = fp.OLeDocument.Title;
                    break;
                case "Total Edit Time":
                    e.Value = fp.OLeDocument.TotalEditTime;
                    break;
                case "Version":
                    e.Value = fp.OLeDocument.Version;
                    break;
                case "Word Count":
                    e.Value = fp.OLeDocument.WordCount;
                    break;
                default:
                    // Names outside the fixed list are looked up among the custom properties. A
                    // custom property "Project" returns CustomProperties["Project"].Value, and a
                    // name found nowhere shows "<unknown>".
                    if (fp.OLeDocument.CustomProperties.ContainsKey(e.Property.Name))
                        e.Value = fp.OLeDocument.CustomProperties[e.Property.Name].Value;
                    else
                        e.Value = "<unknown>";
                    break;
            }
        }
        /// <summary>
        /// Answers each row of the common bag from the matching fp field. A name with no case
        /// leaves e.Value untouched.
        /// </summary>
        private void bag_GetValue(object sender, SyveNor.PropertySpecEventArgs e)
        {
            string name = e.Property.Name;
            switch (name)
            {

                case "Name":
                    e.Value = fp.Name;
                    break;
                case "Size":
                    e.Value = fp.Size;
                    break;
                case "Last Access Time":
                    e.Value = fp.LastAccessTime;
                    break;
                case "Create Date":
                    e.Value = fp.CreateDate;
                    break;
                case "Last Write Time":
                    e.Value = fp.LastWriteTime;
                    break;
                case "ReadOnly":
                    e.Value = fp.ReadOnly;
                    break;
                case "Archive":
                    e.Value = fp.Archive;
                    break;
                case "Compressed":
                    e.Value = fp.Compressed;
                    break;
                case "SparseFile":
                    e.Value = fp.SparseFile;
                    break;
                case "Encrypted":
                    e.Value = fp.Encrypted;
                    break;
                case "Hidden":
                    e.Value = fp.Hidden;
                    break;
                case "Normal":
                    e.Value = fp.Normal;
                    break;
                case "NotContentIndexed":
                    e.Value = fp.NotContentIndexed;
                    break;
                case "Offline":
                    e.Value = fp.Offline;
                    break;
                case "Temporary":
                    e.Value = fp.Temporary;
                    break;
                case "System":
                    e.Value = fp.System;
                    break;
                case "ReparsePoint":
                    e.Value = fp.ReparsePoint;
                    break;
                case "File Type":
                    e.Value = fp.KnownFileType;
                    break;
            }

        }

        /// <summary>
        /// Writes an edited value back to fp, chosen by spec name, by unboxing e.Value to the
        /// field's type. The runtime type must match exactly: Size needs a boxed long, and a boxed
        /// int 5 would throw InvalidCastException. Every row made by populateCommonProperties
        /// carries ReadOnlyAttribute.Yes.
        /// </summary>
        private void bag_SetValue(object sender, SyveNor.PropertySpecEventArgs e)
        {
            string name = e.Property.Name;
            switch (name)
            {

                case "Name":
                    fp.Name = (String)e.Value;
                    break;
                case "Size":
                    fp.Size = (System.Int64)e.Value;
                    break;
                case "LastAccessTime":
                    fp.LastAccessTime = (DateTime)e.Value;
                    break;
                case "CreateDate":
                    fp.CreateDate = (DateTime)e.Value;
                    break;
                case "LastWriteTime":
                    fp.LastWriteTime = (DateTime)e.Value;
                    break;
                case "ReadOnly":
                    fp.ReadOnly = (Boolean)e.Value;
                    break;
                case "Archive":
                    fp.Archive = (Boolean)e.Value;
                    break;
                case "Compressed":
                    fp.Compressed = (Boolean)e.Value;
                    break;
                case "SparseFile":
                    fp.SparseFile = (Boolean)e.Value;
                    break;
                case "Encrypted":
                    fp.Encrypted = (Boolean)e.Value;
                    break;
                case "Hidden":
                    fp.Hidden = (Boolean)e.Value;
                    break;
                case "Normal":
                    fp.Normal = (Boolean)e.Value;
                    break;
                case "NotContentIndexed":
                    fp.NotContentIndexed = (Boolean)e.Value;
                    break;
                case "Offline":
                    fp.Offline = (Boolean)e.Value;
                    break;
                case "Temporary":
                    fp.Temporary = (Boolean)e.Value;
                    break;
                case "System":
                    fp.System = (Boolean)e.Value;
                    break;
                case "ReparsePoint":
                    fp.ReparsePoint = (Boolean)e.Value;
                    break;
            }

        }

        /// <summary>
        /// The branch is chosen by which source fp holds, checked in the same order as setFileName:
        /// image data, then ID3 or ASF, then RIFF. Within the ID3 branch the spec's category selects the "ID3.V1", "ASF" or
        /// "ID3.V2" lookup.
        /// </summary>
        private void ExtendedPropertiesBag_GetValue(object sender, SyveNor.PropertySpecEventArgs e)
        {
            // Image rows are named by PropertyTagName, so the name maps back to its tag id, and
            // that id indexes PropertyItems. Only ids whose item was non-null received a row.
            if (fp.ImageInfo != null)
            {
                PropertyTagId propTagId = PropertyTag.PropertyNameToTagId(e.Property.Name);
                e.Value = fp.ImageInfo.GetDisplayPropertyValue(propTagId, fp.ImageInfo.PropertyItems[propTagId]);
            }
            else
            {
                // Mirrors the chain in setFileName: RIFF values are used only when there is no ASF
                // and no ID3 tag of either version, since only then did the RIFF rows get built.
                if (fp.RIFFProps != null && fp.ASF == null
                    && !(fp.Id3 != null && (fp.Id3.ID3v1Info.HaveTag || fp.Id3.ID3v2Info.HaveTag)))
                {
                    // A name missing from RIFFProps leaves e.Value unchanged. The return keeps the
                    // ID3 branches from running whenever RIFF data fills the tab.
                    if (fp.RIFFProps.ContainsKey(e.Property.Name))
                    {
                        e.Value = fp.RIFFProps[e.Property.Name].PropertyValue;
                    }
                    return;
                }
                else
                if (fp.Id3 != null || fp.ASF != null)
                {
                    if (e.Property.Category == "ID3.V1")
                    {
                        switch (e.Property.Name)
                        {
                            case "Album":
                                e.Value = fp.Id3.ID3v1Info.Album;
                                break;
                            case "Artist":
                                e.Value = fp.Id3.ID3v1Info.Artist;
                                break;
                            case "Comment":
                                e.Value = fp.Id3.ID3v1Info.Comment;
                                break;
                            case "Genre":
                                string str = fp.Id3.ID3v1Info.Genre;
                                e.Value = str;
                                break;
                            case "Title":
                                e.Value = fp.Id3.ID3v1Info.Title;
                                break;
                            case "Track Number":
                                e.Value = fp.Id3.ID3v1Info.TrackNumber;
                                break;
                            case "Year":
                                e.Value = fp.Id3.ID3v1Info.Year;
                                break;
                            // A version 1 row whose name is not in this list gets a placeholder
                            // text instead of a value.
                            default:
                                e.Value = "<Unknow>";
                                break;

                        }
                    }
                    else
                        if (e.Property.Category == "ASF")
                        {
                            Object obj;
                            switch (e.Property.Name)
                            {
                                case "Author":
                                    e.Value = fp.ASF.ContentDescription.Author;
                                    break;
                                case "Copyright":
                                    e.Value = fp.ASF.ContentDescription.Copyright;
                                    break;
                                case "Description":
                                    e.Value = fp.ASF.ContentDescription.Description;
                                    break;
                                // Rebuilds the joined ratings on every read, in the same "A/B/"
                                // form used when the row was made.
                                case "Ratings":
                                    StringBuilder sb = new StringBuilder();
                                    for (int i = 0; i < fp.ASF.ContentDescription.Ratings.Count; i++)
                                    {
                                        sb.Append((string)fp.ASF.ContentDescription.Ratings[i]);
                                        sb.Append("/");
                                    }
                                    e.Value = sb.ToString();
                                    break;
                                case "Title":
                                    e.Value = fp.ASF.ContentDescription.Title;
                                    break;
                                default:
                                    // Any ASF name other than the five fixed ones comes from an
                                    // extended descriptor and is looked up by that name.
                                    obj = fp.ASF.ExContentDescription[e.Property.Name];
                                    e.Value = obj;
                                    break;
                            }
                        }
                        else
                            if (TextFramesValues.ContainsKey(e.Property.Name) && e.Property.Category == "ID3.V2")
                            {
                                e.Value = TextFramesValues[e.Property.Name];
                            }
                            else
                            {
                                e.Value = "<unknown>";
                            }
                }
            }
        }

        /// <summary>
        ///   Clean - Otherwise used property controlers will still reference the target file and will prevent it's deletion by thir process
        /// </summary>
        public void Cleanup()
        {
            // Only the grid selections are dropped. fp, TextFramesValues and the tab pages keep
            // their state.
            propertyGridCommonProperties.SelectedObjects = null;
            propertyGridExtendedProperites.SelectedObjects = null;
            propertyGridOleProperties.SelectedObjects = null;
        }


        /// <summary>
        /// Delegate matching SetBagToProperyGrid, so that BeginInvoke can queue a call to it on the
        /// UI thread.
        /// </summary>
        delegate void SetProperyGridDelegate(System.Windows.Forms.PropertyGrid pg, SyveNor.PropertyBag bag);

        void SetBagToProperyGrid(System.Windows.Forms.PropertyGrid pg, SyveNor.PropertyBag bag)
        {
            // Updates that arrive during or after disposal are ignored, so the grids are never
            // touched once they may be gone.
            if (this.Disposing || this.IsDisposed)
                return;

            // On another thread, the update is queued with BeginInvoke and runs later on the UI
            // thread. setFileName may therefore return before the grids change. Queued calls run
            // in the order they were posted, so the clear from InitSetFlieName still comes before
            // the final bind.
            if (this.InvokeRequired)
            {
                // BeginInvoke needs a window handle. Without handles on both this control and its
                // form, the update is dropped rather than queued.
                if (this.IsHandleCreated && this.FindForm().IsHandleCreated)
                {
                    SetProperyGridDelegate d = new SetProperyGridDelegate(SetBagToProperyGrid);
                    this.BeginInvoke(d, new object[] { pg, bag });
                }
            }
            else
            {
                // Binding null clears the grid. The sort mode groups rows by category and orders
                // them alphabetically within each group.
                pg.SelectedObject = bag;
                pg.PropertySort = PropertySort.CategorizedAlphabetical;
            }
        }

        public FilePropertiesControl()
        {
            InitializeComponent();
            // Sets the grid view text colour to the opaque RGB colour (1, 1, 1), which is
            // near-black.
            propertyGridCommonProperties.ViewForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
            propertyGridExtendedProperites.ViewForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
            propertyGridExtendedProperites.ViewForeColor = System.Drawing.Color.FromArgb(1, 1, 1);
        }

        /// <summary>
        /// Call this method to set a generic property bag into the common file properties grid.
        /// </summary>
        public void SetGenericCommonPropertyBag(SyveNor.PropertyBag bag)
        {
            // Clears the other two grids and hides their tabs, so only the Common tab shows the
            // caller's bag.
            SetBagToProperyGrid(propertyGridExtendedProperites, null);
            SetBagToProperyGrid(propertyGridOleProperties, null);

            tabControlProperites.TabPages.Remove(tabPageExtra);
            tabControlProperites.TabPages.Remove(tabPageOleProperites);
            if (bag != null)
            {
                // These handlers return each row's DefaultValue and ignore edits. The grid
                // therefore shows exactly the values the caller put into the specs, and changes
                // made in the grid are not kept.
                bag.GetValue += new SyveNor.PropertySpecEventHandler(this.GenericPropertiesBag_GetValue);
                bag.SetValue += new SyveNor.PropertySpecEventHandler(this.GenericPropertiesBag_SetValue);
            }
            // A null bag clears the Common grid as well, leaving all three grids empty.
            SetBagToProperyGrid(propertyGridCommonProperties, bag);
        }

        private void GenericPropertiesBag_GetValue(object sender, SyveNor.PropertySpecEventArgs e)
        {
            e.Value = e.Property.DefaultValue;
        }

        private void GenericPropertiesBag_SetValue(object sender, SyveNor.PropertySpecEventArgs e)
        {
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only when called from Dispose rather than from a
            // finalizer. The child controls are released by the base class.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlProperites = new System.Windows.Forms.TabControl();
            this.tabPageCommonProperties = new System.Windows.Forms.TabPage();
            this.propertyGridCommonProperties = new System.Windows.Forms.PropertyGrid();
            this.tabPageOleProperites = new System.Windows.Forms.TabPage();
            this.propertyGridOleProperties = new System.Windows.Forms.PropertyGrid();
            this.tabPageExtra = new System.Windows.Forms.TabPage();
            this.propertyGridExtendedProperites = new System.Windows.Forms.PropertyGrid();
            this.tabControlProperites.SuspendLayout();
            this.tabPageCommonProperties.SuspendLayout();
            this.tabPageOleProperites.SuspendLayout();
            this.tabPageExtra.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlProperites
            // 
            this.tabControlProperites.Controls.Add(this.tabPageCommonProperties);
            this.tabControlProperites.Controls.Add(this.tabPageOleProperites);
            this.tabControlProperites.Controls.Add(this.tabPageExtra);
            this.tabControlProperites.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlProperites.Location = new System.Drawing.Point(0, 0);
            this.tabControlProperites.Name = "tabControlProperites";
            this.tabControlProperites.SelectedIndex = 0;
            this.tabControlProperites.Size = new System.Drawing.Size(311, 150);
            this.tabControlProperites.TabIndex = 11;
            // 
            // tabPageCommonProperties
            // 
            this.tabPageCommonProperties.Controls.Add(this.propertyGridCommonProperties);
            this.tabPageCommonProperties.Location = new System.Drawing.Point(4, 22);
            this.tabPageCommonProperties.Name = "tabPageCommonProperties";
            this.tabPageCommonProperties.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCommonProperties.Size = new System.Drawing.Size(303, 124);
            this.tabPageCommonProperties.TabIndex = 0;
            this.tabPageCommonProperties.Text = "Common";
            this.tabPageCommonProperties.UseVisualStyleBackColor = true;
            // 
            // propertyGridCommonProperties
            // 
            this.propertyGridCommonProperties.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.propertyGridCommonProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridCommonProperties.Location = new System.Drawing.Point(3, 3);
            this.propertyGridCommonProperties.Name = "propertyGridCommonProperties";
            this.propertyGridCommonProperties.Size = new System.Drawing.Size(297, 118);
            this.propertyGridCommonProperties.TabIndex = 9;
            // 
            // tabPageOleProperites
            // 
            this.tabPageOleProperites.Controls.Add(this.propertyGridOleProperties);
            this.tabPageOleProperites.Location = new System.Drawing.Point(4, 22);
            this.tabPageOleProperites.Name = "tabPageOleProperites";
            this.tabPageOleProperites.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageOleProperites.Size = new System.Drawing.Size(303, 124);
            this.tabPageOleProperites.TabIndex = 2;
            this.tabPageOleProperites.Text = "Extended";
            this.tabPageOleProperites.UseVisualStyleBackColor = true;
            // 
            // propertyGridOleProperties
            // 
            this.propertyGridOleProperties.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.propertyGridOleProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridOleProperties.Location = new System.Drawing.Point(3, 3);
            this.propertyGridOleProperties.Name = "propertyGridOleProperties";
            this.propertyGridOleProperties.Size = new System.Drawing.Size(297, 118);
            this.propertyGridOleProperties.TabIndex = 11;
            // 
            // tabPageExtra
            // 
            this.tabPageExtra.Controls.Add(this.propertyGridExtendedProperites);
            this.tabPageExtra.Location = new System.Drawing.Point(4, 22);
            this.tabPageExtra.Name = "tabPageExtra";
            this.tabPageExtra.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageExtra.Size = new System.Drawing.Size(303, 124);
            this.tabPageExtra.TabIndex = 1;
            this.tabPageExtra.Text = "File Specific";
            this.tabPageExtra.UseVisualStyleBackColor = true;
            // 
            // propertyGridExtendedProperites
            // 
            this.propertyGridExtendedProperites.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.propertyGridExtendedProperites.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridExtendedProperites.Location = new System.Drawing.Point(3, 3);
            this.propertyGridExtendedProperites.Name = "propertyGridExtendedProperites";
            this.propertyGridExtendedProperites.Size = new System.Drawing.Size(297, 118);
            this.propertyGridExtendedProperites.TabIndex = 10;
            // 
            // FilePropertiesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlProperites);
            this.Name = "FilePropertiesControl";
            this.Size = new System.Drawing.Size(311, 150);
            this.tabControlProperites.ResumeLayout(false);
            this.tabPageCommonProperties.ResumeLayout(false);
            this.tabPageOleProperites.ResumeLayout(false);
            this.tabPageExtra.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
