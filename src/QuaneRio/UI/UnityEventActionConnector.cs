/*
 * Adds a listener to a UnityEvent that calls a MonoBehaviour method looked up by name through
 * reflection. The listener is either a direct parameterless delegate or a closure that invokes the
 * method with a fixed argument array. Both overloads log an error and return false when no
 * matching public method exists.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;
using System.Reflection;

namespace Assets.QuaneRio.UI
{
    public class UnityEventActionConnector
    {
        // cannot use overloaded function
        // @param #script script which attached gameobject
        // @param #delegateName C# method name which delegate will call
        public static bool Connect(UnityEvent evt, MonoBehaviour script, string delegateName)
        {
            MethodInfo mInfo = GetMethodInfo(script, delegateName, null);
            if (mInfo == null) return false;

            var action = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, mInfo);
            evt.AddListener(action);
            return true;
        }

        // @param args Do not to use boxing unboxing!
        public static bool Connect(UnityEvent evt, MonoBehaviour script, string delegateName, object[] args)
        {
            MethodInfo mi = GetMethodInfo(script, delegateName, args);
            if (mi == null) return false;

            UnityAction action = delegate ()
            {
                // The same args array is passed on every event, so changes to its elements after
                // connecting are seen by later calls.
                mi.Invoke(script, args);
            };

            evt.AddListener(action);
            return true;
        }

        static MethodInfo GetMethodInfo(MonoBehaviour script, string delegateName, object[] args)
        {
            var scriptType = script.GetType();
            // get type
            Type[] paramsTypes = null;
            if (args == null)
            {
                paramsTypes = new Type[0];
            }
            else
            {
                paramsTypes = new Type[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    // Parameter types come from each argument's runtime type, so every element
                    // must be non-null and the method's declared types must match those runtime
                    // types.
                    paramsTypes[i] = args[i].GetType();
                }
            }

            // get method info
            var mInfo = scriptType.GetMethod(delegateName, paramsTypes);
            if (mInfo == null) // method not found
            {
                Debug.LogErrorFormat("delegate not exist in {0} from {1}", delegateName, scriptType);
            }

            return mInfo;
        }
    }
}
