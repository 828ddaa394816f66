/*
 * Hosts a color picker in a window and passes the picker's selected-color changes to
 * ColorChangedEvent subscribers, but only after the window has loaded. The window also exposes two
 * dependency properties, a color and a brush, and each defaults to black.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using QuietRead.ColorPicker;

namespace QuietRead.Control
{
    public partial class ColorPickerWindow:Window
    {
        public ColorPickerWindow()
        {
            InitializeComponent();
        }

        private void Rectangle_PreviewMouseLeftButtonDown(object sender,MouseButtonEventArgs e)
        {
            // Marking the preview event handled stops the press from being routed on to later
            // handlers, including the bubbling mouse-down event.
            e.Handled = true;
            Rectangle colorRectangle = sender as Rectangle;
            Brush brush = colorRectangle.Fill;
            Color color=(Color)ColorConverter.ConvertFromString(brush.ToString());
        }

        public event ColorChangedHandler ColorChangedEvent;

        private void cpicker_SelectedColorChanged(object sender,RoutedPropertyChangedEventArgs<Color> e)
        {
            // Changes raised before the window has loaded, such as while its XAML sets up the
            // picker, are dropped and not passed on.
            if(!IsLoaded)
            {
                return;
            }
            if(ColorChangedEvent!=null)
                ColorChangedEvent(this,e.NewValue);
        }
        public static readonly DependencyProperty ExSelectedColorProperty=
           DependencyProperty.Register("ExSelectedColor",typeof(Color),
           typeof(MainWindow),new PropertyMetadata(Colors.Black));
        public Color ExSelectedColor { get { return (Color)GetValue(ExSelectedColorProperty); } set { SetValue(ExSelectedColorProperty,value); } }

        public static readonly DependencyProperty ExSelectedBrushProperty=
           DependencyProperty.Register("ExSelectedBrush",typeof(Brush),
           typeof(MainWindow),new PropertyMetadata(Brushes.Black));
        public Brush ExSelectedBrush { get { return (Brush)GetValue(ExSelectedBrushProperty); } set { SetValue(ExSelectedBrushProperty,value); } }
    }
}
