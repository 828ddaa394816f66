/*
 * Holds one entry of a book: a title, a word count, a starting character index and a begin and end
 * line index. ToString returns Title, so the entry shows as its title wherever it is turned into a
 * string.
 */
using System;

namespace QuietRead.Entity
{
    public class BookDirectoryEntity
    {
        public String Title
        {
            get;
            set;
        }
        public Int32 WordCount
        {
            get;
            set;
        }
        public Int32 CharIndex
        {
            get;
            set;
        }
        public Int32 BeginLineIndex
        {
            get;
            set;
        }
        public Int32 EndLineIndex
        {
            get;
            set;
        }
        public override string ToString()
        {
            return this.Title;
        }
    }



}
