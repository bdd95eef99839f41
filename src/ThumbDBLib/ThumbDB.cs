/*
 * Reads thumbnails from a compound file (CFB): the constructor parses its "Catalog" stream into
 * parallel lists of file names and stream names, and GetThumbData looks up a file name's index to
 * pick the stream to read. Every stream read reopens the file at strPath.
 */
namespace ThumbDBLib {
    using System;
    using System.Collections.Generic;
    using OpenMcdf;
    public class ThumbDB {
        private string strPath;
        private List<string> arrFiles = new List<string>();
        private List<string> arrStreams = new List<string>();
        public ThumbDB(string strPath) {
            this.strPath = strPath;
            byte[] bCatalog = ReadStream("Catalog");
            // The first 16-bit value is the offset of the first entry; each entry holds its size,
            // a 32-bit id and, from byte 16, a null-terminated UTF-16 name.
            int i = BitConverter.ToUInt16(bCatalog, 0);
            while ((i < bCatalog.Length)) {
                int iSize = BitConverter.ToInt32(bCatalog, i);
                // The id's decimal digits are reversed to form the stream name, so id 123 gives
                // "321".
                char[] arrId = BitConverter.ToUInt32(bCatalog, i + 4).ToString().ToCharArray();
                Array.Reverse(arrId);
                arrStreams.Add(new string(arrId));
                arrFiles.Add(System.Text.Encoding.Unicode.GetString(bCatalog, i + 16, iSize - 16).Split('\0')[0]);
                i = checked(i + iSize);
            }
        }
        public string[] GetThumbfiles() {
            return arrFiles.ToArray();
        }
        public byte[] GetThumbData(string strFile) {
            // An unknown name gives index -1, which makes the list indexer throw.
            byte[] bStream = ReadStream(arrStreams[arrFiles.IndexOf(strFile)]);
            // The stream holds the thumbnail's start offset at byte 0 and its length at byte 8.
            byte[] bThumb = new byte[BitConverter.ToInt32(bStream, 8)];
            Array.Copy(bStream, BitConverter.ToInt32(bStream, 0), bThumb, 0, bThumb.Length);
            return bThumb;
        }
        private byte[] ReadStream(string strName) {
            using (RootStorage root = RootStorage.OpenRead(strPath)) {
                using (CfbStream stream = root.OpenStream(strName)) {
                    System.IO.MemoryStream msData = new System.IO.MemoryStream();
                    stream.CopyTo(msData);
                    return msData.ToArray();
                }
            }
        }
    }
}
