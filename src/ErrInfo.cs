/*
 * The envelope of every getData reply: an errCode of 0 means success, and data holds the payload.
 */
namespace QuietRead
{
    public class ErrInfo
    {
        public int errCode;
        public string errMsg;
        public object data;
    }
}
