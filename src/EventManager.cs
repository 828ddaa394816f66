/*
 * Serves as a static publish-subscribe hub for the reading window, its skin, the context menu,
 * hotkeys, messages and the authorization prompt. Each action has a delegate type, a static event
 * and a Fire method that raises it. Components subscribe with += on the static event, and other
 * code calls the matching Fire method without holding a reference to the subscriber. Every Fire
 * method checks its event for null, so firing with no subscribers does nothing. Otherwise it calls
 * each handler synchronously on the caller's thread, in subscription order. A static
 * SynchronizationContext is kept for the main thread, but no Fire method posts to it, so any
 * switch to that thread has to happen in the caller or in the handler.
 */
using System.Threading;

namespace QuietRead
{
    /// <summary>
    /// 全局事件处理器
    /// 事件对象只能是静态变量
    /// </summary>
    public class EventManager
    {
        //主线程上下文
        public static SynchronizationContext MainSynchronizationContext;

        #region 窗体修改事件

        /// <summary>
        /// Each of these delegates carries one value that subscribers apply. The int values pass
        /// through with no range check here, so a fontSize of 0 or a negative width reaches the
        /// handlers as is.
        /// </summary>
        public delegate void DelegateChangeReadTextBlockFontSize(int fontSize);
        public delegate void DelegateChangeReadTextBlockWidth(int width);
        public delegate void DelegateChangeReadTextBlockHeight(int height);
        public delegate void DelegateChangeSkinWindowIsTopmost(bool isTopmost);
        public delegate void DelegateChangeSkinWindowShowInTaskbar(bool showInTaskbar);


        /// <summary>
        /// 修改阅读显示文本框字体大小
        /// </summary>
        public static event DelegateChangeReadTextBlockFontSize EventChangeReadTextBlockFontSize;

        /// <summary>
        /// Outside code may only add or remove handlers on a C# event, not invoke it. This method
        /// and every Fire method below is therefore the only way for other classes to raise its
        /// event.
        /// </summary>
        public static void FireChangeReadTextBlockFontSize(int fontSize)
        {
            // An event with no handlers is null. This check turns a fire with no subscribers into
            // a no-op instead of a NullReferenceException.
            if (EventChangeReadTextBlockFontSize != null)
            {
                // Runs all subscribed handlers one after another. If one throws, later handlers
                // are skipped and the exception reaches whoever called
                // FireChangeReadTextBlockFontSize.
                EventChangeReadTextBlockFontSize(fontSize);
            }
        }

        /// <summary>
        /// 修改阅读显示文本框窗体的宽度
        /// </summary>
        public static event DelegateChangeReadTextBlockWidth EventChangeReadTextBlockWidth;

        /// <summary>
        /// FireChangeReadTextBlockWidth(400) calls each handler with 400 and returns only after the
        /// last handler finishes, because nothing here is queued or run asynchronously.
        /// </summary>
        public static void FireChangeReadTextBlockWidth(int width)
        {
            if (EventChangeReadTextBlockWidth != null)
            {
                EventChangeReadTextBlockWidth(width);
            }
        }



        /// <summary>
        /// 修改阅读显示文本框窗体的高度
        /// </summary>
        public static event DelegateChangeReadTextBlockHeight EventChangeReadTextBlockHeight;

        /// <summary>
        /// The height is relayed the same way as the width. Firing both sends two separate events,
        /// and handlers see the width change before the height only if the caller fires in that
        /// order.
        /// </summary>
        public static void FireChangeReadTextBlockHeight(int height)
        {
            if (EventChangeReadTextBlockHeight != null)
            {
                EventChangeReadTextBlockHeight(height);
            }
        }
        

        /// <summary>
        /// 修改阅读显示文本框窗体的的TopMost
        /// </summary>
        public static event DelegateChangeSkinWindowIsTopmost EventChangeSkinWindowIsTopmost;


        /// <summary>
        /// Passes true or false straight through. What each value means for the window is decided
        /// entirely by the subscriber's handler.
        /// </summary>
        public static void FireChangeSkinWindowIsTopmost(bool isTopmost)
        {
            if (EventChangeSkinWindowIsTopmost != null)
            {
                EventChangeSkinWindowIsTopmost(isTopmost);
            }
        }

