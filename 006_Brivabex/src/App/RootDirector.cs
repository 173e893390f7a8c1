/*
 * Entry director whose Awake starts a main coroutine that yields the result of creating the login
 * director.
 */
using Brivabex.Login;
using System.Collections;
using UnityEngine;

namespace Brivabex.App
{
    [EntryDirector]
    class RootDirector : CoroutineDirector
    {
        public RootDirector()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            CreateMainCoroutine(CoMain());
        }

        private IEnumerator CoMain()
        {
            yield return Create<LoginDirector>();
        }
    }
}
