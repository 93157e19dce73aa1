/*
 * Maps shell commands onto PlayerManager's live PlayerData. Every command changes the object first
 * and only then calls Save, so the stored JSON already holds the change.
 */
using Zalrevik.Shell;

namespace Poker48.Helpers
{
    /// <summary>
    /// GM commands that change the saved player. Each saves and returns the new value for the shell log.
    /// </summary>
    public class GmPlayerHandler
    {
        [Inject]
        public PlayerManager model { get; set; }

        [ShellMethod("set-level")]
        public string SetLevel(int level)
        {
            model.SetLevel(level);
            // Echoes the value read back from Player rather than the argument; SetLevel stores it
            // as given, so "set-level 5" answers "level = 5".
            return Save("level", model.Player.Level);
        }

        [ShellMethod("set-score")]
        public string SetScore(int score)
        {
            model.SetScore(score);
            return Save("score", model.Player.Score);
        }

        [ShellMethod("set-undo")]
        public string SetUndo(int num)
        {
            model.Player.UndoNum = num;
            return Save("undo", num);
        }

        [ShellMethod("set-rocky")]
        public string SetRocky(int num)
        {
            model.Player.RockyNum = num;
            return Save("rocky", num);
        }

        [ShellMethod("set-discard")]
        public string SetDiscard(int num)
        {
            model.Player.DiscardNum = num;
            return Save("discard", num);
        }

        private string Save(string name, int value)
        {
            // Serialises the whole PlayerData, so any other unsaved in-game change to the live
            // player is written to PlayerPrefs too.
            model.SavePlayerData();
            return name + " = " + value;
        }
    }
}
