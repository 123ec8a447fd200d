// Stand-in for the Facebook SDK: the game only names its namespace, so it holds no members.
namespace Facebook.Unity
{
    static class FB
    {
    }
}
