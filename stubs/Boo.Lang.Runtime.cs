// Stand-in for Boo.Lang.Runtime (the Boo.Lang package is not served): only what src/game.cs calls.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs)
        {
            return lhs + rhs;
        }
    }
}
