/*
 * Stores a favourite point as one comma-separated line of code page 932 text: name, latitude,
 * longitude, map code, time and type, ended by a line feed. FromBytes reads one line from offset
 * and moves offset past it. GetBinary writes the same six fields in the same order and date
 * format, so the line it writes parses back the same way. Coordinates are kept as WGS84 degrees
 * with no scaling. DetectHeader reports no header and counts the lines.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PoiEditor
{
    /// <summary>
    /// A point of interest stored as one line of a comma separated favourites list.
    /// </summary>
    [Serializable]
    public class PointInfoFavList : PointInfoBaseWGS84
    {
        #region Fields

        /// <summary>
        /// A name is cut until it takes fewer than this many bytes in code page 932.
        /// </summary>
        const int NAMESIZE = 58;
        const short NO_DIRECTION = 999;
        const byte NO_GENRE = 10;

        string _name;
        double _lon;
        double _lat;

        int _mapcode;
        int _type;

        /// <summary>
        /// Stays at the load time when the time field is not parsed.
        /// </summary>
        DateTime _time = DateTime.Now;
        #endregion

        #region Constructors

        //Hide this, because only PoiData2 should make this
        internal PointInfoFavList()
        {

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

        public override double LongitudeWGS
        {
            get
            {
                return _lon;
            }
        }
        public override double LatitudeWGS
        {
            get
            {
                return _lat;
            }
        }

        protected override double LongitudeNative
        {
            set
            {
                _lon = value;
            }
        }

        protected override double LatitudeNative
        {
            set
            {
                _lat = value;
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
                return NO_GENRE;
            }
            set { }
        }

        #endregion

        public static PointInfoFavList FromBytes(byte[] ptr, ref int offset)
        {
            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
            byte b;
            // Collects bytes up to and including the next line feed, or up to the end of the
            // buffer. Offset moves past them even when the line is later rejected.
            while (offset < ptr.Length)
            {
                b = ptr[offset++];
                bytes.Add(b);
                if (b == 0x0A)//(LF)
                    break;
            }

            if (bytes.Count == 0)
                return null;

            string line = String.Empty;

            using (System.IO.MemoryStream mfs = new System.IO.MemoryStream(bytes.ToArray()))
            using (System.IO.StreamReader sr = new System.IO.StreamReader(mfs, System.Text.Encoding.GetEncoding(932)))
                line = sr.ReadLine();

            // An empty line, such as a lone line feed, gives null.
            if (line == String.Empty)
                return null; 

            string[] blocks = line.Split(',');
            // A line with fewer than six fields is rejected, and any extra fields are ignored.
            if (blocks == null || blocks.Length < 6)
                return null;

            PointInfoFavList Info = new PointInfoFavList();

            Info._name = blocks[0];

            try
            {
                // Parse uses the invariant culture, as GetBinary does when it writes the line.
                Info._lat = Double.Parse(blocks[1], System.Globalization.CultureInfo.InvariantCulture);
                Info._lon = Double.Parse(blocks[2], System.Globalization.CultureInfo.InvariantCulture);

                // Parsing of map code, type and time stops at the first failure. Fields not yet
                // set keep 0 or the load time, and the point is still returned.
                try
                {
                    Info._mapcode = Int32.Parse(blocks[3]);
                    Info._type = Int32.Parse(blocks[5]);
                    Info._time = DateTime.ParseExact(blocks[4], "yyyy/M/d H:m:s", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None);
                }
                catch { }

                return Info;
            }
            catch { }
            return null;
        }
        public override byte[] GetBinary()
        {
            System.Text.Encoding enc = System.Text.Encoding.GetEncoding(932);

            string name = _name;
            // Commas become full-width commas so the name cannot split into extra fields.
            name = name.Replace(',', '，');
            // For example, a name of 30 double-byte characters (60 bytes) is cut to 28 characters,
            // or 56 bytes, because 29 characters still take 58 bytes.
            while (enc.GetByteCount(name) >= NAMESIZE)
            {
                name = name.Remove(name.Length - 1);
            }

            // The line is formatted with the invariant culture, which the parse also uses.
            string line = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4:yyyy/M/d H:m:s},{5}\n",
                name,
                _lat,
                _lon,
                _mapcode,
                _time,
                _type);

            return System.Text.Encoding.GetEncoding(932).GetBytes(line);
        }

      
        /// <summary>
        /// Always returns true with a header size of 0. Count is the number of lines ReadLine
        /// yields, empty ones included.
        /// </summary>
        public static bool DetectHeader(byte[] ptr, out int HeaderSize, out int Count)
        {
            HeaderSize = 0;
            Count = 0;

            using (System.IO.MemoryStream mfs = new System.IO.MemoryStream(ptr, false))
            using (System.IO.StreamReader sr = new System.IO.StreamReader(mfs, System.Text.Encoding.GetEncoding(932)))
                while (sr.ReadLine() != null)
                    Count++;

            return true;
        }


        /// <summary>
        /// Clones this POI so it can be saved separately
        /// </summary>
        /// <returns></returns>
        public override IPoint2 Clone()
        {
            // Copies each field, the time included, into a new point.
            PointInfoFavList info = new PointInfoFavList();
            info._name = _name;
            info._lon = _lon;
            info._lat = _lat;
            info._mapcode = _mapcode;
            info._type = _type;
            info._time = _time;
            return info;
        }
    }
}
