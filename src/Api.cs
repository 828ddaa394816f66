/*
 * Sends requests to the app's server and turns the replies into typed message objects. Both
 * private getData overloads follow one path: join the base address and endpoint path, add a "lang"
 * entry when AppSetting.Lang is set, send the request, reject any status other than 200, unwrap
 * the ErrInfo envelope and convert its data into the wanted type. The public methods each pick an
 * overload for one endpoint. GetConfig skips the envelope and uses its own address from the app
 * settings. Failures surface as SelfException.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Web;
using cn.nordatix.util.http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuietRead.Util;

namespace QuietRead
{
    public class Api
    {
        /// <summary>
        /// Read once, when the class loads, from the "configaddr" app setting; only GetConfig uses
        /// it.
        /// </summary>
        private static string ServerConfigAddr = ConfigurationManager.AppSettings["configaddr"];

        /// <summary>
        /// Every getData call is sent to this base followed by the message class's ApiUrl.
        /// </summary>
        private static string ServerHostBaseAddr = "http://127.0.0.1:8081/QuietRead";

        /// <summary>
        /// The same key is passed to Self_Encrypt and Self_Decrypt in CheckCert, so the request and
        /// the reply use one value.
        /// </summary>
        private static byte Chiper = 58;

        /// <summary>
        /// POST variant: reqMsg is serialized to JSON and sent as the body, and the language map
        /// goes along with the request.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TRspMsg getData<TReqMsg, TRspMsg>(TReqMsg reqMsg, string apiUrl)
        {
            string url = Api.ServerHostBaseAddr + apiUrl;
            Hashtable map = new Hashtable();
            if (AppSetting.Lang != null)
            {
                map.Add("lang", AppSetting.Lang);
            }
            HttpRsp httpRsp = HttpUtil.post(url, JsonConvert.SerializeObject(reqMsg), map);
            if (httpRsp.StatusCode != 200)
            {
                throw new SelfException("请求服务器失败:" + httpRsp.StatusDesc);
            }
            // Every endpoint reply is wrapped in ErrInfo; a non-zero errCode carries the server's
            // message into the exception.
            ErrInfo errInfo = JsonConvert.DeserializeObject<ErrInfo>(httpRsp.Content);
            if (errInfo.errCode != 0)
            {
                throw new SelfException(errInfo.errMsg);
            }
            else
            {
                // Newtonsoft fills the object-typed data field with a loose JSON token, so it is
                // written back to text and parsed again as TRspMsg.
                return JsonConvert.DeserializeObject<TRspMsg>(JsonConvert.SerializeObject(errInfo.data));
            }
        }

        /// <summary>
        /// GET variant: reqParams is a ready query string such as "version=1"; TReqMsg plays no
        /// part in the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TRspMsg getData<TReqMsg, TRspMsg>(string reqParams, string apiUrl)
        {
            string url = Api.ServerHostBaseAddr + apiUrl;
            Hashtable map = new Hashtable();
            if (AppSetting.Lang != null)
            {
                map.Add("lang", AppSetting.Lang);
            }
            HttpRsp httpRsp = HttpUtil.get(url, reqParams, map);
            if (httpRsp.StatusCode != 200)
            {
                throw new SelfException("请求服务器失败:" + httpRsp.StatusDesc);
            }
            ErrInfo errInfo = JsonConvert.DeserializeObject<ErrInfo>(httpRsp.Content);
            if (errInfo.errCode != 0)
            {
                throw new SelfException(errInfo.errMsg);
            }
            else
            {
                return JsonConvert.DeserializeObject<TRspMsg>(JsonConvert.SerializeObject(errInfo.data));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GetConfigMessage.RspMsg GetConfig()
        {
            // The yyyyMMddHHmmss suffix changes every second, so requests made in different
            // seconds use different URLs.
            HttpRsp httpRsp = HttpUtil.get(Api.ServerConfigAddr +
                "/config_lang_" + System.DateTime.Now.ToString("yyyyMMddHHmmss"));
            if (httpRsp.StatusCode != 200)
            {
                throw new SelfException("请求服务器失败:" + httpRsp.StatusDesc);
            }
            // The reply body is parsed directly as the config, with no ErrInfo envelope around it.
            return JsonConvert.DeserializeObject<GetConfigMessage.RspMsg>(httpRsp.Content);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CheckUpdateMessage.RspMsg CheckUpdate(int version)
        {
            // With version 1, this sends a GET to /checkUpdate with the query "version=1".
            return getData<CheckUpdateMessage.ReqMsg, CheckUpdateMessage.RspMsg>("version=" + version,
                    CheckUpdateMessage.ApiUrl);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GetRewardMessage.RspMsg GetReward()
        {
            return getData<GetRewardMessage.ReqMsg, GetRewardMessage.RspMsg>(new GetRewardMessage.ReqMsg(),
                        GetRewardMessage.ApiUrl);
        }
        /// <summary>
        /// The request JSON is encrypted with Chiper, URL-encoded as UTF-8 and sent as the "data"
        /// query value. The reply's single Data string is decrypted with the same key and parsed as
        /// the plain reply type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CheckCertMessageObject.RspMsg CheckCert(string CertStr, string DeviceID, string ReqTag, int Version)
        {
            string data = CryptoUtil.Self_Encrypt(JsonConvert.SerializeObject(new CheckCertMessageObject.ReqMsg()
            {
                DeviceID = DeviceID,
                CertStr = CertStr,
                ReqTag = ReqTag,
                Version = Version
            }), Api.Chiper);

            return JsonConvert.DeserializeObject<CheckCertMessageObject.RspMsg>(CryptoUtil.Self_Decrypt(
                getData<CheckCertMessage.ReqMsg, CheckCertMessage.RspMsg>("data=" + HttpUtility.UrlEncode(data, System.Text.Encoding.UTF8),
                    CheckCertMessage.ApiUrl).Data, Api.Chiper));
        }
    }
}
