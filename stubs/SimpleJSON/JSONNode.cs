// Stand-in for the SimpleJSON library's JSONNode (the game ships only its JSON.Parse facade); parsing is handed to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken m_token;

        private JSONNode(JToken token)
        {
            m_token = token;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }
    }
}
