using System;
using System.Windows;
using System.Windows.Interop;
using QuietRead.Skin;
using QuietRead.Util;

namespace QuietRead
{
    /// <summary>
    /// 程序的主窗体：从不显示，只提供接收全局热键消息的窗口句柄，并把各窗体、设置、热键和通知区图标连起来
    /// </summary>
    public partial class MainWindow : Window
    {
        private IntPtr handle;
        private ContextWindow contextWindow;

        public MainWindow()
        {
            InitializeComponent();
            handle = new WindowInteropHelper(this).EnsureHandle();
            HwndSource.FromHwnd(handle).AddHook(WndProc);

            EventManager.EventShowMsg += OnShowMsg;
            EventManager.EventShowCertWindow += OnShowCertWindow;
            EventManager.EventDisposeAll += OnDisposeAll;
            // 授权没有通过时不打开阅读窗体，提示窗体的每个出口都会退出程序
            if (!AppContext.LoadServerData())
            {
                return;
            }

            AppContext.LoadBookData();
            AppContext.LoadSetting();

            EventManager.EventOpenContextMenu += OnOpenContextMenu;
            EventManager.EventRegHotKey += OnRegHotKey;
            EventManager.EventIsShowInNotify += OnIsShowInNotify;
            EventManager.EventChangeSkinWindowShowInTaskbar += OnChangeSkinWindowShowInTaskbar;
            EventManager.EventChangeSkinWindowIsTopmost += OnChangeSkinWindowIsTopmost;
            EventManager.EventKeepReadTextBlockVisible += OnKeepReadTextBlockVisible;

            new EasySkinWindow().Show();
            contextWindow = new ContextWindow();

            AppContext.notifyIcon = new System.Windows.Forms.NotifyIcon();
            AppContext.notifyIcon.Icon = System.Drawing.SystemIcons.Application;
            AppContext.notifyIcon.Text = AppSetting.AppTitle;
            AppContext.notifyIcon.Visible = AppContext.contextSetting.IsShowInNotify == 1;
            AppContext.notifyIcon.Click += NotifyIcon_Click;

            if (AppContext.hotKeySetting != null)
            {
                HotKeyApi.RegisterNewHotKey(handle, AppContext.hotKeySetting);
            }
        }

        private void NotifyIcon_Click(object sender, EventArgs e)
        {
            EventManager.FireShowSkinWindow();
        }

        private void OnOpenContextMenu(int x, int y)
        {
            contextWindow.Left = x;
            contextWindow.Top = y;
            contextWindow.Show();
        }

        private void OnShowMsg(string msg, string ackActionTitle, bool isExit)
        {
            AckWindow window = new AckWindow();
            window.SetCurUIValue(msg, ackActionTitle, isExit);
            window.Show();
        }

        private void OnShowCertWindow(string DealTip, string CancelActionTitle, string AckActionTitle, int AckActionType, string AuthUrl)
        {
            ShowCertWindow window = new ShowCertWindow();
            window.SetCurUIValue(DealTip, CancelActionTitle, AckActionTitle, AckActionType, AuthUrl);
            window.Show();
        }

        private void OnRegHotKey(HotKeySetting hotKeySetting)
        {
            AppContext.hotKeySetting = hotKeySetting;
            HotKeyApi.RegisterNewHotKey(handle, hotKeySetting);
            AppContext.SaveSetting();
        }

        private void OnIsShowInNotify(bool isShowInNotify)
        {
            AppContext.contextSetting.IsShowInNotify = isShowInNotify ? 1 : 0;
            AppContext.notifyIcon.Visible = isShowInNotify;
            AppContext.SaveSetting();
        }

        private void OnChangeSkinWindowShowInTaskbar(bool showInTaskbar)
        {
            AppContext.contextSetting.IsShowInTaskbar = showInTaskbar ? 1 : 0;
            AppContext.SaveSetting();
        }

        private void OnChangeSkinWindowIsTopmost(bool isTopmost)
        {
            AppContext.contextSetting.IsShowInTop = isTopmost ? 1 : 0;
            AppContext.SaveSetting();
        }

        private void OnKeepReadTextBlockVisible(bool isKeepVisible)
        {
            AppContext.contextSetting.IsKeepReadTextBlockVisible = isKeepVisible ? 1 : 0;
            AppContext.SaveSetting();
        }

        private void OnDisposeAll()
        {
            AppContext.SaveBookData();
            if (AppContext.notifyIcon != null)
            {
                AppContext.notifyIcon.Dispose();
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// 全局热键：wParam 的低16位是注册时用的原子
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            HotKeySetting setting = AppContext.hotKeySetting;
            if (msg != HotKeyApi.WM_HOTKEY || setting == null)
            {
                return IntPtr.Zero;
            }

            short hotKeyID = (short)(wParam.ToInt64() & 0xFFFF);
            if (IsHotKey(setting.NextSentence, hotKeyID))
            {
                EventManager.FireNextSentence();
            }
            else if (IsHotKey(setting.PreSentence, hotKeyID))
            {
                EventManager.FirePreSentence();
            }
            else if (IsHotKey(setting.HideAll, hotKeyID))
            {
                EventManager.FireHideAll();
            }
            else if (IsHotKey(setting.ShowAll, hotKeyID))
            {
                EventManager.FireShowAll();
            }
            else if (IsHotKey(setting.Exit, hotKeyID))
            {
                EventManager.FireDisposeAll();
            }
            handled = true;
            return IntPtr.Zero;
        }

        private static bool IsHotKey(HotKeyModel model, short hotKeyID)
        {
            return model != null && model.IsUsable && model.HotKeyID == hotKeyID;
        }
    }
}
