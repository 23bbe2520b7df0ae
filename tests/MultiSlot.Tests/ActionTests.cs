/*
 * Tests for chaining actions. A LinearMultyAction must run its parts one after another and then
 * its next action. A ParallelMultyAction must start all of its parts and go on only when the last
 * one finishes. A terminated chain must stop its coroutine and never reach its next action.
 * Waiting stands in for a slow action: Execute only marks it started, and Done calls
 * InvokeNextActions.
 */
using System.Collections;
using System.Collections.Generic;
using Dranera.Unity.Actions;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    public class ActionTests
    {
        // An action that finishes only when told to.
        private class Waiting : ExecutingAction
        {
            public bool Started;

            public override void Execute()
            {
                Started = true;
            }

            public void Done()
            {
                InvokeNextActions();
            }
        }

        private class Host : MonoBehaviour
        {
        }

        [Fact]
        public void Linear_runs_one_after_another_then_its_next()
        {
            var log = new List<string>();
            var first = new Waiting();
            var linear = new LinearMultyAction(first, new FunctionalityAction(() => log.Add("second")));
            // The inner chain is a part of the outer one, so "after" may only run once "second"
            // has finished.
            new LinearMultyAction(linear, new FunctionalityAction(() => log.Add("after"))).Execute();

            Assert.True(first.Started);
            Assert.Empty(log);
            // Finishing the first part runs "second" at once, and that in turn completes the inner
            // chain, so both entries are logged in this one call.
            first.Done();
            Assert.Equal(new[] { "second", "after" }, log);

            bool empty = false;
            // An empty chain must still complete, or anything after it would never run.
            new LinearMultyAction(new LinearMultyAction(), new FunctionalityAction(() => empty = true)).Execute();
            Assert.True(empty);
        }

        [Fact]
        public void Parallel_starts_all_and_goes_on_when_the_last_finishes()
        {
            var a = new Waiting();
            var b = new Waiting();
            bool after = false;
            new LinearMultyAction(new ParallelMultyAction(a, b), new FunctionalityAction(() => after = true)).Execute();

            Assert.True(a.Started && b.Started);
            // Finishing b first must not continue the chain; it goes on only after both are done.
            b.Done();
            Assert.False(after);
            a.Done();
            Assert.True(after);
        }

        private static IEnumerator Count(List<int> ticks)
        {
            for (int i = 0; i < 3; i++)
            {
                ticks.Add(i);
                // Adds 0 at the start, 1 after one simulated second and 2 after two seconds, then
                // ends.
                yield return new WaitForSeconds(1);
            }
        }

        [Fact]
        public void Terminated_chain_stops_its_coroutine_and_breaks_its_next()
        {
            Engine.Reset();
            var host = new GameObject("host").AddComponent<Host>();
            var ticks = new List<int>();
            bool after = false;
            var chain = new LinearMultyAction(new CoroutineAction(host, Count(ticks)));
            new LinearMultyAction(chain, new FunctionalityAction(() => after = true)).Execute();

            Engine.Run(1.5f);
            // After 1.5 s the ticks at 0 s and 1 s have happened, while the tick at 2 s has not.
            Assert.Equal(new[] { 0, 1 }, ticks);
            chain.BreakConnections();
            ((ITerminated)chain).Terminate();
            // Five more seconds would reach tick 2 and the following action if the terminated
            // chain were still running.
            Engine.Run(5);
            Assert.Equal(new[] { 0, 1 }, ticks);
            Assert.False(after);

            var whole = new List<int>();
            bool done = false;
            // A control run without termination: all three ticks happen and the next action runs.
            new LinearMultyAction(new CoroutineAction(host, Count(whole)), new FunctionalityAction(() => done = true)).Execute();
            Engine.Run(5);
            Assert.Equal(new[] { 0, 1, 2 }, whole);
            Assert.True(done);
        }
    }
}
