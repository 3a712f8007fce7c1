// Stand-in for the UnityScript runtime's UnityScript.Lang.Array: a growing list of any values.
using System.Collections;

namespace UnityScript.Lang {
	public class Array : IEnumerable {
		private ArrayList items = new ArrayList();

		public void Push(object value) {
			this.items.Add(value);
		}

		public IEnumerator GetEnumerator() {
			return this.items.GetEnumerator();
		}
	}
}
