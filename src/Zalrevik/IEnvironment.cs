namespace Zalrevik {
    /// <summary>
    /// Read access to the layered configuration. A key that no layer holds yields null, or
    /// default(T) for the typed lookup.
    /// </summary>
    public interface IEnvironment {
        string this[string key] { get; }
        string GetProperty(string key);
        T GetProperty<T>(string key);
    }
}
