// Stand-in for the DebugWrapper logging helper: passes the message to Unity's log.
namespace DebugWrapper
{
    public static class Debug2
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
