// Stand-in for Boo.Lang.List<T> (the Boo runtime's list): a plain stand-in, an ordinary generic list.
using System.Collections.Generic;

namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T>
    {
        public List() { }
        public List(IEnumerable<T> collection) : base(collection) { }
        public List(int capacity) : base(capacity) { }
    }
}
