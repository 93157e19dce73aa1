/*
 * Exception type for command-line parse errors. CmdLexer throws it, and Shell.Evaluate returns it
 * as the command's result.
 */
using System;

namespace Zalrevik.Shell
{
    public class ShellException : Exception
    {
        public ShellException() : base()
        {
        }

        public ShellException(String message) :
            base(message)
        {
        }

        public ShellException(String message, Exception innerException) :
            base(message, innerException)
        {
        }
    }
}
