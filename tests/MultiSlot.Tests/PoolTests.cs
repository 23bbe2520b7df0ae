/*
 * Checks Pool reuse with a minimal IPoolable component whose FreeToUse flag is set by Free and
 * cleared by Use. Prefabs are built inside a BeginBuild/EndBuild bracket and marked as prefabs
 * before the pool hands out instances. A freed instance goes back only to requests for its own
 * prefab, a destroyed one is replaced, and a reused Card animates again.
 */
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

        /// <summary>
        /// Builds a named object with component T between BeginBuild and EndBuild, then marks it as
        /// a prefab for the pool to create copies of.
        /// </summary>
        private static GameObject Prefab<T>(string name) where T : Component
        {
            Engine.BeginBuild();
            var prefab = new GameObject(name);
            prefab.AddComponent<T>();
            Engine.EndBuild();
            Engine.MarkAsPrefab(prefab);
            return prefab;
        }

        [Fact]
        public void Pool_reuses_freed_objects_of_the_same_prefab_only()
        {
            Engine.Reset();
            var pool = new Pool<Item>(4);
            var red = Prefab<Item>("red");
            var blue = Prefab<Item>("blue");

            var first = pool.GetObject(red);
            var second = pool.GetObject(red);
            Assert.NotSame(first, second);
            Assert.Same(red, first.Prefab);

            // Freeing first makes it available, yet a request for the blue prefab still gets a
            // different object.
            first.Free();
            Assert.NotSame(first, pool.GetObject(blue));
            Assert.Same(first, pool.GetObject(red));
            // Handing it out again marks it as in use.
            Assert.False(first.FreeToUse);

            second.Free();
            // The second item is freed and then destroyed; after Engine.Step the pool gives a new
            // object named like its prefab instead of the destroyed one.
            Object.Destroy(second.gameObject);
            Engine.Step();
            var third = pool.GetObject(red);
            Assert.NotSame(second, third);
            Assert.Equal("red", third.name);
        }

        [Fact]
        public void A_card_animated_when_freed_animates_again_when_reused()
        {
            Engine.Reset();
            var prefab = Prefab<Card>("card");
            var pool = new Pool<Card>(1);

            var card = pool.GetObject(prefab);
            card.Animated = true;
            card.Free();
            Assert.Same(card, pool.GetObject(prefab));
            // Setting Animated after reuse turns the TweenScale on again.
            card.Animated = true;
            Assert.True(card.GetComponent<TweenScale>().enabled);
        }
    }
}
