// Stand-in for the Facebook SDK for Unity's Facebook namespace: HTTP methods, Open Graph action types and callback delegates.
namespace Facebook
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate(FBResult result);

    public sealed class OGActionType
    {
        public static readonly OGActionType Send = new OGActionType("send");

        private readonly string m_name;
        private OGActionType(string name) { m_name = name; }
        public override string ToString() { return m_name; }
    }
}
