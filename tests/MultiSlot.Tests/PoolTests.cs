using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    public class PoolTests
    {
        public class Item : MonoBehaviour, IPoolable
        {
            public bool FreeToUse { get; private set; }

            public GameObject Prefab { get; set; }

            public void Use()
            {
                FreeToUse = false;
            }

            public void Free()
            {
                FreeToUse = true;
            }
        }

        private static GameObject Prefab(string name)
        {
            Engine.BeginBuild();
            var prefab = new GameObject(name);
            prefab.AddComponent<Item>();
            Engine.EndBuild();
            Engine.MarkAsPrefab(prefab);
            return prefab;
        }

        [Fact]
        public void Pool_reuses_freed_objects_of_the_same_prefab_only()
        {
            Engine.Reset();
            var pool = new Pool<Item>(4);
            var red = Prefab("red");
            var blue = Prefab("blue");

            var first = pool.GetObject(red);
            var second = pool.GetObject(red);
            Assert.NotSame(first, second);
            Assert.Same(red, first.Prefab);

            first.Free();
            Assert.NotSame(first, pool.GetObject(blue));
            Assert.Same(first, pool.GetObject(red));
            Assert.False(first.FreeToUse);

            second.Free();
            Object.Destroy(second.gameObject);
            Engine.Step();
            var third = pool.GetObject(red);
            Assert.NotSame(second, third);
            Assert.Equal("red", third.name);
        }
    }
}
