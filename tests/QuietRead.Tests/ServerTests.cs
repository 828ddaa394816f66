using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using cn.nordatix.util.http;
using Newtonsoft.Json.Linq;
using QuietRead;
using Xunit;

namespace QuietRead.Tests
{
    /// <summary>
    /// Against the stand-in server of stubs/QuietReadServer, which tests/run.sh starts.
    /// </summary>
    public class ServerTests
    {
        private static JObject ServerData()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "stubs", "QuietReadServer", "data.json")))
            {
                dir = dir.Parent;
            }
            return JObject.Parse(File.ReadAllText(Path.Combine(dir.FullName, "stubs", "QuietReadServer", "data.json")));
        }

        [Fact]
        public void LoadServerData_FillsSettingsShowsUpdateAndRefusesTheLicence()
        {
            JObject data = ServerData();
            List<string> messages = new List<string>();
            List<string> certPrompts = new List<string>();
            EventManager.DelegateShowMsg onMsg = (msg, ackActionTitle, isExit) => messages.Add(msg + "|" + ackActionTitle + "|" + isExit);
            EventManager.DelegateShowCertWindow onCert = (dealTip, cancelActionTitle, ackActionTitle, ackActionType, authUrl) =>
                certPrompts.Add(dealTip + "|" + cancelActionTitle + "|" + ackActionTitle + "|" + ackActionType + "|" + authUrl);
            EventManager.EventShowMsg += onMsg;
            EventManager.EventShowCertWindow += onCert;
            bool result;
            try
            {
                result = AppContext.LoadServerData();
            }
            finally
            {
                EventManager.EventShowMsg -= onMsg;
                EventManager.EventShowCertWindow -= onCert;
            }

            Assert.False(result);
            Assert.Equal((string)data["config"]["HelpUrl"], AppSetting.HelpUrl);
            Assert.Equal((string)data["config"]["FeedBackUrl"], AppSetting.FeedBackUrl);
            Assert.Equal((string)data["config"]["RewardUrl"], AppSetting.RewardUrl);
            Assert.Equal((string)data["config"]["UpdateAppUrl"], AppSetting.UpdateAppUrl);
            Assert.Equal((string)data["config"]["BuyAppUrl"], AppSetting.BuyAppUrl);
            Assert.True(RewardSetting.hasData);
            Assert.Equal((int)data["reward"]["winWidth"], RewardSetting.winWidth);
            Assert.Equal((int)data["reward"]["winHeight"], RewardSetting.winHeight);
            Assert.Equal((int)data["reward"]["actionTitleHeight"], RewardSetting.actionTitleHeight);
            Assert.Equal((int)data["reward"]["DealType"], RewardSetting.DealType);
            Assert.Equal((string)data["reward"]["ImageUrl"], RewardSetting.ImageUrl);
            Assert.Equal((string)data["reward"]["ActionTitle"], RewardSetting.ActionTitle);
            Assert.Equal((string)data["reward"]["TargetUrl"], RewardSetting.TargetUrl);

            string update = Assert.Single(messages);
            Assert.Contains(data["newestVersion"].ToString(), update);
            Assert.EndsWith("|确定|False", update);
            JToken cert = data["cert"];
            Assert.Equal(cert["DealTip"] + "|" + cert["CancelActionTitle"] + "|" + cert["AckActionTitle"] + "|1|" + cert["BuyAppUrl"],
                Assert.Single(certPrompts));
        }

        [Fact]
        public void LoadServerData_AServerErrorIsShownAsAnExitMessage()
        {
            List<string> messages = new List<string>();
            EventManager.DelegateShowMsg onMsg = (msg, ackActionTitle, isExit) => messages.Add(ackActionTitle + "|" + isExit);
            EventManager.EventShowMsg += onMsg;
            int version = AppSetting.Version;
            AppSetting.Version = 0;
            try
            {
                Assert.False(AppContext.LoadServerData());
            }
            finally
            {
                AppSetting.Version = version;
                EventManager.EventShowMsg -= onMsg;
            }

            Assert.Equal("退出|True", Assert.Single(messages));
        }

        [Fact]
        public void CheckUpdate_NewestVersionIsUpToDateAndABadVersionIsAnError()
        {
            Assert.Equal(0, Api.CheckUpdate((int)ServerData()["newestVersion"]).UpdateType);

            SelfException error = Assert.Throws<SelfException>(() => Api.CheckUpdate(0));
            Assert.False(string.IsNullOrEmpty(error.errMsg));
        }

        [Fact]
        public void HttpRequest_ConnectionHeaderSetsKeepAlive()
        {
            Hashtable headMap = new Hashtable { { "Connection", "true" } };

            HttpRsp httpRsp = HttpUtil.get("http://127.0.0.1:8081/QuietRead/checkUpdate", "version=2", headMap);

            Assert.Equal(200, httpRsp.StatusCode);
        }
    }
}
