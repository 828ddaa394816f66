using System;
using cn.nordatix.util.datatype;
using QuietRead.Util;
using Xunit;

namespace QuietRead.Tests
{
    public class UtilTests
    {
        [Fact]
        public void IsInt_RefusesDecimals()
        {
            Assert.True(DataUtil.isInt("-12"));
            Assert.False(DataUtil.isInt("4.5"));
            Assert.False(DataUtil.isInt("3."));
        }

        [Fact]
        public void GetNowTime_IsTheUnixTimeOutsideUtc()
        {
            string zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
            TimeZoneInfo.ClearCachedData();
            try
            {
                Assert.InRange(TimeUser.GetNowTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void RegistTable_AValueThatWasSetExists()
        {
            RegistTableUtil.SetValue("QuietReadTest", "1");
            try
            {
                Assert.True(RegistTableUtil.IsExisted("QuietReadTest"));
            }
            finally
            {
                RegistTableUtil.DeleteKey("QuietReadTest");
            }
            Assert.False(RegistTableUtil.IsExisted("QuietReadTest"));
        }
    }
}
