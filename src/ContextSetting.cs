namespace QuietRead
{
    /// <summary>
    /// Display flags are stored as ints and read as booleans, one per option.
    /// </summary>
    public class ContextSetting
    {
        /// <summary>
        /// 是否显示在底部任务栏
        /// </summary>
        public int IsShowInTaskbar;
        /// <summary>
        /// 是否显示在系统通知区
        /// </summary>
        public int IsShowInNotify;
        /// <summary>
        /// 是否显示在窗口最顶部
        /// </summary>
        public int IsShowInTop;
        /// <summary>
        /// 阅读区域内容是否固定不隐藏
        /// </summary>
        public int IsKeepReadTextBlockVisible;
    }
}
