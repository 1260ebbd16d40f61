// Stand-in for the part of Boo's runtime (Boo.Lang.Runtime.RuntimeServices) that the game calls: the string
// concatenation of Boo's + operator. Boo's runtime is not served as a package.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs) { return lhs + rhs; }
    }
}
