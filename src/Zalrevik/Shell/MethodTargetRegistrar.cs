namespace Zalrevik.Shell
{
    /// <summary>
    /// Fills a registry with the shell's commands.
    /// </summary>
    public interface IMethodTargetRegistrar
    {
        void Register(ConfigurableCommandRegistry registry);
    }

    /// <summary>
    /// The form Shell.Registrar takes; an IMethodTargetRegistrar is handed over as its Register method.
    /// </summary>
    public delegate void MethodTargetRegistrar(ConfigurableCommandRegistry registry);
}
