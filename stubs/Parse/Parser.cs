// Stand-in for the studio's cloud-save wrapper over Parse: there is no cloud here, so it never becomes available.
namespace AlbeTix.Parse
{
    public class Parser
    {
        public bool available
        {
            get { return false; }
        }
    }
}
