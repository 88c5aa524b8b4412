/*
 * Turns map-site URLs into coordinates and coordinates into map-site URLs. Each MapService is
 * built from one XML element that gives a site name, a URL template with {N1}/{E1}-style slots, a
 * degree format, a decimal count, a datum and any number of regex rules that pull latitude and
 * longitude back out of a URL. MapServices loads the valid services from an XML file.
 * ExtractFromURI tries each service's rules first, then falls back to six built-in patterns,
 * checking the loaded services to decide whether the found host uses WGS84. Coordinate pairs come
 * back as arrays with longitude at index 0 and latitude at index 1.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PoiEditor
{
	public class MapService
	{
		/// <summary>
		/// One URL-parsing rule: a case-insensitive regex plus substitution templates that,
		/// expanded with Match.Result, yield the latitude and longitude strings.
		/// </summary>
		private class parseInfo
		{
			public System.Text.RegularExpressions.Regex pattern;
			public string lat;
			public string lon;
		}

		private string displayname;
		private string url;
		private int decimals;
		private bool tokyo;
		/// <summary>
		/// 0 for decimal degrees, 1 when the file gives "60" (degrees, minutes, seconds), 2 when it
		/// gives "3600" (whole coordinate in seconds). It selects both which URL slots are filled
		/// and how parsed strings are read.
		/// </summary>
		private int degreetype;
		private bool valid;
		private string _comment;
		List<parseInfo> parses = new List<parseInfo>();


		public MapService() {}

		public MapService(System.Xml.XmlNode node)
		{
			read(node);
		}

		public void read(System.Xml.XmlNode node) 
		{
			// Bit flags for elements seen: 1 name, 2 url, 4 degreetype, 8 decimals, 16
			// surveyingsystem. Only the first three are required for the service to count as
			// valid.
			uint done = 0;
			node = node.FirstChild;
			while (node != null) {
				// Element names match case-insensitively and unknown ones are skipped. A repeated
				// element overwrites the earlier value, except parse, which adds another rule each
				// time.
				switch(node.LocalName.ToLower()) {
				case "name":
					displayname = node.InnerText;
					done |= 1;
					break;
				case "url":
					url = node.InnerText;
					done |= 2;
					break;
				case "parse":
					parseInfo p = new parseInfo();
					System.Xml.XmlNode child = node.FirstChild;
					while (child != null) {
						switch (child.LocalName.ToLower()) {
						case "pattern":
							p.pattern = new System.Text.RegularExpressions.Regex(child.InnerText,System.Text.RegularExpressions.RegexOptions.IgnoreCase);
							break;
						case "lat":
							p.lat = child.InnerText;
							break;
						case "lon":
							p.lon = child.InnerText;
							break;
						}
						child = child.NextSibling;
					}
					// A parse block missing any of pattern, lat or lon is dropped without notice,
					// while an invalid regex in pattern throws out of read.
					if (p.pattern != null && p.lat != null && p.lon != null) {
						parses.Add(p);
					}
					break;
				case "degreetype":
					this.degreetype = 0;
					if(node.InnerText == "60")          this.degreetype = 1; //ddddmmssssss
					else if(node.InnerText == "3600")  this.degreetype = 2; //dddddddddddsssss
					done |= 4;
					break;
				case "decimals":
					try {
						// Uses Int16.Parse, so non-numeric or out-of-range text falls back to 1
						// decimal and leaves the decimals bit unset.
						decimals = System.Int16.Parse(node.InnerText);
						done |= 8;
					}
					catch (System.Exception){decimals = 1;}
					break;
				case "surveyingsystem":
					this.tokyo = (node.InnerText.ToLower()=="tokyo");
					done |= 16;
					break;
				case "comment":
					_comment = node.InnerText;
					break;
				}
				node = node.NextSibling;
			}
			this.valid = ((done&7)==7);
		}

		public string getMapUrl(IPoint2 poi)
		{
			double lat,lon;
			// Reads the point's coordinates in the datum the site expects.
			if (tokyo) {
				lat = poi.LatitudeTokyo;
				lon = poi.LongitudeTokyo;
			} else {
				lat = poi.LatitudeWGS;
				lon = poi.LongitudeWGS;
			}
			string s = this.url;
			// Builds the format for the fractional part. With decimals = 3 it is ".000", so 0.655
			// formats as ".655" and Substring(1) leaves "655" for the slot.
			string s2 = ".";
			for (int j = 0; j < this.decimals; j++) {
				s2 += '0';
			}
			double i;
			int i1;
			double iM;
			int iSec;

			int type = degreetype;
			switch (type)
			{
				case 0:
					// Decimal degrees. With decimals 3, latitude 35.654865 rounds to 35.655,
					// giving {N1} = 35 and {N2} = 655.
					i = System.Math.Round(lat, decimals);
					i1 = (int)i;
					s = s.Replace("{N1}",i1.ToString());
					s = s.Replace("{N2}",(i-i1).ToString(s2).Substring(1));
					i = System.Math.Round(lon, decimals);
					i1 = (int)i;
					s = s.Replace("{E1}",i1.ToString());
					s = s.Replace("{E2}",(i-i1).ToString(s2).Substring(1));
					break;
				case 1:
					//ddddmmssssss
					iM = System.Math.Round(lat*3600.0, decimals);
					s = s.Replace("{N1}",System.Convert.ToString((int)(iM/3600.0)));
					s = s.Replace("{N2}",System.Convert.ToString(((int)(iM/60.0))%60));
					iSec = (int)iM;
					s = s.Replace("{N3}",System.Convert.ToString((iSec%60)));
					s = s.Replace("{N4}",(iM-iSec).ToString(s2).Substring(1)); //小数点以下の部分
					iM = System.Math.Round(lon*3600.0, decimals);
					s = s.Replace("{E1}",System.Convert.ToString((int)(iM/3600.0)));
					s = s.Replace("{E2}",System.Convert.ToString(((int)(iM/60.0))%60));
					iSec = (int)iM;
					s = s.Replace("{E3}",System.Convert.ToString((iSec%60)));
					s = s.Replace("{E4}",(iM-iSec).ToString(s2).Substring(1)); //小数点以下の部分
					break;
				case 2:
					//dddddddddddsssss
					i = System.Math.Round(lat*3600.0, decimals);
					i1 = (int)i;
					s = s.Replace("{N1}",System.Convert.ToString(i1));
					s = s.Replace("{N2}",(i-i1).ToString(s2).Substring(1));
					i = System.Math.Round(lon*3600.0, decimals);
					i1 = (int)i;
					s = s.Replace("{E1}",System.Convert.ToString(i1));
					s = s.Replace("{E2}",(i-i1).ToString(s2).Substring(1));
					break;
			}
			return s;
		}

		public double[]	parseUrl(string target,out bool isWGS)
		{
			isWGS = false;
			System.Text.RegularExpressions.Match m;
			string strLat;
			string strLon;
			double[] point;
			string[] el;
			try {
				// The first rule whose regex matches decides the result; later rules are not tried
				// even if its numbers fail to parse.
				foreach (parseInfo pa in parses) {
					m = pa.pattern.Match(target);
					if (m.Success) {
						strLat = m.Result(pa.lat);
						strLon = m.Result(pa.lon);
						point = new System.Double[2];
						switch (this.degreetype) {
						case 0:        //[ddd.dddd…]
							point[1] = System.Double.Parse(strLat, System.Globalization.CultureInfo.InvariantCulture);
							point[0] = System.Double.Parse(strLon, System.Globalization.CultureInfo.InvariantCulture);
							break;
						case 1:        //[dmmss.s…]
							// Format 1 expects colon-separated degrees, minutes and seconds, e.g.
							// "35:30:0.5" gives 35 + 30/60 + 0.5/3600.
							el = strLat.Split(':');
							if (el.Length < 3) return null;
							point[1] = System.Int16.Parse(el[0]);
							point[1] += System.Int16.Parse(el[1])/60.0;
							point[1] += System.Double.Parse(el[2], System.Globalization.CultureInfo.InvariantCulture)/3600.0;
							el = strLon.Split(':');
							if (el.Length < 3) return null;
							point[0] = System.Int16.Parse(el[0]);
							point[0] += System.Int16.Parse(el[1])/60.0;
							point[0] += System.Double.Parse(el[2], System.Globalization.CultureInfo.InvariantCulture)/3600.0;
							break;
						case 2:        //[ssss.s…]
							point[1] = System.Double.Parse(strLat, System.Globalization.CultureInfo.InvariantCulture)/3600.0;
							point[0] = System.Double.Parse(strLon, System.Globalization.CultureInfo.InvariantCulture)/3600.0;
							break;
						}
						isWGS = !this.isTokyo;
						return point;
					}
				}
			}
			catch { }
			return null;
		}

		public string name {get{return this.displayname;}}
		public bool isValid {get{return this.valid;}}
		public bool isTokyo {get{return this.tokyo;}}
		public string internalurl {get{return this.url;}}
		public string comment {get{return this._comment;}}

	}

	public class MapServices
	{
		MapService[] maps;
		/// <summary>
		/// Fallback patterns for URLs that no service rule handles. Each captures the host first,
		/// then a latitude whose degrees run 20 to 49 and a longitude whose degrees run 120 to 159,
		/// in degree-minute-second or decimal form and in either order. The last two patterns match
		/// six-digit seconds values instead.
		/// </summary>
		private readonly string[] commonRegexPattern = new string[] {
			@"https?://([^/]+)/[^\?]*\?.*=e?(1[2-5][0-9])[\.:'/]?([0-9]{1,2})[\.:'/]?([0-9]{1,2})[\.']([0-9]+).*[=n?|n|,]([2-4][0-9])[\.:'/]?([0-9]{1,2})[\.:'/]?([0-9]{1,2})[\.']([0-9]+).*",
			@"https?://([^/]+)/[^\?]*\?.*=n?([2-4][0-9])[\.:'/]?([0-9]{1,2})[\.:'/]?([0-9]{1,2})[\.']([0-9]+).*[=e?|e|,](1[2-5][0-9])[\.:'/]?([0-9]{1,2})[\.:'/]?([0-9]{1,2})[\.']([0-9]+).*",
			@"https?://([^/]+)/[^\?]*\?.*=(1[2-5][0-9])\.([0-9]+).*[=,~]([2-4][0-9])\.([0-9]+).*",
			@"https?://([^/]+)/[^\?]*\?.*=([2-4][0-9])\.([0-9]+).*[=,~](1[2-5][0-9])\.([0-9]+).*",
			@"https?://([^/]+)/[^0-9]*([45][0-9]{5})\.?([0-9]*)[^0-9]+(1?[0-9]{5})\.?([0-9]*)",
			@"https?://([^/]+)/[^0-9]*(1?[0-9]{5})\.?([0-9]*)[^0-9]+([45][0-9]{5})\.?([0-9]*)"};
		/// <summary>
		/// Each template rewrites a match as the host plus space-separated numbers, so
		/// convertStrtoDouble can tell the format by piece count: 7 for degree-minute-second, 3 for
		/// decimal degrees, and 4 (a trailing "." is added) for seconds. The second, fourth and
		/// sixth templates swap groups so longitude always comes first.
		/// </summary>
		private readonly string[] commonRegexReplace = new string[] {"$1 $2 $3 $4.$5 $6 $7 $8.$9","$1 $6 $7 $8.$9 $2 $3 $4.$5","$1 $2.$3 $4.$5","$1 $4.$5 $2.$3", "$1 $2.$3 $4.$5 .", "$1 $4.$5 $2.$3 ."};
		System.Text.RegularExpressions.Regex[] commonRegex = new System.Text.RegularExpressions.Regex[6];
		
		public MapServices()
		{
			for (int s = 0; s < commonRegexPattern.Length;s++) {
				commonRegex[s] = new System.Text.RegularExpressions.Regex(commonRegexPattern[s], System.Text.RegularExpressions.RegexOptions.Compiled); 
			}
		}

		public void Load(string filename)
		{
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			XmlDocument xdoc = new XmlDocument();
			try {
				// A file that fails to load or parse leaves any previously loaded list untouched.
				xdoc.Load(filename);
			}
			catch (System.Exception) {
				return;
			}
			XmlNode node = xdoc.DocumentElement.FirstChild;
			while (node != null)
			{
				if (node.NodeType == XmlNodeType.Element) 
				{
					MapService ms = new MapService(node);
					// Only element children become services, and those lacking name, url or
					// degreetype are dropped. An empty result sets maps to null, so Count reports
					// 0.
					if (ms.isValid) al.Add(ms);
				}
				node = node.NextSibling;
			}
			if (al.Count == 0) {
				maps = null;
				return;
			}
			maps = new MapService[al.Count];
			al.CopyTo(maps);
		}

		public double[] ExtractFromURI(string target, out bool isWGS)
		{
			isWGS = false;
			// Unescaping and lowercasing happen before matching, so percent-encoded separators
			// match and the fallback patterns' lowercase "e" and "n" apply.
			target = System.Uri.UnescapeDataString(target).ToLower();
			double[] r;
			if (maps != null)
			foreach (MapService ms in maps) {
				r = ms.parseUrl(target,out isWGS);
				if (r != null) {
					// The integer parts of longitude and latitude go to the validity check. A
					// rejected result falls through to later services and then to the fallback
					// patterns.
					if (PoiData2.isValidPoint((int)r[0],(int)r[1])) return r;
				}
			}
			for (int i = 0; i < this.commonRegex.Length;i++) {
				System.Text.RegularExpressions.Match m = commonRegex[i].Match(target);
				if (m.Success) {
					// convertStrtoDouble also decides isWGS from the captured host.
					r = this.convertStrtoDouble(m.Result(this.commonRegexReplace[i]),out isWGS);
					if (r != null && PoiData2.isValidPoint((int)r[0],(int)r[1])) return r;
				}
			}
			return null;
		}

		private double[] convertStrtoDouble(string buf, out bool isWGS)
		{
			isWGS = false;
			double[] point2 = new System.Double[2];
			string[] el = buf.Split(' ');
			try {
				if (el.Length == 7) {                   //[ddd mm ss.s]
					point2[0] = System.Int16.Parse(el[1]);
					point2[0] += System.Int16.Parse(el[2])/60.0;
					point2[0] += System.Double.Parse(el[3], System.Globalization.CultureInfo.InvariantCulture)/3600.0;
					point2[1] = System.Int16.Parse(el[4]);
					point2[1] += System.Int16.Parse(el[5])/60.0;
					point2[1] += System.Double.Parse(el[6], System.Globalization.CultureInfo.InvariantCulture)/3600.0;
				}else if (el.Length == 3) {             //[ddd.dddd…]
					point2[0] = System.Double.Parse(el[1], System.Globalization.CultureInfo.InvariantCulture);
					point2[1] = System.Double.Parse(el[2], System.Globalization.CultureInfo.InvariantCulture);
				}else if (el.Length == 4) {             //[ssss.s…]
					point2[0] = System.Double.Parse(el[1], System.Globalization.CultureInfo.InvariantCulture)/3600.0;
					point2[1] = System.Double.Parse(el[2], System.Globalization.CultureInfo.InvariantCulture)/3600.0;
				} else return null;
			}catch (System.Exception) {
				return null;
			}
			// Marks WGS84 when any loaded non-Tokyo service's URL begins with the captured host;
			// otherwise isWGS stays false. Count is 0 when nothing is loaded, so maps is not read
			// then.
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^https?://"+el[0].ToLower(),System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			for (int i = 0; i < this.Count; i++) {
				if ((!maps[i].isTokyo) && (reg.IsMatch(maps[i].internalurl))) {
					isWGS = true;
					break;
				}
			}
			return point2;
		}
		
		public int Count
		{
			get {
				return (maps != null) ? maps.Length : 0;
			}
		}

		public MapService this[int idx]
		{
			get { 
				// Returns null when no list is loaded or the index is out of range.
				if (maps != null && idx >= 0 && idx < maps.Length) {
					return maps[idx];
				}
				return null;
			}
		}
	}
}
