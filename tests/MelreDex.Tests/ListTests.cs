using System.Windows.Forms;
using PoiEditor;
using Xunit;
using static MelreDex.Tests.TestUtil;

namespace MelreDex.Tests
{
    public class ListTests
    {
        [Fact]
        public void DeleteAsksOnlyWhileTheOptionIsOn()
        {
            string path;
            MainForm form = Open(Sample(PoiDataType.REGIST34), out path);
            bool asked = false;
            Select(form, "大阪城");
            using (WhenShown<Form>(box => { asked = true; box.Close(); }))
            {
                Click(form, "MenuItemFuncDelete_Click");
            }
            Assert.True(asked);
            Assert.Equal(3, Get<PoiData2>(form, "data").Count);

            Get<MainForm.PoiEditorSetting>(form, "setting").RemoveDataWarning = false;
            asked = false;
            using (WhenShown<Form>(box => { asked = true; box.Close(); }))
            {
                Click(form, "MenuItemFuncDelete_Click");
            }
            Assert.False(asked);
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(new[] { "東京タワー", "札幌" }, new[] { saved[0].Name, saved[1].Name });
        }

        [Fact]
        public void InsertInNew512MBDataStartsInTokyoAndAddsThePoint()
        {
            MainForm form = new MainForm(null);
            Get<PoiData2>(form, "data").setDataType(PoiDataType.REGIST12);
            Call(form, "ResetView");
            double ns = 0, ew = 0;
            using (WhenShown<EditForm>(edit =>
            {
                ns = edit.NS;
                ew = edit.EW;
                edit.RenameText = "新しい地点";
                edit.DialogResult = DialogResult.OK;
            }))
            {
                Click(form, "MenuItemFuncInsert_Click");
            }
            Assert.Equal(35.65, ns, 2);
            Assert.Equal(139.74, ew, 2);
            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(PoiDataType.REGIST12, saved.currentDataType);
            Assert.Equal("新しい地点", saved[0].Name);
            Assert.Equal(35.65, saved[0].LatitudeTokyo, 2);
        }

        [Theory]
        [InlineData(PoiDataType.REGISTRMA4, "大阪城")]
        [InlineData(PoiDataType.REGISTXR7, "大阪城")]
        [InlineData(PoiDataType.ORBIS_RMA4, "E135.31.23, N34.41.03, Dir=90")]
        public void APastedCopyIsSavedInTheSameFormat(PoiDataType type, string name)
        {
            string path;
            MainForm form = Open(Sample(type), out path);
            Select(form, name);
            Click(form, "MenuItemFuncCopy_Click");
            Click(form, "MenuItemFuncPaste_Click");

            PoiData2 saved = SaveAndRead(form);
            Assert.Equal(type, saved.currentDataType);
            Assert.Equal(4, saved.Count);
            IPoint2 copy = null, original = null;
            foreach (IPoint2 p in saved)
            {
                if (p.Name != name) continue;
                if (original == null) original = p; else copy = p;
            }
            Assert.NotNull(copy);
            Assert.Equal(original.LatitudeTokyo, copy.LatitudeTokyo);
            Assert.Equal(original.Genre, copy.Genre);
        }
    }
}
