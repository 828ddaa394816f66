using QuietRead.Util;
using Xunit;

namespace QuietRead.Tests
{
    public class HotKeyModelTests
    {
        private static HotKeyModel Model(string name, bool ctrl, bool alt, EKey key)
        {
            return new HotKeyModel { Name = name, Title = name, IsUsable = true, IsSelectCtrl = ctrl, IsSelectAlt = alt, SelectKey = key };
        }

        [Fact]
        public void HotKeyModel_ValidityAndClashRules()
        {
            EKey keyA = HotKeyApi.HotKeyPairList[4];
            EKey keyB = HotKeyApi.HotKeyPairList[5];
            HotKeyModel next = Model("JumpToNextSentence", true, false, keyA);
            string tip;

            Assert.True(next.IsValid(out tip));
            Assert.Equal("", tip);
            Assert.Equal("JumpToNextSentence", next.ToString());

            // The same keys under another action clash; another modifier or key does not.
            Assert.Equal(next.ToUniqueDesc(), Model("ExitProgram", true, false, new EKey { Title = "A", Value = keyA.Value }).ToUniqueDesc());
            Assert.NotEqual(next.ToUniqueDesc(), Model("ExitProgram", false, true, keyA).ToUniqueDesc());
            Assert.NotEqual(next.ToUniqueDesc(), Model("ExitProgram", true, false, keyB).ToUniqueDesc());

            HotKeyModel noKey = Model("跳转到下一句", true, false, null);
            Assert.NotEqual(next.ToUniqueDesc(), noKey.ToUniqueDesc());
            Assert.False(noKey.IsValid(out tip));
            Assert.Contains("跳转到下一句", tip);
        }
    }
}
