/*
 * Process-wide static values that RewardWindow reads in its constructor, so they must be set
 * before that window is created.
 */
using System.Windows;

namespace QuietRead
{
    public class RewardSetting
    {
        public static bool hasData;//是否有数据
        public static int winWidth;//窗口宽度
        public static int winHeight;//窗口高度
        public static int actionTitleHeight;//活动标题高度
        public static int DealType;//行动类型
        public static string ImageUrl;//图片地址
        public static string ActionTitle;//活动标题
        public static string TargetUrl;//跳转地址

    }
}
