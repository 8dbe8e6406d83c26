// Stand-in for UnityEngine.Profiling: reports the managed heap of this process; not the real Unity profiler.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetMonoUsedSizeLong() => System.GC.GetTotalMemory(false);
    }
}
