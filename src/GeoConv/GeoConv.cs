using System;

namespace GeoConv {
    /// <summary>
    /// 測地系変換ユーティリティ
    /// </summary>
    class GeoConv {

        /// <summary>
        /// ベッセル楕円体長半径 (m)
        /// </summary>
        private const double aTokyo = 6377397.155;

        /// <summary>
        /// ベッセル 扁平率
        /// </summary>
        private const double fTokyo = 0.0033427731799399794;

        /// <summary>
        /// ベッセル楕円体 離心率の２乗
        /// </summary>
        private const double e2Tokyo = (2 * fTokyo - fTokyo * fTokyo);

        /// <summary>
        /// 世界測地系楕円体長半径 (m)
        /// </summary>
        private const double aGRS80 = 6378137.0;

        /// <summary>
        /// 世界測地系 扁平率
        /// </summary>
        private const double fGRS80 = 0.003352810681182319;

        /// <summary>
        /// GRS80 系楕円体 離心率の２乗
        /// </summary>
        private const double e2GRS80 = (2 * fGRS80 - fGRS80 * fGRS80);

        /// <summary>
        /// WGS84楕円体長半径 (m)
        /// </summary>
        private const double aWGS84 = 6378137.000;

        /// <summary>
        /// WGS84 扁平率
        /// </summary>
        private const double fWGS84 = 1.0 / 298.257223563;

        /// <summary>
        /// WGS84 系楕円体 離心率の２乗
        /// </summary>
        private const double e2WGS84 = (2 * fWGS84 - fWGS84 * fWGS84);

        /// <summary>
        /// Shift, in meters, of the Earth-centered X/Y/Z frame from the Tokyo datum to the world
        /// datum. It is added going Tokyo to world and subtracted going back, so both directions
        /// share these three values.
        /// </summary>
        private static double dx = -146.414;    // X方向偏位(m)
        private static double dy = 507.337;     // Y方向偏位(m)
        private static double dz = 680.507;     // Z方向偏位(m)

        /// <summary>
        /// 日本測地系から世界測地系にデータを変換する
        /// </summary>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="latitude2">変換緯度</param>
        /// <param name="longitude2">変換経度</param>
        public static void convTokyoToWGS84(double latitude, double longitude,
            out double latitude2, out double longitude2)
        {
            // Heightless variant: the input is put on the Bessel ellipsoid at height 0, and the
            // height that comes out of the shift is dropped.
            double x, y, z;
            // 日本測地系 → 世界測地系(平行移動法)
            llh2xyz(latitude, longitude, 0, aTokyo, e2Tokyo, out x, out y, out z);
            double h;
            xyz2llh(x + dx, y + dy, z + dz, aWGS84, e2WGS84, out latitude2, out longitude2, out h);
        }

        /// <summary>
        /// 世界測地系から日本測地系にデータを変換する
        /// </summary>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="latitude2">変換緯度</param>
        /// <param name="longitude2">変換経度</param>
        public static void convWGS84ToTokyo(double latitude, double longitude,
            out double latitude2, out double longitude2)
        {
            // The first pass places the WGS84 point at height 0. After the shift it lands at some
            // height h above or below the Bessel ellipsoid.
            double x, y, z;
            llh2xyz(latitude, longitude, 0, aWGS84, e2WGS84, out x, out y, out z);
            double h;
            xyz2llh(x - dx, y - dy, z - dz, aTokyo, e2Tokyo, out latitude2, out longitude2, out h);

            // 世界測地系 → 日本測地系(反復法)
            // もう一度変換してするほうが高い精度が得られる
            llh2xyz(latitude, longitude, -h, aWGS84, e2WGS84, out x, out y, out z);
            // Second pass: the start is lowered by h, so the shifted point lies close to height 0
            // on Bessel. The latitude and longitude from this pass replace those from the first.
            xyz2llh(x - dx, y - dy, z - dz, aTokyo, e2Tokyo, out latitude2, out longitude2, out h);
        }

        /// <summary>
        /// 日本測地系から世界測地系にデータを変換する（標高付）
        /// </summary>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="height">標高</param>
        /// <param name="latitude2">変換緯度</param>
        /// <param name="longitude2">変換経度</param>
        /// <param name="height2">変換標高</param>
        public static void convTokyoToWGS84(
                double latitude, double longitude, double height,
                out double latitude2, out double longitude2, out double height2)
        {
            // Same shift as the heightless version, but the input height is kept and the converted
            // height is returned.
            double x, y, z;
            // 日本測地系 → 世界測地系(平行移動法)
            llh2xyz(latitude, longitude, height, aTokyo, e2Tokyo, out x, out y, out z);
            xyz2llh(x + dx, y + dy, z + dz, aWGS84, e2WGS84, out latitude2, out longitude2, out height2);
        }

        /// <summary>
        /// 世界測地系から日本測地系にデータを変換する（標高付）
        /// </summary>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="height">標高</param>
        /// <param name="latitude2">変換緯度</param>
        /// <param name="longitude2">変換経度</param>
        /// <param name="height2">変換標高</param>
        public static void convWGS84ToTokyo(
                double latitude, double longitude, double height,
                out double latitude2, out double longitude2, out double height2)
        {
            double x, y, z;
            // 世界測地系 → 日本測地系(平行移動法)
            llh2xyz(latitude, longitude, height, aWGS84, e2WGS84, out x, out y, out z);
            xyz2llh(x - dx, y - dy, z - dz, aTokyo, e2Tokyo, out latitude2, out longitude2, out height2);
        }

