using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuietRead.Entity;

namespace QuietRead
{
    public class AppContext
    {
        public static NotifyIcon notifyIcon = null;

        public static List<ReadPositionEntity> ReadPositonList = new List<ReadPositionEntity>();

        public static BookEntity CurBook = null;
        public static ReadPositionEntity CurReadPositon = null;
        public static string[] CurBookLines = null;
        public static string CurBookContent = null;
        public static HotKeySetting hotKeySetting = null;
        public static ContextSetting contextSetting = null;

        public static int ReadPositionMaxCount = 1000;

        public static void SaveBookData()
        {
            if (AppContext.CurBook != null)
            {
                BookHelper.SaveBook(AppContext.CurBook);
            }

            if (AppContext.CurReadPositon != null)
            {
                BookHelper.SaveCurReadPosition(AppContext.CurReadPositon);
            }

            if (AppContext.ReadPositonList != null && AppContext.ReadPositonList.Count > 0)
            {
                BookHelper.SaveHisReadPosition(getSubReadPositionList(AppContext.ReadPositionMaxCount));
            }
        }

        private static List<ReadPositionEntity> getSubReadPositionList(int count)
        {

            List<ReadPositionEntity> res = new List<ReadPositionEntity>();
            foreach (var item in AppContext.ReadPositonList)
            {
                if (count <= 0)
                {
                    break;
                }

                res.Add(item);
                count--;
            }

            return res;
        }

        public static void LoadBookData()
        {
            AppContext.CurReadPositon = BookHelper.LoadCurReadPosition();
            if (AppContext.CurReadPositon != null)
            {
                AppContext.CurBook = BookHelper.LoadBook(AppContext.CurReadPositon.FileName);
                if (System.IO.File.Exists(AppContext.CurBook.RawFilePathName))
                {
                    AppContext.CurBookContent = BookHelper.ReadBookContent(AppContext.CurBook.RawFilePathName);
                    AppContext.CurBookLines = BookHelper.ReadBook(AppContext.CurBook.RawFilePathName);
                }
            }

            AppContext.ReadPositonList = BookHelper.LoadHisReadPosition();
            if (AppContext.ReadPositonList == null)
            {
                AppContext.ReadPositonList = new List<ReadPositionEntity>();
            }
        }

        public static Boolean ResetNewBook(string bookFileName)
        {
            BookEntity book = BookHelper.ParseBook(bookFileName);
            if (book == null)
            {
                return false;
            }

            else
            {
                AppContext.CurBook = book;
                AppContext.CurBookLines = BookHelper.ReadBook(book.RawFilePathName);
                AppContext.CurBookContent = BookHelper.ReadBookContent(book.RawFilePathName);
                AppContext.ReadPositonList = new List<ReadPositionEntity>();

                return true;
            }
        }
    }
}
