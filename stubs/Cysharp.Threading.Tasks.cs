// Stand-in for UniTask (Cysharp.Threading.Tasks): an empty namespace, as the scripts only name it in a using; not the real library.
namespace Cysharp.Threading.Tasks { internal static class Namespace { } }
