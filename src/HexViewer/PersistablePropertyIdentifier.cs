/*
 * Five identifiers that name which persisted setting changed.
 */
using System.Text;

namespace HexViewer
{
    public enum PersistablePropertyIdentifier
    {
        CaseSensitiveSearch, Encoding, Font, AddressViewMode, DataViewMode
    }
}
