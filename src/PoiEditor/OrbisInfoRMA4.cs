/*
 * Reads and writes orbis points as 512-byte big-endian blocks, reusing OrbisInfo34's fields and
 * its coordinate and naming logic. FromBytes and GetBinary share one layout: longitude at bytes
 * 2–5, latitude at 6–9 and direction at 12–13, with all other bytes zero. DetectHeader and
 * CreateHeader handle the 512-byte header that holds the signature and the record count.
 */
using System;

namespace PoiEditor
{
    [Serializable]
    public class OrbisInfoRMA4 : OrbisInfo34
    {
        #region Fields

        const int BLOCKSIZE = 512;
        const int DATASIZE = 4;

        const double dEastMultiplier = 262144.0;
        const double dNorthMultiplier = 393216.0;
        const short NO_DIRECTION = 999;
        const byte NO_GENRE = 10;

        #endregion
        public static OrbisInfoRMA4 FromBytes(byte[] ptr, ref int offset)
        {
            // Returns null when a whole block is not left after offset, and offset then stays
            // where it was.
            if (ptr.Length < offset + BLOCKSIZE)
                return null;

            OrbisInfoRMA4 info = new OrbisInfoRMA4();

            byte[] bptr = new byte[4];
            Array.Copy(ptr, offset + 2, bptr, 0, 4);
            // The file stores numbers big-endian, so reversing lets BitConverter on a
            // little-endian host read bytes 00 00 01 00 as 256.
            Array.Reverse(bptr);
            info._lon = BitConverter.ToUInt32(bptr, 0);

            Array.Copy(ptr, offset + 6, bptr, 0, 4);
            Array.Reverse(bptr);
            info._lat = BitConverter.ToUInt32(bptr, 0);

            Array.Copy(ptr, offset + 12, bptr, 0, 2);
            Array.Reverse(bptr, 0, 2);
            info._dir = BitConverter.ToInt16(bptr, 0);

            // Only 0–360 or the 999 no-direction marker is accepted. Any other value rejects the
            // block and leaves offset unchanged.
            if (info._dir < 0 || (info._dir > 360 && info._dir != NO_DIRECTION))
                return null;

            offset += BLOCKSIZE;

            return info;
        }

        public override byte[] GetBinary()
        {
            byte[] ptr = new byte[BLOCKSIZE];
            Array.Clear(ptr, 0, BLOCKSIZE);

            Array.Copy(BitConverter.GetBytes(_lon), 0, ptr, 2, 4);
            Array.Reverse(ptr, 2, 4);

            Array.Copy(BitConverter.GetBytes(_lat), 0, ptr, 6, 4);
            Array.Reverse(ptr, 6, 4);

            Array.Copy(BitConverter.GetBytes(_dir), 0, ptr, 12, 2);
            Array.Reverse(ptr, 12, 2);

            return ptr;
        }

        /// <summary>
        /// Checks the UDAT signature of an XROAD RM-A4000 orbis file and reads its record count.
        /// </summary>
        public static bool DetectHeader(byte[] ptr, out int HeaderSize, out int Count)
        {
            HeaderSize = BLOCKSIZE;

            byte[] bptr = new byte[4];
            Array.Copy(ptr, 12, bptr, 0, 4);
            Array.Reverse(bptr);
            Count = BitConverter.ToInt32(bptr, 0);

            // Byte 7 equal to 2 together with byte 5 below 7 separates these orbis files from
            // PointInfoRMA4 point files, where byte 7 is 1, and from PointInfoUdat372 files, where
            // byte 5 is at least 7.
            return ptr[0] == 'U' && ptr[1] == 'D' && ptr[2] == 'A' && ptr[3] == 'T' &&
                ptr[4] == 0x03 && ptr[5] < 7 && ptr[7] == 0x02 && Count >= 0;
        }

        public static byte[] CreateHeader(int Count)
        {
            byte[] ptr = new byte[BLOCKSIZE];

            Array.Clear(ptr, 0, BLOCKSIZE);

            byte[] UDAT = new byte[] { 0x55, 0x44, 0x41, 0x54, 0x03, 0x04, 0x00, 0x02, 0x03, 0x01, 0x01, 0x0c };
            Array.Copy(UDAT, ptr, UDAT.Length);

            byte[] ba = BitConverter.GetBytes(Count);
            Array.Reverse(ba);
            Array.Copy(ba, 0, ptr, 12, ba.Length);

            return ptr;
        }
    }
}
