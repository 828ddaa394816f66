/*
 * Reply to the config request; Api.GetConfig reads it without an envelope, and AppContext copies
 * its links into AppSetting.
 */
namespace QuietRead
{
    public class GetConfigMessage
    {
        public static string ApiUrl = "/config";

        public class ReqMsg
        {
            public string Lang;
        }
        public class RspMsg
        {
            public string ApiHostAddr;
            public string HelpUrl;
            public string FeedBackUrl;
            public string RewardUrl;
            public string UpdateAppUrl;
            public string BuyAppUrl;
        }
    }
}
