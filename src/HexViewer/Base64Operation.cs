/*
 * Names the two directions a Base64 operation can take: encoding or decoding.
 */
using System.IO.Compression;

namespace HexViewer
{
    enum Base64Operation { encoding, decoding }
}
