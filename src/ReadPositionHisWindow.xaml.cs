using QuietRead.Entity;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace QuietRead
{
    /// <summary>
    /// ReadPositionHisWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReadPositionHisWindow : Window
    {
        /// <summary>
        /// Copy of AppContext.ReadPositionList taken when the window loads; later changes to the
        /// shared list are not shown here.
        /// </summary>
        private List<ReadPositionEntity> list = new List<ReadPositionEntity>();
        public ReadPositionHisWindow()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (AppContext.ReadPositionList != null)
            {
                list.AddRange(AppContext.ReadPositionList);
                listReadPositionEntity.ItemsSource = list;
            }
        }

        private void ListReadPositionEntity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem may be null or not a ReadPositionEntity, in which case null is passed
            // on.
            BookHelper.resetCurPositionContent(listReadPositionEntity.SelectedItem as ReadPositionEntity);
        }

    }
}
