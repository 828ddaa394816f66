/*
 * Message shapes for the licence check: Api.CheckCert encrypts the plain request into
 * CheckCertMessage's single Data string and decrypts the plain reply out of it.
 */
using System;

namespace QuietRead
{
    public class CheckCertMessageObject
    {
        public class ReqMsg
        {
            public string CertStr;
            public string DeviceID;
            public string ReqTag;
            public int Version;
        }

        public class RspMsg
        {
            public string ReqTag;
            /// <summary>
            /// A value of 0 accepts the licence; any other value opens the licence window with the
            /// fields below.
            /// </summary>
            public int DealType;
            public string DealTip;

            public string CancelActionTitle;
            public string AckActionTitle;
            public int AckActionType;
            public string BuyAppUrl;
        }
    }

    public class CheckCertMessage
    {
        public static string ApiUrl = "/certInfo";


        public class ReqMsg
        {
            public string Data;
        }

        public class RspMsg
        {
            public string Data;
        }
    }
}
