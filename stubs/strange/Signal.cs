// Replacement for StrangeIoC's signal extension: own code written from the game's calls.
// Commands import strange.extensions.signal.impl but send no signals, so this holds only an empty Signal, which keeps the
// namespace in the assembly so that the import resolves.
namespace strange.extensions.signal.impl
{
    public class Signal { }
}
