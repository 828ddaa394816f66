/*
 * Shows a reward image, and for type 2 a title, in a window sized from RewardSetting's statics;
 * those are read once in the constructor, so later changes don't reach an open window.
 */
using QuietRead.Util;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace QuietRead
{
    /// <summary>
    /// RewardWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RewardWindow : Window
    {
        public RewardWindow()
        {
            InitializeComponent();
            this.Height = RewardSetting.winHeight;
            this.Width = RewardSetting.winWidth;
            secondRowHeight.Height = new GridLength(RewardSetting.actionTitleHeight);
            // A DealType other than 1 or 2 leaves the image and tip text as the XAML sets them.
            if (RewardSetting.DealType == 1)
            {
                ImageTitle.Source = getBitmapImage(RewardSetting.ImageUrl);
                RewardTip.Text = "";
            }
            //2 带活动标题的
            else if (RewardSetting.DealType == 2)
            {
                ImageTitle.Source = getBitmapImage(RewardSetting.ImageUrl);
                RewardTip.Text = RewardSetting.ActionTitle;
            }
        }
        //获取图片
        private BitmapImage getBitmapImage(string imgUrl)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // The Uri constructor needs an absolute address; a null or relative ImageUrl throws
            // and aborts window construction.
            image.UriSource = new Uri(imgUrl);
            image.EndInit();
            return image;
        }
    }
}
