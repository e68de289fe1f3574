// Stand-in for the namespace Core, which the game imports and uses nothing from. A namespace exists
// in a library only through a type in it.
namespace Core
{
    internal static class Namespace { }
}
