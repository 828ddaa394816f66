// Stand-in for the outside CustomWPFColorPicker control, which no package registry serves.
// It shows the current colour as a swatch; a click opens the Windows Forms colour dialog.
// Only the members that QuietRead uses are here: CurrentColor and CurrentColorChanged.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CustomWPFColorPicker
{
    public class ColorPickerControlView : UserControl
    {
        public static readonly DependencyProperty CurrentColorProperty =
            DependencyProperty.Register("CurrentColor", typeof(SolidColorBrush), typeof(ColorPickerControlView),
                new PropertyMetadata(Brushes.Black, OnCurrentColorChanged));

        /// <summary>
        /// Raised whenever CurrentColor changes, from the dialog or from code.
        /// </summary>
        public event RoutedPropertyChangedEventHandler<SolidColorBrush> CurrentColorChanged;

        private readonly Border swatch;

        public ColorPickerControlView()
        {
            swatch = new Border
            {
                Height = 20,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Background = CurrentColor,
                Cursor = Cursors.Hand
            };
            Content = swatch;
            MouseLeftButtonUp += OnSwatchClick;
        }

        public SolidColorBrush CurrentColor
        {
            get { return (SolidColorBrush)GetValue(CurrentColorProperty); }
            set { SetValue(CurrentColorProperty, value); }
        }

        private static void OnCurrentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPickerControlView view = (ColorPickerControlView)d;
            view.swatch.Background = (SolidColorBrush)e.NewValue;
            if (view.CurrentColorChanged != null)
            {
                view.CurrentColorChanged(view, new RoutedPropertyChangedEventArgs<SolidColorBrush>(
                    (SolidColorBrush)e.OldValue, (SolidColorBrush)e.NewValue));
            }
        }

        private void OnSwatchClick(object sender, MouseButtonEventArgs e)
        {
            Color color = CurrentColor.Color;
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.Color = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.Drawing.Color chosen = dialog.Color;
                    CurrentColor = new SolidColorBrush(Color.FromArgb(chosen.A, chosen.R, chosen.G, chosen.B));
                }
            }
        }
    }
}