        /// <summary>
        /// 日本測地系から世界測地系にデータを変換する（標高付）
        /// </summary>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="height">標高</param>
        /// <param name="latitude2">変換緯度</param>
        /// <param name="longitude2">変換経度</param>
        /// <param name="height2">変換標高</param>
        public static void convTokyoToGRS80(
                double latitude, double longitude, double height,
                out double latitude2, out double longitude2, out double height2)
        {
            // GRS80 and WGS84 share the semi-major axis and differ only slightly in flattening, so
            // this gives nearly the same result as convTokyoToWGS84.
            double x, y, z;
            // 日本測地系 → 世界測地系(平行移動法)
            llh2xyz(latitude, longitude, height, aTokyo, e2Tokyo, out x, out y, out z);
            xyz2llh(x + dx, y + dy, z + dz, aGRS80, e2GRS80, out latitude2, out longitude2, out height2);
        }

        /// <summary>
        /// 世界測地系から日本測地系にデータを変換する（標高付）
        /// </summary>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="height">標高</param>
        /// <param name="latitude2">変換緯度</param>
        /// <param name="longitude2">変換経度</param>
        /// <param name="height2">変換標高</param>
        public static void convGRS80ToTokyo(
                double latitude, double longitude, double height,
                out double latitude2, out double longitude2, out double height2)
        {
            double x, y, z;
            // 世界測地系 → 日本測地系(平行移動法)
            llh2xyz(latitude, longitude, height, aGRS80, e2GRS80, out x, out y, out z);
            xyz2llh(x - dx, y - dy, z - dz, aTokyo, e2Tokyo, out latitude2, out longitude2, out height2);
        }

        #region 緯度経度へ高さを加えて測地直交座標系（三次元空間）へ変換する関数
        /// <summary>
        /// 緯度経度へ高さを加えて測地直交座標系（三次元空間）へ変換する関数
        /// </summary>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="height">標高</param>
        /// <param name="a">赤道半径</param>
        /// <param name="e2">離心率の２乗</param>
        /// <param name="x">X座標値</param>
        /// <param name="y">Y座標値</param>
        /// <param name="z">Z座標値</param>
        private static void llh2xyz(
                double latitude,
                double longitude,
                double height,
                double a,
                double e2,
                out double x,
                out double y,
                out double z)
        {

            // Degrees in, radians for Math.Sin and Math.Cos.
            double b = latitude * Math.PI / 180;
            double l = longitude * Math.PI / 180;
            double sinb = Math.Sin(b);
            double cosb = Math.Cos(b);
            double w = Math.Sqrt(1 - e2 * sinb * sinb);
            // n is the prime vertical radius of curvature. At latitude 0, w is 1 and n equals a,
            // so x is a + height at longitude 0.
            double n = a / w;

            x = (n + height) * cosb * Math.Cos(l);
            y = (n + height) * cosb * Math.Sin(l);
            // The Z term uses (1 - e2) * n, not n, because the ellipsoid is flattened toward the
            // poles.
            z = (n + height - e2 * n) * sinb;
        }
        #endregion

        #region 測地直交座標系（三次元空間）を緯度経度と標高に変換する
        /// <summary>
        /// 測地直交座標系（三次元空間）を緯度経度と標高に変換する
        /// </summary>
        /// <param name="x">X座標値</param>
        /// <param name="y">Y座標値</param>
        /// <param name="z">Z座標値</param>
        /// <param name="a">赤道半径</param>
        /// <param name="e2">離心率の２乗</param>
        /// <param name="latitude">緯度</param>
        /// <param name="longitude">経度</param>
        /// <param name="height">標高</param>
        private static void xyz2llh(
                double x, double y, double z,
                double a, double e2,
                out double latitude, out double longitude, out double height)
        {
            // e here is sqrt(1 - e2), the ratio of the polar to the equatorial radius, not the
            // eccentricity.
            double e = Math.Sqrt(1 - e2);
            double sigma = Math.Sqrt(x * x + y * y);
            // delta is an auxiliary angle. It lets latitude be found in closed form, without
            // iteration.
            double delta = Math.Atan2(z, sigma * e);
            double sin_delta = Math.Sin(delta);
            double cos_delta = Math.Cos(delta);

            double b = Math.Atan2(
                    z + e2 * a / e * sin_delta * sin_delta * sin_delta,
                    sigma - e2 * a * cos_delta * cos_delta * cos_delta);

            // Atan2 returns longitude in (-180, 180]. With x = y = 0 on the polar axis it gives 0.
            double l = Math.Atan2(y, x);

            latitude = b * 180.0 / Math.PI;
            longitude = l * 180.0 / Math.PI;

            double sin_b = Math.Sin(b);
            double w = Math.Sqrt(1 - e2 * sin_b * sin_b);
            double n = a / w;
            // Height is the distance along the normal minus n. The division by Math.Cos(b) grows
            // without bound as latitude nears ±90.
            height = (sigma / Math.Cos(b)) - n;
        }
        #endregion

    }
}
