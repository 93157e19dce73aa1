/*
 * Splits a command line into tokens, one per NextIdent call, by moving a cursor over the input
 * string. Tokens are separated by runs of whitespace. A double-quoted run keeps its spaces and
 * ends at the closing quote, so say "hello world" gives say, then hello world. Next and HasNext
 * move and test the cursor, and curchar and curcharpos remember the last character read. NextIdent
 * returns null once nothing is left.
 */
using UnityEngine;
using System.Text;

namespace Zalrevik.Shell
{
    public class CmdLexer
    {
        /// <summary>
        /// 是否需要处理转义
        /// </summary>
        private readonly bool processKeyEsc;

        private readonly string text;
        private readonly string buff;
        private int buffPos;
        /// <summary>
        /// Stays -1 until the first character is read. NextIdent compares it with quotationStart to
        /// catch a lone opening quote.
        /// </summary>
        private int curcharpos = -1;
        private char curchar;
        private string curident;
        private readonly char keyDoubleQ = '"';
        private readonly char keyEsc = '\\';

        public CmdLexer(string input)
        {
            // Escape handling is off, so a backslash is kept as an ordinary character.
            this.processKeyEsc = false;

            // none ascii whitespace
            input = input.Replace('　', ' ');
            this.buff = input;
            this.buffPos = 0;
            this.text = input;
        }

        public string NextIdent()
        {
            StringBuilder str = new StringBuilder();
            // 前一个字符是不是转义符
            bool preIsEsc = false;

            // A quote does not have to start a token. For example, ab"c d" reads as one token, abc
            // d, since characters before the opening quote stay in the buffer.
            bool isQuotation = false;
            int quotationStart = -1;

            while (HasNext())
            {
                Next();
                if (preIsEsc)
                {
                    str.Append(curchar);
                    preIsEsc = false;
                }
                else if (processKeyEsc && curchar == keyEsc)
                {
                    preIsEsc = true;
                }
                else if (curchar == keyDoubleQ)
                {
                    if (isQuotation)
                    {
                        break;
                    }
                    else
                    {
                        isQuotation = true;
                        quotationStart = curcharpos;
                    }
                }
                else if (isWhitespace(curchar))
                {
                    // 在引号中什么都加进取
                    if (isQuotation)
                    {
                        str.Append(curchar);
                    }
                    else
                    {
                        // 表示已经存到了东西则结束
                        if (str.Length > 0)
                        {
                            // Previous steps back and reads the same whitespace again, so the
                            // cursor ends just past it and the next call starts with the following
                            // character.
                            Previous();
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                else
                {
                    // 不是空格
                    str.Append(curchar);
                }
            }

            // If the input ends inside a quote, the last character read is not a quote, or is the
            // opening quote itself, so this throws.
            if (isQuotation && (curchar != keyDoubleQ || curcharpos == quotationStart))
            {
                throw new ShellException("not found end quotation startPos:" + quotationStart);
            }

            // An empty token, as from "" or from trailing whitespace, returns null. CmdParser
            // stops reading at the first null.
            if (str.Length == 0)
            {
                curident = null;
            }
            else
            {
                curident = str.ToString();
            }

            return curident;
        }


        char Next()
        {
            if (buffPos < buff.Length)
            {
                curcharpos = buffPos;
                curchar = buff[buffPos++];
                return curchar;
            }

            throw new ShellException("EOF");
        }

        /// 上个字符
        void Previous()
        {
            buffPos--;
            Next();
        }

        bool isWhitespace(char ch)
        {
            return ch == ' ' || ch == '\n' || ch == '\r' || ch == '\t' || ch == '\f' || ch == '\b';
        }

        bool HasNext()
        {
            return buffPos < buff.Length;
        }
    }
}
