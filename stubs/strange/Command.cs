// Replacement for StrangeIoC's command extension (command.api, Command and its binder): own code written from the game's calls.
// EventCommand and CommandException are the game's own copies in src/strange/extensions/command/impl.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;

namespace strange.extensions.command.api
{
    public enum CommandExceptionType
    {
        EXECUTE_OVERRIDE,
        BAD_CONSTRUCTOR,
        NULL_BINDING,
    }

    public interface ICommand
    {
        void Execute();
        void Retain();
        void Release();
        bool retain { get; }
        object data { get; set; }
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>();
        ICommandBinding To(Type command);
        /// <summary>The binding is removed the first time it fires.</summary>
        ICommandBinding Once();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind(object trigger);
        void Unbind(object trigger);
        /// <summary>Runs the commands bound to the trigger, as a dispatch of it on the context dispatcher does.</summary>
        void ReactTo(object trigger, object data = null);
        /// <summary>Lets go of a command that is not retained (its [Deconstruct] methods run).</summary>
        void ReleaseCommand(ICommand command);
    }
}

namespace strange.extensions.command.impl
{
    public class Command : ICommand
    {
        [Inject]
        public ICommandBinder commandBinder { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public object data { get; set; }
        public bool retain { get; private set; }
        internal bool released;

        public virtual void Execute()
        {
            throw new InvalidOperationException("You must override the Execute method in every Command (" + GetType().Name + ")");
        }

        /// <summary>Keeps the command after Execute, until Release.</summary>
        public virtual void Retain() { retain = true; }

        public virtual void Release()
        {
            retain = false;
            if (commandBinder != null) commandBinder.ReleaseCommand(this);
        }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();
        internal bool once;

        public ICommandBinding To<T>() { return To(typeof(T)); }

        public ICommandBinding To(Type command)
        {
            if (!typeof(ICommand).IsAssignableFrom(command)) throw new ArgumentException(command + " is not a Command");
            commands.Add(command);
            return this;
        }

        public ICommandBinding Once() { once = true; return this; }
    }

    /// <summary>
    /// Trigger key to commands. When the key fires each command is built, given the triggering IEvent (the [Inject] IEvent
    /// property and data), injected, executed, then released unless it called Retain.
    /// </summary>
    public class CommandBinder : ICommandBinder, ITriggerable
    {
        readonly IInjectionBinder injectionBinder;
        readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();
        readonly HashSet<ICommand> retained = new HashSet<ICommand>();

        public CommandBinder(IInjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

        public ICommandBinding Bind(object trigger)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(trigger, out binding)) bindings[trigger] = binding = new CommandBinding();
            return binding;
        }

        public void Unbind(object trigger) { bindings.Remove(trigger); }

        public bool Trigger(object key, object data)
        {
            ReactTo(key, data);
            return true;
        }

        public void ReactTo(object trigger, object data = null)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(trigger, out binding)) return;
            if (binding.once) bindings.Remove(trigger);
            var evt = data as IEvent ?? new TmEvent(trigger, null, data);
            foreach (var type in binding.commands.ToArray())
            {
                var injector = injectionBinder.injector;
                var command = (ICommand)injector.Inject(injector.Instantiate(type), typeof(IEvent), evt);
                command.data = evt;
                command.Execute();
                if (command.retain) retained.Add(command);
                else ReleaseCommand(command);
            }
        }

        public void ReleaseCommand(ICommand command)
        {
            var own = command as Command;
            if (command.retain || (own != null && own.released)) return;
            if (own != null) own.released = true;
            retained.Remove(command);
            injectionBinder.injector.Uninject(command);
        }
    }
}
