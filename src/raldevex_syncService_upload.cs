/*
 * Calls uploadAll_sending_activityAsync, either once or on a repeating Xamarin.Forms timer. When
 * the returned value is above 0, it reloads the pending data in the stats view model and starts a
 * one-off stats sync. The timer tick and the one-off run each check their own enable setting and
 * take the static semaphore before calling SyncUpload. SyncUpload starts the upload and returns 0
 * at once, and its result is handled in continuations.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CaltaVan
{
    public class raldevex_syncService_upload
    {
        /// <summary>
        /// Static, so all instances see one flag. It is set false only by a tick that finds the
        /// timer setting off.
        /// </summary>
        private static bool isSyncTimer_Running = false;
        /// <summary>
        /// One slot shared by all instances, so timer and one-off runs never start uploads at the
        /// same time.
        /// </summary>
        private static SemaphoreSlim sync_semaphore = new SemaphoreSlim(1, 1);
        public static bool IsSyncTimer_Running
        {
            get
            {
                return isSyncTimer_Running;
            }//end get
        }
        public raldevex_syncService_upload() { }

        public int SyncUpload()
        {
            // Nothing is uploaded without a current employee and a connection.
            if (raldevex_auth.CurrentEmployee == null || App.connectivity_is_connected == false)
            {
                return 0;
            }

            var uploadTask = App.Raldevex_Auth.uploadAll_sending_activityAsync();

            uploadTask.ContinueWith((task) =>
            {                
                // For example, a result of 2 reloads the pending view and chains a stats sync, so
                // the counts reflect the upload. A result of 0 does neither.
                if (task.Result > 0)
                {                  
                    App.StatsViewModel.reload_pending();
                    App.Raldevex_SyncService_stats_goals.StartSyncOnce_stats();
                }//fi
                return task.Result;
            }, TaskContinuationOptions.NotOnFaulted);

            uploadTask.ContinueWith((task) =>
            {
                // Reading the exception only marks it as observed.
                var error = task.Exception.InnerException;
              
            }, TaskContinuationOptions.OnlyOnFaulted);

            // Always 0, because the uploaded count exists only inside the continuation.
            return 0;
        }//end func

        private bool SyncUpload_Timer()
        {
            // Returning false here ends the Device timer, so turning the setting off stops it at
            // the next tick.
            if (raldevex_settings.ENABLED_SYNCSERVICE_UPLOAD_TIMER == false)
            {
                isSyncTimer_Running = false;
                return false; //stream stop
            }
            isSyncTimer_Running = true;

            // A failed upload is swallowed, and the tick returns true, so the timer continues.
            sync_semaphore.Wait();
            try
            {
                SyncUpload();
            }
            catch (Exception)
            {

            }
            finally
            {
                sync_semaphore.Release();
            }

            return true; //stream continue
        }//end func

        //async timer on main thread
        public void SyncTimer()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_UPLOAD_TIMER == false)
            {
                return;
            }
            isSyncTimer_Running = true;

            // The interval comes from the three upload settings; for example, 0, 5 and 0 gives a
            // tick every 5 minutes, starting one interval after the timer is created.
            Device.StartTimer(new TimeSpan(raldevex_settings.SYNCSERVICE_UPLOAD_TIMER_HOURS,
                                           raldevex_settings.SYNCSERVICE_UPLOAD_TIMER_MINUTES,
                                           raldevex_settings.SYNCSERVICE_UPLOAD_TIMER_SECONDS),
                              SyncUpload_Timer);
        }//end func

        public void StartSyncTimer()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_UPLOAD_TIMER == false)
            {
                return;
            }
            isSyncTimer_Running = true;

            // Runs SyncTimer on the default thread-pool scheduler without attaching child tasks.
            Task.Factory.StartNew(() => SyncTimer(),
                      CancellationToken.None,
                      TaskCreationOptions.DenyChildAttach,
                      TaskScheduler.Default);
        }//end func


        private int SyncOnce()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_UPLOAD_ONCE == false)
            {
                return 0;
            }

            // Blocks until a running tick has started its upload, so runs never overlap.
            sync_semaphore.Wait();
            try
            {
                return SyncUpload();
            }
            catch (Exception)
            {
                
            }
            finally
            {
                sync_semaphore.Release();
            }

            return 0;
        }        

        public void StartSyncOnce_upload()
        {
            // Checked before scheduling, so a disabled one-off upload queues no task.
            if (raldevex_settings.ENABLED_SYNCSERVICE_UPLOAD_ONCE == false)
            {
                return;
            }
            Task.Factory.StartNew(() => SyncOnce(),
                      CancellationToken.None,
                      TaskCreationOptions.DenyChildAttach,
                      TaskScheduler.Default);
        }//end func
    }
}
