/*
 * Base class that adds static logging helpers to Dvm.DisposableObject; AssetDepot and its bundle
 * classes derive from it and override its DisposeManaged and DisposeUnmanaged hooks. The helpers
 * mirror those of CmBehaviour, but with no instance to refer to they log with a null context
 * unless one is passed in.
 */
using System;
using UnityEngine;

namespace Brivabex
{
    public class CmObject : Dvm.DisposableObject
    {
        public static void LogObject(object content)
        {
            // A null context means the log entry is not linked to any Unity object.
            Debug.Log(content, null);
        }

        public static void LogObject(object content, UnityEngine.Object context)
        {
            Debug.Log(content, context);
        }

        public static void Log(string format, params object[] args)
        {
            // With no arguments the format string is logged verbatim, so stray braces cannot break
            // formatting; every format overload here follows this rule.
            if (args.Length == 0)
            {
                Debug.Log(format, null);
            }
            else
            {
                Debug.LogFormat(null, format, args);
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

        public static void LogWarningObject(object content)
        {
            Debug.LogWarning(content, null);
        }

        public static void LogWarningObject(object content, UnityEngine.Object context)
        {
            Debug.LogWarning(content, context);
        }

        public static void LogWarning(string format, params object[] args)
        {
            if (args.Length == 0)
            {
                Debug.LogWarning(format, null);
            }
            else
            {
                Debug.LogWarningFormat(null, format, args);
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

        public static void LogErrorObject(object content)
        {
            Debug.LogError(content, null);
        }

        public static void LogErrorObject(object content, UnityEngine.Object context)
        {
            Debug.LogError(content, context);
        }

        public static void LogError(string format, params object[] args)
        {
            if (args.Length == 0)
            {
                Debug.LogError(format, null);
            }
            else
            {
                Debug.LogErrorFormat(null, format, args);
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
        
        /// <summary>
        /// Logs the exception with its stack trace and no context object.
        /// </summary>
        public static void LogException(Exception exception)
        {
            Debug.LogException(exception, null);
        }

        public static void LogException(Exception exception, UnityEngine.Object context)
        {
            Debug.LogException(exception, context);
        }
    }
}
