using System.Windows.Media;

namespace QuietRead.ColorPicker
{
    public delegate void ColorChangedHandler(object sender, Color color);
}
