using System.IO;
using System.Text;
using QuietRead;
using QuietRead.Entity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuietRead.Tests
{
    /// <summary>
    /// Books written for the tests, and a clean AppContext and profile before each test.
    /// </summary>
    public static class TestData
    {
        public const string Book = "第一章 出发\n他走出了家门。\n第二章 归来\n他回到了家。\n";

        public static string WriteBook(string name, string text, Encoding encoding)
        {
            string dir = Path.Combine(Path.GetTempPath(), "QuietReadTests");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name);
            // Writes the encoding's byte-order mark, if it has one, before the text.
            File.WriteAllText(file, text, encoding);
            return file;
        }

        public static void Reset()
        {
            AppContext.CurBook = null;
            AppContext.CurReadPosition = null;
            AppContext.CurBookLines = null;
            AppContext.CurBookContent = null;
            AppContext.ReadPositionList = new System.Collections.Generic.List<ReadPositionEntity>();
            AppContext.hotKeySetting = null;
            AppContext.contextSetting = null;
        }

        public static void ResetWithProfile()
        {
            Reset();
            foreach (string file in Directory.GetFiles(BookHelper.ProfileDir))
            {
                File.Delete(file);
            }
            File.Delete(BookHelper.ReadPositionCurFile);
            File.Delete(BookHelper.ReadPositionHisFile);
        }
    }
}
