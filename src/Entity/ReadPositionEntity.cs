/*
 * Holds one saved reading position: the file's path, name and title, the character indexes of the
 * current and next blocks, and a time kept as text.
 */
namespace QuietRead.Entity
{
    public class ReadPositionEntity
    {
        public string RawFilePathName
        {
            get;
            set;
        }
        public string FileName
        {
            get;
            set;
        }
        public string Title
        {
            get;
            set;
        }
        public int CurBlockReadCharIndex
        {
            get;
            set;
        }
        public int NextBlockReadCharIndex
        {
            get;
            set;
        }
        public string AtTime
        {
            get;
            set;
        }

        /// <summary>
        /// Joins the time, current block index and title with spaces, such as "AtTime 120 Title".
        /// </summary>
        public override string ToString()
        {
            return AtTime + " " + CurBlockReadCharIndex + " " + Title;
        }
    }
}
