// Stand-in for the Boo runtime's Boo.Lang.Runtime.RuntimeServices: the dynamic "+" that
// UnityScript uses to join a string with any value.
namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static string op_Addition(string lhs, object rhs) {
			return lhs + rhs;
		}
	}
}
