/*
 * Checks file-level behaviour: the format dialog for a new file, reading back every binary format,
 * cutting long names, CSV export and import, opening dropped files, saving, converting between
 * formats, KML import, format detection, record layout and the Tokyo/WGS84 datum shift. Most tests
 * build a three-point list with Sample, write it to bytes with Save and parse those bytes with
 * Read, then compare fields. Tests that drive MainForm call its private handlers by name through
 * Click and Call. Dialogs opened during those calls are answered by the callbacks given to
 * WhenShown, whose using block must surround the call that opens them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PoiEditor;
using Xunit;
using static MelreDex.Tests.TestUtil;

namespace MelreDex.Tests
{
    public class FileTests
    {
        [Fact]
        public void NewFileTakesTheTypeChosenInTheDialog()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.FAVLIST), out path);
            Get<MainForm.PoiEditorSetting>(form, "setting").BackupWarning = false;
            form.Show();
            try
            {
                Select(form, "大阪城");
                string[] listed = null;
                // The handler copies the rows before touching the selection, checks what was
                // preselected, then picks another format and closes with OK.
                using (WhenShown<DataTypeSelectDialog>(dialog =>
                {
                    ListBox list = Get<ListBox>(dialog, "listBoxDataType");
                    listed = new string[list.Items.Count];
                    list.Items.CopyTo(listed, 0);
                    // The dialog opens on the format of the list already loaded, which is FAVLIST
                    // here.
                    Assert.Equal((int)PoiDataType.FAVLIST, list.SelectedIndex);
                    list.SelectedIndex = (int)PoiDataType.REGISTXR7;
                    dialog.DialogResult = DialogResult.OK;
                }))
                {
                    // The dialog appears inside this call, so the handler has run by the end of
                    // the using block.
                    Click(form, "MenuItemFileNew_Click");
                }

                // One row per format from MIN to MAX, the same eight formats as the Theory below.
                Assert.Equal(8, listed.Length);
                // Because the row index equals the type value, indexing by REGISTXR7 finds that
                // format's display name.
                Assert.Equal("XROAD RM-XR502 登録地点ファイル", listed[(int)PoiDataType.REGISTXR7]);
                Assert.DoesNotContain(null, listed);
                PoiData2 data = Get<PoiData2>(form, "data");
                Assert.Equal(PoiDataType.REGISTXR7, data.currentDataType);
                // A new list has no file name and no unsaved mark in the title.
                Assert.Equal("MelreDex - 新規", form.Text);
                Assert.Equal("[XROAD(RM-XR502) Registered]", Get<ToolStripStatusLabel>(form, "labelDataType").Text);
                TreeView tree = Get<TreeView>(form, "treeView");
                // Top-level nodes are genre groups. Node index is genre minus 2, so genres 2
                // through 10 give nine nodes. The list is new, so every node is empty.
                Assert.Equal(9, tree.Nodes.Count);
                Assert.All(tree.Nodes.Cast<TreeNode>(), node => Assert.Empty(node.Nodes));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Theory]
        [InlineData(PoiDataType.REGIST12)]
        [InlineData(PoiDataType.ORBIS)]
        [InlineData(PoiDataType.REGIST34)]
        [InlineData(PoiDataType.ORBIS_V2)]
        [InlineData(PoiDataType.REGISTRMA4)]
        [InlineData(PoiDataType.ORBIS_RMA4)]
        [InlineData(PoiDataType.FAVLIST)]
        [InlineData(PoiDataType.REGISTXR7)]
        public void EachFormatIsDetectedAndReadBack(PoiDataType type)
        {
            InCommaCulture(() =>
            {
                PoiData2 written = Sample(type);
                PoiData2 read = Read(Save(written));

                // The format is detected from the bytes alone, since Read is given no type.
                Assert.Equal(type, read.currentDataType);
                Assert.Equal(3, read.Count);
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(written[i].Name, read[i].Name);
                    // Coordinates are compared to five decimal places, because storage in the file
                    // rounds them.
                    Assert.Equal(written[i].LatitudeTokyo, read[i].LatitudeTokyo, 5);
                    Assert.Equal(written[i].LongitudeTokyo, read[i].LongitudeTokyo, 5);
                    Assert.Equal(written[i].Genre, read[i].Genre);
                    Assert.Equal(written[i].Dir, read[i].Dir);
                }
                // Fields the list does not show, such as FavList's time, come back too.
                Assert.Equal(Save(written), Save(read));
            });
        }

        [Fact]
        public void ANameLongerThanItsLengthByteIsCutAndTheNextPointIsKept()
        {
            PoiData2 data = Sample(PoiDataType.REGIST34);
            // 300 characters is more than a single length byte can count.
            data[0].Name = new string('名', 300);
            PoiData2 read = Read(Save(data));
            Assert.Equal(3, read.Count);
            // The name comes back cut to 255 characters, the largest value a byte holds. Reading
            // 大阪城 next shows the reader still finds the start of the following record.
            Assert.Equal(new string('名', 255), read[0].Name);
            Assert.Equal("大阪城", read[1].Name);
        }
    
        [Fact]
        public void FavListExportsToCsvAndImportsBack()
        {
            PoiData2 favlist = Sample(PoiDataType.FAVLIST);
            MemoryStream csv = new MemoryStream();
            string err;
            Assert.True(favlist.writeAsCsv(csv, out err), err);

            PoiData2 imported = new PoiData2();
            // The format is set before importing so the importer expects the FAVLIST columns
            // written above.
            imported.setDataType(PoiDataType.FAVLIST);
            int count;
            Assert.True(imported.ReadFromCsv(new MemoryStream(csv.ToArray()), out count));
            Assert.Equal(3, count);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(favlist[i].Name, imported[i].Name);
                // FAVLIST coordinates are compared in WGS84, the datum its CSV columns carry.
                Assert.Equal(favlist[i].LatitudeWGS, imported[i].LatitudeWGS, 5);
                Assert.Equal(favlist[i].LongitudeWGS, imported[i].LongitudeWGS, 5);
            }
        }

        [Fact]
        public void ADroppedFileIsOpenedAndAnUnknownOneRefused()
        {
            MainForm form = new MainForm(null);
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Save(Sample(PoiDataType.FAVLIST)));
            // The file is only read, so one that another program is reading opens too.
            bool refused = false;
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (WhenShown<Form>(Answer(DialogResult.OK, () => refused = true)))
            {
                Call(form, "MainForm_DragDrop", form, Drop(new DataObject(DataFormats.FileDrop, new[] { path })));
            }
            Assert.False(refused);
            Assert.Equal(PoiDataType.FAVLIST, Get<PoiData2>(form, "data").currentDataType);
            Assert.Equal(3, Get<TreeView>(form, "treeView").Nodes.Count);

            // These bytes match no format, so the drop must be refused with a message.
            File.WriteAllBytes(path, new byte[] { 0xff, 0xff, 0xff, 0xff, 0, 1, 2 });
            using (WhenShown<Form>(Answer(DialogResult.OK, () => refused = true)))
            {
                Call(form, "MainForm_DragDrop", form, Drop(new DataObject(DataFormats.FileDrop, new[] { path })));
            }
            Assert.True(refused);
            // A refused file leaves the list that was already open in place.
            Assert.Equal(PoiDataType.FAVLIST, Get<PoiData2>(form, "data").currentDataType);
        }

        [Fact]
        public void SaveWritesTheChangedListBackToItsFile()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.REGISTXR7), out path);
            // With this option off, delete removes the point without asking, as ListTests shows.
            Get<MainForm.PoiEditorSetting>(form, "setting").RemoveDataWarning = false;
            Select(form, "東京タワー");
            Click(form, "MenuItemFuncDelete_Click");
            Click(form, "MenuItemFileSave_Click");
            // After saving, the title shows the file name without the unsaved mark.
            Assert.Equal("MelreDex - " + Path.GetFileName(path), form.Text);
            PoiData2 saved = Read(File.ReadAllBytes(path));
            Assert.Equal(PoiDataType.REGISTXR7, saved.currentDataType);
            Assert.Equal(new[] { "大阪城", "札幌" }, new[] { saved[0].Name, saved[1].Name });
        }

        [Theory]
        [InlineData(PoiDataType.REGIST34, PoiDataType.REGIST12)]
        [InlineData(PoiDataType.REGIST34, PoiDataType.REGISTRMA4)]
        [InlineData(PoiDataType.REGISTXR7, PoiDataType.FAVLIST)]
        [InlineData(PoiDataType.ORBIS_V2, PoiDataType.ORBIS)]
        [InlineData(PoiDataType.ORBIS, PoiDataType.ORBIS_RMA4)]
        public void SaveAsAnotherFormatConvertsWithinTheFamily(PoiDataType from, PoiDataType to)
        {
            PoiData2 original = Sample(from);
            PoiData2 data = Sample(from);
            data.convertFormat(to);
            PoiData2 saved = Read(Save(data));
            Assert.Equal(to, saved.currentDataType);
            for (int i = 0; i < 3; i++)
            {
                // Orbis formats are skipped in the name check, because their point names are not
                // taken from the source list.
                if (!saved.isOrbis) Assert.Equal(original[i].Name, saved[i].Name);
                Assert.Equal(original[i].LatitudeTokyo, saved[i].LatitudeTokyo, 5);
                Assert.Equal(original[i].LongitudeTokyo, saved[i].LongitudeTokyo, 5);
                // A target format without genres reads back genre 10 for every point.
                Assert.Equal(saved.hasGenre ? original[i].Genre : (byte)10, saved[i].Genre);
                // Non-Orbis formats read back direction 999, the value EditForm treats as no
                // direction.
                Assert.Equal(saved.isOrbis ? original[i].Dir : (short)999, saved[i].Dir);
            }
        }

        /// <summary>
        /// The CSV is decoded with code page 932 and split on CR and LF with empty pieces dropped,
        /// so each element is one row.
        /// </summary>
        static string[] CsvLines(PoiData2 data)
        {
            MemoryStream csv = new MemoryStream();
            string err;
            Assert.True(data.writeAsCsv(csv, out err), err);
            return Encoding.GetEncoding(932).GetString(csv.ToArray()).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void CsvExportWritesTheColumnsOfTheFormat()
        {
            PoiData2 registered = Sample(PoiDataType.REGIST34);
            // Quotes inside the name test that the writer doubles them inside a quoted field.
            registered[0].Name = "\"東京\"タワー";
            string[] lines = CsvLines(registered);
            // One header row plus one row per point.
            Assert.Equal(4, lines.Length);
            Assert.Equal("\"名称\",\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\",\"ジャンル(1～10)\"", lines[0]);
            // Coordinates are written as whole milliseconds of arc in the Tokyo datum, degrees ×
            // 3,600,000 rounded. For example, latitude 35.6554 becomes 128,359,440 and longitude
            // 139.7488 becomes 503,095,680. The genre, 3, is the last column.
            Assert.Equal(string.Format("\"\"\"東京\"\"タワー\",{0},{1},3",
                (int)Math.Round(registered[0].LongitudeTokyo * 3600000), (int)Math.Round(registered[0].LatitudeTokyo * 3600000)), lines[1]);

            PoiData2 orbis = Sample(PoiDataType.ORBIS_RMA4);
            lines = CsvLines(orbis);
            // Orbis rows have no name column and end with the direction.
            Assert.StartsWith("\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\",\"走行方向", lines[0]);
            // lines[2] is the second point, because lines[0] is the header.
            Assert.Equal(string.Format("{0},{1},90",
                (int)Math.Round(orbis[1].LongitudeTokyo * 3600000), (int)Math.Round(orbis[1].LatitudeTokyo * 3600000)), lines[2]);
        }

        static int ImportCsv(PoiData2 data, string text)
        {
            int count;
            // The text is encoded with code page 932, the same one the export test decodes with.
            Assert.True(data.ReadFromCsv(new MemoryStream(Encoding.GetEncoding(932).GetBytes(text)), out count));
            return count;
        }

        [Fact]
        public void CsvImportSkipsHeadersAndRowsThatDoNotParse()
        {
            PoiData2 data = new PoiData2();
            // Rows: a header, a quoted name holding a comma and doubled quotes, a row without a
            // genre, a row with an empty name, a row with a non-numeric longitude, a two-field row
            // and a second header.
            int count = ImportCsv(data,
                "\"名称\",\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\",\"ジャンル(1～10)\"\r\n" +
                "\"東京, \"\"タワー\"\"\",503083560,128370891,3\r\n" +
                "札幌,508806000,155034000\r\n" +
                "\"\",503083560,128370891,4\r\n" +
                "横浜,abc,128370891,4\r\n" +
                "short,1\r\n" +
                "\"名称\",\"経度\",\"緯度\"\r\n");
            // The reported count is 3, while the list gains two points: the quoted name and 札幌.
            Assert.Equal(3, count);
            Assert.Equal(2, data.Count);
            Assert.Equal("東京, \"タワー\"", data[0].Name);
            // 503,083,560 ms ÷ 3,600,000 gives 139.74543 degrees.
            Assert.Equal(503083560 / 3600000.0, data[0].LongitudeTokyo, 5);
            Assert.Equal(128370891 / 3600000.0, data[0].LatitudeTokyo, 5);
            Assert.Equal(3, data[0].Genre);
            // A row without a genre column gets genre 10.
            Assert.Equal(10, data[1].Genre);

            PoiData2 orbis = new PoiData2();
            orbis.setDataType(PoiDataType.ORBIS_V2);
            // For ORBIS_V2 the third column is read as the direction, here 270.
            Assert.Equal(1, ImportCsv(orbis, "\"経度(ミリ秒,TOKYO)\",\"緯度(ミリ秒,TOKYO)\",\"走行方向\"\r\n503083560,128370891,270\r\n"));
            Assert.Equal(270, orbis[0].Dir);
            Assert.Equal(128370891 / 3600000.0, orbis[0].LatitudeTokyo, 5);
        }

        /// <summary>
        /// Uses the KML 2.1 namespace. The refusal test shows a 2.2 namespace is rejected.
        /// </summary>
        const string KmlHead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://earth.google.com/kml/2.1\"><Document>";

        static KmlUtil.KmlData Kml(string xml)
        {
            return KmlUtil.KmlData.FromStream(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        [Fact]
        public void KmlImportAddsTheNamedPlacemarks()
        {
            KmlUtil.KmlData kml = null;
            // Three of the seven placemarks are kept. Ones missing a name or a description, or
            // with coordinates that do not parse or have one value, are among the rest.
            InCommaCulture(() => kml = Kml(KmlHead +
                "<Style id=\"a\"><IconStyle><Icon><href>x.png</href></Icon></IconStyle></Style>" +
                "<Style id=\"red\"><IconStyle><Icon><href>red.png</href></Icon></IconStyle></Style>" +
                "<Style id=\"red2\"><IconStyle><Icon><href>red.png</href></Icon></IconStyle></Style>" +
                "<Style id=\"blue\"><IconStyle><Icon><href>blue.png</href></Icon></IconStyle></Style>" +
                "<Placemark><name>東京駅</name><description>d</description><styleUrl>#blue</styleUrl><Point><coordinates>139.767125,35.681236,0</coordinates></Point></Placemark>" +
                "<Placemark><name>no description</name><Point><coordinates>139.7,35.6,0</coordinates></Point></Placemark>" +
                "<Placemark><description>no name</description><Point><coordinates>139.7,35.6,0</coordinates></Point></Placemark>" +
                "<Placemark><name>bad</name><description/><Point><coordinates>east,35.6</coordinates></Point></Placemark>" +
                "<Placemark><name>one value</name><description/><Point><coordinates>139.7</coordinates></Point></Placemark>" +
                "<Placemark><name>京都駅</name><description/><styleUrl>#red2</styleUrl><Point><coordinates>135.758766,34.985849</coordinates></Point></Placemark>" +
                "<Placemark><name>elsewhere</name><description/><styleUrl>other.kml#red</styleUrl><Point><coordinates>135.1,34.1</coordinates></Point></Placemark>" +
                "</Document></kml>"));
            Assert.Equal(3, kml.Count);
            // The style number of red2 is 1, the same as red, since both use red.png, and blue
            // gets 2. This matches distinct icon files numbered in order. A style URL into another
            // file gives -1.
            Assert.Equal(new[] { 2, 1, -1 }, new[] { kml[0].style, kml[1].style, kml[2].style });

            // The loop of MenuItemKmlImport_Click.
            PoiData2 data = Sample(PoiDataType.REGIST34);
            for (int i = 0; i < kml.Count; ++i)
            {
                IPoint2 p = data.createNewData();
                p.Name = kml[i].name;
                // setLocationWGS takes latitude first, then longitude.
                p.setLocationWGS(kml[i].latitude, kml[i].longitude);
                data.add(p);
            }
            PoiData2 saved = Read(Save(data));
            // 3 sample points plus 3 placemarks.
            Assert.Equal(6, saved.Count);
            Assert.Equal("東京駅", saved[3].Name);
            // The point is stored in the Tokyo datum yet gives back its WGS84 input to five
            // places.
            Assert.Equal(35.681236, saved[3].LatitudeWGS, 5);
            Assert.Equal(139.767125, saved[3].LongitudeWGS, 5);
        }

        [Theory]
        [InlineData("<kml><Document>", "読み込みに失敗しました")]
        [InlineData("<?xml version=\"1.0\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document></Document></kml>", "バージョンが2.x")]
        [InlineData("<?xml version=\"1.0\"?><gpx><trk/></gpx>", "kmlノードを取得できません")]
        [InlineData(KmlHead + "<Folder><Placemark><name>x</name></Placemark></Folder></Document></kml>", "Placemarkノードがありません")]
        [InlineData(KmlHead + "<Style id=\"a\"><Icon>a</Icon></Style><Style id=\"a\"><Icon>b</Icon></Style><Placemark/></Document></kml>", "")]
        public void KmlFilesThatAreNotKml2WithPlacemarksAreRefused(string xml, string reason)
        {
            Exception ex = Assert.ThrowsAny<Exception>(() => Kml(xml));
            // The last case expects an empty reason, which any message contains, so any exception
            // passes it.
            Assert.Contains(reason, ex.Message);
        }

        [Fact]
        public void DetectionNeedsMostPointsOfASharedHeaderInJapan()
        {
            PoiData2 data = Sample(PoiDataType.REGIST12);
            // Moving one of the three points to Paris still leaves two in Japan, and the format is
            // still found.
            data[2].setLocationTokyo(48.85, 2.29);
            PoiData2 read = Read(Save(data));
            Assert.Equal(PoiDataType.REGIST12, read.currentDataType);
            Assert.Equal(3, read.Count);

            // Moving a second point to Sydney leaves only one of three in Japan, and detection
            // gives up.
            data[1].setLocationTokyo(-33.86, 151.2);
            PoiData2 refused = new PoiData2();
            string err;
            Assert.False(refused.readFromStream(new MemoryStream(Save(data)), out err));
            Assert.Equal("ファイルを識別できませんでした", err);
        }

        [Fact]
        public void XroadFilesStoreTheNewestPointFirst()
        {
            byte[] file = Save(Sample(PoiDataType.REGISTRMA4));
            // A header block plus three records, each 512 bytes.
            Assert.Equal(512 * 4, file.Length);
            // Bytes 12 to 15 hold the point count, 3, high byte first.
            Assert.Equal(new byte[] { 0, 0, 0, 3 }, file.Skip(12).Take(4).ToArray());
            // The first record starts with 10, the genre of 札幌, the last sample point. The third
            // starts with 3, the genre of 東京タワー, the first point. So the order is reversed.
            Assert.Equal(10, file[512]);
            Assert.Equal(3, file[512 * 3]);
        }

        [Fact]
        public void TokyoAndWGS84ConvertBothWays()
        {
            // The datum shift near Tokyo: about +0.0032 degrees of latitude and -0.0032 of longitude.
            IPoint2 tokyo = Sample(PoiDataType.REGIST12)[0];
            Assert.Equal(35.6554 + 0.00323, tokyo.LatitudeWGS, 3);
            Assert.Equal(139.7488 - 0.00323, tokyo.LongitudeWGS, 3);

            IPoint2 wgs = Sample(PoiDataType.FAVLIST)[0];
            // Feeding the WGS84 values back must undo the shift to seven places.
            wgs.setLocationWGS(tokyo.LatitudeWGS, tokyo.LongitudeWGS);
            Assert.Equal(35.6554, wgs.LatitudeTokyo, 7);
            Assert.Equal(139.7488, wgs.LongitudeTokyo, 7);
        }
    }
}
