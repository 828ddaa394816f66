using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuietRead;
using Xunit;

namespace QuietRead.Tests
{
    public class BookTests
    {
        public BookTests()
        {
            TestData.ResetWithProfile();
        }

        [Fact]
        public void OpenBook_FindsTheChapters()
        {
            string file = TestData.WriteBook("open.txt", TestData.Book, new UTF8Encoding(false));

            Assert.True(AppContext.ResetNewBook(file));

            Assert.Equal("open", AppContext.CurBook.Title);
            Assert.Equal(2, AppContext.CurBook.DirectoryCount);
            Assert.Equal(new[] { "第一章 出发", "第二章 归来" }, AppContext.CurBook.BookDirectoryList.Select(d => d.Title));
            Assert.Equal(new[] { 0, TestData.Book.IndexOf("第二章") }, AppContext.CurBook.BookDirectoryList.Select(d => d.CharIndex));
        }

        [Fact]
        public void OpenBook_TitleIsTheFileNameWithoutItsExtension()
        {
            Assert.True(AppContext.ResetNewBook(TestData.WriteBook("notes", TestData.Book, new UTF8Encoding(false))));
            Assert.Equal("notes", AppContext.CurBook.Title);

            Assert.True(AppContext.ResetNewBook(TestData.WriteBook("a.txt.txt", TestData.Book, new UTF8Encoding(false))));
            Assert.Equal("a.txt", AppContext.CurBook.Title);
        }

        [Theory]
        [InlineData(0)]     // UTF-8 without a byte-order mark
        [InlineData(65001)] // UTF-8 with a byte-order mark
        [InlineData(1200)]  // UTF-16 LE
        [InlineData(1201)]  // UTF-16 BE
        [InlineData(936)]   // GBK, no mark: not valid UTF-8
        public void OpenBook_ReadsEachEncodingBackAsTheSameText(int codePage)
        {
            Encoding encoding = codePage == 0 ? new UTF8Encoding(false) : Encoding.GetEncoding(codePage);
            string file = TestData.WriteBook("encoded" + codePage + ".txt", TestData.Book, encoding);

            Assert.True(AppContext.ResetNewBook(file));

            Assert.Equal(TestData.Book, AppContext.CurBookContent);
            Assert.Equal(2, AppContext.CurBook.DirectoryCount);
        }

        [Fact]
        public void OpenBook_EmptyFileIsRefused()
        {
            string file = TestData.WriteBook("empty.txt", "", new UTF8Encoding(false));

            Assert.False(AppContext.ResetNewBook(file));
            Assert.Null(AppContext.CurBook);
        }

        [Fact]
        public void Read_PagesThroughTheBookAndRecordsEachPage()
        {
            AppContext.ResetNewBook(TestData.WriteBook("read.txt", TestData.Book, new UTF8Encoding(false)));
            int secondPage = TestData.Book.IndexOf("第二章");

            Assert.Equal("第一章 出发\n他走出了家门。\n", BookHelper.getCurSentence(2, 20));
            Assert.Equal(0, AppContext.ReadPositionList[0].CurBlockReadCharIndex);

            Assert.Equal("第二章 归来\n他回到了家。\n", BookHelper.getNextSentence(2, 20));
            Assert.Equal(secondPage, AppContext.ReadPositionList[0].CurBlockReadCharIndex);
            Assert.Equal(TestData.Book.Length, AppContext.ReadPositionList[0].NextBlockReadCharIndex);

            // Paging back starts at the line break that ends the line before.
            Assert.Equal("\n他走出了家门。\n", BookHelper.getPreSentence(2, 20));
            Assert.Equal(TestData.Book.IndexOf("\n他走"), AppContext.ReadPositionList[0].CurBlockReadCharIndex);
            Assert.Equal(3, AppContext.ReadPositionList.Count);

            BookHelper.getNextSentence(2, 20);
            Assert.Equal("全书容量已读完！", BookHelper.getNextSentence(2, 20));
            Assert.Same(AppContext.CurReadPosition, AppContext.ReadPositionList[0]);
        }

        [Fact]
        public void Read_LongLineIsCutAtTheRowWidth()
        {
            AppContext.ResetNewBook(TestData.WriteBook("rows.txt", "第一章 出发\n", new UTF8Encoding(false)));

            // A row takes rowWordCount + 1 characters.
            Assert.Equal("第一章", BookHelper.getCurSentence(1, 2));
            Assert.Equal(" 出发", BookHelper.getNextSentence(1, 2));
        }

        [Fact]
        public void KeepThePlace_SavedBookPositionAndHistoryComeBack()
        {
            string file = TestData.WriteBook("keep.txt", TestData.Book, new UTF8Encoding(false));
            AppContext.ResetNewBook(file);
            BookHelper.getCurSentence(2, 20);
            BookHelper.getNextSentence(2, 20);

            AppContext.SaveBookData();
            TestData.Reset();
            AppContext.LoadBookData();

            Assert.Equal(file, AppContext.CurBook.RawFilePathName);
            Assert.Equal(2, AppContext.CurBook.BookDirectoryList.Count);
            Assert.Equal(TestData.Book, AppContext.CurBookContent);
            Assert.Equal(TestData.Book.IndexOf("第二章"), AppContext.CurReadPosition.CurBlockReadCharIndex);
            Assert.Equal(new[] { TestData.Book.IndexOf("第二章"), 0 }, AppContext.ReadPositionList.Select(p => p.CurBlockReadCharIndex));
            Assert.Equal("第二章 归来\n他回到了家。\n", BookHelper.getCurSentence(2, 20));
        }

        [Fact]
        public void KeepThePlace_HistoryIsCutToTheMaximum()
        {
            AppContext.ResetNewBook(TestData.WriteBook("history.txt", TestData.Book, new UTF8Encoding(false)));
            BookHelper.getCurSentence(1, 20);
            BookHelper.getNextSentence(1, 20);
            BookHelper.getNextSentence(1, 20);
            int maxCount = AppContext.ReadPositionMaxCount;
            AppContext.ReadPositionMaxCount = 2;
            try
            {
                AppContext.SaveBookData();
            }
            finally
            {
                AppContext.ReadPositionMaxCount = maxCount;
            }

            Assert.Equal(new[] { TestData.Book.IndexOf("第二章"), TestData.Book.IndexOf("他走") },
                BookHelper.LoadHisReadPosition().Select(p => p.CurBlockReadCharIndex));
        }

        [Fact]
        public void GoToPosition_ReloadsOnlyWhenABookIsOpen()
        {
            List<int> reloaded = new List<int>();
            EventManager.DelegateReloadContent handler = reloaded.Add;
            EventManager.EventReloadContent += handler;
            try
            {
                BookHelper.resetCurPositionContent(5);
                AppContext.ResetNewBook(TestData.WriteBook("goto.txt", TestData.Book, new UTF8Encoding(false)));
                BookHelper.resetCurPositionContent(15);
            }
            finally
            {
                EventManager.EventReloadContent -= handler;
            }

            Assert.Equal(new[] { 15 }, reloaded);
        }
    }
}
