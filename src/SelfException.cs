/*
 * An exception for failed requests and server errors that carries the message text shown to the
 * user and a fixed code.
 */
using System;
using System.Runtime.CompilerServices;

namespace QuietRead
{
    public class SelfException : ApplicationException
    {
        public int errCode;
        public string errMsg;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelfException(string errMsg) : base(errMsg)
        {
            // Every instance gets 10000, whatever errCode the server returned.
            this.errCode = 10000;
            this.errMsg = errMsg;
        }
    }
}
