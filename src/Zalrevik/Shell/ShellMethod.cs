/*
 * Marks a method as a shell command. An empty Key means the method's own name is used.
 */
using System;

namespace Zalrevik.Shell
{
    /// <summary>
    /// shell 命令方法标识
    /// </summary>
    public class ShellMethod : Attribute
    {
        public ShellMethod()
        {
        }

        public ShellMethod(string key)
        {
            this.Key = key;
        }

        public string Key { get; set; }
    }
}
