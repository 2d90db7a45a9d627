// Stand-in for interop.dsoFile, the COM interop of Microsoft's DSOFile component (Windows only; the
// COM server must be registered), which reads the OLE summary and custom properties of a document.
// No package serves it. Only the property-type enum the program uses, and a plain reader that
// reports the component as missing (in OleFileProperties.Error), so the program leaves its OLE
// properties tab out.
using System.IO;

namespace interop.dsoFile
{
    public enum dsoFilePropertyType
    {
        dsoPropertyTypeUnknown = 0,
        dsoPropertyTypeString = 1,
        dsoPropertyTypeLong = 2,
        dsoPropertyTypeDouble = 3,
        dsoPropertyTypeBool = 4,
        dsoPropertyTypeDate = 5,
    }

    public static class OleDocumentProperties
    {
        public static SyveNor.OleFileProperties Read(string fileName)
        {
            return new SyveNor.OleFileProperties
            {
                Name = Path.GetFileName(fileName),
                Path = Path.GetDirectoryName(fileName),
                Error = "The OLE document properties reader (DSOFile COM component) is not available.",
            };
        }
    }
}
