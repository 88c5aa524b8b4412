/*
 * Keeps an ordered, in-memory list of point records in one binary format at a time, and moves that
 * list between streams, CSV text and other formats. readFromStream loads the whole stream and
 * tries each PoiDataType in enum order until a header matches and the records look plausible. On
 * success it replaces both the list and the current type, and writeToStream writes the matching
 * header and records back out. The current type in datatype decides which record class
 * createNewData builds, so convertFormat, ReadFromCsv and the CSV writer all depend on it. Three
 * formats hold their list in reverse of file order: reading reverses the loaded list and writing
 * reverses a copy.
 */
namespace PoiEditor
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Text;

    /// <summary>
    /// POIデータの入出力を管理するクラスです
    /// </summary>
    public class PoiData2 : IEnumerable
    {
        /// <summary>管理するデータのコレクション(ArrayList).</summary>
        private ArrayList data;

        /// <summary>このインスタンスが管理しているデータの形式.</summary>
        private PoiDataType datatype;

        /// <summary>
        /// Starts empty with REGIST34 as the format, so createNewData and writeToStream use that
        /// format until a file is read or setDataType is called.
        /// </summary>
        public PoiData2()
        {
            this.data = new ArrayList();
            this.datatype = PoiDataType.REGIST34;
        }

        /// <summary>
        /// ポイントが緯度(東京測地系)・経度(東京測地系)で表if、正しい値かどうかを返します
        /// </summary>
        /// <param name="e">座標(E,N)の経度(東京測地系).</param>
        /// <param name="n">座標(E,N)の緯度(東京測地系).</param>
        /// <returns>緯度経度が正しければTrue.</returns>
        public static bool isValidPoint(int e, int n)
        {
            // Bounds are exclusive whole degrees on Tokyo-datum values. For example, e=139 and
            // n=35 pass, while e=128 or n=46 fail, so the accepted range is longitudes 129 to 145
            // and latitudes 30 to 45.
            return (e < 146) && (e > 128) && (n < 46) && (n > 29);
        }

        /// <summary>
        /// ポイントが有効な値かどうかを返します
        /// </summary>
        /// <param name="poi">判定するポイント.</param>
        /// <returns>ポイント情報が正しければTrue.</returns>
        private static bool isValidPoint(IPoint2 poi)
        {
            if (poi == null)
            {
                return false;
            }

            // The casts truncate toward zero. A longitude of 145.99 becomes 145 and passes, but
            // 146.0 becomes 146 and fails; a null record counts as invalid.
            return isValidPoint((int)poi.LongitudeTokyo, (int)poi.LatitudeTokyo);
        }

        /// <summary>
        /// ストリームからPOIデータを読み込みます
        /// </summary>
        /// <param name="strm">ストリーム.</param>
        /// <param name="errmsg">エラーの理由.</param>
        /// <returns>読み込みが成功したかどうか.</returns>
        public bool readFromStream(Stream strm, out string errmsg)
        {
            errmsg = string.Empty;
            byte[] buffer = null;

            if (strm.CanRead)
            {
                // The whole stream goes into one buffer sized from Length, so the stream must
                // support Length and Position. If the read throws, buffer is reset to null and the
                // exception message goes to errmsg.
                buffer = new byte[strm.Length];
                try
                {
                    strm.Position = 0;
                    strm.Read(buffer, 0, (int)strm.Length);
                }
                // ReSharper disable once CatchAllClause
                catch (Exception ex)
                {
                    buffer = null;
                    errmsg = ex.Message;
                }
            }
            else
            {
                errmsg = "読み込みが許可されていません";
            }

            // The stream is closed on every path after the read attempt, including when CanRead
            // was false, so callers cannot reuse it afterwards.
            strm.Close();

            if (buffer == null)
            {
                return false;
            }

            // PoiDataType.MAX is one past the last member, so every format is tried.
            for (int index = 0; index < (int)PoiDataType.MAX; index++)
            {
                int count = 0;
                int pos = 0;
                // validHeader records that the header matched. valid2 marks formats whose header
                // alone is enough to accept the records, skipping the majority check below.
                bool validHeader = false;
                bool valid2 = false;

                // Formats are tried from MIN upward and the first that passes wins. The order of
                // PoiDataType members therefore sets the priority when one buffer could match
                // several formats.
                PoiDataType detectType = (PoiDataType)index;
                switch (detectType)
                {
                    case PoiDataType.MIN:
                    case PoiDataType.ORBIS:
                    case PoiDataType.REGIST34:
                    case PoiDataType.ORBIS_V2:
                        // Four formats share one header layout, so a match here cannot choose
                        // between them. valid2 stays false, and the coordinate check on the parsed
                        // records decides which of the four is accepted.
                        validHeader = PointInfo12.DetectHeader(buffer, out pos, out count);
                        break;
                    case PoiDataType.REGISTRMA4:
                        validHeader = PointInfoRMA4.DetectHeader(buffer, out pos, out count);
                        // These formats' headers are taken as conclusive: valid2 lets them be
                        // accepted however many records fail the coordinate check.
                        valid2 = validHeader;
                        break;
                    case PoiDataType.ORBIS_RMA4:
                        validHeader = OrbisInfoRMA4.DetectHeader(buffer, out pos, out count);
                        valid2 = validHeader;
                        break;
                    case PoiDataType.REGISTXR7:
                        validHeader = PointInfoUdat372.DetectHeader(buffer, out pos, out count);
                        valid2 = validHeader;
                        break;
                    case PoiDataType.FAVLIST:
                        validHeader = PointInfoFavList.DetectHeader(buffer, out pos, out count);
                        break;
                }

                // A header that reports zero records does not select its format, so detection
                // moves on to the next format.
                if (validHeader && count > 0)
                {
                    ArrayList destData;
                    try
                    {
                        // The capacity comes from the header's count. A count that cannot be
                        // allocated makes this format be skipped, and detection continues with the
                        // next one instead of aborting the read.
                        destData = new ArrayList(count);
                    }
                    // ReSharper disable once CatchAllClause
                    catch
                    {
                        continue;
                    }

                    int invalid = 0;
                    for (int i = 0; i < count; i++)
                    {
                        // pos advances through the shared buffer as each record is parsed, so
                        // records must be read strictly in order and each FromBytes call starts
                        // where the previous one stopped.
                        IPoint2 poi = null;
                        switch (detectType)
                        {
                            case PoiDataType.MIN:
                                poi = PointInfo12.FromBytes(buffer, ref pos);
                                break;
                            case PoiDataType.ORBIS:
                                poi = OrbisInfo2.FromBytes(buffer, ref pos);
                                break;
                            case PoiDataType.REGIST34:
                                poi = PointInfo34.FromBytes(buffer, ref pos);
                                break;
                            case PoiDataType.ORBIS_V2:
                                poi = OrbisInfo34.FromBytes(buffer, ref pos);
                                break;
                            case PoiDataType.REGISTRMA4:
                                poi = PointInfoRMA4.FromBytes(buffer, ref pos);
                                break;
                            case PoiDataType.ORBIS_RMA4:
                                poi = OrbisInfoRMA4.FromBytes(buffer, ref pos);
                                break;
                            case PoiDataType.REGISTXR7:
                                poi = PointInfoUdat372.FromBytes(buffer, ref pos);
                                break;
                            case PoiDataType.FAVLIST:
                                poi = PointInfoFavList.FromBytes(buffer, ref pos);
                                break;
                        }

                        // Null records and out-of-range coordinates are counted as invalid but are
                        // still added to the list.
                        if (!isValidPoint(poi))
                        {
                            invalid++;
                        }

                        destData.Add(poi);
                    }

                    if (destData.Count == count)
                    {
                        // Without a conclusive header, fewer than (count+1)/2 records may be
                        // invalid. For count=5 the limit is 3, so up to 2 invalid records are
                        // accepted; for count=4 the limit is 2, allowing 1.
                        if (valid2 || invalid < ((count + 1) / 2))
                        {
                            // Only a successful read replaces the list and the current type. When
                            // every format fails, the previous data and type stay as they were.
                            this.data = destData;
                            this.datatype = detectType;
                            if (datatype == PoiDataType.REGISTRMA4
                                || datatype == PoiDataType.ORBIS_RMA4
                                || datatype == PoiDataType.REGISTXR7)
                            {
                                // These three formats are reversed after loading. writeToStream
                                // reverses a copy again for the same three, so a read followed by
                                // a write keeps the file's record order.
                                this.data.Reverse();
                            }

                            return true;
                        }
                    }
                }
            }

            // Reached when no format had a matching header, a positive count and enough plausible
            // records.
            errmsg = "ファイルを識別できませんでした";
            return false;
        }

        /// <summary>
        /// 指定インデックスのデータを入れ替えます
        /// </summary>
        /// <param name="idx1">入れ替え対象のインデックス.</param>
        /// <param name="idx2">入れ替え対象のインデックス.</param>
        public void swapdata(int idx1, int idx2)
        {
            // Equal indices return at once. Otherwise, an out-of-range index throws from the
            // ArrayList indexer, unlike insert and remove, which tolerate bad indices.
            if (idx1 == idx2)
            {
                return;
            }

            object tmp = this.data[idx1];
            this.data[idx1] = this.data[idx2];
            this.data[idx2] = tmp;
        }

        /// <summary>
        /// 末尾にポイントを追加します
        /// </summary>
        /// <param name="pi">追加対象のポイント.</param>
        public void add(IPoint2 pi)
        {
            this.data.Add(pi);
        }

        /// <summary>
        /// 指定位置にポイントを挿入します
        /// </summary>
        /// <param name="pi">挿入するポイント.</param>
        /// <param name="idx">挿入位置.</param>
        public void insert(IPoint2 pi, int idx)
        {
            // Any index outside 0..Count-1 appends instead of throwing. This includes a negative
            // value and Count itself.
            if ((idx >= 0) && idx < this.data.Count)
            {
                this.data.Insert(idx, pi);
            }
            else
            {
                this.data.Add(pi);
            }
        }

        /// <summary>
        /// 指定位置にあるポイントを削除します
        /// </summary>
        /// <param name="idx">削除対象のインデックス.</param>
        public void remove(int idx)
        {
            // Out-of-range indices are ignored without an error.
            if ((idx >= 0) && (idx < this.data.Count))
            {
                this.data.RemoveAt(idx);
            }
        }

        /// <summary>
        /// 指定オブジェクトを削除します
        /// </summary>
        /// <param name="pi">削除対象のオブジェクト.</param>
        public void remove(IPoint2 pi)
        {
            // ArrayList.Remove compares with Equals and removes only the first match. A point not
            // in the list is ignored.
            this.data.Remove(pi);
        }

        /// <summary>
        /// 指定オブジェクトのインデックスを検索します
        /// </summary>
        /// <param name="pi">検索対象ポイント.</param>
        /// <returns>インデックス.</returns>
        public int indexOf(IPoint2 pi)
        {
            return this.data.IndexOf(pi);
        }

        /// <summary>
        /// 管理しているポイント情報を削除します
        /// </summary>
        public void clear()
        {
            this.data.Clear();
        }

        /// <summary>
        /// このインスタンスで管理するデータ種別を設定します
        /// </summary>
        /// <param name="type">ポイントデータの形式.</param>
        public void setDataType(PoiDataType type)
        {
            // Changing the type discards every point, because existing records belong to the old
            // format's classes; convertFormat keeps the points instead.
            this.data.Clear();
            this.datatype = type;
        }

        /// <summary>
        /// 現在指定されたデータ形式でポイント情報を新規作成します
        /// </summary>
        /// <returns>生成されたポイント情報.</returns>
        public IPoint2 createNewData()
        {
            // The record class follows datatype. Any value outside the eight listed members, such
            // as MAX, yields null.
            switch (this.datatype)
            {
                case PoiDataType.MIN:
                    return new PointInfo12();
                case PoiDataType.ORBIS:
                    return new OrbisInfo2();
                case PoiDataType.REGIST34:
                    return new PointInfo34();
                case PoiDataType.ORBIS_V2:
                    return new OrbisInfo34();
                case PoiDataType.REGISTRMA4:
                    return new PointInfoRMA4();
                case PoiDataType.ORBIS_RMA4:
                    return new OrbisInfoRMA4();
                case PoiDataType.REGISTXR7:
                    return new PointInfoUdat372();
                case PoiDataType.FAVLIST:
                    return new PointInfoFavList();
                default:
                    return null;
            }
        }

        /// <summary>
        /// 指定した形式にポイントデータを変換します
        /// </summary>
        /// <param name="destDataType">変換先データ種別.</param>
        public void convertFormat(PoiDataType destDataType)
        {
            // PoiDataType.MAX is one past the last member; converting to the current
            // type is a no-op.
            if ((destDataType < PoiDataType.MIN) || (destDataType >= PoiDataType.MAX) || (destDataType == this.currentDataType))
            {
                return;
            }

            // datatype is set before the loop because createNewData builds records of the current
            // type. Each point is rebuilt from its name, location, direction and genre only, and
            // the old record object is replaced in place at the same index.
            this.datatype = destDataType;
            for (int index = 0; index < this.data.Count; index++)
            {
                IPoint2 poi = this.createNewData();
                IPoint2 oldpoi = this.data[index] as IPoint2;
                poi.Name = oldpoi.Name;
                poi.setLocation(oldpoi);
                poi.Dir = oldpoi.Dir;
                poi.Genre = oldpoi.Genre;
                this.data[index] = poi;
            }
        }

        /// <summary>
        /// 指定したストリームにデータを書き込みます
        /// </summary>
        /// <param name="strm">出力先ストリーム.</param>
        /// <param name="errmsg">書き込み失敗時のエラー内容.</param>
        /// <returns>書き込みに成功したかどうか.</returns>
        public bool writeToStream(Stream strm, out string errmsg)
        {
            errmsg = string.Empty;
            if (strm == null)
            {
                errmsg = "保存先ストリームがnull";
                return false;
            }

            // This path closes the stream before returning, as every later path also does; only a
            // null stream is left untouched.
            if (!strm.CanWrite)
            {
                strm.Close();
                errmsg = "書き込みが許可されていません";
                return false;
            }

            try
            {
                byte[] buffer = null;
                bool reverse = false;
                // Only the formats listed here get a header. FAVLIST and any other value leave
                // buffer null, so their records are written with nothing in front of them.
                switch (this.datatype)
                {
                    case PoiDataType.MIN:
                    case PoiDataType.ORBIS:
                    case PoiDataType.REGIST34:
                    case PoiDataType.ORBIS_V2:
                        buffer = PointInfo12.CreateHeader(this.data.Count);
                        break;
                    case PoiDataType.REGISTRMA4:
                        buffer = PointInfoRMA4.CreateHeader(this.data.Count);
                        // reverse marks the same three formats that readFromStream reverses after
                        // loading, so records go out in file order.
                        reverse = true;
                        break;
                    case PoiDataType.ORBIS_RMA4:
                        buffer = OrbisInfoRMA4.CreateHeader(this.data.Count);
                        reverse = true;
                        break;
                    case PoiDataType.REGISTXR7:
                        buffer = PointInfoUdat372.CreateHeader(this.data.Count);
                        reverse = true;
                        break;
                }

                if (buffer != null)
                {
                    strm.Write(buffer, 0, buffer.Length);
                }

                IEnumerable enumerator = this.data;
                // A reversed copy is written, so the in-memory order seen by callers is not
                // changed by saving.
                if (reverse)
                {
                    // ReSharper disable once UseObjectOrCollectionInitializer
                    enumerator = new ArrayList(this.data);
                    ((ArrayList)enumerator).Reverse();
                }

                foreach (IPoint2 point in enumerator)
                {
                    // Each record serializes itself through GetBinary, so the record size and byte
                    // layout come from its own class rather than from this method.
                    buffer = point.GetBinary();
                    strm.Write(buffer, 0, buffer.Length);
                }

                strm.Close();
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                // On any exception the stream is still closed, and the message is returned through
                // errmsg.
                strm.Close();
                errmsg = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// データをCSV形式でストリームに書き込みます.
        /// </summary>
        /// <param name="strm">出力先ストリーム.</param>
        /// <param name="errmsg">書き込み失敗時のエラー内容.</param>
        /// <returns>書き込みに成功したかどうか.</returns>
        public bool writeAsCsv(Stream strm, out string errmsg)
        {
            errmsg = string.Empty;
            if (!strm.CanWrite)
            {
                strm.Close();
                errmsg = "書き込みが許可されていません";
                return false;
            }

            // Text uses code page 932, the same one ReadFromCsv uses, so exported files read back
            // with the same characters. Disposing the writer also closes strm.
            using (StreamWriter sw = new StreamWriter(strm, Encoding.GetEncoding(932)))
            {
                try
                {
                    switch (this.datatype)
                    {
                        case PoiDataType.MIN: // 迷WAN 512MB Registerd
                        case PoiDataType.FAVLIST: // 迷WAN FavList.txt
                            // Coordinates are written as whole milliseconds of arc: degrees times
                            // 3,600,000, rounded. For example, 139.5 degrees becomes 502200000,
                            // and any longitude under 146 stays below 525600000, within int range.
                            sw.WriteLine("\"名称\",\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\"");
                            foreach (IPoint2 point in this.data)
                            {
                                // Embedded quotes in names are doubled, which parseCsvLine turns
                                // back into single quotes on reading.
                                sw.WriteLine(
                                    string.Format(
                                        "\"{0}\",{1},{2}",
                                        point.Name.Replace("\"", "\"\""),
                                        (int)Math.Round(point.LongitudeTokyo * 3600000),
                                        (int)Math.Round(point.LatitudeTokyo * 3600000)));
                            }

                            break;
                        case PoiDataType.ORBIS: // 迷WAN 512MB Orbis
                            sw.WriteLine("\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\",\"走行方向(北=0,東=90,南=180,西=270,無指定=999)\"");
                            // The loop casts every element to OrbisInfo2. An element of another
                            // class throws, and the catch below reports it through errmsg.
                            foreach (OrbisInfo2 point in this.data)
                            {
                                sw.WriteLine(string.Format("{0},{1},{2}", (int)Math.Round(point.LongitudeTokyo * 3600000), (int)Math.Round(point.LatitudeTokyo * 3600000), point.Dir));
                            }

                            break;
                        case PoiDataType.ORBIS_V2: // 迷WAN 2GB Orbis
                        case PoiDataType.ORBIS_RMA4: // XROAD RM-A4000/RM-XR502オービス.DAT
                            sw.WriteLine("\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\",\"走行方向(北=0,東=90,南=180,西=270,無指定=999)\"");
                            // Two formats share this layout. Every element must be castable to
                            // OrbisInfo34, or the cast throws into the catch below.
                            foreach (OrbisInfo34 point in this.data)
                            {
                                sw.WriteLine(string.Format("{0},{1},{2}", (int)Math.Round(point.LongitudeTokyo * 3600000), (int)Math.Round(point.LatitudeTokyo * 3600000), point.Dir));
                            }

                            break;
                        case PoiDataType.REGIST34: // 迷WAN 2GB Registerd
                        case PoiDataType.REGISTRMA4: // XROAD RM-A4000 登録地点.DAT
                        case PoiDataType.REGISTXR7: // XROAD RM-XR502 POIS.DAT
                            sw.WriteLine("\"名称\",\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\",\"ジャンル(1～10)\"");
                            // Three formats share this layout with a genre column. Every element
                            // must be castable to PointInfo34, or the cast throws into the catch
                            // below.
                            foreach (PointInfo34 point in this.data)
                            {
                                sw.WriteLine(
                                    string.Format(
                                        "\"{0}\",{1},{2},{3}",
                                        point.Name.Replace("\"", "\"\""),
                                        (int)Math.Round(point.LongitudeTokyo * 3600000),
                                        (int)Math.Round(point.LatitudeTokyo * 3600000),
                                        point.Genre));
                            }

                            break;
                    }
                }
                // ReSharper disable once CatchAllClause
                catch (Exception ex)
                {
                    // The exception message is returned through errmsg. The using block still
                    // disposes the writer, which also closes the stream.
                    errmsg = ex.Message;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// CSV形式の文字列を配列に変換します.
        /// </summary>
        /// <param name="line">CSVの行文字列.</param>
        /// <returns>行文字列を分解した文字列配列.</returns>
        private string[] parseCsvLine(string line)
        {
            if (line == null)
            {
                return null;
            }

            // ReSharper disable once UseObjectOrCollectionInitializer
            ArrayList tokens = new ArrayList();
            int index = 0;
            // dquote tracks whether the scanner is inside a quoted field. Commas inside quotes are
            // kept as text, and the quote characters that open or close a field are dropped.
            bool dquote = false;
            string buf = string.Empty;
            while (index < line.Length)
            {
                char c = line[index];
                if (!dquote && (c == ','))
                {
                    tokens.Add(buf);
                    buf = string.Empty;
                }
                else if (c == '"')
                {
                    // Inside quotes, a doubled quote becomes one literal quote, and the second
                    // quote is skipped. For example, "a""b",1 yields the fields a"b and 1.
                    if (dquote && (index + 1 < line.Length) && (line[index + 1] == '"'))
                    {
                        buf += c;
                        index++;
                    }
                    else
                    {
                        dquote = !dquote;
                    }
                }
                else
                {
                    buf += c;
                }

                index++;
            }

            // The last field is added after the loop. A line ending in a comma therefore gives a
            // trailing empty field, and an empty line gives a single empty field.
            tokens.Add(buf);
            return (string[])tokens.ToArray(typeof(string));
        }

        /// <summary>
        /// CSV形式のデータから値を読み込みます.
        /// </summary>
        /// <param name="strm">POIデータのストリーム.</param>
        /// <param name="count">読み込んだデータ数.</param>
        /// <returns>読み込みが成功したかどうか.</returns>
        public bool ReadFromCsv(Stream strm, out int count)
        {
            // Rows are appended to the existing list using the current datatype. Nothing is
            // cleared first and no format detection happens, so the caller must set the format
            // before reading.
            count = 0;
            if (!strm.CanRead)
            {
                return false;
            }

            using (StreamReader sr = new StreamReader(strm, Encoding.GetEncoding(932)))
            {
                while (sr.Peek() != -1)
                {
                    string[] tokens = this.parseCsvLine(sr.ReadLine());
                    if (tokens == null)
                    {
                        continue;
                    }

                    // Lines with fewer than three fields, including empty lines, are skipped
                    // without being counted.
                    if (tokens.Length < 3)
                    {
                        continue;
                    }

                    // Header rows are recognized only before the first data row has parsed. The
                    // check looks for the column keywords the CSV writer puts in its two header
                    // layouts, and a matching row is skipped without being counted.
                    if (count == 0)
                    {
                        if ((tokens[0].IndexOf("名称") >= 0) &&
                            (tokens[1].IndexOf("経度") >= 0) &&
                            (tokens[2].IndexOf("緯度") >= 0) &&
                            ((tokens.Length == 3) || (tokens[3].IndexOf("ジャンル") >= 0)))
                        {
                            continue;
                        }

                        if ((tokens[0].IndexOf("経度") >= 0) &&
                            (tokens[1].IndexOf("緯度") >= 0) &&
                            (tokens[2].IndexOf("方向") >= 0))
                        {
                            continue;
                        }
                    }

                    try
                    {
                        IPoint2 point = this.createNewData();
                        switch (this.datatype)
                        {
                            case PoiDataType.MIN:
                            case PoiDataType.FAVLIST:
                                point.Name = tokens[0];
                                // Tokens hold milliseconds of arc, and dividing by 3,600,000 gives
                                // degrees, so 502200000 becomes 139.5. The third column is passed
                                // before the second, the reverse of their order in the file.
                                point.setLocationTokyo(double.Parse(tokens[2]) / 3600000.0, double.Parse(tokens[1]) / 3600000.0);
                                break;
                            case PoiDataType.ORBIS:
                            case PoiDataType.ORBIS_V2:
                            case PoiDataType.ORBIS_RMA4:
                                point.setLocationTokyo(double.Parse(tokens[1]) / 3600000.0, double.Parse(tokens[0]) / 3600000.0);
                                // A direction that is not numeric or outside short's range throws.
                                // The empty catch below drops that line, and count is not
                                // increased.
                                point.Dir = short.Parse(tokens[2]);
                                break;
                            case PoiDataType.REGIST34:
                            case PoiDataType.REGISTRMA4:
                            case PoiDataType.REGISTXR7:
                                point.Name = tokens[0];
                                point.setLocationTokyo(double.Parse(tokens[2]) / 3600000.0, double.Parse(tokens[1]) / 3600000.0);
                                if (tokens.Length > 3)
                                {
                                    // Genre is read only when a fourth column exists. Otherwise
                                    // the record keeps whatever genre createNewData's record
                                    // starts with.
                                    point.Genre = byte.Parse(tokens[3]);
                                }

                                break;
                        }

                        // Rows whose name is empty are not added. Orbis rows never set Name, so
                        // whether they are kept depends on the name a new record starts with.
                        if (point.Name.Length > 0)
                        {
                            this.data.Add(point);
                        }

                        // count rises for every line that parsed, even when an empty name kept the
                        // point out of the list. count can therefore exceed the number of points
                        // actually added.
                        count++;
                    }
                    // ReSharper disable once CatchAllClause
                    catch
                    {
                    }
                }
            }

            return true;
        }

        /// <summary>Gets the number of managed data items.</summary>
        /// <returns>The number of managed data items.</returns>
        public int Count
        {
            get
            {
                return (this.data == null) ? 0 : this.data.Count;
            }
        }

        public IPoint2 this[int idx]
        {
            get
            {
                // Out-of-range reads return null and out-of-range writes are ignored, unlike
                // swapdata, which lets the ArrayList throw.
                if ((this.data != null) && (idx >= 0) && (idx < this.data.Count))
                {
                    return (IPoint2)this.data[idx];
                }

                return null;
            }

            set
            {
                if ((this.data != null) && (idx >= 0) && (idx < this.data.Count))
                {
                    this.data[idx] = value;
                }
            }
        }

        /// <summary>Gets a value indicating whether it is orbis point data.</summary>
        /// <returns>True if orbis point data, false otherwise.</returns>
        public bool isOrbis
        {
            get
            {
                return isOrbisType(this.datatype);
            }
        }

        /// <summary>Gets a value indicating whether it has a genre.</summary>
        /// <returns>True if has genre, false otherwise.</returns>
        public bool hasGenre
        {
            get
            {
                return hasGenreType(this.datatype);
            }
        }

        /// <summary>Gets the current data type name.</summary>
        /// <returns>The current data type name.</returns>
        public string currentDataTypeName
        {
            get
            {
                // Returns the full type name of the record class createNewData would build for the
                // current type, or null for a value outside the eight members.
                switch (this.datatype)
                {
                    case PoiDataType.MIN:
                        return typeof(PointInfo12).ToString();
                    case PoiDataType.ORBIS:
                        return typeof(OrbisInfo2).ToString();
                    case PoiDataType.REGIST34:
                        return typeof(PointInfo34).ToString();
                    case PoiDataType.ORBIS_V2:
                        return typeof(OrbisInfo34).ToString();
                    case PoiDataType.REGISTRMA4:
                        return typeof(PointInfoRMA4).ToString();
                    case PoiDataType.ORBIS_RMA4:
                        return typeof(OrbisInfoRMA4).ToString();
                    case PoiDataType.REGISTXR7:
                        return typeof(PointInfoUdat372).ToString();
                    case PoiDataType.FAVLIST:
                        return typeof(PointInfoFavList).ToString();
                    default:
                        return null;
                }
            }
        }

        /// <summary>Gets the type of the current data.</summary>
        /// <returns>The type of the current data.</returns>
        public PoiDataType currentDataType
        {
            get
            {
                return this.datatype;
            }
        }

        /// <summary>
        /// POIデータの種別を表示に適した文字列で返します.
        /// </summary>
        /// <param name="type">ポイントデータの種別.</param>
        /// <returns>指定したデータ種別を表示に適した文字列で表現したもの.</returns>
        public static string getDataTypeDisplayName(PoiDataType type)
        {
            switch (type)
            {
                case PoiDataType.MIN: // 迷WAN 512MB Registerd
                    return "512MB Registered";
                case PoiDataType.ORBIS: // 迷WAN 512MB Orbis
                    return "512MB Orbis";
                case PoiDataType.REGIST34: // 迷WAN 2GB Registerd
                    return "2GB Registered";
                case PoiDataType.ORBIS_V2: // 迷WAN 2GB Orbis
                    return "2GB Orbis";
                case PoiDataType.REGISTRMA4: // XROAD RM-A4000 登録地点.DAT
                    return "XROAD(RM-A4000) Registered";
                case PoiDataType.ORBIS_RMA4: // XROAD オービス.DAT
                    return "XROAD(RM-A4000) Orbis";
                case PoiDataType.REGISTXR7: // XROAD RM-XR502 POIS.DAT
                    return "XROAD(RM-XR502) Registered";
                case PoiDataType.FAVLIST: // 迷WAN FavList.txt
                    return "FavList";
            }

            return null;
        }

        /// <summary>
        /// POIデータの種別からFilterの文字列を得ます.
        /// </summary>
        /// <param name="type">ポイントデータの種別.</param>
        /// <returns>指定したデータ種別のファイルダイアログ用文字列.</returns>
        public static string getDataTypeFilterName(PoiDataType type)
        {
            // Each string is a label and a pattern separated by '|', the form FileDialog.Filter
            // expects, so the result can be assigned to a dialog directly.
            switch (type)
            {
                case PoiDataType.MIN: // 迷WAN 512MB Registerd
                    return "迷WAN 512MB 登録地点ファイル (Registerd.POI)|*.POI";
                case PoiDataType.ORBIS: // 迷WAN 512MB Orbis
                    return "迷WAN 512MB オービス地点ファイル (Orbis.POI)|*.POI";
                case PoiDataType.REGIST34: // 迷WAN 2GB Registerd
                    return "迷WAN 2GB 登録地点ファイル (Registerd.POI)|*.POI";
                case PoiDataType.ORBIS_V2: // 迷WAN 2GB Orbis
                    return "迷WAN 2GB オービス地点ファイル (Orbis.POI)|*.POI";
                case PoiDataType.REGISTRMA4: // XROAD RM-A4000 登録地点.DAT
                    return "XROAD RM-A4000 登録地点ファイル (登録地点.DAT)|*.DAT";
                case PoiDataType.ORBIS_RMA4: // XROAD RM-A4000 オービス.DAT
                    return "XROAD RM-A4000 オービス地点ファイル (オービス.DAT)|*.DAT";
                case PoiDataType.REGISTXR7: // XROAD RM-XR502 POIS.DAT
                    return "XROAD RM-XR502 登録地点ファイル (POIS.DAT)|*.DAT";
                case PoiDataType.FAVLIST: // 迷WAN FavList.txt
                    return "FavList.txt|*.txt";
            }

            return null;
        }

        /// <summary>
        /// POIデータの種別を表示に適した文字列で返します.
        /// </summary>
        /// <param name="type">ポイントデータの種別.</param>
        /// <returns>指定したデータ種別を表示に適した文字列で表現したもの(迷WANの名称はないことも).</returns>
        public static string getDataTypeFriendlyName(PoiDataType type)
        {
            switch (type)
            {
                case PoiDataType.MIN: // 迷WAN 512MB Registerd
                    return "迷WAN 512MB 登録地点ファイル";
                case PoiDataType.ORBIS: // 迷WAN 512MB Orbis
                    return "迷WAN 512MB オービス地点ファイル";
                case PoiDataType.REGIST34: // 迷WAN 2GB Registerd
                    return "迷WAN 2GB 登録地点ファイル";
                case PoiDataType.ORBIS_V2: // 迷WAN 2GB Orbis
                    return "迷WAN 2GB オービス地点ファイル";
                case PoiDataType.REGISTRMA4: // XROAD RM-A4000 登録地点.DAT
                    return "XROAD RM-A4000 登録地点ファイル";
                case PoiDataType.ORBIS_RMA4: // XROAD RM-A4000 オービス.DAT
                    return "XROAD RM-A4000 オービス地点ファイル";
                case PoiDataType.REGISTXR7: // XROAD RM-XR502 POIS.DAT
                    return "XROAD RM-XR502 登録地点ファイル";
                case PoiDataType.FAVLIST: // 迷WAN FavList.txt
                    return "FavList";
            }

            return null;
        }

        /// <summary>
        /// This gives whether this type is orbis type or not.
        /// </summary>
        /// <returns>orbis type.</returns>
        /// <param name="type">point data type.</param>
        public static bool isOrbisType(PoiDataType type)
        {
            // Exactly three types count as orbis. These are the same formats whose CSV rows carry
            // a direction column instead of a name.
            switch (type)
            {
                case PoiDataType.ORBIS: // MN-WAN 512MB Orbis Data
                case PoiDataType.ORBIS_V2: // MN-WAN 2GB Orbis Data
                case PoiDataType.ORBIS_RMA4: // XROAD RM-A4000 Orbis.DAT/RM-XR502 Orbis.POI
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This determines whether this type will be genre.
        /// </summary>
        /// <returns>True if genre type, false if not.</returns>
        /// <param name="type">Point data type.</param>
        public static bool hasGenreType(PoiDataType type)
        {
            // These are the same three formats that write and read a fourth genre column in CSV.
            switch (type)
            {
                case PoiDataType.REGIST34: // MN-WAN 2GB Registerd.POI
                case PoiDataType.REGISTRMA4: // XROAD RM-A4000 登録地点.DAT
                case PoiDataType.REGISTXR7: // XROAD RM-XR502 POIS.DAT
                    return true;
            }

            return false;
        }

        /// <summary>Gets an enumerator for this collection.</summary>
        /// <returns>Enumerator for ArrayList, an IEnumerator.</returns>
        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The iterator walks the live list by index and rereads Count on each step. Items
            // changed during enumeration are seen as they are at that moment, and removals shift
            // which items are visited.
            for (int index = 0; index < this.data.Count; index++)
            {
                yield return this.data[index];
            }
        }
    }
}
