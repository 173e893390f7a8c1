/*
 * MonoBehaviour base that ties Unity destruction to IDisposable and adds logging helpers that
 * attach a context object. Dispose runs OnDispose at most once, whether it is called directly,
 * through DisposeComponentOnly or from Unity's OnDestroy. By default this destroys the whole
 * GameObject, or only this component when DisposeComponentOnly requested it. The log helpers
 * choose the plain or the formatted Unity call depending on whether arguments were given.
 */
using UnityEngine;
using System;
using System.Threading;

namespace Brivabex
{
    public class CmBehaviour : MonoBehaviour, IDisposable
    {
        bool m_destroyComponentOnly;
        /// <summary>
        /// 0 until the first Dispose, then 1; it is an int so that Interlocked can flip it
        /// atomically.
        /// </summary>
        int m_disposed;

        protected void OnDestroy()
        {
            Dispose();
        }

        /// <summary>
        /// The flag must be set before Dispose because OnDispose reads it; if the object is already
        /// disposed, nothing more happens.
        /// </summary>
        public void DisposeComponentOnly()
        {
            m_destroyComponentOnly = true;
            Dispose();
        }

        public void Dispose()
        {
            // Only the call that changes 0 to 1 runs OnDispose, so concurrent or repeated calls,
            // including OnDestroy after an explicit Dispose, do nothing.
            var oldDisposed = Interlocked.CompareExchange(ref m_disposed, 1, 0);
            if (oldDisposed == 0)
            {
                OnDispose();
            }
        }
        
        /// <summary>
        /// Overrides that still want the object destroyed should call this base method.
        /// </summary>
        protected virtual void OnDispose()
        {
            if (m_destroyComponentOnly)
            {
                // Unity objects compare as false once destroyed, so Destroy is skipped for a
                // component or GameObject that is already gone.
                if (this)
                {
                    Destroy(this);
                }
            }
            else
            {
                if (gameObject)
                {
                    Destroy(gameObject);
                }
            }
        }

        public bool Disposed { get { return m_disposed != 0; } }

        /// <summary>
        /// Disposes the object if there is one and clears the reference.
        /// </summary>
        public static void SafeDispose<T>(ref T obj) where T : class, IDisposable
        {
            Dvm.DisposableObject.SafeDispose(ref obj);
        }

        /// <summary>
        /// Instance helpers pass this component as context, so the Unity console links the log
        /// entry to it.
        /// </summary>
        public void LogObject(object content)
        {
            Debug.Log(content, this);
        }

        public static void LogObject(object content, UnityEngine.Object context)
        {
            Debug.Log(content, context);
        }

        public void Log(string format, params object[] args)
        {
            // Without arguments the text is logged as is, so braces in it are not read as format
            // placeholders; every format helper below uses the same split.
            if (args.Length == 0)
            {
                Debug.Log(format, this);
            }
            else
            {
                Debug.LogFormat(this, format, args);
            }
        }

        public static void Log(UnityEngine.Object context, string format, params object[] args)
        {
            if (args.Length == 0)
            {
                Debug.Log(format, context);
            }
            else
            {
                Debug.LogFormat(context, format, args);
            }
        }

        public void LogWarningObject(object content)
        {
            Debug.LogWarning(content, this);
        }

        public static void LogWarningObject(object content, UnityEngine.Object context)
        {
            Debug.LogWarning(content, context);
        }

        public void LogWarning(string format, params object[] args)
        {
            if (args.Length == 0)
            {
                Debug.LogWarning(format, this);
            }
            else
            {
                Debug.LogWarningFormat(this, format, args);
            }
        }

        public static void LogWarning(UnityEngine.Object context, string format, params object[] args)
        {
            if (args.Length == 0)
            {
                Debug.LogWarning(format, context);
            }
            else
            {
                Debug.LogWarningFormat(context, format, args);
            }
        }

        public void LogErrorObject(object content)
        {
            Debug.LogError(content, this);
        }

        public static void LogErrorObject(object content, UnityEngine.Object context)
        {
            Debug.LogError(content, context);
        }

        public void LogError(string format, params object[] args)
        {
            if (args.Length == 0)
            {
                Debug.LogError(format, this);
            }
            else
            {
                Debug.LogErrorFormat(this, format, args);
            }
        }

        public static void LogError(UnityEngine.Object context, string format, params object[] args)
        {
            if (args.Length == 0)
            {
                Debug.LogError(format, context);
            }
            else
            {
                Debug.LogErrorFormat(context, format, args);
            }
        }
        
        public void LogException(Exception exception)
        {
            Debug.LogException(exception, this);
        }

        public static void LogException(Exception exception, UnityEngine.Object context)
        {
            Debug.LogException(exception, context);
        }
    }
}
