/*
 * Command base whose subclasses get the context dispatcher and an IEvent by injection, so they can
 * read the event and dispatch follow-up events; Retain and Release only call the base versions.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// 使用event发送事件的Command
	/// </summary>
	public class EventCommand : Command
	{
		/// <summary>
		/// 调度器
		/// </summary>
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher
		{
			set;
			get;
		}

		/// <summary>
		/// 事件
		/// </summary>
		[Inject]
		public IEvent evt
		{
			set;
			get;
		}

		public override void Retain ()
		{
			base.Retain ();
		}

		public override void Release ()
		{
			base.Release ();
		}
	}
}
