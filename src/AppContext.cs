/*
 * Holds app-wide state in static fields: the open book, its text, the current reading position,
 * the position history and both settings objects. It moves this state to and from profile files
 * through BookHelper and JSON. LoadBookData and SaveBookData form one pair, and LoadSetting and
 * SaveSetting form another. LoadServerData makes the server calls in this order: config, update
 * check, reward and licence. ResetNewBook swaps in a freshly parsed book. Because every member is
 * static, all windows share one copy.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Windows.Forms;
using cn.nordatix.util.cn.nordatix.util.sys;
using Newtonsoft.Json;
using QuietRead.Entity;

namespace QuietRead
{
    public class AppContext
    {
        public static NotifyIcon notifyIcon = null;

        /// <summary>
        /// The history of reading positions; SaveBookData writes at most ReadPositionMaxCount of
        /// them.
        /// </summary>
        public static List<ReadPositionEntity> ReadPositionList = new List<ReadPositionEntity>();

        public static BookEntity CurBook = null;
        public static ReadPositionEntity CurReadPosition = null;
        /// <summary>
        /// The book's lines and its whole text are kept side by side, and LoadBookData and
        /// ResetNewBook always fill both together.
        /// </summary>
        public static string[] CurBookLines = null;
        public static string CurBookContent = null;
        public static HotKeySetting hotKeySetting = null;
        public static ContextSetting contextSetting = null;

        /// <summary>
        /// With 1500 entries in the history, only the first 1000 in list order are saved.
        /// </summary>
        public static int ReadPositionMaxCount = 1000;

        /// <summary>
        /// Both settings paths are fixed under BookHelper.ProfileDir when the class loads.
        /// </summary>
        public static string HotKeySettingFile = Path.Combine(BookHelper.ProfileDir, "hotkey_setting.json");
        public static string ContextSettingFile = Path.Combine(BookHelper.ProfileDir, "context_setting.json");

        /// <summary>
        /// Each part is saved only when it is present, and an empty history causes no save call.
        /// </summary>
        public static void SaveBookData()
        {
            if (AppContext.CurBook != null)
            {
                BookHelper.SaveBook(AppContext.CurBook);
            }

            if (AppContext.CurReadPosition != null)
            {
                BookHelper.SaveCurReadPosition(AppContext.CurReadPosition);
            }

            if (AppContext.ReadPositionList != null && AppContext.ReadPositionList.Count > 0)
            {
                BookHelper.SaveHisReadPosition(getSubReadPositionList(AppContext.ReadPositionMaxCount));
            }
        }

        /// <summary>
        /// Copies the first count items in list order; a count of zero or less gives an empty list,
        /// and a shorter list is returned whole.
        /// </summary>
        private static List<ReadPositionEntity> getSubReadPositionList(int count)
        {

            List<ReadPositionEntity> res = new List<ReadPositionEntity>();
            foreach (var item in AppContext.ReadPositionList)
            {
                if (count <= 0)
                {
                    break;
                }

                res.Add(item);
                count--;
            }

            return res;
        }

        /// <summary>
        /// The current position is loaded first because its FileName names the book to load. The
        /// book's text is read only if its raw file still exists; otherwise CurBookContent and
        /// CurBookLines keep their earlier values.
        /// </summary>
        public static void LoadBookData()
        {
            AppContext.CurReadPosition = BookHelper.LoadCurReadPosition();
            if (AppContext.CurReadPosition != null)
            {
                AppContext.CurBook = BookHelper.LoadBook(AppContext.CurReadPosition.FileName);
                if (System.IO.File.Exists(AppContext.CurBook.RawFilePathName))
                {
                    AppContext.CurBookContent = BookHelper.ReadBookContent(AppContext.CurBook.RawFilePathName);
                    AppContext.CurBookLines = BookHelper.ReadBook(AppContext.CurBook.RawFilePathName);
                }
            }

            // A null history is replaced by an empty list, so later code can use it without a
            // check.
            AppContext.ReadPositionList = BookHelper.LoadHisReadPosition();
            if (AppContext.ReadPositionList == null)
            {
                AppContext.ReadPositionList = new List<ReadPositionEntity>();
            }
        }

        /// <summary>
        /// Both files are written on every call; a null hotKeySetting is written as JSON null,
        /// which then loads back as null.
        /// </summary>
        public static void SaveSetting()
        {
            File.WriteAllText(HotKeySettingFile, JsonConvert.SerializeObject(AppContext.hotKeySetting, Formatting.Indented));
            File.WriteAllText(ContextSettingFile, JsonConvert.SerializeObject(AppContext.contextSetting, Formatting.Indented));
        }

        /// <summary>
        /// Without a saved file, hotKeySetting stays null and contextSetting gets the defaults.
        /// </summary>
        public static void LoadSetting()
        {
            AppContext.hotKeySetting = LoadSettingFile<HotKeySetting>(HotKeySettingFile);
            AppContext.contextSetting = LoadSettingFile<ContextSetting>(ContextSettingFile);
            if (AppContext.contextSetting == null)
            {
                AppContext.contextSetting = new ContextSetting();
            }
        }

        /// <summary>
        /// A missing file gives default(T), which is null for these classes; a file that exists but
        /// holds bad JSON throws from JsonConvert.
        /// </summary>
        private static T LoadSettingFile<T>(string file)
        {
            if (!File.Exists(file))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file, Encoding.UTF8));
        }

        /// <summary>
        /// Asks the server for the config, update notice, reward info and licence. Returns true
        /// only when the licence is accepted; otherwise the reason has been fired as a message or
        /// a licence prompt.
        /// </summary>
        public static Boolean LoadServerData()
        {
            try
            {
                // The config links are copied into AppSetting before any other call is made.
                GetConfigMessage.RspMsg config = Api.GetConfig();
                AppSetting.HelpUrl = config.HelpUrl;
                AppSetting.FeedBackUrl = config.FeedBackUrl;
                AppSetting.RewardUrl = config.RewardUrl;
                AppSetting.UpdateAppUrl = config.UpdateAppUrl;
                AppSetting.BuyAppUrl = config.BuyAppUrl;

                CheckUpdateMessage.RspMsg update = Api.CheckUpdate(AppSetting.Version);
                // An UpdateType of 0 means there is no notice to show.
                if (update.UpdateType != 0)
                {
                    // 2 是强制更新，确认后退出
                    EventManager.FireShowMsg(update.Tip, "确定", update.UpdateType == 2);
                }

                GetRewardMessage.RspMsg reward = Api.GetReward();
                RewardSetting.winWidth = reward.winWidth;
                RewardSetting.winHeight = reward.winHeight;
                RewardSetting.actionTitleHeight = reward.actionTitleHeight;
                RewardSetting.DealType = reward.DealType;
                RewardSetting.ImageUrl = reward.ImageUrl;
                RewardSetting.ActionTitle = reward.ActionTitle;
                RewardSetting.TargetUrl = reward.TargetUrl;
                // hasData is set only after every field is copied, so an exception partway through
                // leaves it unchanged.
                RewardSetting.hasData = true;

                // Each call sends a new GUID as the request tag, along with the configured
                // certstr, this PC's ID and the app version.
                CheckCertMessageObject.RspMsg cert = Api.CheckCert(ConfigurationManager.AppSettings["certstr"],
                    SystemUtil.GetPCUniqueID(), Guid.NewGuid().ToString(), AppSetting.Version);
                // Only a DealType of 0 accepts the licence; any other value shows the licence
                // window with the reply's texts and returns false.
                if (cert.DealType == 0)
                {
                    return true;
                }

                EventManager.FireShowCertWindow(cert.DealTip, cert.CancelActionTitle, cert.AckActionTitle,
                    cert.AckActionType, cert.BuyAppUrl);
                return false;
            }
            catch (Exception e)
            {
                // An exception from any of the four calls skips the ones after it and is shown
                // with a "退出" button and the exit flag set to true.
                EventManager.FireShowMsg(e.Message, "退出", true);
                return false;
            }
        }

        /// <summary>
        /// If ParseBook returns null, the method returns false and leaves all state untouched.
        /// Otherwise it replaces the book, its lines and its text, and starts an empty history.
        /// CurReadPosition is not reset here.
        /// </summary>
        public static Boolean ResetNewBook(string bookFileName)
        {
            BookEntity book = BookHelper.ParseBook(bookFileName);
            if (book == null)
            {
                return false;
            }

            else
            {
                AppContext.CurBook = book;
                AppContext.CurBookLines = BookHelper.ReadBook(book.RawFilePathName);
                AppContext.CurBookContent = BookHelper.ReadBookContent(book.RawFilePathName);
                AppContext.ReadPositionList = new List<ReadPositionEntity>();

                return true;
            }
        }
    }
}
