/*
 * Provides the reading-skin settings dialog: controls for window size, line gap, font size, font
 * family, bold, italic, two opacities and text colour. SetUIValue copies a style into the
 * controls, and each control's change handler calls FireUI. FireUI checks IsUIReady, builds a
 * fresh EasyStyle with GetUIValue and publishes it through EventManager.FireChangeSkinStyle. The
 * window is never closed: closing asks for the style to be saved and hides the window, so the same
 * instance is shown again. Showing or hiding reloads the controls from easyStyle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using QuietRead.Util;

namespace QuietRead.Skin
{
    /// <summary>
    /// EasySettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class EasySettingWindow : Window
    {
        /// <summary>
        /// Style that Window_IsVisibleChanged loads into the controls whenever visibility changes;
        /// when null, the controls keep their current values.
        /// </summary>
        public EasyStyle easyStyle;  

        public EasySettingWindow()
        {
            InitializeComponent();

            // The font box lists family names as plain strings, which is why IsUIReady and
            // GetUIValue test SelectedItem for string.
            foreach (FontFamily font in Fonts.SystemFontFamilies)
            {
                MyFontFamily.Items.Add(font.Source);
            }
        }           

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Writing these values raises the controls' change handlers, so FireUI may run several
        /// times while the style is loaded, each time on a half-updated form.
        /// </summary>
        private void SetUIValue(EasyStyle style)
        {
            ReadTextBlockWidth.Text = "" + style.SkinWindowWidth;
            ReadTextBlockHeight.Text = "" + style.SkinWindowHeight;
            LineGapHeight.Text = "" + style.LineGapHeight;

            ReadTextBlockWidthFontSize.Text = "" + style.ReadTextBlockFontSize;

            SliderSkinWindowOpaCity.Value = style.SkinWindowOpaCity;

            SliderReadTextBlockOpaCity.Value = style.ReadTextBlockOpaCity;

            MyFontFamily.Text = style.FontName;

            TextBold.IsChecked = style.IsBold;

            TextItalic.IsChecked = style.IsItalic;

            ForeColorPicker.CurrentColor = new System.Windows.Media.SolidColorBrush(ColorUtil.From16String(style.ReadTextBlockForegroudColor));
        }

        /// <summary>
        /// Returns false when the window is hidden, when no font size item is selected or its text
        /// is empty, or when no font name is selected; in those cases FireUI publishes nothing.
        /// </summary>
        private Boolean IsUIReady()
        {
            if (this.Visibility == Visibility.Hidden)
            {
                return false;
            }


            ComboBoxItem selectFontSize = ReadTextBlockWidthFontSize.SelectedItem as ComboBoxItem;
            if (selectFontSize == null || selectFontSize.Content.ToString().isEmpty())
            {
                return false;
            }

            
            // Typed text that matches no listed font leaves SelectedItem null, so nothing is sent
            // until a real entry is chosen.
            if (!(MyFontFamily.SelectedItem is string))
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// A size box holding something other than a number makes GetUIValue throw; FireUI catches
        /// that and skips the event, so a bad field never reaches the skin.
        /// </summary>
        private void FireUI()
        {
            if (IsUIReady())
            {
                EasyStyle style;
                try
                {
                    style = GetUIValue();
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    // A size or line gap box holds no number; its own handler reports that.
                    return;
                }
                EventManager.FireChangeSkinStyle(style);
            }
        }

        private EasyStyle GetUIValue()
        {
            EasyStyle style = new EasyStyle();

            // The text is parsed as a double and truncated to an int, so "640.9" gives 640.
            style.SkinWindowWidth = (int)Convert.ToDouble(ReadTextBlockWidth.Text);

            style.SkinWindowHeight = (int)Convert.ToDouble(ReadTextBlockHeight.Text);

            // The size comes from the selected item's content, not from the box text, so it must
            // be an integer string such as "36".
            style.ReadTextBlockFontSize = Convert.ToInt32((ReadTextBlockWidthFontSize.SelectedItem as ComboBoxItem).Content.ToString());

            style.SkinWindowOpaCity = SliderSkinWindowOpaCity.Value;
            // Opacity is held at 0.01 or more, so a slider at 0 still gives 0.01.
            if (style.SkinWindowOpaCity < 0.01)
            {
                style.SkinWindowOpaCity = 0.01;
            }

            style.ReadTextBlockOpaCity = SliderReadTextBlockOpaCity.Value;
            if (style.ReadTextBlockOpaCity < 0.01)
            {
                style.ReadTextBlockOpaCity = 0.01;
            }


            style.ReadTextBlockForegroudColor = ColorUtil.To16String(ForeColorPicker.CurrentColor.Color);

            // An empty line gap counts as 0, as in LineGapHeight_TextChanged.
            style.LineGapHeight = LineGapHeight.Text.Trim().isEmpty() ? 0 : (int)Convert.ToDouble(LineGapHeight.Text);

            // With no string selection, FontName keeps whatever value a new EasyStyle starts with.
            string fontName = MyFontFamily.SelectedItem as string;
            if (fontName != null)
            {
                style.FontName = fontName;
            }

            style.IsBold = TextBold.IsChecked;

            style.IsItalic = TextItalic.IsChecked;


            return style;
        }

        private void ComboBox_FontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FireUI();
        }

        private void ComboBox_MyFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FireUI();
        }

        /// <summary>
        /// The show event fires only on becoming visible, but the controls are reloaded from
        /// easyStyle on both showing and hiding.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                EventManager.FireShowSkinSettingWindow();
            }

            if (easyStyle != null)
            {
                SetUIValue(easyStyle);
            }
        }

        /// <summary>
        /// Save is requested before the hide notice is sent, and the close is cancelled so the
        /// window can be shown again without being rebuilt.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EventManager.FireSaveSkinStyle();
            EventManager.FireHideSkinSettingWindow();           
            e.Cancel = true;

            Hide();
        }

        /// <summary>
        /// The wheel only adjusts the text; the resulting TextChanged event is what publishes the
        /// new size.
        /// </summary>
        private void ReadTextBlockWidth_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (this.IsVisible)
            {
                TextBox text = sender as TextBox;

                // The wheel does nothing while the box holds no number.
                double value;
                if (!double.TryParse(text.Text, out value))
                {
                    return;
                }
                int width = (int)value;
                // Mouse.MouseWheelDeltaForOneLine is 120, and integer division turns each notch
                // into one unit: a delta of 240 adds 2, and a delta of 60 adds nothing.
                width += e.Delta / Mouse.MouseWheelDeltaForOneLine;
                // A size can't drop to zero or below: at "1", one notch down gives 0, which
                // becomes 5.
                if (width <= 0)
                {
                    width = 5;
                }

                text.Text = "" + width;
            }
        }

        private void ReadTextBlockWidth_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                try
                {
                    TextBox text = sender as TextBox;

                    // The parse only checks the text; on failure a message says the input must be
                    // a number and nothing is fired.
                    double width = Convert.ToDouble(text.Text);

                    FireUI();
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    MessageBox.Show("输入必须是数值");
                }
            }
        }

        private void ReadTextBlockHeight_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (this.IsVisible)
            {
                TextBox text = sender as TextBox;

                double value;
                if (!double.TryParse(text.Text, out value))
                {
                    return;
                }
                int height = (int)value;
                height += e.Delta / Mouse.MouseWheelDeltaForOneLine;
                if (height <= 0)
                {
                    height = 5;
                }

                text.Text = "" + height;
            }
        }

        private void ReadTextBlockHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                try
                {
                    TextBox text = sender as TextBox;

                    double height = Convert.ToDouble(text.Text);

                    FireUI();
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    MessageBox.Show("输入必须是数值");
                } 
            }
        }

        private void LineGapHeight_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (this.IsVisible)
            {
                TextBox text = sender as TextBox;

                double value;
                if (!double.TryParse(text.Text, out value))
                {
                    return;
                }
                int height = (int)value;
                height += e.Delta / Mouse.MouseWheelDeltaForOneLine;
                // Unlike width and height, the line gap floors at 0, so scrolling down from 0
                // stays at 0.
                if (height <= 0)
                {
                    height = 0;
                }

                text.Text = "" + height;
            }
        }

        private void LineGapHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                try
                {
                    TextBox text = sender as TextBox;

                    string sheight = text.Text;
                    // An empty or blank box counts as 0 here, matching GetUIValue, so clearing the
                    // field raises no error message.
                    if (sheight == null || sheight.Trim().isEmpty())
                    {
                        sheight = "0";
                    }

                    double height = Convert.ToDouble(sheight);

                    FireUI();
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    MessageBox.Show("输入必须是数值");
                }
            }
        }

        private void SliderSkinWindowOpaCity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FireUI();
        }

        private void SliderReadTextBlockOpaCity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FireUI();
        }

        private void ForeColorPicker_CurrentColorChanged(object sender, RoutedPropertyChangedEventArgs<SolidColorBrush> e)
        {   
            FireUI();
        }

        private void TextBold_Checked(object sender, RoutedEventArgs e)
        {
            FireUI();
        }

        private void TextBold_Unchecked(object sender, RoutedEventArgs e)
        {
            FireUI();
        }

        private void TextItalic_Checked(object sender, RoutedEventArgs e)
        {
            FireUI();
        }

        private void TextItalic_Unchecked(object sender, RoutedEventArgs e)
        {
            FireUI();
        }

        /// <summary>
        /// Only line gap, bold, italic, font name and font size are reset; size, opacity and colour
        /// stay as they are. Each change that actually alters a control goes through that control's
        /// handler.
        /// </summary>
        private void ResetDefault_Click(object sender, RoutedEventArgs e)
        {
            LineGapHeight.Text = "0";
            TextBold.IsChecked = false;
            TextItalic.IsChecked = false;
            MyFontFamily.Text = "微软雅黑";
            ReadTextBlockWidthFontSize.Text = "36";
        }
    }
}
