/*
 * Parses a KML 2.x document from a stream into a read-only, indexable set of placemarks, each with
 * coordinates, name, description and a style number. FromStream loads the XML and finds the root
 * kml element. It binds that element's namespace to the "kmlns" prefix, which every later XPath
 * query depends on. It then numbers the document's styles by the distinct icon texts they
 * reference. Last, it converts each Placemark and drops any that lack a name, a description or a
 * parseable point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace KmlUtil
{
    /// <summary>
    /// One converted placemark; style holds the number assigned from dicStyle, or -1 when the
    /// placemark's style could not be resolved.
    /// </summary>
    public struct KmlItem
    {
        public double latitude;   // 緯度
        public double longitude;  // 経度
        public string name;
        public string description;
        public int style; // 0～(取得できなかった場合は-1)
    }

    public class KmlData
    {
        /// <summary>
        /// Set once by the private constructor and never changed; the indexer throws for an index
        /// outside 0..Count-1.
        /// </summary>
        KmlItem[] _items;
        public KmlItem this[int index]
        {
            get { return _items[index]; }
        }
        public int Count
        {
            get { return _items.Length; }
        }

        private KmlData(KmlItem[] items)
        {
            this._items = items;
        }

        /// <summary>
        /// Every failure surfaces as a plain Exception: load errors are wrapped with the inner
        /// exception kept, and a missing kml node, a non-2.x namespace or a document without
        /// Placemarks each raise their own message.
        /// </summary>
        public static KmlData FromStream(System.IO.Stream kmlstrm)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources the document refers to are not fetched while
            // loading.
            doc.XmlResolver = null;
            try
            {
                doc.Load(kmlstrm);
            }
            catch (Exception exp)
            {
                throw new Exception("変換元KMLファイルの読み込みに失敗しました。" + exp.Message, exp);
            }
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

            // kmlノードを探す
            XmlNode rootNode;
            // Only top-level nodes are scanned, which steps past the XML declaration and comments;
            // the loop ends with rootNode on the kml element, or null if none exists.
            for (rootNode = doc.FirstChild; rootNode != null; rootNode = rootNode.NextSibling)
            {
                if (rootNode.Name == "kml")
                {
                    // versionチェック
                    if (!rootNode.NamespaceURI.StartsWith("http://earth.google.com/kml/2"))
                    {
                        throw new Exception("変換元KMLファイルのバージョンが2.xではありません。");
                    }
                    // Binding the root's actual URI lets the XPath queries below match any 2.x
                    // namespace variant.
                    nsmgr.AddNamespace("kmlns", rootNode.NamespaceURI);
                    break;
                }
            }
            if (rootNode == null)
            {
                throw new Exception("変換元KMLファイルからkmlノードを取得できません。");
            }

            // スタイルノードを探す
            int iStyle = 0;
            // Maps a Style id to its style number; a duplicate id makes Add throw.
            Dictionary<string, int> dicStyle = new Dictionary<string,int>();

            // アイコンURIのハッシュ値一覧（登場順がスタイル番号になる）
            List<int> styleUrlHashList = new List<int>();
            // Only Style elements directly under Document are read; styles nested deeper are not
            // numbered.
            var styleNodes = doc.SelectNodes(@"/kmlns:kml/kmlns:Document/kmlns:Style", nsmgr);
            foreach (XmlNode nodeStyle in styleNodes)
            {
                // A Style without an id cannot be named by a styleUrl, so it is skipped.
                var attrId = nodeStyle.Attributes["id"];
                if (attrId != null)
                {
                    var strStyleId = attrId.Value;

                    // Iconというノードが存在するか確認
                    foreach (XmlNode child in nodeStyle.SelectNodes(@".//kmlns:Icon", nsmgr))
                    {
                        if (child.Name == "Icon")
                        {
                            // Numbers follow first appearance of each icon text, so styles a and b
                            // with the same icon and c with another give a=0, b=0, c=1.
                            var hashCode = child.InnerText.GetHashCode();
                            int icon = styleUrlHashList.IndexOf(hashCode);
                            if (icon < 0)
                            {
                                styleUrlHashList.Add(hashCode);
                                icon = iStyle++;
                            }
                            dicStyle.Add(strStyleId, icon);
                            // Only the first Icon under a style counts.
                            break;
                        }
                    }
                }
            }

            // placemark内容を取得
            var placemarkNodes = doc.SelectNodes(@"/kmlns:kml/kmlns:Document/kmlns:Placemark", nsmgr);
            if (placemarkNodes == null || placemarkNodes.Count == 0)
            {
                throw new Exception("Placemarkノードがありません。地点が１つも登録されていないか、未サポートのKMLファイルです。");
            }

            List<KmlItem> listItems = new List<KmlItem>(placemarkNodes.Count);
            for (int i = 0; i < placemarkNodes.Count; i++)
            {
                XmlNode placemarkNode = placemarkNodes[i];
                KmlItem item = new KmlItem();
                // Stays -1 when styleUrl is missing, is not a "#" reference, or names an id absent
                // from dicStyle.
                item.style = -1; // 取得できなかった場合は-1

                // name属性
                var nameNode = placemarkNode.SelectSingleNode(@"kmlns:name", nsmgr);
                // Incomplete placemarks are skipped silently, so Count can be smaller than the
                // number of Placemark elements.
                if (nameNode == null)
                {
                    continue;
                }
                item.name = nameNode.InnerText;

                // description属性
                var descriptionNode = placemarkNode.SelectSingleNode(@"kmlns:description", nsmgr);
                if (descriptionNode == null)
                {
                    continue;
                }
                item.description = descriptionNode.InnerText;

                // cordinates属性(経度, 緯度, 高度の順)
                var coordinatesNode = placemarkNode.SelectSingleNode(@"kmlns:Point/kmlns:coordinates", nsmgr);
                if (coordinatesNode == null)
                {
                    continue;
                }
                // The text holds longitude first, for example "139.7,35.6,0" gives longitude 139.7
                // and latitude 35.6. The altitude is ignored. TryParse uses the invariant culture.
                string[] lonlatalt = coordinatesNode.InnerText.Split(new char[] { ',' });
                double lon, lat;
                // At least two comma-separated parts are needed; a third part, if present, is not
                // read.
                if (lonlatalt == null || lonlatalt.Length < 2)
                {
                    continue;
                }
                // NumberStyles.Float accepts surrounding whitespace, a sign, a decimal point and
                // an exponent, but no thousands separators.
                if (!double.TryParse(lonlatalt[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lon))
                {
                    continue;
                }
                if (!double.TryParse(lonlatalt[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out lat))
                {
                    continue;
                }
                item.longitude = lon;
                item.latitude = lat;

                // styleUrl属性
                var styleNode = placemarkNode.SelectSingleNode(@"kmlns:styleUrl", nsmgr);
                // Only local references resolve: "#pin" looks up "pin", while any other form
                // leaves style at -1.
                if (styleNode != null && styleNode.InnerText.StartsWith("#"))
                {
                    string strStyleId = styleNode.InnerText.Substring(1);
                    if (dicStyle.ContainsKey(strStyleId))
                    {
                        item.style = dicStyle[strStyleId];
                    }
                }

                listItems.Add(item);
            }
            // Items keep document order.
            return new KmlData(listItems.ToArray());
        }

    }
}
