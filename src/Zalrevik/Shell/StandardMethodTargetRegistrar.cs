/*
 * Registers shell commands found on objects added through AddCommandBean. Register scans each
 * object's public methods and keeps those that carry ShellMethod. Each one is registered under its
 * attribute Key, or its method name if the Key is empty, bound to that object. A name used twice,
 * within one object or across objects, makes the registry throw.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

namespace Zalrevik.Shell
{
    public class StandardMethodTargetRegistrar : IMethodTargetRegistrar
    {
        IList<object> commandBeans = new List<object>();

        public void AddCommandBean(object commandBean)
        {
            commandBeans.Add(commandBean);
        }

        public void Register(ConfigurableCommandRegistry registry)
        {
            foreach (var bean in commandBeans)
            {
                ReflectionUtils.DoWithMethods(bean.GetType(),
                    delegate(MethodInfo method)
                    {
                        var annotation = ReflectionUtils.GetCustomAttribute<ShellMethod>(method);
                        string methodName = annotation.Key;
                        if (string.IsNullOrEmpty(methodName))
                        {
                            methodName = method.Name;
                        }

                        var methodTarget = new MethodTarget(method, bean);
                        registry.Register(methodName, methodTarget);
                    },
                    delegate(MethodInfo method)
                    {
                        // The filter runs before the callback, so the callback's attribute lookup
                        // is never null.
                        var annotation = ReflectionUtils.GetCustomAttribute<ShellMethod>(method);
                        return annotation != null;
                    });
            }
        }
    }
}
