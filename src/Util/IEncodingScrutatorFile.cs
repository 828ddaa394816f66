using System.IO;
using System.Text;

namespace QuietRead.Util
{
    public interface IEncodingScrutatorFile
    {
        bool Ignore { get; set; }

        FileInfo File { get; set; }

        Encoding Encoding { get; set; }

        double ConfidenceCount { get; set; }

        string Name { get; }

        bool Check { get; set; }
    }
}
