/*
 * A WPF window that shows a slice of book text sized to fit its text area, restyles itself from a
 * JSON style file and reacts to app-wide events raised through EventManager. The constructor
 * subscribes the handlers, and Window_Loaded applies AppContext.contextSetting, loads the style
 * and shows the current sentence. visibleHeight and visibleWidth come either from the style or
 * from the laid-out size. getLineCount and getRowWordCount turn them into the line and row sizes
 * passed to BookHelper for the current, next or previous sentence, or for the text at a character
 * index. isStopChange decides whether mouse enter and leave may show and hide the text. The live
 * UI state is read back with GetUISkinStyle and saved to ./skin/skin.style.
 */
using Newtonsoft.Json;
using QuietRead.Entity;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using QuietRead.Util;

namespace QuietRead.Skin
{
    /// <summary>
    /// EasySkinWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EasySkinWindow : Window
    {

        #region 字段
        /// <summary>
        /// Usable text area in pixels, set by SetUISkinStyle (window size minus border) or by
        /// LoadAndResetStyle (laid-out size). While both are zero, the line and row counts are
        /// zero.
        /// </summary>
        private int visibleHeight = 0;
        private int visibleWidth = 0;
        /// <summary>
        /// A relative path, so it is resolved against the process's current directory.
        /// </summary>
        private string StyleFile = "./skin/skin.style";
        /// <summary>
        /// The last style applied; Window_MouseEnter reads it.
        /// </summary>
        private EasyStyle easyStyle = null;
        /// <summary>
        /// When true, mouse enter and leave leave the visibility of ReadTextBlock alone. Opening
        /// the context menu or the setting window sets it to true, and hiding them restores it from
        /// IsKeepReadTextBlockVisible.
        /// </summary>
        public bool isStopChange = false;
        /// <summary>
        /// Created on the first show request and reused after that.
        /// </summary>
        private EasySettingWindow settingWindow = null;
        #endregion

        #region 构造方法
        public EasySkinWindow()
        {
            InitializeComponent();
            // Each handler is attached to an EventManager event here, at construction, before
            // Window_Loaded runs.
            EventManager.EventShowContextMenu += OnShowContextMenu;
            EventManager.EventHideContextMenu += OnHideContextMenu;
            EventManager.EventKeepReadTextBlockVisible += OnKeepReadTextBlockVisible;
            EventManager.EventChangeSkinWindowIsTopmost += OnChangeSkinWindowIsTopmost;
            EventManager.EventChangeSkinWindowShowInTaskbar += OnChangeSkinWindowShowInTaskbar;
            EventManager.EventChangeSkinWindowClose += OnChangeSkinWindowClose;
            EventManager.EventChangeSkinWindowShowSetting += OnChangeSkinWindowShowSetting;
            EventManager.EventReloadContent += OnEventReloadContent;
            EventManager.EventShowSkinSettingWindow += OnShowSkinSettingWindow;
            EventManager.EventHideSkinSettingWindow += OnHideSkinSettingWindow;
            EventManager.EventShowSkinWindow += OnShowSkinWindow;
            EventManager.EventHideSkinWindow += OnHideSkinWindow;
            EventManager.EventChangeSkinStyle += OnChangeSkinStyle;
            EventManager.EventSaveSkinStyle += OnSaveSkinStyle;
            EventManager.EventSwitchReadTextBlockVisible += OnSwitchReadTextBlockVisible;
            EventManager.EventHideAll += EventManager_EventHideAll;
            EventManager.EventShowAll += EventManager_EventShowAll;
            EventManager.EventNextSentence += EventManager_EventNextSentence;
            EventManager.EventPreSentence += EventManager_EventPreSentence;
        }
        #endregion

        #region 事件处理
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Because closing is cancelled here, this.Close() in OnChangeSkinWindowClose also ends
            // in Hide.
            e.Cancel = true;    //  不退出程序
            this.Hide();        // 主窗体隐藏        
        }

        private void EventManager_EventPreSentence()
        {
            // Sentence steps are ignored while the window is hidden, so the text does not move
            // unseen.
            if (this.IsVisible)
            {
                setPreSentence();
            }
        }

        private void EventManager_EventNextSentence()
        {
            if (this.IsVisible)
            {
                setNextSentence();
            }
        }

        private void EventManager_EventShowAll()
        {
            Show();
        }

        private void EventManager_EventHideAll()
        {
            Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // When contextSetting is null, the XAML defaults stay in place; a flag counts as on
            // only when it equals 1.
            if (AppContext.contextSetting != null)
            {
                this.ShowInTaskbar = (AppContext.contextSetting.IsShowInTaskbar == 1);
                this.Topmost = (AppContext.contextSetting.IsShowInTop == 1);
                this.isStopChange = (AppContext.contextSetting.IsKeepReadTextBlockVisible == 1);
            }
            // The style goes first, so that visibleHeight, visibleWidth and LineHeight are set
            // before resetCurSentence computes the line and row counts from them.
            LoadAndResetStyle();
            resetCurSentence();
        }

