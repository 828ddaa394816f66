using System;

namespace QuietRead.Util
{
    public class TimeUser
    {
        /// <summary>
        /// 获得当前 时间
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultNowTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 获得当前时间的秒级时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetNowTime()
        {
            return DateTimeToUnixTimestamp(DateTime.Now);
        }

        public static long GetNowTimeAtHour()
        {
            // This is a ten-digit yyyyMMddHH number. It grows with time but jumps at day, month
            // and year boundaries instead of rising by one.
            return Convert.ToInt64(DateTime.Now.ToString("yyyyMMddHH"));
        }
        /// <summary>
        /// C# DateTime转换为Unix时间戳（秒）
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long DateTimeToUnixTimestamp(DateTime dateTime)
        {
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // A local or unspecified time is taken as local and turned into UTC first.
            // Convert.ToInt64 rounds to the nearest whole second, with ties going to even, so 2.5
            // s gives 2.
            return Convert.ToInt64((dateTime.ToUniversalTime() - start).TotalSeconds);
        }
    }
}
