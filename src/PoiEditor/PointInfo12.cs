/*
 * Stores named points in one datum and derives the other. The two abstract bases fix which datum
 * is native, Tokyo or WGS84, and compute the other through GeoConv on every read, while the
 * setters convert into the native datum before storing. PointInfo12 is a Tokyo-native point with a
 * fixed 144-byte record: a UTF-16 name in 128 bytes, then longitude and latitude as 8-byte
 * doubles, preceded by a 4-byte count header. Its direction and genre are fixed constants.
 */
using System;
using System.Text;

namespace PoiEditor
{
	[Serializable()]
	public abstract class PointInfoBaseTokyo : IPoint2
	{
		public abstract string Name {get;set;}
		public abstract double LongitudeTokyo {get;}
		public abstract double LatitudeTokyo {get;}
		protected abstract double LongitudeNative {set;}
		protected abstract double LatitudeNative {set;}
		public abstract short Dir {get;set;}
		public abstract byte Genre {get;set;}
		public abstract byte[] GetBinary();
		public abstract IPoint2 Clone();

		public bool IsWGSNative
		{
			get {
				return false;
			}
		}

		/// <summary>
		/// Each read runs a full conversion and keeps only one coordinate, so reading both
		/// coordinates converts twice.
		/// </summary>
		public double LongitudeWGS{
			get {
				double lat,lon;
				GeoConv.GeoConv.convTokyoToWGS84(this.LatitudeTokyo,this.LongitudeTokyo,out lat,out lon);
				return lon;
			}
		}

		public double LatitudeWGS{
			get {
				double lat,lon;
				GeoConv.GeoConv.convTokyoToWGS84(this.LatitudeTokyo,this.LongitudeTokyo,out lat,out lon);
				return lat;
			}
		}

		public void setLocationTokyo(double Lat, double Lon)
		{
			this.LatitudeNative = Lat;
			this.LongitudeNative = Lon;
		}
		public void setLocationWGS(double Lat, double Lon)
		{
			double lat,lon;
			GeoConv.GeoConv.convWGS84ToTokyo(Lat,Lon,out lat,out lon);
			this.LatitudeNative = lat;
			this.LongitudeNative = lon;
		}

		/// <summary>
		/// Copies another point by its Tokyo coordinates, so a WGS84-native source is converted
		/// once here.
		/// </summary>
		public void setLocation(IPoint2 poi)
		{
			this.setLocationTokyo(poi.LatitudeTokyo, poi.LongitudeTokyo);
		}

	}

	[Serializable()]
	public abstract class PointInfoBaseWGS84 : IPoint2
	{
		public abstract string Name {get;set;}
		public abstract double LongitudeWGS {get;}
		public abstract double LatitudeWGS {get;}
		protected abstract double LongitudeNative {set;}
		protected abstract double LatitudeNative {set;}
		public abstract short Dir {get;set;}
		public abstract byte Genre {get;set;}
		public abstract byte[] GetBinary();
		public abstract IPoint2 Clone();

		public bool IsWGSNative
		{
			get {
				return true;
			}
		}

		public double LongitudeTokyo
		{
			get {
				double lat,lon;
				GeoConv.GeoConv.convWGS84ToTokyo(this.LatitudeWGS, this.LongitudeWGS, out lat, out lon);
				return lon;
			}
		}
		public double LatitudeTokyo
		{
			get {
				double lat,lon;
				GeoConv.GeoConv.convWGS84ToTokyo(this.LatitudeWGS, this.LongitudeWGS, out lat, out lon);
				return lat;
			}
		}

		public void setLocationTokyo(double Lat, double Lon)
		{
			double lat,lon;
			GeoConv.GeoConv.convTokyoToWGS84(Lat,Lon,out lat,out lon);
			this.LatitudeNative = lat;
			this.LongitudeNative = lon;
		}
		public void setLocationWGS(double Lat, double Lon)
		{
			this.LatitudeNative = Lat;
			this.LongitudeNative = Lon;
		}
		/// <summary>
		/// Copies through WGS84 coordinates, the native datum of this base.
		/// </summary>
		public void setLocation(IPoint2 poi)
		{
			this.setLocationWGS(poi.LatitudeWGS, poi.LongitudeWGS);
		}

	}


