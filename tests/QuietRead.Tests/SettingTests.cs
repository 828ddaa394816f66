using QuietRead;
using QuietRead.Util;
using Xunit;

namespace QuietRead.Tests
{
    public class SettingTests
    {
        public SettingTests()
        {
            TestData.ResetWithProfile();
        }

        [Fact]
        public void Settings_SavedHotKeysAndFlagsComeBack()
        {
            AppContext.hotKeySetting = new HotKeySetting
            {
                NextSentence = new HotKeyModel { Name = "JumpToNextSentence", IsUsable = true, IsSelectCtrl = true, SelectKey = HotKeyApi.HotKeyPairList[1] },
                Exit = new HotKeyModel { Name = "ExitProgram", IsUsable = false, IsSelectAlt = true, SelectKey = HotKeyApi.HotKeyPairList[40] }
            };
            AppContext.contextSetting = new ContextSetting { IsShowInNotify = 1, IsShowInTop = 1 };

            AppContext.SaveSetting();
            TestData.Reset();
            AppContext.LoadSetting();

            HotKeySetting hotKeys = AppContext.hotKeySetting;
            Assert.Null(hotKeys.PreSentence);
            Assert.Equal("JumpToNextSentence", hotKeys.NextSentence.Name);
            Assert.True(hotKeys.NextSentence.IsUsable);
            Assert.True(hotKeys.NextSentence.IsSelectCtrl);
            Assert.Equal(0x28, hotKeys.NextSentence.SelectKey.Value);
            Assert.False(hotKeys.Exit.IsUsable);
            Assert.True(hotKeys.Exit.IsSelectAlt);
            Assert.Equal("F1", hotKeys.Exit.SelectKey.Title);
            Assert.Equal(1, AppContext.contextSetting.IsShowInNotify);
            Assert.Equal(1, AppContext.contextSetting.IsShowInTop);
            Assert.Equal(0, AppContext.contextSetting.IsShowInTaskbar);
        }

        [Fact]
        public void Settings_WithoutFilesGiveDefaults()
        {
            AppContext.LoadSetting();

            Assert.Null(AppContext.hotKeySetting);
            Assert.NotNull(AppContext.contextSetting);
            Assert.Equal(0, AppContext.contextSetting.IsShowInNotify);
        }
    }
}
