/*
 * Defines load steps that each carry a cost and a description, run as coroutines and report
 * progress. One variant wraps a Unity AsyncOperation such as a scene load, and the other wraps an
 * IAsyncLoading.
 */
using System.Collections;
using Brivabex.Bundles;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brivabex.UI
{
    abstract class LoadingTask
    {
        public abstract float Progress { get; }
        public float Cost { get; private set; }
        public string Description { get; private set; }
        public abstract IEnumerator AsyncRun();

        protected LoadingTask(float cost, string description)
        {
            Cost = cost;
            Description = description;
        }
    }

    class AsyncOperationTask : LoadingTask
    {
        System.Func<AsyncOperation> m_createOperation;
        AsyncOperation m_operation;

        AsyncOperationTask(System.Func<AsyncOperation> createOperation, float cost, string description) : base(cost, description)
        {
            m_createOperation = createOperation;
        }

        public static AsyncOperationTask LoadScene(string sceneName, float cost, string description)
        {
            return new AsyncOperationTask(() => SceneManager.LoadSceneAsync(sceneName), cost, description);
        }

        /// <summary>
        /// As an iterator, this check and the operation's creation run on the first MoveNext, not
        /// when AsyncRun is called, and running it a second time throws.
        /// </summary>
        public override IEnumerator AsyncRun()
        {
            if (m_operation != null)
                throw new System.InvalidOperationException("Can't create async operation again");
            m_operation = m_createOperation();
            yield return m_operation;
        }

        /// <summary>
        /// m_operation stays null until AsyncRun has started, so read Progress only after that.
        /// </summary>
        public override float Progress
        {
            get { return m_operation.progress; }
        }
    }

    class AsyncLoadingTask : LoadingTask
    {
        IAsyncLoading m_load;

        public AsyncLoadingTask(IAsyncLoading load, float cost, string description) : base(cost, description)
        {
            m_load = load;
        }

        public override IEnumerator AsyncRun()
        {
            // Not an iterator: Load runs as soon as AsyncRun is called, and its enumerator is
            // returned directly.
            return m_load.Load();
        }

        public override float Progress
        {
            get { return m_load.Progress; }
        }
    }
}
