// Stand-in for interop.dsoFile, the COM interop of the Windows OLE document-properties component
// (DSOFile), which no package registry here serves. Written from this program's callers: only the
// property-type enum they name.
namespace interop.dsoFile
{
    public enum dsoFilePropertyType
    {
        dsoPropertyTypeUnknown,
        dsoPropertyTypeString,
        dsoPropertyTypeLong,
        dsoPropertyTypeDouble,
        dsoPropertyTypeBool,
        dsoPropertyTypeDate
    }
}
