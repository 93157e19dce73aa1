// Stand-in for Unity's UnityEngine.Assertions: src/ imports the namespace (RedGift/ExchangeHistoryView) but calls
// none of it; the type keeps the namespace in the assembly, so the import resolves.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
