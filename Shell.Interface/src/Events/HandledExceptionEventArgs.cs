/*
 * Immutable payload that pairs a handled exception with a message; both are set once in the
 * constructor.
 */
using System;

namespace Shell.Interface.Events
{
    public class HandledExceptionEventArgs
    {
        public HandledExceptionEventArgs(Exception ex, string message)
        {
            Message = message;
            Ex = ex;
        }

        public Exception Ex { get; }
        public string Message { get; }
    }
}
