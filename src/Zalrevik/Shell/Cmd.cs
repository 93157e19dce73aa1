/*
 * Holds the result of CmdParser: the raw input text, the command name and the positional
 * arguments. CmdArguments wraps the argument list by position. Has lets callers probe an index
 * without the exception that Get throws for an index outside 0..Count-1.
 */
using System.Collections.Generic;

namespace Zalrevik.Shell
{
    public class Cmd
    {
        public string Text;
        public string Name;
        public CmdArguments Arguments;


        public Cmd(string text, string name, CmdArguments arguments)
        {
            Text = text;
            Name = name;
            Arguments = arguments;
        }
    }

    public class CmdArguments
    {
        private List<string> _items;

        public CmdArguments(List<string> items)
        {
            _items = items;
        }

        public string Get(int index)
        {
            CheckIndex(index);
            return _items[index];
        }

        private void CheckIndex(int index)
        {
            if (index < 0 || index > _items.Count - 1)
            {
                throw new System.Exception("index error:" + index);
            }
        }

        /// <summary>
        /// 是否存在参数
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool Has(int index)
        {
            if (index < 0 || index >= _items.Count)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            // Formats through NullSafeToString, so arguments a and b print as "[items=[a,b]]".
            return "[items=" + ObjectUtils.NullSafeToString(_items, true) + "]";
        }
    }
}
