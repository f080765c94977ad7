/*
 * Field holder pairing a from/to range with a download URI, a file path and a nullable size.
 */
using System;

namespace PrinoVex.GoogleReader
{
    class ThreadData
    {
        internal Int64 rangeFrom;
        internal Int64 rangeTO;
        internal string downloadUri;
        internal string FilePath;
        internal Int64? fileSize;
    }
}
