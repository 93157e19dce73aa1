// Replacement for StrangeIoC's command extension (command.api, Command and its binder): own code written from the game's calls.
// EventCommand and CommandException are the game's own copies in src/strange/extensions/command/impl.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;

namespace strange.extensions.command.api
{
    /// <summary>The kind of a CommandException: the game's exception names the type, and nothing here raises one.</summary>
    public enum CommandExceptionType { }

    public interface ICommand
    {
        void Execute();
        bool retain { get; }
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>() where T : ICommand;
        /// <summary>The binding is removed the first time it fires.</summary>
        ICommandBinding Once();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind(object trigger);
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

        public ICommandBinding To<T>() where T : ICommand { commands.Add(typeof(T)); return this; }

        public ICommandBinding Once() { once = true; return this; }
    }

    /// <summary>
    /// Trigger key to commands. When the key fires each command is built, given the triggering IEvent (its [Inject] IEvent
    /// property), injected, executed, then released unless it called Retain.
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

        public void Trigger(object key, IEvent evt)
        {
            CommandBinding binding;
            if (!bindings.TryGetValue(key, out binding)) return;
            if (binding.once) bindings.Remove(key);
            foreach (var type in binding.commands.ToArray())
            {
                var injector = injectionBinder.injector;
                var command = (ICommand)injector.Inject(injector.Instantiate(type), typeof(IEvent), evt);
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
