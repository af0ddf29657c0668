/*
 * Void delegates taking zero to three arguments, seen wherever UnityEngine is imported.
 */
namespace UnityEngine {
    public delegate void UAction();
    public delegate void UAction<T>(T arg);
    public delegate void UAction<T1, T2>(T1 arg1, T2 arg2);
    public delegate void UAction<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
}
