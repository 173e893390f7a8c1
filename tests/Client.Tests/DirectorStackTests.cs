/*
 * Drives DirectorStack with a director whose Tick results are queued in advance. The stack goes
 * through a push, a tick that keeps the top, a pop, and a final pop that empties it, while OnPush
 * and OnPop record their arguments.
 */
using System.Collections.Generic;
using Brivabex.App;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    [Collection("Client")]
    public class DirectorStackTests
    {
        /// <summary>A director whose Tick hands out the queued results, then stays.</summary>
        class ScriptedDirector : GameDirector
        {
            public readonly Queue<GameDirector> Results = new Queue<GameDirector>();
            public int Ticks;

            public override GameDirector Tick()
            {
                Ticks++;
                // With the queue empty, the director returns itself, which keeps it on top.
                return Results.Count > 0 ? Results.Dequeue() : this;
            }
        }

        static ScriptedDirector Create(string name) => new GameObject(name).AddComponent<ScriptedDirector>();

        [Fact]
        public void PushesTicksTheTopAndPops()
        {
            var root = Create("Root");
            var child = Create("Child");
            var stack = new DirectorStack(root);
            var pushes = new List<(GameDirector, GameDirector)>();
            var pops = new List<(GameDirector, GameDirector)>();
            stack.OnPush += (pushed, lastTop) => pushes.Add((pushed, lastTop));
            stack.OnPop += (popped, newTop) => pops.Add((popped, newTop));

            root.Results.Enqueue(child);
            Assert.True(stack.Tick());
            Assert.Same(child, stack.Top);
            Assert.Equal(new[] { ((GameDirector)child, (GameDirector)root) }, pushes);

            // Only the top ticks; returning itself keeps it there.
            Assert.True(stack.Tick());
            // Root was ticked once, on the tick that pushed the child; the second tick reached
            // only the child.
            Assert.Equal((1, 1), (root.Ticks, child.Ticks));
            Assert.Same(child, stack.Top);

            // A null result pops the top and disposes it, and OnPop reports the director below as
            // the new top.
            child.Results.Enqueue(null);
            Assert.True(stack.Tick());
            Assert.Same(root, stack.Top);
            Assert.True(child.Disposed);
            Assert.Equal(new[] { ((GameDirector)child, (GameDirector)root) }, pops);

            root.Results.Enqueue(null);
            // Popping the last director makes Tick return false and leaves Top null.
            Assert.False(stack.Tick());
            Assert.Null(stack.Top);
            Assert.Equal(((GameDirector)root, (GameDirector)null), pops[1]);
        }
    }
}