        private void OnShowContextMenu()
        {
            Show();
            // Locks the text as visible while the menu is open, so a mouse leave cannot hide it.
            isStopChange = true;
            ReadTextBlock.Visibility = Visibility.Visible;
        }

        private void OnHideContextMenu()
        {
            Show();
            isStopChange = (AppContext.contextSetting.IsKeepReadTextBlockVisible == 1);
        }

        private void OnShowSkinWindow()
        {
            Show();
        }

        private void OnHideSkinWindow()
        {
            Hide();
        }

        private void OnShowSkinSettingWindow()
        {
            Show();
            isStopChange = true;
            ReadTextBlock.Visibility = Visibility.Visible;
        }

        private void OnHideSkinSettingWindow()
        {
            Show();
            isStopChange = (AppContext.contextSetting.IsKeepReadTextBlockVisible == 1);
        }

        private void OnSwitchReadTextBlockVisible()
        {
            // Showing the text also shows the window; hiding the text leaves the window open.
            if (ReadTextBlock.Visibility == Visibility.Visible)
            {
                ReadTextBlock.Visibility = Visibility.Hidden;
            }
            else
            {
                Show();
                ReadTextBlock.Visibility = Visibility.Visible;
            }
        }
        #endregion


        #region Skin 控制
        private void LoadAndResetStyle()
        {
            // A missing style file gives null, and then the laid-out size stands in.
            EasyStyle newStyle = LoadSkinStyle();
            if (newStyle != null)
            {
                SetUISkinStyle(newStyle);
            }
            else
            {
                // With no style file the laid-out size is the only source.
                visibleHeight = (int)ReadTextBlock.ActualHeight;
                visibleWidth = (int)ReadTextBlock.ActualWidth;
            }
            ResetReadTextBlockStyle();
        }

        private void ResetReadTextBlockStyle()
        {
            // Keeps LineHeight above FontSize; for example FontSize 16 with LineHeight 14 becomes
            // 18.
            if (ReadTextBlock.LineHeight <= ReadTextBlock.FontSize)
            {
                ReadTextBlock.LineHeight = ReadTextBlock.FontSize + 2;
            }
        }
        private void OnChangeSkinWindowIsTopmost(bool isTopmost)
        {
            this.Topmost = isTopmost;
        }

        private void OnChangeSkinWindowShowInTaskbar(bool showInTaskbar)
        {
            this.ShowInTaskbar = showInTaskbar;
        }

        private void OnKeepReadTextBlockVisible(bool isKeepVisible)
        {
            // isStopChange simply follows isKeepVisible.
            if (isKeepVisible)
            {
                this.isStopChange = true;
            }
            else
            {
                this.isStopChange = false;
            }
            //在用参数开关变化时，文字始终可见
            this.ReadTextBlock.Visibility = Visibility.Visible;
        }

        private void OnChangeSkinWindowClose()
        {
            // The setting window is closed first so it does not stay open on its own.
            if (settingWindow != null)
            {
                settingWindow.Close();
            }
            this.Close();
        }

        private void OnChangeSkinStyle(Object style)
        {
            // A null or non-EasyStyle argument is ignored.
            var newStyle = style as EasyStyle;
            if (newStyle != null)
            {

                SetUISkinStyle(newStyle);
            }
        }

        private void OnChangeSkinWindowShowSetting(int x, int y)
        {
            if (settingWindow == null)
            {
                settingWindow = new EasySettingWindow();
            }
            // On first show the setting window gets a snapshot of the current UI style and is
            // placed at screen point x, y. If it is already visible it is only moved, and its
            // style is not touched.
            if (!settingWindow.IsVisible)
            {
                this.settingWindow.easyStyle = this.GetUISkinStyle();
                this.settingWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                this.settingWindow.Left = x;
                this.settingWindow.Top = y;
                this.settingWindow.Show();
            }
            else
            {
                this.settingWindow.Left = x;
                this.settingWindow.Top = y;
            }
        }

