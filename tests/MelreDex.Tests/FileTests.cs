using System.IO;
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
            MainForm form = new MainForm(null);
            string[] listed = null;
            using (WhenShown<DataTypeSelectDialog>(dialog =>
            {
                ListBox list = Get<ListBox>(dialog, "listBoxDataType");
                listed = new string[list.Items.Count];
                list.Items.CopyTo(listed, 0);
                Assert.Equal((int)PoiDataType.REGIST34, list.SelectedIndex);
                list.SelectedIndex = (int)PoiDataType.REGISTXR7;
                dialog.DialogResult = DialogResult.OK;
            }))
            {
                Click(form, "MenuItemFileNew_Click");
            }

            Assert.Equal(8, listed.Length);
            Assert.Equal("XROAD RM-XR502 登録地点ファイル", listed[(int)PoiDataType.REGISTXR7]);
            Assert.DoesNotContain(null, listed);
            PoiData2 data = Get<PoiData2>(form, "data");
            Assert.Equal(PoiDataType.REGISTXR7, data.currentDataType);
            Assert.Equal("MelreDex - 新規", form.Text);
            Assert.Equal("[XROAD(RM-XR502) Registered]", Get<ToolStripStatusLabel>(form, "labelDataType").Text);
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
            PoiData2 written = Sample(type);
            PoiData2 read = Read(Save(written));

            Assert.Equal(type, read.currentDataType);
            Assert.Equal(3, read.Count);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(written[i].Name, read[i].Name);
                Assert.Equal(written[i].LatitudeTokyo, read[i].LatitudeTokyo, 5);
                Assert.Equal(written[i].LongitudeTokyo, read[i].LongitudeTokyo, 5);
                Assert.Equal(written[i].Genre, read[i].Genre);
                Assert.Equal(written[i].Dir, read[i].Dir);
            }
        }
    
        [Fact]
        public void FavListExportsToCsvAndImportsBack()
        {
            PoiData2 favlist = Sample(PoiDataType.FAVLIST);
            MemoryStream csv = new MemoryStream();
            string err;
            Assert.True(favlist.writeAsCsv(csv, out err), err);

            PoiData2 imported = new PoiData2();
            imported.setDataType(PoiDataType.FAVLIST);
            int count;
            Assert.True(imported.ReadFromCsv(new MemoryStream(csv.ToArray()), out count));
            Assert.Equal(3, count);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(favlist[i].Name, imported[i].Name);
                Assert.Equal(favlist[i].LatitudeWGS, imported[i].LatitudeWGS, 5);
                Assert.Equal(favlist[i].LongitudeWGS, imported[i].LongitudeWGS, 5);
            }
        }
    }
}
