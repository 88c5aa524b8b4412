using System;
using System.Text;

namespace PoiEditor
{
    /// <summary>
    /// Point stored only as coordinates and a heading in a fixed 12-byte record; its name is
    /// derived from the coordinates and it has no genre.
    /// </summary>
    [Serializable]
    public class OrbisInfo2 : PointInfoBaseTokyo
    {
        #region Fields

        const int BLOCKSIZE = 12;
        const int DATASIZE = 4;

        /// <summary>
        /// Coordinates are fixed-point: degrees times this factor. For example 36633204 / 262144 is
        /// about 139.75 degrees east.
        /// </summary>
        const double dEastMultiplier = 262144.0;
        /// <summary>
        /// Latitude uses a different scale: 14020063 / 393216 is about 35.66 degrees north.
        /// </summary>
        const double dNorthMultiplier = 393216.0;
        /// <summary>
        /// Marker for "no heading"; any value outside 0..360 other than this makes FromBytes reject
        /// the record.
        /// </summary>
        const short NO_DIRECTION = 999;
        const byte NO_GENRE = 10;

        uint _lon;
        uint _lat;
        short _dir;
        #endregion

        #region Constructors

        /// <summary>
        /// Defaults give a real position instead of 0,0, so an unset point is not written at the
        /// origin.
        /// </summary>
        internal OrbisInfo2()
        {
            //So, set a default longitude and latitude
            _lat = 14020063;
            _lon = 36633204;
            _dir = NO_DIRECTION;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the point of interest
        /// </summary>
        public override String Name
        {
            get
            {
                double dLongitude = LongitudeTokyo;
                double dLatitude = LatitudeTokyo;

                string name = "E{0}.{1:D2}.{2:D2}, N{3}.{4:D2}.{5:D2}";

                // Formats degrees, minutes and seconds by truncation, never rounding. Example:
                // 139.75 gives E139.45.00.
                name = string.Format(name, (int)dLongitude, (int)(dLongitude * 60.0) % 60, (int)(dLongitude * 3600.0) % 60,
                    (int)dLatitude, (int)(dLatitude * 60.0) % 60, (int)(dLatitude * 3600.0) % 60);

                if (_dir != NO_DIRECTION)
                    name += string.Format(", Dir={0}", _dir);

                return name;
            }
            // Setting the name is ignored because the name is always rebuilt from the coordinates.
            set { }
        }

        public override double LongitudeTokyo
        {
            get
            {
                return _lon / dEastMultiplier;
            }
        }
        public override double LatitudeTokyo
        {
            get
            {
                return _lat / dNorthMultiplier;
            }
        }

        protected override double LongitudeNative
        {
            set
            {
                // The cast truncates toward zero; a negative or over-range value does not fit a
                // uint and gives an unspecified result.
                _lon = (uint)(value * dEastMultiplier);
            }
        }

        protected override double LatitudeNative
        {
            set
            {
                _lat = (uint)(value * dNorthMultiplier);
            }
        }

        public override short Dir
        {
            get
            {
                return _dir;
        }
        set
        {
                // Headings outside 0..360 are stored as NO_DIRECTION rather than rejected.
                if (value < 0 || value > 360)
                    _dir = NO_DIRECTION;
                else
                    _dir = value;
            }
        }

        public override byte Genre
        {
            get
            {
                return NO_GENRE;
            }
            set { }
        }

        #endregion

        /// <summary>
        /// Reads one record at offset and advances offset past it only on success; on null, offset
        /// is unchanged, except nothing was consumed.
        /// </summary>
        public static OrbisInfo2 FromBytes(byte[] ptr, ref int offset)
        {
            //A POI record requires at least 12 bytes
            if (ptr.Length - offset < BLOCKSIZE)
                return null;

            OrbisInfo2 info = new OrbisInfo2();

            //Copy first four bytes of the record into a temporary array
            byte[] bPtr = new byte[4];
            Array.Copy(ptr, offset, bPtr, 0, 4);
            //Reverse the array because of endian issue
            Array.Reverse(bPtr);

            info._lon = BitConverter.ToUInt32(bPtr, 0);

            //Reset temporary array to second four bytes
            Array.Copy(ptr, offset + 4, bPtr, 0, 4);
            Array.Reverse(bPtr);
            info._lat = BitConverter.ToUInt32(bPtr, 0);

            // Only two bytes are copied, so bytes 2..3 of bPtr still hold latitude data; just the
            // first two are reversed and read.
            Array.Copy(ptr, offset + 8, bPtr, 0, 2);
            Array.Reverse(bPtr, 0, 2);
            info._dir = BitConverter.ToInt16(bPtr, 0);

            // A heading that is neither 0..360 nor NO_DIRECTION means the block is not a valid
            // record.
            if (info._dir < 0 || (info._dir > 360 && info._dir != NO_DIRECTION))
                return null;

            //This is why offset is passed by reference
            offset += BLOCKSIZE;

            return info;
        }

        public override byte[] GetBinary()
        {
            byte[] bPtr = new byte[BLOCKSIZE];
            // Bytes 10..11 stay zero as padding.
            Array.Clear(bPtr, 0, BLOCKSIZE);

            // BitConverter writes little-endian on these platforms; each field is reversed in
            // place to get the big-endian file order.
            Array.Copy(BitConverter.GetBytes(_lon), 0, bPtr, 0, 4);
            Array.Reverse(bPtr, 0, 4);

            Array.Copy(BitConverter.GetBytes(_lat), 0, bPtr, 4, 4);
            Array.Reverse(bPtr, 4, 4);

            Array.Copy(BitConverter.GetBytes(_dir), 0, bPtr, 8, 2);
            Array.Reverse(bPtr, 8, 2);

            return bPtr;
        }

        /// <summary>
        /// Clones this POI so it can be saved separately
        /// </summary>
        /// <returns></returns>
        public override IPoint2 Clone()
        {
            OrbisInfo2 info = new OrbisInfo2();
            info._lon = _lon;
            info._lat = _lat;
            info._dir = _dir;
            return info;
        }
    }