        /// <summary>
        /// 修改阅读显示文本框窗体是否显示任务栏
        /// </summary>
        public static event DelegateChangeSkinWindowShowInTaskbar EventChangeSkinWindowShowInTaskbar;


        /// <summary>
        /// The task-bar flag is relayed unchanged. Firing the same value twice calls the handlers
        /// twice, because no previous value is stored here to compare against.
        /// </summary>
        public static void FireChangeSkinWindowShowInTaskbar(bool showInTaskbar)
        {
            if (EventChangeSkinWindowShowInTaskbar != null)
            {
                EventChangeSkinWindowShowInTaskbar(showInTaskbar);
            }
        }

        #endregion

        /// <summary>
        /// 保持文本框是显示状态
        /// </summary>
        public delegate void DelegateKeepReadTextBlockVisible(bool isKeepVisible);
        /// <summary>
        /// 保持文本框显示状态
        /// </summary>
        public static event DelegateKeepReadTextBlockVisible EventKeepReadTextBlockVisible;

        /// <summary>
        /// This is relayed as a plain flag. No state is kept here, so a subscriber that registers
        /// later does not learn the last value fired.
        /// </summary>
        public static void FireKeepReadTextBlockVisible(bool isKeepVisible)
        {
            if (EventKeepReadTextBlockVisible != null)
            {
                EventKeepReadTextBlockVisible(isKeepVisible);
            }
        }


        public delegate void DelegateIsShowInNotify(bool isShowInNotify);

        /// <summary>
        /// 是否显示通知区图标
        /// </summary>
        public static event DelegateIsShowInNotify EventIsShowInNotify;

        /// <summary>
        /// The notification-area flag goes to every subscriber as is. With no subscribers it is
        /// dropped.
        /// </summary>
        public static void FireIsShowInNotify(bool isShowInNotify)
        {
            if (EventIsShowInNotify != null)
            {
                EventIsShowInNotify(isShowInNotify);
            }
        }


        #region 窗体按操作处理

        /// <summary>
        /// 窗体关闭操作 
        /// </summary>
        public delegate void DelegateChangeSkinWindowClose();
        /// <summary>
        /// 窗体关闭
        /// </summary>
        public static event DelegateChangeSkinWindowClose EventChangeSkinWindowClose;


        /// <summary>
        /// 窗体关闭操作
        /// </summary>
        public static void FireChangeSkinWindowClose()
        {
            // A close request fired before any window has subscribed is lost rather than queued,
            // because the null check simply returns.
            if (EventChangeSkinWindowClose != null)
            {
                EventChangeSkinWindowClose();
            }
        }


        /// <summary>
        /// 显示设置操作
        /// </summary>
        public delegate void DelegateChangeSkinWindowShowSetting(int x, int y);
        /// <summary>
        /// 是否显示设置
        /// </summary>
        public static event DelegateChangeSkinWindowShowSetting EventChangeSkinWindowShowSetting;


        /// <summary>
        /// 显示设置操作
        /// </summary>
        public static void FireChangeSkinWindowShowSetting(int x, int y)
        {
            // x and y are forwarded unchanged with no coordinate conversion, so the caller and the
            // handlers must agree on which coordinate space the values use.
            if (EventChangeSkinWindowShowSetting != null)
            {
                EventChangeSkinWindowShowSetting(x, y);
            }
        }

        /// <summary>
        /// 重新加载内容
        /// </summary>
        public delegate void DelegateReloadContent(int readCharIndex);


        /// <summary>
        /// 重新加载内容
        /// </summary>
        public static event DelegateReloadContent EventReloadContent;

        /// <summary>
        /// The default lets callers omit the index. FireReloadContent() calls each handler with
        /// readCharIndex 0, and FireReloadContent(1200) passes 1200.
        /// </summary>
        public static void FireReloadContent(int readCharIndex = 0)
        {
            if (EventReloadContent != null)
            {
                EventReloadContent(readCharIndex);
            }
        }

        #endregion


        #region 窗皮弹出操作


        /// <summary>
        /// Because the event is static, a subscriber that never removes its handler with -= stays
        /// reachable from here, and later fires still call into it.
        /// </summary>
        public delegate void DelegateShowSkinWindow();

        /// <summary>
        ///  显示窗皮
        /// </summary>
        public static event DelegateShowSkinWindow EventShowSkinWindow;

        public static void FireShowSkinWindow()
        {
            if (EventShowSkinWindow != null)
            {
                EventShowSkinWindow();
            }
        }


