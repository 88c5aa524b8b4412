/*
 * Reads and writes named points as 512-byte blocks, reusing PointInfo34's genre, coordinate and
 * name fields. Byte 0 holds the genre, bytes 2–5 and 6–9 hold the big-endian longitude and
 * latitude, and the UTF-16 name starts at byte 110. DetectHeader and CreateHeader handle the
 * 512-byte header with its signature and big-endian record count.
 */
using System;
using System.Text;

namespace PoiEditor
{
    [Serializable]
    public class PointInfoRMA4 : PointInfo34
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
            // Returns null when a whole block is not left, and offset only advances on success.
            if (ptr.Length < offset + BLOCKSIZE)
                return null;

            PointInfoRMA4 info = new PointInfoRMA4();

            info._genre = ptr[offset];

            byte[] bptr = new byte[4];
            Array.Copy(ptr, offset + 2, bptr, 0, 4);
            Array.Reverse(bptr);
            info._lon = BitConverter.ToUInt32(bptr, 0);

            Array.Copy(ptr, offset + 2 + 4, bptr, 0, 4);
            Array.Reverse(bptr);
            info._lat = BitConverter.ToUInt32(bptr, 0);

            int len;
            // Steps two bytes at a time and stops at a 00 00 character or at the block end, so a
            // name filling all 402 bytes needs no terminator.
            for (len = NAMEOFFSET; len < BLOCKSIZE && (ptr[offset + len] != 0x00 || ptr[offset + len + 1] != 0x00); len++,len++) { };
            info._name = Encoding.Unicode.GetString(ptr, offset + NAMEOFFSET, len - NAMEOFFSET);

            offset += BLOCKSIZE;

            return info;
        }

        public override byte[] GetBinary()
        {
            byte[] ptr = new byte[BLOCKSIZE];
            Array.Clear(ptr, 0, BLOCKSIZE);

            ptr[0] = _genre;

            Array.Copy(BitConverter.GetBytes(_lon), 0, ptr, 2, 4);
            Array.Reverse(ptr, 2, 4);

            Array.Copy(BitConverter.GetBytes(_lat), 0, ptr, 2 + 4, 4);
            Array.Reverse(ptr, 2 + 4, 4);

            // At most 201 characters fit, since (512 − 110) / 2 = 201. The zero bytes after a
            // shorter name end it.
            Encoding.Unicode.GetBytes(_name, 0, Math.Min(201, _name.Length), ptr, NAMEOFFSET);

            return ptr;
        }

        /// <summary>
        /// Checks the UDAT signature of an XROAD RM-A4000 file and reads its record count.
        /// </summary>
        public static bool DetectHeader(byte[] ptr, out int HeaderSize, out int Count)
        {
            HeaderSize = BLOCKSIZE;

            byte[] bptr = new byte[4];
            Array.Copy(ptr, 12, bptr, 0, 4);
            Array.Reverse(bptr);
            Count = BitConverter.ToInt32(bptr, 0);

            // Byte 7 equal to 1 marks these point files, while OrbisInfoRMA4 expects 2.
            return ptr[0] == 'U' && ptr[1] == 'D' && ptr[2] == 'A' && ptr[3] == 'T' &&
                ptr[4] == 0x03 && ptr[5] < 7 && ptr[7] == 0x01 && Count >= 0;
        }

        public static byte[] CreateHeader(int Count)
        {
            byte[] ptr = new byte[BLOCKSIZE];

            Array.Clear(ptr, 0, BLOCKSIZE);

            byte[] UDAT = new byte[] { 0x55, 0x44, 0x41, 0x54, 0x03, 0x04, 0x00, 0x01, 0x03, 0x01, 0x01, 0x0c };

            Array.Copy(UDAT, ptr, UDAT.Length);

            byte[] ba = BitConverter.GetBytes(Count);
            // Count is stored big-endian at bytes 12–15, so 3 becomes 00 00 00 03.
            Array.Reverse(ba);
            Array.Copy(ba, 0, ptr, 12, ba.Length);

            return ptr;
        }
    }
}
