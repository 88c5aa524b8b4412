/*
 * Declares the contract for a stored point, which keeps coordinates in both the Tokyo datum and
 * WGS, with IsWGSNative telling which pair is native, along with name, direction, genre, binary
 * form and cloning. Also enumerates the point record kinds.
 */
using System;

namespace PoiEditor
{
    public interface IPoint2
    {
        string Name { get; set; }
        double LongitudeTokyo { get; }
        double LatitudeTokyo { get; }

        double LongitudeWGS { get; }
        double LatitudeWGS { get; }

        /// <summary>
        /// EditForm.isDifferentFrom uses this flag to choose which coordinate pair to compare.
        /// </summary>
        bool IsWGSNative { get; }

        Int16 Dir { get; set; }
        byte Genre { get; set; }
        /// <summary>
        /// 東京測地系を基準に地点座標をセットする
        /// </summary>
        /// <param name="Latitude">緯度(日本測地系値)</param>
        /// <param name="Longitude">経度(日本測地系値)</param>
        void setLocationTokyo(double Latitude, double Longitude);

        /// <summary>
        /// WGSを基準に地点座標をセットする
        /// </summary>
        /// <param name="Latitude">緯度(WGS値)</param>
        /// <param name="Longitude">経度(WGS値)</param>
        void setLocationWGS(double Latitude, double Longitude);

        void setLocation(IPoint2 poi);

        byte[] GetBinary();
        IPoint2 Clone();
    }

    public enum PoiDataType
    {
        /// <summary>
        /// MIN shares 0 with REGIST12 and MAX is one past the last kind, so MIN up to MAX-1 covers
        /// all eight kinds.
        /// </summary>
        MIN = 0,
        REGIST12  = 0,
        ORBIS     = 1,
        REGIST34  = 2,
        ORBIS_V2  = 3,
        REGISTRMA4= 4,
        ORBIS_RMA4= 5,
        FAVLIST   = 6,
        REGISTXR7 = 7,
        MAX       = 8,
    };
}
