using Poker48.Helpers;
using Zalrevik.Shell;

/// <summary>
/// Builds the GM shell with the game's command beans once it is injected.
/// </summary>
public class GmManager
{
    [Inject]
    public GmPlayerHandler GmPlayerHandler { get; set; }
    [Inject]
    public GmMetadataCommands GmMetadataCommands { get; set; }

    [PostConstruct]
    public void Initialize()
    {
        var registrar = new StandardMethodTargetRegistrar();
        registrar.AddCommandBean(GmPlayerHandler);
        registrar.AddCommandBean(GmMetadataCommands);

        var shell = new Zalrevik.Shell.Shell();
        shell.Registrar = registrar.Register;
        shell.Initialize();
    }
}