	[Serializable()]
	public class PointInfo12 : PointInfoBaseTokyo
	{
		#region constance
		private const int BLOCKSIZE = 144;
		private const int NAMESIZE = 128;
		private const int DATASIZE = 8;
		private const short NO_DIRECTION = 999;
		private const byte NO_GENRE = 10;
		#endregion

		private string _name;
		private double _lat;
		private double _lon;


		internal PointInfo12()
		{
			_lat = 35.654865222222222;
			_lon = 139.7445838888888889;
		}

		public override string Name{get{return _name;}set{_name=value;}}
		public override double LongitudeTokyo {get{return _lon;}}
		public override double LatitudeTokyo{get{return _lat;}}
		protected override double LongitudeNative {set{_lon=value;}}
		protected override double LatitudeNative {set{_lat=value;}}

		/// <summary>
		/// Always reports the fixed no-direction value and ignores assignments; Genre behaves the
		/// same way.
		/// </summary>
		public override short Dir {
			get { return NO_DIRECTION; }
			set {}
		}

		public override byte Genre {
			get { return NO_GENRE; }
			set {}
		}

		public static PointInfo12 FromBytes(byte[] ptr,ref int offset)
		{
			// Returns null without moving offset when fewer than 144 bytes remain. Otherwise it
			// consumes exactly one record and advances offset by 144.
			if (ptr.Length - offset < BLOCKSIZE) return null;
			PointInfo12 pi = new PointInfo12();
			int cnt = 0;
			// Scans two bytes at a time for a UTF-16 zero character. cnt ends as the name's byte
			// length, at most 128; for example, a 5-character name followed by a zero stops at 10.
			for(;cnt < NAMESIZE;cnt+=2) {
				if (ptr[offset+cnt] == 0 && ptr[offset+cnt+1] == 0) break;
			}
			pi._name = Encoding.Unicode.GetString(ptr,offset,cnt);
			pi._lon = BitConverter.ToDouble(ptr,offset+NAMESIZE);
			pi._lat = BitConverter.ToDouble(ptr,offset+NAMESIZE+DATASIZE);
			offset += BLOCKSIZE;
			return pi;
		}

		public override byte[] GetBinary()
		{
			byte[] r = new byte[BLOCKSIZE];
			Array.Clear(r,0,BLOCKSIZE);
			// Names longer than 64 characters are cut to fit the 128-byte field. For shorter names
			// the zeroed remainder gives FromBytes its terminator.
			Encoding.Unicode.GetBytes(_name,0,Math.Min(64,_name.Length),r,0);
			// BitConverter writes in machine byte order, the same order FromBytes reads with.
			Array.Copy(BitConverter.GetBytes(_lon),0,r,NAMESIZE,DATASIZE);
			Array.Copy(BitConverter.GetBytes(_lat),0,r,NAMESIZE+DATASIZE,DATASIZE);
			return r;
		}

		public static bool DetectHeader(byte[] ptr, out int HeaderSize, out int Count)
		{
			// The header is 4 bytes holding the record count, and any non-negative count is
			// accepted.
			HeaderSize = 4;
			Count = BitConverter.ToInt32(ptr,0);
			return Count >= 0; // defective records must exist.
		}

		public static byte[] CreateHeader(int Count)
		{
			return BitConverter.GetBytes(Count);
		}

        /// <summary>
        /// Copies the name and both coordinates into a new instance.
        /// </summary>
        public override IPoint2 Clone()
        {
            PointInfo12 pi = new PointInfo12();
            pi._name = this._name;
            pi._lon = this._lon;
            pi._lat = this._lat;
            return pi;
        }

	}
}