        public delegate void DelegateHideSkinWindow();

        /// <summary>
        /// 隐藏窗皮
        /// </summary>
        public static event DelegateHideSkinWindow EventHideSkinWindow;

        /// <summary>
        /// Show and hide are separate events with no shared flag. Firing hide then show runs both
        /// sets of handlers in that order, and nothing here prevents repeated hides.
        /// </summary>
        public static void FireHideSkinWindow()
        {
            if (EventHideSkinWindow != null)
            {
                EventHideSkinWindow();
            }
        }


        public delegate void DelegateShowSkinSettingWindow();


        /// <summary>
        ///  显示窗皮设置窗体
        /// </summary>
        public static event DelegateShowSkinSettingWindow EventShowSkinSettingWindow;

        /// <summary>
        /// Raised with no arguments. Any position or state the settings window needs must come from
        /// the subscriber itself.
        /// </summary>
        public static void FireShowSkinSettingWindow()
        {
            if (EventShowSkinSettingWindow != null)
            {
                EventShowSkinSettingWindow();
            }
        }


        public delegate void DelegateHideSkinSettingWindow();

        /// <summary>
        /// 隐藏窗皮设置窗体
        /// </summary>
        public static event DelegateHideSkinSettingWindow EventHideSkinSettingWindow;

        public static void FireHideSkinSettingWindow()
        {
            if (EventHideSkinSettingWindow != null)
            {
                EventHideSkinSettingWindow();
            }
        }


        /// <summary>
        /// 改变窗皮样式
        /// </summary>
        public delegate void DelegateChangeSkinStyle(object style);


        /// <summary>
        ///  改变窗皮样式
        /// </summary>
        public static event DelegateChangeSkinStyle EventChangeSkinStyle;

        /// <summary>
        /// The style is typed as object, so the compiler cannot check that the caller passed the
        /// type a handler expects. A mismatch only shows up at run time inside the handler.
        /// </summary>
        public static void FireChangeSkinStyle(object style)
        {
            if (EventChangeSkinStyle != null)
            {
                EventChangeSkinStyle(style);
            }
        }


        public delegate void DelegateSaveSkinStyle();

        /// <summary>
        /// 保存窗皮样式
        /// </summary>
        public static event DelegateSaveSkinStyle EventSaveSkinStyle;

        /// <summary>
        /// Carries no data. Handlers save whatever style state they hold at the moment of the call,
        /// so firing it right after FireChangeSkinStyle saves the new style only if the style
        /// handlers have already stored it.
        /// </summary>
        public static void FireSaveSkinStyle()
        {
            if (EventSaveSkinStyle != null)
            {
                EventSaveSkinStyle();
            }
        }



        public delegate void DelegateOpenContextMenu(int x, int y);

        /// <summary>
        /// 打开右键菜单
        /// </summary>
        public static event DelegateOpenContextMenu EventOpenContextMenu;

        /// <summary>
        /// Unlike FireShowContextMenu, this sends a screen position. FireOpenContextMenu(100, 50)
        /// gives each handler x = 100 and y = 50.
        /// </summary>
        public static void FireOpenContextMenu(int x, int y)
        {
            if (EventOpenContextMenu != null)
            {
                EventOpenContextMenu(x, y);
            }
        }

        public delegate void DelegateShowContextMenu();

        /// <summary>
        /// 显示右键菜单
        /// </summary>
        public static event DelegateShowContextMenu EventShowContextMenu;

        public static void FireShowContextMenu()
        {
            if (EventShowContextMenu != null)
            {
                EventShowContextMenu();
            }
        }

        public delegate void DelegateHideContextMenu();

        /// <summary>
        /// 隐藏右键菜单
        /// </summary>
        public static event DelegateHideContextMenu EventHideContextMenu;

        public static void FireHideContextMenu()
        {
            if (EventHideContextMenu != null)
            {
                EventHideContextMenu();
            }
        }


        public delegate void DelegateSwitchReadTextBlockVisible();

        /// <summary>
        /// 切换 ReadTextBlock 的可视性
        /// </summary>
        public static event DelegateSwitchReadTextBlockVisible EventSwitchReadTextBlockVisible;