    /// <summary>
    /// Named point with genre and coordinates; record is a 16-byte header followed by the name in
    /// UTF-16.
    /// </summary>
    [Serializable]
    public class PointInfo34 : PointInfoBaseTokyo
    {
        #region Enums

        public enum PointGenre : byte
        {
            GENRE_SEE = 0x02,
            GENRE_EAT = 0x03,
            GENRE_STAY = 0x04,
            GENRE_PLAY = 0x05,
            GENRE_DRIVE = 0x06,
            GENRE_BUSINESS = 0x07,
            GENRE_FRIENDS = 0x08,
            GENRE_PRIVATE = 0x09,
            GENRE_OTHERS = 0x0A
        }

        #endregion

        #region Fields

        /// <summary>
        /// Bytes 0 genre, 1 name length in characters, 2..7 unused, 8..11 longitude, 12..15
        /// latitude, then the name.
        /// </summary>
        const int MINBLOCKSIZE = 16;
        const int DATASIZE = 4;

        const double dEastMultiplier = 262144.0;
        const double dNorthMultiplier = 393216.0;
        const short NO_DIRECTION = 999;
        const byte NO_GENRE = 10;

        protected string _name;
        protected uint _lon;
        protected uint _lat;
        protected byte _genre;

        #endregion

        #region Constructors

