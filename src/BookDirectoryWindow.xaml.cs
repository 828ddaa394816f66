/*
 * A window that lists the open book's directory entries; choosing an entry moves the reading
 * position to that entry's character index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using QuietRead.Entity;

namespace QuietRead
{
    /// <summary>
    /// BookDirectoryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class BookDirectoryWindow : Window
    {
        List<BookDirectoryEntity> list = new List<BookDirectoryEntity>();
        public BookDirectoryWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list is filled only when a book is open; otherwise the title and the list stay
        /// empty.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (AppContext.CurBook != null)
            {
                this.bookTitle.Content = AppContext.CurBook.Title;
                this.listViewBookDirectoryEntity.ItemsSource = AppContext.CurBook.BookDirectoryList;
            }
        }

        private void ListViewBookDirectoryEntity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Hands the chosen entry's CharIndex to BookHelper, which resets the current position
            // and content.
            BookHelper.resetCurPositionContent((this.listViewBookDirectoryEntity.SelectedItem as BookDirectoryEntity).CharIndex);
        }
    }
}
