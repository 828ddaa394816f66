/*
 * Reward endpoint path and reply; the empty ReqMsg is posted as an empty JSON object, and
 * AppContext copies every reply field into RewardSetting.
 */
namespace QuietRead
{
    public class GetRewardMessage
    {
        public static string ApiUrl = "/reward";

        public class ReqMsg
        {
        }

        public class RspMsg
        {
            public int winWidth;
            public int winHeight;
            public int actionTitleHeight;
            public int DealType;
            public string ImageUrl;
            public string ActionTitle;
            public string TargetUrl;
        }
    }
}
