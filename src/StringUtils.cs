public static class StringUtils
{
    /// <summary>
    /// True when the string holds at least one character that is not white space.
    /// </summary>
    public static bool HasText(string str)
    {
        return !string.IsNullOrWhiteSpace(str);
    }
}
