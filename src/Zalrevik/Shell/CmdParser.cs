/*
 * Turns a command line into a Cmd. CmdLexer tokens are collected until the lexer returns null; the
 * first token becomes the name, and the rest are filtered down to positional arguments. For give 5
 * -v --all=1 gold, the name is give and the arguments are 5 and gold.
 */
using System.Collections.Generic;

namespace Zalrevik.Shell
{
    public class CmdParser
    {
        private readonly string shortOptionPrefix = "-";
        private readonly string longOptionPrefix = "--";
        private readonly string longOptionDelimiter = "=";

        public Cmd Parse(string input)
        {
            // Null input throws NullReferenceException, while empty or blank input returns null.
            if (input == null)
            {
                throw new System.NullReferenceException("input null");
            }

            CmdLexer lexer = new CmdLexer(input);
            List<string> items = new List<string>();
            while (true)
            {
                string ident = lexer.NextIdent();
                if (ident == null)
                {
                    break;
                }

                items.Add(ident);
            }

            if (items.Count == 0)
            {
                // "can't parse empty command"
                return null;
            }

            string name = items[0];
            List<string> restItems = items.GetRange(1, items.Count - 1);

            var args = ParseArguments(restItems);

            return new Cmd(input, name, args);
        }

        private CmdArguments ParseArguments(List<string> items)
        {
            List<string> posArgs = new List<string>();
            foreach (var item in items)
            {
                // Any token starting with "-" is dropped, which also covers "--". Option values
                // are not kept.
                if (!item.StartsWith(longOptionPrefix) &&
                    !item.StartsWith(shortOptionPrefix))
                {
                    posArgs.Add(item);
                }
            }

            return new CmdArguments(posArgs);
        }
    }
}
