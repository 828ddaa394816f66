using System.Windows.Media;

namespace QuietRead.Util
{
    /// <summary>
    /// 颜色与 "#AARRGGBB" 字符串互转，样式文件按这种格式保存颜色
    /// </summary>
    public class ColorUtil
    {
        public static string To16String(Color color)
        {
            return "#" + color.A.ToString("X2") + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        public static Color From16String(string color)
        {
            return (Color)ColorConverter.ConvertFromString(color);
        }
    }
}
