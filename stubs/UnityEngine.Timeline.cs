// Stand-in for UnityEngine.Timeline: an empty namespace, as the scripts only name it in a using; not the real Unity Timeline.
namespace UnityEngine.Timeline { internal static class Namespace { } }