        private void Window_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);//e获取相对于窗体点击的位置  
            // Screen coordinates are sent so the context menu opens at the pointer.
            Point absolutePoint = this.PointToScreen(pt);//获得绝对位置，即一个绝对坐标  
            EventManager.FireOpenContextMenu((int)absolutePoint.X, (int)absolutePoint.Y);
        }

        private void OnEventReloadContent(Int32 readCharIndex)
        {
            // Asks BookHelper for the text at readCharIndex, sized to the current area. Leading CR
            // and LF are trimmed so the block does not start with a blank line.
            var curSentence = BookHelper.getSentenceFromCharIndex(getLineCount(), getRowWordCount(), readCharIndex);
            curSentence = curSentence.TrimStart('\r', '\n');
            ReadTextBlock.Text = curSentence;
        }

        #endregion

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing the left button anywhere in the window drags it.
            DragMove();
        }

        private void OnSaveSkinStyle()
        {
            // The snapshot comes from the live controls, not from easyStyle. File.WriteAllText
            // overwrites the file but does not create the skin folder, so that folder must already
            // exist.
            var style = GetUISkinStyle();
            if (style != null)
            {
                string json = JsonConvert.SerializeObject(style, Formatting.Indented);
                File.WriteAllText(StyleFile, json, Encoding.UTF8);
            }
        }

        private EasyStyle LoadSkinStyle()
        {
            if (File.Exists(StyleFile))
            {
                var json = File.ReadAllText(StyleFile, Encoding.UTF8);
                // A JSON null literal also yields null, which LoadAndResetStyle treats as no
                // style.
                return JsonConvert.DeserializeObject<EasyStyle>(json);
            }
            return null;
        }

        /// <summary>
        /// Fills the window from a style. It writes the clamped opacities back into style, so a later
        /// save stores the clamped values.
        /// </summary>
        public void SetUISkinStyle(EasyStyle style)
        {
            this.easyStyle = style;
            //设置颜色等
            this.Width = style.SkinWindowWidth;
            this.Height = style.SkinWindowHeight;
            this.ReadTextBlock.FontSize = style.ReadTextBlockFontSize;

            // A null color string keeps the current Background color.
            var winColor = style.SkinWindowBackgroudColor;
            if (winColor != null)
            {
                this.Background = new SolidColorBrush(ColorUtil.From16String(winColor));
            }
            // Worked number: an opacity of 0 is stored back as 0.01.
            if (style.SkinWindowOpaCity < 0.01)
            {
                style.SkinWindowOpaCity = 0.01;
            }
            // A new brush is built from the current color so the opacity applies to the background
            // brush only, not to the text. The cast needs Background to be a SolidColorBrush.
            SolidColorBrush winColorBrush = new SolidColorBrush(((SolidColorBrush)Background).Color);
            winColorBrush.Opacity = style.SkinWindowOpaCity;
            this.Background = winColorBrush;

            var readTextBlockColor = style.ReadTextBlockForegroudColor;
            if (readTextBlockColor != null)
            {
                ReadTextBlock.Foreground = new SolidColorBrush(ColorUtil.From16String(readTextBlockColor));
            }
            if (style.ReadTextBlockOpaCity < 0.01)
            {
                style.ReadTextBlockOpaCity = 0.01;
            }
            SolidColorBrush readTextBlockBrush = new SolidColorBrush(((SolidColorBrush)ReadTextBlock.Foreground).Color);
            readTextBlockBrush.Opacity = style.ReadTextBlockOpaCity;
            ReadTextBlock.Foreground = readTextBlockBrush;

            // Worked number: width 300 with left and right borders of 2 each gives 296.
            visibleWidth = (int)this.Width - (int)(ReadTextBorder.BorderThickness.Left + ReadTextBorder.BorderThickness.Right);
            visibleHeight = (int)this.Height - (int)(ReadTextBorder.BorderThickness.Top + ReadTextBorder.BorderThickness.Bottom);

            //注意行距的设置
            ReadTextBlock.LineHeight = style.LineGapHeight + style.ReadTextBlockFontSize;

            // The font is matched by exact Source name; when no system family matches, FontFamily
            // stays as it was.
            if (style.FontName != null && !style.FontName.isEmpty())
            {
                foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
                {
                    if (fontFamily.Source.Equals(style.FontName))
                    {
                        ReadTextBlock.FontFamily = fontFamily;
                        break;
                    }
                }


            }

            // Null or any value other than true gives normal weight.
            if (style.IsBold != null && style.IsBold.ToString().ToLower().Equals("true"))
            {
                ReadTextBlock.FontWeight = FontWeights.Bold;
            }
            else
            {
                ReadTextBlock.FontWeight = FontWeights.Normal;
            }

            if (style.IsItalic != null && style.IsItalic.ToString().ToLower().Equals("true"))
            {
                ReadTextBlock.FontStyle = FontStyles.Italic;
            }
            else
            {
                ReadTextBlock.FontStyle = FontStyles.Normal;
            }
            // A gap of zero or less is bumped here; for example font 16 with gap 0 gives
            // LineHeight 18.
            ResetReadTextBlockStyle();
        }

        public EasyStyle GetUISkinStyle()
        {
            // Every value is read from the live controls, and the int casts truncate; for example
            // a width of 300.6 is stored as 300.
            EasyStyle newStyle = new EasyStyle();
            newStyle.SkinWindowWidth = (int)this.Width;
            newStyle.SkinWindowHeight = (int)this.Height;
            newStyle.SkinWindowOpaCity = this.Background.Opacity;
            newStyle.ReadTextBlockOpaCity = this.ReadTextBlock.Foreground.Opacity;
            newStyle.ReadTextBlockFontSize = (int)ReadTextBlock.FontSize;
            // LineHeight 20 with font 16 gives 4; after the bump in ResetReadTextBlockStyle, 18
            // gives 2.
            newStyle.LineGapHeight = (int)(ReadTextBlock.LineHeight - ReadTextBlock.FontSize);
            newStyle.FontName = ReadTextBlock.FontFamily.Source;
            SolidColorBrush backBrush = this.Background as SolidColorBrush;
            // Only the color is converted; its opacity is stored separately, in SkinWindowOpaCity.
            newStyle.SkinWindowBackgroudColor = ColorUtil.To16String(backBrush.Color);
            SolidColorBrush frontBrush = this.ReadTextBlock.Foreground as SolidColorBrush;
            newStyle.ReadTextBlockForegroudColor = ColorUtil.To16String(frontBrush.Color);
            if (ReadTextBlock.FontStyle == FontStyles.Italic)
            {
                newStyle.IsItalic = true;
            }
            else
            {
                newStyle.IsItalic = false;
            }
            if (ReadTextBlock.FontWeight == FontWeights.Bold)
            {
                newStyle.IsBold = true;
            }
            else
            {
                newStyle.IsBold = false;
            }
            return newStyle;
        }

        private void resetCurSentence()
        {
            // The three sentence setters differ only in the BookHelper call. Each passes the
            // current line count and row width and trims leading CR and LF.
            string curSentence = BookHelper.getCurSentence(getLineCount(), getRowWordCount());
            curSentence = curSentence.TrimStart('\r', '\n');
            ReadTextBlock.Text = curSentence;
        }

        private void setNextSentence()
        {
            string curSentence = BookHelper.getNextSentence(getLineCount(), getRowWordCount());
            curSentence = curSentence.TrimStart('\r', '\n');
            ReadTextBlock.Text = curSentence;
        }

        private void setPreSentence()
        {
            string curSentence = BookHelper.getPreSentence(getLineCount(), getRowWordCount());
            curSentence = curSentence.TrimStart('\r', '\n');
            ReadTextBlock.Text = curSentence;
        }

        private void Window_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A negative delta (wheel toward the user) steps forward; a delta of zero does
            // nothing.
            if (e.Delta < 0)
            {
                setNextSentence();
            }
            else if (e.Delta > 0)
            {
                setPreSentence();
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            //鼠标进入后文本框显示文字|在使用参数控制更改时，文本始终可见
            if (!isStopChange)
            {
                ReadTextBlock.Visibility = Visibility.Visible;
                //文本透明度再不露脸就让它映出一点
                if (easyStyle != null && this.easyStyle.ReadTextBlockOpaCity < 0.01)
                {
                    this.easyStyle.ReadTextBlockOpaCity = 0.01;
                }
            }
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            //鼠标离开后文本框隐藏文字|在使用参数控制更改时，文本始终可见
            if (!isStopChange)
            {
                // Hidden keeps the layout space, so the window size does not change when the text
                // hides.
                ReadTextBlock.Visibility = Visibility.Hidden;
            }
        }

        private int getLineCount()
        {
            // Two lines are kept back, but at least one is used. Height 200 with line height 20
            // gives 10, so 8 lines are used. Zero stays zero.
            int lineCount = (int)(visibleHeight / this.ReadTextBlock.LineHeight);
            if (lineCount > 0)
            {
                lineCount = lineCount - 1;
                lineCount = lineCount - 1;//使用两点原因:1.实际文字会比控制高少一些.2.文本框底加入时需要去掉部分
                lineCount = Math.Max(lineCount, 1);
            }
            return lineCount;
        }

        private int getRowWordCount()
        {
            // One character cell is taken per FontSize pixels, and two are kept back, with no
            // floor: width 296 with font 16 gives 18, then 16; width 40 gives 2, then 0.
            int rowWordCount = (int)(visibleWidth / this.ReadTextBlock.FontSize);
            if (rowWordCount > 0)
            {
                rowWordCount = rowWordCount - 1;
                rowWordCount = rowWordCount - 1;//使用两点原因:1.实际文字会比控制高少一些.2.避免最后一行显示一个汉字多一点
            }
            return rowWordCount;
        }

    }
}
