/*
 * Exception for command failures that also carries a CommandExceptionType; the parameterless
 * constructor leaves type at its default value.
 */
using System;
using strange.extensions.command.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// Strange错误
	/// </summary>
	public class CommandException : Exception
	{
		/// <summary>
		/// 错误类型
		/// </summary>
		public CommandExceptionType type
		{
			set;
			get;
		}
		
		public CommandException ()
		{
		}

		public CommandException (string message, CommandExceptionType exceptionType)
			: base (message)
		{
			this.type = exceptionType;
		}
	}
}
