/*
 * Handles a 512-byte point file variant with the same record layout as PointInfoRMA4, whose
 * GetBinary it inherits, but with a different header. Its static FromBytes, DetectHeader and
 * CreateHeader hide the base versions, so the class a caller names decides which header rules
 * apply. FromBytes builds a PointInfoUdat372 and returns it typed as PointInfoRMA4.
 */
using System;
using System.Text;

namespace PoiEditor
{
    [Serializable]
    public class PointInfoUdat372 : PointInfoRMA4
    {
        #region Fields

        const int BLOCKSIZE = 512;
        const int DATASIZE = 4;
        const int NAMEOFFSET = 110;

        const double dEastMultiplier = 262144.0;
        const double dNorthMultiplier = 393216.0;
        const short NO_DIRECTION = 999;
        const byte NO_GENRE = 10;

        #endregion

        public static PointInfoRMA4 FromBytes(byte[] ptr, ref int offset)
        {
            if (ptr.Length < offset + BLOCKSIZE)
                return null;

            PointInfoUdat372 info = new PointInfoUdat372();

            info._genre = ptr[offset];

            byte[] bptr = new byte[4];
            Array.Copy(ptr, offset + 2, bptr, 0, 4);
            Array.Reverse(bptr);
            info._lon = BitConverter.ToUInt32(bptr, 0);

            Array.Copy(ptr, offset + 2 + 4, bptr, 0, 4);
            Array.Reverse(bptr);
            info._lat = BitConverter.ToUInt32(bptr, 0);

            int len;
            // len grows by two per pass, one step in the body and one in the loop header, which
            // matches the base name scan.
            for (len = NAMEOFFSET; len < BLOCKSIZE && (ptr[offset + len] != 0x00 || ptr[offset + len + 1] != 0x00); len++) { len++; };
            info._name = Encoding.Unicode.GetString(ptr, offset + NAMEOFFSET, len - NAMEOFFSET);

            offset += BLOCKSIZE;

            return info;
        }

        public static new bool DetectHeader(byte[] ptr, out int HeaderSize, out int Count)
        {
            HeaderSize = BLOCKSIZE;

            byte[] bptr = new byte[4];
            Array.Copy(ptr, 12, bptr, 0, 4);
            Array.Reverse(bptr);
            Count = BitConverter.ToInt32(bptr, 0);

            // Byte 5 at least 7 with byte 7 equal to 2 tells this variant apart from both RMA4
            // header kinds.
            return ptr[0] == 'U' && ptr[1] == 'D' && ptr[2] == 'A' && ptr[3] == 'T' &&
                ptr[4] == 0x03 && ptr[5] >=7 && ptr[7] == 0x02 && Count >= 0;
        }
        public new static byte[] CreateHeader(int Count)
        {
            byte[] ptr = new byte[BLOCKSIZE];
            Array.Clear(ptr, 0, BLOCKSIZE);

            // Byte 5 is 7 and byte 7 is 2, so the header passes this class's DetectHeader.
            byte[] UDAT = new byte[] { 0x55, 0x44, 0x41, 0x54, 0x03, 0x07, 0x02, 0x02, 0x10, 0x08, 0x1c, 0x12 };

            Array.Copy(UDAT, ptr, UDAT.Length);

            byte[] ba = BitConverter.GetBytes(Count);
            Array.Reverse(ba);
            Array.Copy(ba, 0, ptr, 12, ba.Length);

            return ptr;
        }
    }
}
