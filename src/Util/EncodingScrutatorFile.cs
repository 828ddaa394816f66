/*
 * Describes one file for encoding detection: its FileInfo, the detected Encoding, a confidence
 * value and two flags, Ignore and Check. Check starts true in both constructors. Name is read-only
 * and is set only by the FileInfo constructor, so the parameterless constructor leaves it null,
 * and setting File later does not change it.
 */
using System.Text;
using System.IO;

namespace QuietRead.Util
{
    public class EncodingScrutatorFile : IEncodingScrutatorFile
    {
        private bool ignore;

        public EncodingScrutatorFile() {
            Check = true;
        }

        public EncodingScrutatorFile(FileInfo file)
        {
            Check = true;
            File = file;
            name = file.Name;
        }

        public bool Ignore
        {
            get { return ignore; }
            set { ignore = value; }
        }

        /// <summary>
        /// 文件
        /// </summary>
        public FileInfo File
        {
            get;
            set;
        }

        /// <summary>
        /// 识别出的编码方式
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// 可信度
        /// </summary>
        public double ConfidenceCount { get; set; }

        private readonly string name;
        public string Name
        {
            get { return name; }
        }

        private bool check;
        public bool Check 
        {
            get 
            {
                return check;
            }
            set 
            {
                check = value;
            }
        }
    }
}
