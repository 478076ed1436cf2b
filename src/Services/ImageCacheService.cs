/*
 * Queues inventory keys for image download and feeds them to thread-pool work items from one
 * background thread. The first call to CacheInventoryImage creates the stack and starts the
 * thread. Later calls only push keys under lock_Object.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public class ImageCacheService : BaseService, IImageCacheService
    {
        private readonly object lock_Object = new object();
        Thread mThread;
        bool mKillEngine = false;
        Stack<long> ImageDownloadQueue;
        public void CacheInventoryImage(long InventoryPk)
        {
            // The stack is created before the thread starts, so Run never sees a null queue.
            if (mThread == null)
            {
                ImageDownloadQueue = new Stack<long>();
                mKillEngine = false;
                if (mThread == null)
                    mThread = new Thread(new ThreadStart(Run));
                if (!mThread.IsAlive)
                    mThread.Start();
            }
            // The stack is last-in-first-out. If 5 and then 9 are pushed before a poll, 9 is
            // dispatched first.
            lock (lock_Object)
                ImageDownloadQueue.Push(InventoryPk);
        }

        private Task<bool> NetworkOnline(string domain)
        {
            return this.Services.Network.IsNetworkActive(domain);
        }

        /// <summary>
        /// Loops until mKillEngine is set. Each pass sleeps 100 ms and then dispatches every queued
        /// key to DownloadImage on the thread pool.
        /// </summary>
        private void Run()
        {
            while (!mKillEngine)
            {
                int i = 10;
                while (i > 0)
                {
                    i--;
                    Thread.Sleep(100);
                    while(ImageDownloadQueue.Count > 0)
                    {
                        lock (lock_Object)
                        {
                            // Pop runs inside the lock so that it does not interleave with a push
                            // from CacheInventoryImage.
                            var item = ImageDownloadQueue.Pop();
                            ThreadPool.QueueUserWorkItem(new WaitCallback(DownloadImage), item);
                        }
                    }
                    break;
                }
            }
        }

        private void DownloadImage(object inventoryPK)
        {
            var req = new AIMSiRestClient.RestRequestModels.GetImage((long)inventoryPK);
            // The reply is handled in the callback, which checks for a response that has at least
            // one image.
            Services.MobileRestClient.GetImage(req, (queue, response) =>
            {
                if (response != null && response.Images != null && response.Images.Count > 0)
                    foreach (ImageInfo image in response.Images)
                    {
                        if (image.Url.IsNotEmpty() && image.ImageStream.IsNotEmpty())
                        {
                        }
                    }
            });
        }
    }
}
