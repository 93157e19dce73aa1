/*
 * Answers GM shell lookups into the config tables, each command returning one line of text for the
 * shell log.
 */
using Zalrevik.Shell;

namespace Poker48.Helpers
{
    /// <summary>
    /// GM commands that print config table entries.
    /// </summary>
    public class GmMetadataCommands
    {
        [Inject]
        public GameDefManager gameDefManager { get; set; }

        [ShellMethod("option")]
        public string Option(int id)
        {
            // An id missing from Config/GameOption throws from the dictionary indexer instead of
            // answering.
            return "option " + id + " = " + gameDefManager.GetGameOptionString(id);
        }

        [ShellMethod("level")]
        public string Level(int level)
        {
            // A level below the table prints nothing after "="; one past the table prints the last
            // row.
            return "level " + level + " = " + gameDefManager.GetPlayerLevelDef(level);
        }
    }
}