        /// <summary>
        /// Heading is not stored in this layout, so Dir is always NO_DIRECTION.
        /// </summary>
        internal PointInfo34()
        {
            // so we don't start to save into Null Island, set a default latitude and longitude
            _lat = 14020063;
            _lon = 36633204;

            _genre = NO_GENRE;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the point of interest
        /// </summary>
        public override String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public override double LongitudeTokyo
        {
            get
            {
                return _lon / dEastMultiplier;
            }
        }
        public override double LatitudeTokyo
        {
            get
            {
                return _lat / dNorthMultiplier;
            }
        }

        protected override double LongitudeNative
        {
            set
            {
                _lon = (uint)(value * dEastMultiplier);
            }
        }

        protected override double LatitudeNative
        {
            set
            {
                _lat = (uint)(value * dNorthMultiplier);
            }
        }

        public override short Dir
        {
            get
            {
                return NO_DIRECTION;
            }
            set { }
        }

        public override byte Genre
        {
            get
            {
                return _genre;
            }
            set
            {
                _genre = value;
            }
        }

        #endregion

        public static PointInfo34 FromBytes(byte[] ptr, ref int offset)
        {
            //A POI record requires at least 16 bytes.
            int minNeeded = ptr.Length - offset - MINBLOCKSIZE;
            if (minNeeded < 0)
                return null;

            //the second byte is the string length, calculate the actual needed size
            int nameLength = ptr[offset + 1] * 2;

            //If there is not the required amount of bytes, it's bad. 
            if (minNeeded < nameLength)
                return null;

            //let's start loading bytes.
            PointInfo34 info = new PointInfo34();

            //the first byte or offset is the Genre
            info._genre = ptr[offset];

            byte[] bptr = new byte[4];
            Array.Copy(ptr, offset + 8, bptr, 0, 4);

            //Necessary because Microsoft follows little endian, but this is big endian
            Array.Reverse(bptr);

            info._lon = BitConverter.ToUInt32(bptr, 0);

            Array.Copy(ptr, offset + 12, bptr, 0, 4);
            Array.Reverse(bptr);
            info._lat = BitConverter.ToUInt32(bptr, 0);

            //Encoding.Unicode is UTF-16
            info._name = Encoding.Unicode.GetString(ptr, offset + MINBLOCKSIZE, nameLength);

            // A record is variable length, so the caller relies on this advance to find the next
            // one.
            offset += MINBLOCKSIZE + nameLength; //This is why offset is passed by reference

            return info;
        }

        public override byte[] GetBinary()
        {
            // The length byte holds at most 255 characters, so a longer name is cut to that.
            string name = _name.Length > byte.MaxValue ? _name.Substring(0, byte.MaxValue) : _name;
            byte[] ptr = new byte[MINBLOCKSIZE + Encoding.Unicode.GetByteCount(name)];
            Array.Clear(ptr, 0, MINBLOCKSIZE);

            ptr[0] = _genre;
            ptr[1] = (byte)name.Length;

            Array.Copy(BitConverter.GetBytes(_lon), 0, ptr, 8, 4);
            Array.Reverse(ptr, 8, 4);

            Array.Copy(BitConverter.GetBytes(_lat), 0, ptr, 12, 4);
            Array.Reverse(ptr, 12, 4);

            Encoding.Unicode.GetBytes(name, 0, name.Length, ptr, MINBLOCKSIZE);

            return ptr;
        }

        /// <summary>
        /// Clones this POI so it can be saved separately
        /// </summary>
        /// <returns></returns>
        public override IPoint2 Clone()
        {
            // A copy of the point's own class, so a subclass clone keeps its record layout.
            return (IPoint2)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Coordinates-and-heading point in a 20-byte record; bytes 0..7 and 18..19 are left zero.
    /// </summary>
    [Serializable]
    public class OrbisInfo34 : PointInfoBaseTokyo
    {
        #region Fields

        const int BLOCKSIZE = 20;
        const int DATASIZE = 4;

        const double dEastMultiplier = 262144.0;
        const double dNorthMultiplier = 393216.0;
        const short NO_DIRECTION = 999;
        const byte NO_GENRE = 10;

        protected uint _lon;
        protected uint _lat;
        protected short _dir;
        #endregion

        #region Constructors

        internal OrbisInfo34()
        {
            //So, set a default longitude and latitude
            _lat = 14020063;
            _lon = 36633204;
            _dir = NO_DIRECTION;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name of the point of interest, built from its coordinates
        /// </summary>
        public override String Name
        {
            get
            {
                double dLongitude = LongitudeTokyo;
                double dLatitude = LatitudeTokyo;

                string name = "E{0}.{1:D2}.{2:D2}, N{3}.{4:D2}.{5:D2}";

                name = string.Format(name, (int)dLongitude, (int)(dLongitude * 60.0) % 60, (int)(dLongitude * 3600.0) % 60,
                    (int)dLatitude, (int)(dLatitude * 60.0) % 60, (int)(dLatitude * 3600.0) % 60);

                if (_dir != NO_DIRECTION)
                    name += string.Format(", Dir={0}", _dir);

                return name;
            }
            set { }
        }

        public override double LongitudeTokyo
        {
            get
            {
                return _lon / dEastMultiplier;
            }
        }
        public override double LatitudeTokyo
        {
            get
            {
                return _lat / dNorthMultiplier;
            }
        }

        protected override double LongitudeNative
        {
            set
            {
                _lon = (uint)(value * dEastMultiplier);
            }
        }

        protected override double LatitudeNative
        {
            set
            {
                _lat = (uint)(value * dNorthMultiplier);
            }
        }

        public override short Dir
        {
            get
            {
                return _dir;
            }
            set
            {
                if (value < 0 || value > 360)
                    _dir = NO_DIRECTION;
                else
                    _dir = value;
            }
        }

        public override byte Genre
        {
            get
            {
                return NO_GENRE;
            }
            set { }
        }

        #endregion

        /// <summary>
        /// Same checks as the 12-byte layout, with fields shifted to offsets 8, 12 and 16.
        /// </summary>
        public static OrbisInfo34 FromBytes(byte[] ptr, ref int offset)
        {
            //A POI section requires at least 20 bytes
            if (ptr.Length - offset < BLOCKSIZE)
                return null;

            OrbisInfo34 info = new OrbisInfo34();

            byte[] bPtr = new byte[4];
            Array.Copy(ptr, offset + 8, bPtr, 0, 4);
            //Reverse the array because of endian issue
            Array.Reverse(bPtr);
            info._lon = BitConverter.ToUInt32(bPtr, 0);

            Array.Copy(ptr, offset + 12, bPtr, 0, 4);
            Array.Reverse(bPtr);
            info._lat = BitConverter.ToUInt32(bPtr, 0);

            // Only two bytes are copied into the four-byte buffer; bytes 2..3 are leftovers and
            // are not read.
            Array.Copy(ptr, offset + 16, bPtr, 0, 2);
            Array.Reverse(bPtr, 0, 2);
            info._dir = BitConverter.ToInt16(bPtr, 0);

            if (info._dir < 0 || (info._dir > 360 && info._dir != NO_DIRECTION))
                return null;

            offset += BLOCKSIZE;

            return info;
        }

        public override byte[] GetBinary()
        {
            byte[] bPtr = new byte[BLOCKSIZE];
            Array.Clear(bPtr, 0, BLOCKSIZE);

            Array.Copy(BitConverter.GetBytes(_lon), 0, bPtr, 8, 4);
            Array.Reverse(bPtr, 8, 4);

            Array.Copy(BitConverter.GetBytes(_lat), 0, bPtr, 12, 4);
            Array.Reverse(bPtr, 12, 4);

            Array.Copy(BitConverter.GetBytes(_dir), 0, bPtr, 16, 2);
            Array.Reverse(bPtr, 16, 2);

            return bPtr;
        }

        /// <summary>
        /// Clones this POI so it can be saved separately
        /// </summary>
        /// <returns></returns>
        public override IPoint2 Clone()
        {
            // A copy of the point's own class, so a subclass clone keeps its record layout.
            return (IPoint2)this.MemberwiseClone();
        }
    }
}