        /// <summary>
        /// A toggle with no argument. The resulting visibility depends on the handler's own current
        /// state, so two fires in a row return it to where it started.
        /// </summary>
        public static void FireSwitchReadTextBlockVisible()
        {
            if (EventSwitchReadTextBlockVisible != null)
            {
                EventSwitchReadTextBlockVisible();
            }
        }


        #endregion


        #region 注册设置操作


        public delegate void DelegateRegHotKey(HotKeySetting hotKeySetting);

        /// <summary>
        /// 注册热键
        /// </summary>
        public static event DelegateRegHotKey EventRegHotKey;

        /// <summary>
        /// The setting object is handed to the handlers as is. A null setting is not rejected here
        /// and reaches each handler.
        /// </summary>
        public static void FireRegHotKey(HotKeySetting hotKeySetting)
        {
            if (EventRegHotKey != null)
            {
                EventRegHotKey(hotKeySetting);
            }
        }


        public delegate void DelegateHideAll();

        /// <summary>
        /// 隐藏全部阅读窗体
        /// </summary>
        public static event DelegateHideAll EventHideAll;

        public static void FireHideAll()
        {
            if (EventHideAll != null)
            {
                EventHideAll();
            }
        }

        public delegate void DelegateShowAll();

        /// <summary>
        /// 显示全部阅读窗体
        /// </summary>
        public static event DelegateShowAll EventShowAll;

        /// <summary>
        /// Raising FireHideAll and FireShowAll back to back runs each full handler list
        /// synchronously, so the show handlers start only after every hide handler has returned.
        /// </summary>
        public static void FireShowAll()
        {
            if (EventShowAll != null)
            {
                EventShowAll();
            }
        }

        public delegate void DelegateNextSentence();

        /// <summary>
        /// 跳转下一句话
        /// </summary>
        public static event DelegateNextSentence EventNextSentence;

        /// <summary>
        /// Next and previous are separate events. Moving within the text is done entirely by
        /// subscribers, and nothing here tracks a position or bounds.
        /// </summary>
        public static void FireNextSentence()
        {
            if (EventNextSentence != null)
            {
                EventNextSentence();
            }
        }

        public delegate void DelegatePreSentence();

        /// <summary>
        /// 跳转到上一句话
        /// </summary>
        public static event DelegatePreSentence EventPreSentence;

        public static void FirePreSentence()
        {
            if (EventPreSentence != null)
            {
                EventPreSentence();
            }
        }

        public delegate void DelegateDisposeAll();

        /// <summary>
        /// 释放全部阅读窗体
        /// </summary>
        public static event DelegateDisposeAll EventDisposeAll;

        /// <summary>
        /// A delegate instance does not change once invoked. A handler that removes itself during
        /// this call does not stop the remaining handlers already captured in the current raise.
        /// </summary>
        public static void FireDisposeAll()
        {
            if (EventDisposeAll != null)
            {
                EventDisposeAll();
            }
        }

        #endregion



        #region 消息提示窗体


        public delegate void DelegateShowMsg(string msg, string ackActionTitle, bool isExit);

        /// <summary>
        /// 消息提示窗体
        /// </summary>
        public static event DelegateShowMsg EventShowMsg;

        /// <summary>
        /// Message text, button title and isExit pass through untouched, and null strings are not
        /// replaced. How isExit is acted on belongs to the subscribing window.
        /// </summary>
        public static void FireShowMsg(string msg, string ackActionTitle, bool isExit)
        {
            if (EventShowMsg != null)
            {
                EventShowMsg(msg, ackActionTitle, isExit);
            }
        }


        #endregion


        #region 授权窗体


        public delegate void DelegateShowCertWindow(string DealTip, string CancelActionTitle, string AckActionTitle, int AckActionType, string AuthUrl);

        /// <summary>
        /// 提示授权窗体
        /// </summary>
        public static event DelegateShowCertWindow EventShowCertWindow;

        /// <summary>
        /// All five values reach the handlers in the same order. AckActionType is a plain int whose
        /// meaning is decided by the handler, and AuthUrl is not validated here.
        /// </summary>
        public static void FireShowCertWindow(string DealTip, string CancelActionTitle, string AckActionTitle, int AckActionType, string AuthUrl)
        {
            if (EventShowCertWindow != null)
            {
                EventShowCertWindow(DealTip, CancelActionTitle, AckActionTitle, AckActionType, AuthUrl);
            }
        }


        #endregion
    }
}
