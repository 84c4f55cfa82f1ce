/*
 * Logs constructor chaining: new TestChild() runs TestParent() first and logs its message before
 * the child's, and new TestChild(5) passes 5 to the base, so x and y both become 5.
 */
using UnityEngine;

namespace Amnesia
{
    public class TestParent
    {
        public int x;

        public TestParent()
        {
            x = 0;
            Debug.Log("TestParnet");
        }
        public TestParent(int x)
        {
            this.x = x;
            Debug.Log("TestParnet X = " + x);
        }
    }

    public class TestChild : TestParent
    {
        public int y;
        public TestChild()
        {
            y = 0;
            Debug.Log("TestChild");
        }
        public TestChild(int y) : base(y)
        {
            this.y = y;
            Debug.Log("TestChild Y = " + y);
        }
    }
}
