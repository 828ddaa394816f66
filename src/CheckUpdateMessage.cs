/*
 * Endpoint path and reply for the update check; an UpdateType of 0 means no notice, and 2 marks a
 * forced update.
 */
namespace QuietRead
{
    public class CheckUpdateMessage
    {
        public static string ApiUrl = "/checkUpdate";

        public class ReqMsg
        {
            public int version;
        }

        public class RspMsg
        {
            public string Tip;
            public string Url;
            public int UpdateType;
        }
    }
}
