/*
 * Loads plain-text books, works out their chapter list, and serves the text page by page for
 * display. ParseBook reads the file through ReadBookContent and ReadBook, marks lines that look
 * like chapter headings by regex, keeps those that contain the most frequent heading marker, and
 * returns a BookEntity. SaveBook, LoadBook and the read-position methods store these objects as
 * indented JSON files in ProfileDir. The paging methods cut blocks out of the shared
 * AppContext.CurBookContent, which this class never assigns, so it must already hold the book
 * text; each block they return is recorded as AppContext.CurReadPosition and pushed onto the front
 * of AppContext.ReadPositionList. getNextSentence and getPreSentence move on from the block that
 * the previous call recorded, so the order of calls decides what comes back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuietRead.Util;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using QuietRead.Entity;

namespace QuietRead
{
    /// <summary>
    /// 阅读书籍帮助类
    /// </summary>
    public class BookHelper
    {
        /// <summary>
        /// 目录行，最大长度（用于过滤一些错误的目录）
        /// </summary>
        public static int MaxDirectoryTitleLen = 50;

        /// <summary>
        /// 书籍顷目录
        /// </summary>
        public static string BookDir = PathUtil.GetAppExePath( "book");
        /// <summary>
        /// 配置文件的保存目录
        /// </summary>
        public static string ProfileDir = PathUtil.GetAppExePath( "profile");
        /// <summary>
        /// 阅读历史的保存位置
        /// </summary>
        public static string ReadPositionHisFile = Path.Combine( ProfileDir + @"\readposition_his.json");
        /// <summary>
        /// 当前阅读记录
        /// </summary>
        public static string ReadPositionCurFile = Path.Combine( ProfileDir + @"\readposition_current.json");
        /// <summary>
        /// 简要文字长度
        /// </summary>
        public static int BriefDescLen = 40;


        /// <summary>
        /// Returns the whole book as one string, or null when the file does not exist. The encoding
        /// comes from EncodingScrutator's inspection before decoding. The character offsets that
        /// ParseBook stores and the paging methods use are positions in the string returned here,
        /// after the cleanup on its last line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ReadBookContent ( string bookFile )
        {
            if ( !File.Exists(bookFile) )
            {
                return null;
            }

            //获取文件编码格式
            EncodingScrutator encodingScrutator = new EncodingScrutator(new FileInfo(bookFile));
            EncodingScrutatorFile inspResult = encodingScrutator.InspectFileEncoding();

            string fileContent = File.ReadAllText(bookFile, inspResult.Encoding);
            // Every U+FEFF byte-order mark character is removed, not only a leading one, and
            // leading whitespace is trimmed. A file holding only whitespace therefore comes back
            // empty, which ReadBook treats like a missing file.
            return fileContent.Replace("\ufeff", "").TrimStart();
        }

        /// <summary>
        /// Splits only on '\n', so lines from a CRLF file keep their trailing '\r' and empty lines
        /// stay as empty entries. Each line's index in the array is the BeginLineIndex used in the
        /// chapter list. Returns null for a missing file or empty text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] ReadBook( string bookFile )
        {
            string fileContent = ReadBookContent(bookFile);
            if ( string.IsNullOrEmpty(fileContent) )
            {
                return null;
            }

            return fileContent.Split('\n');
        }


        /// <summary>
        /// Returns null when the file is missing or its cleaned text is empty. The file is read and
        /// decoded twice, once as lines and once as a whole string. Both come from the same cleanup
        /// in ReadBookContent, so line lengths plus one per '\n' add up to offsets in the whole
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BookEntity ParseBook( string bookFile )
        {
            var fileLines = ReadBook(bookFile);
            if ( fileLines == null || fileLines.Length == 0 )
            {
                //文件内容为空，或者文件读取失败
                return null;
            }

            // Used only for WordCount, which is the length of the cleaned text in characters,
            // newlines included.
            var fileAllText = ReadBookContent(bookFile);

            List<BookDirectoryEntity> bookDirectoryList = new List<BookDirectoryEntity>();
            //几类常见目录的标识文字，目前用于统计最有可能成为目录的那类
            string[] commonDirs = new string[] { "第", "卷", "章", "篇", "幕", "节", "号", "回" };
            // tempCounts[j] counts heading candidates whose first matched marker is commonDirs[j].
            int[] tempCounts = new int[commonDirs.Length];


            // readWordPos is the offset of the current line's first character in the whole text,
            // and readLengthPos is the length of the previous line plus one for the '\n' that
            // Split removed. For lines "ab" and "cde", the second line starts at 0 + 2 + 1 = 3.
            int readWordPos = 0;
            int readLengthPos = 0;
            for ( int i = 0 ; i < fileLines.Length ; ++i )
            {
                var line = fileLines[i];
                // Adding the previous line's length before anything is stored keeps readWordPos at
                // this line's start; the first pass adds 0.
                readWordPos = readWordPos + readLengthPos;
                //当前索引加当前字数  每次循环字数加上一行的字数
                readLengthPos = line.Length + 1;


                // A candidate heading has up to four leading whitespace characters, an optional 第,
                // one to eight Arabic digits or Chinese numerals 一 to 十, and one of 章回节集卷部, so
                // "第12章 开端" matches while "序章" does not. The pattern is not anchored at its end,
                // so the real length limit is MaxDirectoryTitleLen, counted before trimming and
                // including any '\r'.
                if ( Regex.IsMatch(line, @"^\s{0,4}第?\s{0,2}[0-9一二三四五六七八九十]{1,8}\s{0,2}[章回节集卷部]\s{0,10}.{0,20}") && line.Length <= MaxDirectoryTitleLen ) //有些目录较长不符合预期
                {
                    //异步、延迟加载时，列表中的数据对象返回只需要目录名、开始行索引即可
                    BookDirectoryEntity item = new BookDirectoryEntity();
                    // Trimming drops the '\r' left by splitting CRLF text, as well as the leading
                    // spaces the pattern allows.
                    item.Title = line.Trim();
                    // BeginLineIndex indexes the array from ReadBook, while CharIndex is the
                    // offset of the line start in the text from ReadBookContent.
                    item.BeginLineIndex = i;
                    item.CharIndex = readWordPos;

                    bookDirectoryList.Add(item);

                    //寻找出现最多的分隔符号
                    for ( int j = 0 ; j < commonDirs.Length ; ++j )
                    {
                        // Only the first marker found in commonDirs order is counted, so "第三章"
                        // counts toward 第 rather than 章. A heading whose only marker is 集 or 部
                        // counts toward none.
                        if ( line.Contains(commonDirs[j]) )
                        {
                            tempCounts[j]++;
                            break;
                        }
                    }
                }

            }


            //选取最有可能的目录分隔符
            int commonDirIndex = 0, tempVal = 0;
            // The strict comparison keeps the earliest marker on ties. When no candidate was
            // counted, the index stays 0, so 第 is chosen.
            for ( int i = 0 ; i < tempCounts.Length ; i++ )
            {
                if ( tempCounts[i] > tempVal )
                {
                    commonDirIndex = i;
                    tempVal = tempCounts[i];
                }
            }

            string myCommonDir = commonDirs[commonDirIndex];

            //过滤出正文目录
            List<BookDirectoryEntity> targetBookDirectoryList = new List<BookDirectoryEntity>();
            foreach ( var item in bookDirectoryList )
            {
                // Candidates without the chosen marker are dropped. In a book whose headings read
                // "第N章", a line such as "3章" that matched the pattern but lacks 第 is removed here.
                if ( item.Title.Contains(myCommonDir) )
                {
                    targetBookDirectoryList.Add(item);
                }
            }

            //生成每个目录的结束索引
            var directoryCount = targetBookDirectoryList.Count;
            if ( directoryCount > 0 )
            {
                var lastItem = targetBookDirectoryList[0];
                for ( int i = 1 ; i < directoryCount ; ++i )
                {
                    var currentItem = targetBookDirectoryList[i];
                    lastItem.EndLineIndex = currentItem.BeginLineIndex - 1;
                    lastItem = currentItem;
                }
            }



            // Title is the file name minus its extension, so "小说.txt" becomes "小说"; a name without
            // an extension is kept whole.
            FileInfo fileInfo = new FileInfo(bookFile);
            var fileName = fileInfo.Name;
            string fileExtName = fileInfo.Extension;//拓展名如：.txt


            return new BookEntity()
            {
                BookDirectoryList = targetBookDirectoryList,
                RawFilePathName = bookFile,
                FileName = fileName,
                Title = fileName.Substring(0, fileName.Length - fileExtName.Length),
                DirectoryCount = targetBookDirectoryList.Count,
                WordCount = fileAllText.Length,
            };
        }


        /// <summary>
        /// 保存书籍数据到本地
        /// </summary>
        /// <param name="bookEntity"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveBook( BookEntity bookEntity )
        {
            var simpleData = JsonConvert.SerializeObject(bookEntity, Formatting.Indented);
            // The JSON file is named after FileName with its extension kept, e.g. "小说.txt.json",
            // and an existing file is overwritten. LoadBook builds the same path from the same
            // name. ProfileDir is not created here.
            File.WriteAllText(Path.Combine(ProfileDir, bookEntity.FileName + ".json"), simpleData);
        }

        /// <summary>
        /// 加载书籍数据
        /// </summary>
        /// <param name="fileName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BookEntity LoadBook( string fileName )
        {
            //如果文件数据已存在，则直接读取即可
            var fileSimplePathName = Path.Combine(ProfileDir, fileName + ".json");
            // Null when nothing was saved under this name.
            if ( !File.Exists(fileSimplePathName) )
            {
                return null;
            }

            // Read back as UTF-8, which matches the default encoding File.WriteAllText uses in
            // SaveBook.
            var simpleData = File.ReadAllText(fileSimplePathName, Encoding.UTF8);
            return JsonConvert.DeserializeObject<BookEntity>(simpleData);
        }

        #region 阅读历史（保存传入对象，把阅读历史列表和当前阅读记录分开，增强一点监控可能性。而非直接上浮，减少复杂度）

        /// <summary>
        /// 保存阅读历史
        /// </summary>
        /// <param name="list"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveHisReadPosition( List<ReadPositionEntity> list )
        {
            var simpleData = JsonConvert.SerializeObject(list, Formatting.Indented);
            // The whole history file is rewritten on each save, so the list passed in must already
            // contain every entry to keep.
            File.WriteAllText(ReadPositionHisFile, simpleData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ReadPositionEntity> LoadHisReadPosition()
        {
            // A missing file gives null rather than an empty list.
            if ( !File.Exists(ReadPositionHisFile) )
            {
                return null;
            }

            var simpleData = File.ReadAllText(ReadPositionHisFile, Encoding.UTF8);
            return JsonConvert.DeserializeObject<List<ReadPositionEntity>>(simpleData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveCurReadPosition( ReadPositionEntity readPosition )
        {
            var simpleData = JsonConvert.SerializeObject(readPosition, Formatting.Indented);
            // Holds only the single latest position, kept apart from the history list; each save
            // replaces it.
            File.WriteAllText(ReadPositionCurFile, simpleData);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ReadPositionEntity LoadCurReadPosition()
        {
            // Null when no current position has been saved.
            if ( !File.Exists(ReadPositionCurFile) )
            {
                return null;
            }

            var simpleData = File.ReadAllText(ReadPositionCurFile, Encoding.UTF8);
            return JsonConvert.DeserializeObject<ReadPositionEntity>(simpleData);
        }

        #endregion


        /// <summary>
        /// 把文件收录到书籍目录中
        /// </summary>
        /// <param name="filePathName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MoveFileToBookShelf( string filePathName )
        {
            var fileInfo = new FileInfo(filePathName);
            var fileName = fileInfo.Name;
            var item = Path.Combine(BookDir, fileName);

            // Copies rather than moves: the source file stays, and a book with the same file name
            // already in BookDir is overwritten because overwrite is true. BookDir is not created
            // here.
            File.Copy(filePathName, item, true);
        }

        /// <summary>
        /// 根据当前位置，获取当前所属目录名
        /// </summary>
        /// <param name="readWordPos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string getDirectoryTitleByCharIndex_NoUse( int readWordPos )
        {
            //寻找当前阅读的目录，插入文本框，阅读完后指向下一个目录索引位置。
            if ( AppContext.CurBook != null && AppContext.CurBook.BookDirectoryList != null )
            {
                foreach ( var item in AppContext.CurBook.BookDirectoryList )
                {
                    if ( item.CharIndex >= readWordPos )
                    {
                        return item.Title;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// 根据当前位置，获取当前所属文字，用于输出简介
        /// </summary>
        /// <param name="readCharIndex"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getBriefDescByCharIndex( int readCharIndex )
        {
            // Returns up to BriefDescLen characters starting at readCharIndex. Returns an empty
            // string when there is no content or the index is at or past its end.
            string tempContent = "";
            if ( AppContext.CurBookContent != null && AppContext.CurBookContent.Length > readCharIndex )
            {
                //截取文字大于当前剩余长度，则取当前的剩余长度
                if ( readCharIndex + BriefDescLen < AppContext.CurBookContent.Length )
                {
                    // With 100 characters of content and BriefDescLen 40, index 50 takes
                    // Substring(50, 40). Index 60 gives 60 + 40 = 100, which is not less than 100,
                    // so the else branch takes Substring(60), also 40 characters. Index 70 takes
                    // the 30 that remain.
                    tempContent = AppContext.CurBookContent.Substring(readCharIndex, BriefDescLen);
                }
                else
                {
                    tempContent = AppContext.CurBookContent.Substring(readCharIndex);
                }
            }

            tempContent = tempContent.Replace("\ufeff", "");
            // Each CRLF pair becomes one ideographic space so the brief stays on one line; a lone
            // '\n' is left as it is.
            tempContent = tempContent.Replace("\r\n", "　");
            //替换重度空白，比如连个回车换行，优化内容显示
            return tempContent;

        }


        /// <summary>
        /// 计算能获取的内容块，对应有多少行
        /// 备注：如果有需要，在这里也可以把换行符号搞成常量或者默认配置数据
        /// </summary>
        /// <param name="lineCount"></param>
        /// <param name="rowWordCount"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int calLinesByContent( int lineCount, int rowWordCount, string content )
        {
            int readCharIndex = 0;
            int realLineCount = 0;

            for ( int i = 0 ; i < lineCount ; ++i )
            {
                //当前已到最后一个字符串
                if ( readCharIndex >= content.Length )
                {
                    readCharIndex = content.Length;
                    realLineCount++;
                    break;
                }

                //记录当前行索引，用于计算每小行字数
                int tempLineCharIndex = readCharIndex;
                for ( ; readCharIndex < content.Length ; readCharIndex++ )
                {
                    if ( content[readCharIndex] == '\n' )
                    {
                        readCharIndex++;
                        realLineCount++;
                        break;
                    }

                    if ( (readCharIndex - tempLineCharIndex) == rowWordCount )
                    {
                        readCharIndex++;
                        realLineCount++;
                        break;
                    }
                }
            }

            return realLineCount;
        }



        /// <summary>
        /// 根据传入的阅读位置，获取对应的一段内容
        /// 备注：如果有需要，在这里也可以把换行符号搞成常量或者默认配置数据
        ///       目前未过滤不合常理的参数，开发者应在调用处过滤掉不合程序边界的参数值
        /// </summary>
        /// <param name="lineCount"></param>
        /// <param name="rowWordCount"></param>
        /// <param name="readCharIndex"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getSentenceFromCharIndex( int lineCount, int rowWordCount, int readCharIndex = 0 )
        {
            // Problems are reported as the returned text rather than as exceptions or null. These
            // message cases leave CurReadPosition and the history list untouched.
            if ( AppContext.CurBook == null )
            {
                return "还没有阅读任何书籍哦。";
            }

            if ( AppContext.CurBookContent == null )
            {
                return "请求的内容块，与书籍实际内容不一致，无法获取有效内容。";
            }

            // At or past the end, the end message is returned without recording any position.
            if ( readCharIndex >= AppContext.CurBookContent.Length )
            {
                return "全书容量已读完！";
            }

            int tempReadCharIndex = readCharIndex;


            // Each of lineCount display rows ends either just after a '\n', which is consumed, or
            // when the row has reached rowWordCount characters past its start. In that second case
            // the character is still taken, so a row without a newline holds rowWordCount + 1
            // characters. With rowWordCount 3, lineCount 2 and text "abcdefg\nxy" from index 0,
            // the first row is "abcd", the second is "efg\n", and the block ends at index 8. The
            // newline test runs first, and a '\r' counts as an ordinary character.
            for ( int i = 0 ; i < lineCount ; ++i )
            {
                //当前已到最后一个字符串
                if ( readCharIndex >= AppContext.CurBookContent.Length )
                {
                    // Running out of text ends the block early, so the last page can hold fewer
                    // rows.
                    readCharIndex = AppContext.CurBookContent.Length;
                    break;
                }

                //记录当前行索引，用于计算每小行字数
                int tempLineCharIndex = readCharIndex;
                for ( ; readCharIndex < AppContext.CurBookContent.Length ; readCharIndex++ )
                {
                    if ( AppContext.CurBookContent[readCharIndex] == '\n' )
                    {
                        readCharIndex++;
                        break;
                    }

                    if ( (readCharIndex - tempLineCharIndex) == rowWordCount )
                    {
                        readCharIndex++;
                        break;
                    }
                }
            }


            //阅读的总长度（字数）
            int takeCount = readCharIndex - tempReadCharIndex;
            // takeCount is at least 1 whenever lineCount is positive, because the start lies
            // before the end. With lineCount 0 the block is empty, and the recorded current and
            // next positions are equal.
            string content = AppContext.CurBookContent.Substring(tempReadCharIndex, takeCount);

            //记录当前阅读点
            AppContext.CurReadPosition = new ReadPositionEntity()
            {
                RawFilePathName = AppContext.CurBook.RawFilePathName,
                FileName = AppContext.CurBook.FileName,
                Title = getBriefDescByCharIndex(tempReadCharIndex),
                CurBlockReadCharIndex = tempReadCharIndex,
                NextBlockReadCharIndex = tempReadCharIndex + takeCount,
                AtTime = TimeUser.GetDefaultNowTime(),
            };
            //数据暂时同步了，其它显示列表不用同步更新才对，所以保存再插入头部，异常情况？
            AppContext.ReadPositionList.Insert(0, AppContext.CurReadPosition);


            // The block just returned is now CurReadPosition, with CurBlockReadCharIndex at its
            // start and NextBlockReadCharIndex just past its end. The same record sits at index 0
            // of ReadPositionList, so each call adds one history entry, newest first. Its Title is
            // the brief from getBriefDescByCharIndex at the block start.
            return content;

        }


        /// <summary>
        /// 获取当前语句
        /// </summary>
        /// <param name="lineCount"></param>
        /// <param name="rowWordCount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getCurSentence( int lineCount, int rowWordCount )
        {
            if ( AppContext.CurBook == null )
            {
                return "还没有阅读任何书籍哦。";
            }

            if ( AppContext.CurBookContent == null )
            {
                return "请求的内容块，与书籍实际内容不一致，无法获取有效内容。";
            }
            int readCharIndex = 0;
            // A missing position and a stored start of 0 both restart at the beginning. The block
            // is cut again from the recorded start, so changed lineCount or rowWordCount values
            // give a different block end.
            if ( AppContext.CurReadPosition == null || AppContext.CurReadPosition.CurBlockReadCharIndex == 0 )
            {
                readCharIndex = 0;
            }
            else
            {
                readCharIndex = AppContext.CurReadPosition.CurBlockReadCharIndex;
            }

            if ( readCharIndex >= AppContext.CurBookContent.Length )
            {
                return "全书容量已读完！";
            }


            // Re-reading the same block still records a new position and adds another history
            // entry.
            return getSentenceFromCharIndex(lineCount, rowWordCount, readCharIndex);
        }

        /// <summary>
        /// 获取下一个语句
        /// </summary>
        /// <param name="lineCount"></param>
        /// <param name="rowWordCount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getNextSentence( int lineCount, int rowWordCount )
        {
            if ( AppContext.CurBook == null )
            {
                return "还没有阅读任何书籍哦。";
            }

            if ( AppContext.CurBookContent == null )
            {
                return "请求的内容块，与书籍实际内容不一致，无法获取有效内容。";
            }

            int readCharIndex = 0;
            // With no position, the first page is served; otherwise paging starts where the
            // previous block ended.
            if ( AppContext.CurReadPosition == null || AppContext.CurReadPosition.NextBlockReadCharIndex == 0 )
            {
                readCharIndex = 0;
            }
            else
            {
                readCharIndex = AppContext.CurReadPosition.NextBlockReadCharIndex;
            }

            // Once a block has ended exactly at the end of the text, this message comes back and
            // the position stays as it was, so later calls return it too.
            if ( readCharIndex >= AppContext.CurBookContent.Length )
            {
                return "全书容量已读完！";
            }


            return getSentenceFromCharIndex(lineCount, rowWordCount, readCharIndex);
        }


        /// <summary>
        /// 获取上一个语句
        /// </summary>
        /// <param name="lineCount"></param>
        /// <param name="rowWordCount"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string getPreSentence( int lineCount, int rowWordCount )
        {
            if ( AppContext.CurBook == null )
            {
                return "还没有阅读任何书籍哦。";
            }

            if ( AppContext.CurBookContent == null )
            {
                return "请求的内容块，与书籍实际内容不一致，无法获取有效内容。";
            }

            // With no position, or a current block at the start, there is nothing to step back
            // over. The call then falls through to getNextSentence, which starts from
            // NextBlockReadCharIndex.
            if ( AppContext.CurReadPosition == null || AppContext.CurReadPosition.CurBlockReadCharIndex == 0 )
            {
                return getNextSentence(lineCount, rowWordCount);
            }

            int readCharIndex = AppContext.CurReadPosition.CurBlockReadCharIndex;

            // A negative stored start is clamped to 0 before walking back.
            if ( readCharIndex < 0 )
            {
                readCharIndex = 0;
            }

            // tempReadWordPos marks the exclusive end of the new block, which is the start of the
            // block currently shown.
            int tempReadWordPos = readCharIndex;

            // Each row walks backward from the previous row boundary. It stops on a '\n', which
            // then becomes the first character of that row, or after stepping back rowWordCount
            // characters. With rowWordCount 2, lineCount 2 and text "abcdef" from position 6, the
            // rows stop at 4 and then 2, giving the block "cdef". Rows here hold at most
            // rowWordCount characters while forward rows hold up to rowWordCount + 1, so stepping
            // back and then forward need not land on the same boundaries.
            for ( int i = 0 ; i < lineCount ; ++i )
            {
                //当前已到第一个字符串
                if ( readCharIndex <= 0 )
                {
                    // Reaching the first character ends the walk, and the block then starts at 0.
                    readCharIndex = 0;
                    break;
                }

                //记录当前行索引，用于计算每小行字数
                int tempLineCharIndex = readCharIndex;
                while ( readCharIndex > 0 )
                {
                    //向上读取上一个单元
                    readCharIndex--;
                    if ( AppContext.CurBookContent[readCharIndex] == '\n' )
                    {
                        break;
                    }

                    if ( (tempLineCharIndex - readCharIndex) == rowWordCount )
                    {
                        break;
                    }
                }
            }

            //阅读的总长度（字数）
            int takeCount = tempReadWordPos - readCharIndex;

            //并记录上一个位置
            int startWordPos = readCharIndex;

            // takeCount is zero when the walk never moved, e.g. with lineCount 0, which gives an
            // empty block.
            string content = AppContext.CurBookContent.Substring(startWordPos, takeCount);

            //记录当前阅读点
            AppContext.CurReadPosition = new ReadPositionEntity()
            {
                RawFilePathName = AppContext.CurBook.RawFilePathName,
                FileName = AppContext.CurBook.FileName,
                Title = getBriefDescByCharIndex(startWordPos),
                CurBlockReadCharIndex = startWordPos,
                NextBlockReadCharIndex = startWordPos + takeCount,
                AtTime = TimeUser.GetDefaultNowTime(),
            };
            //数据暂时同步了，其它显示列表不用同步更新才对，所以保存再插入头部，异常情况？
            AppContext.ReadPositionList.Insert(0, AppContext.CurReadPosition);


            // As in getSentenceFromCharIndex, the block is recorded as CurReadPosition and pushed
            // to the front of ReadPositionList. Its NextBlockReadCharIndex equals the old current
            // start, so a following getNextSentence serves the block from where the previously
            // shown one began.
            return content;
        }


        /// <summary>
        /// 重置阅读位置（修改配置后全部重新计算）
        /// </summary>
        /// <param name="readPositionEntity"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void resetCurPositionContent( ReadPositionEntity readPositionEntity )
        {
            // Only CurBlockReadCharIndex of the entry is used; the other fields are ignored.
            resetCurPositionContent(readPositionEntity.CurBlockReadCharIndex);
        }

        /// <summary>
        /// 重置阅读位置（修改配置后全部重新计算）
        /// </summary>
        /// <param name="readCharIndex"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void resetCurPositionContent( int readCharIndex )
        {
            // Without an open book, no event is raised.
            if ( AppContext.CurBook == null )
            {
                return;
            }

            // Only raises the reload event with the start index; nothing is cut or recorded here.
            EventManager.FireReloadContent(readCharIndex);
        }
    }
}
