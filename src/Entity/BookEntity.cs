/*
 * Describes a loaded book by its title, raw file path, file name, word count and entry count. It
 * owns a list of BookDirectoryEntity entries, which the constructor creates empty so it is not
 * null at the start.
 */
using System;
using System.Collections.Generic;

namespace QuietRead.Entity
{
    public class BookEntity
    {
        public String Title
        {
            get;
            set;
        }
        public String RawFilePathName
        {
            get;
            set;
        }
        public String FileName
        {
            get;
            set;
        }
        public Int32 WordCount
        {
            get;
            set;
        }
        public Int32 DirectoryCount
        {
            get;
            set;
        }
        public List<BookDirectoryEntity> BookDirectoryList;
        public BookEntity()
        {
            BookDirectoryList = new List<BookDirectoryEntity>();
        }
    }


}
