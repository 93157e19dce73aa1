/*
 * Maps command names to the method and the object that run them. Register refuses a name already
 * present by throwing ArgumentException, so every name keeps its first target. ListCommands hands
 * out the registry's own dictionary, which Shell then uses directly for lookup. MethodTarget pairs
 * a MethodInfo with the object it is invoked on.
 */
using System;
using System.Collections.Generic;

namespace Zalrevik.Shell
{
    public class ConfigurableCommandRegistry
    {
        private IDictionary<string, MethodTarget> commands = new Dictionary<string, MethodTarget>();

        public IDictionary<string, MethodTarget> ListCommands
        {
            get { return commands; }
        }

        /// <summary>
        /// Register the given mapping for the given command.
        /// </summary>
        public void Register(string name, MethodTarget target)
        {
            // Names are matched with the dictionary's default string comparer, so "Give" and
            // "give" are different commands.
            if (commands.ContainsKey(name))
            {
                var existingTarget = commands[name];
                throw new System.ArgumentException(
                    $"Illegal registration for command '{name}': Attempt to register both '{target}' and '{existingTarget}'");
            }

            commands[name] = target;
        }
    }

    public class MethodTarget
    {
        private System.Reflection.MethodInfo _method;

        public static MethodTarget Of(System.Reflection.MethodInfo method, object bean)
        {
            return new MethodTarget(method, bean);
        }

        public System.Reflection.MethodInfo Method
        {
            get { return _method; }
            set { _method = value; }
        }

        public object Bean
        {
            get { return _bean; }
            set { _bean = value; }
        }

        private object _bean;

        public MethodTarget(System.Reflection.MethodInfo method, object bean)
        {
            this._method = method;
            this._bean = bean;
        }
    }
}
