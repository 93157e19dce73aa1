/*
 * Runs text commands against registered methods. Initialize subscribes OnInput to
 * DebugLogView.GmCommandReceived and fills the name-to-target table by calling Registrar with a
 * fresh ConfigurableCommandRegistry. It has to run before input arrives, or every name is unknown.
 * Each input is parsed by CmdParser and looked up by name. Its positional arguments are converted
 * to the method's parameter types, the method is invoked, and the outcome is logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Zalrevik.Shell
{
    public class Shell
    {
        /// <summary>
        /// Sentinel that Evaluate returns for null or blank input and for unknown names. OnInput
        /// compares it by reference.
        /// </summary>
        public static readonly object NoInput = new object();
        private IDictionary<string, MethodTarget> methodTargets = new Dictionary<string, MethodTarget>();

        public MethodTargetRegistrar Registrar { get; set; }
        
        public void Initialize()
        {
            DebugLogView.GmCommandReceived += OnInput;

            ConfigurableCommandRegistry registry = new ConfigurableCommandRegistry();
            if (Registrar != null)
            {
                Registrar(registry);
            }

            this.methodTargets = registry.ListCommands;
        }

        public void OnInput(string input)
        {
            // A void command returns null from Invoke, so it logs as "[Shell] Evaluate .".
            var result = Evaluate(input);
            if (result == NoInput)
            {
                Debug.Log($"[Shell] Evaluate no input.");
                return;
            }

            if (result is Exception resultException)
            {
                Debug.Log($"[Shell] Evaluate cmd error {resultException.Message}.");
            }
            else
            {
                Debug.Log($"[Shell] Evaluate {result}.");
            }
        }

        object Evaluate(string input)
        {
            if (input == null)
            {
                return NoInput;
            }

            var parser = new CmdParser();
            Cmd cmd;
            try
            {
                cmd = parser.Parse(input);
            }
            catch (ShellException e)
            {
                return e;
            }
            if (cmd == null)
            {
                return NoInput;
            }

            if (!this.methodTargets.ContainsKey(cmd.Name))
            {
                Debug.Log($"[Shell] Not found cmd handler {cmd.Name} -- {input}");
                return NoInput;
            }

            var methodTarget = this.methodTargets[cmd.Name];
            object ret;
            try
            {
                var method = methodTarget.Method;
                var args = ResolveArgs(method, cmd);
                // An exception thrown inside the command arrives wrapped in
                // TargetInvocationException, so OnInput logs the wrapper's message, while LogError
                // records the full exception.
                ret = method.Invoke(methodTarget.Bean, args);
            }
            catch (Exception e)
            {
                Debug.LogError($"[Shell] Invoke Error {e}");
                return e;
            }

            return ret;
        }

        /// <summary>
        /// Parameters with no argument, or whose conversion fails, stay null; a value-type
        /// parameter left null throws before the command runs.
        /// </summary>
        private object[] ResolveArgs(MethodInfo method, Cmd cmd)
        {
            ParameterInfo[] pi = method.GetParameters();
            object[] os = new object[pi.Length];
            for (int i = 0; i < os.Length; i++)
            {
                var parameterInfo = pi[i];
                // Argument i feeds parameter i, and extra arguments are ignored. For a method (int
                // n, string s) and the input cmd 5, n gets 5 converted to int and s stays null.
                if (cmd.Arguments.Has(i))
                {
                    try
                    {
                        os[i] = ConvertUtils.ConvertTo(cmd.Arguments.Get(i), parameterInfo.ParameterType);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError($"[Shell] Parse Arg Error {e}");
                    }
                }

                if (os[i] == null && parameterInfo.ParameterType.IsValueType)
                    throw new ArgumentException($"[Shell] No value for {parameterInfo.Name}");
            }

            return os;
        }
    }
}
