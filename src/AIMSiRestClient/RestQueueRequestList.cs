/*
 * Keeps a process-wide first-in, first-out queue of REST requests in one lazily created instance.
 * Push wraps its arguments in a RestQueueRequest and appends it, Pop takes from the front, and
 * Count and Clear read or empty the same list, each inside the shared lock.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace ZendaDex.Core.AIMSiRestClient
{
    [Serializable()]
    public class RestQueueRequestList
    {
        static private RestQueueRequestList _instance;
        /// <summary>
        /// Pending requests in arrival order; index 0 is what Pop returns next.
        /// </summary>
        List<RestQueueRequest> QueueEngineStatus;
        private static object lock_Object = new object();
        private RestQueueRequestList()
        {
            QueueEngineStatus = new List<RestQueueRequest>();
        }

        /// <summary>
        /// Creates the instance on first call and returns that same one afterwards.
        /// </summary>
        static public RestQueueRequestList GetInstance()
        {
            if (_instance == null)
            {
                _instance = new RestQueueRequestList();
            }
            return _instance;
        }

        static public int Count()
        {
            lock (lock_Object)
            {
                return GetInstance().QueueEngineStatus.Count;
            }

        }

        static public void Clear()
        {
            lock (lock_Object)
            {
                GetInstance().QueueEngineStatus.Clear();
            }
        }

        /// <summary>
        /// Returns an already completed task holding true.
        /// </summary>
        static public async Task<bool> Push(EngineStatus engineStatus, Action<RestQueueRequest> callBack, NameValueCollection parameters, object data, bool cache)
        {
            lock (lock_Object)
            {
                GetInstance().QueueEngineStatus.Add(new RestQueueRequest(engineStatus, callBack, parameters, data, cache));
            }
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Returns null on an empty list; with A then B pushed, the first Pop gives A.
        /// </summary>
        static public RestQueueRequest Pop()
        {
            RestQueueRequestList _instance = null;
            RestQueueRequest restQueueRequest = null;
            lock (lock_Object)
            {
                _instance = GetInstance();
                if (_instance.QueueEngineStatus.Count > 0)
                {
                    restQueueRequest = _instance.QueueEngineStatus[0];
                    _instance.QueueEngineStatus.RemoveAt(0);
                }
            }
            return restQueueRequest;
        }
    }
}
