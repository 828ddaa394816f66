/*
 * Static values shared across the app: links copied from the server config, the request language,
 * the title and the version sent to the server.
 */
using QuietRead.Util;

namespace QuietRead
{
    public class AppSetting
    {
        public static string HelpUrl;
        public static string FeedBackUrl;
        public static string RewardUrl;
        public static string UpdateAppUrl;
        public static string BuyAppUrl;
        public static string Lang;
        public static string AppTitle;
        public static int Version = 1;
    }
}
