/*
 * Runs the web AToken check, either once or on a repeating Xamarin.Forms timer. The timer tick and
 * the one-off run each check their own enable setting, take the static semaphore and call
 * Sync_authAToken. Sync_authAToken starts the check and returns at once. A continuation then
 * clears the current employee on the main thread when the answer is ATOKEN_INVALID, or starts a
 * one-off stats sync when the answer is ATOKEN_VALID.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CaltaVan
{
    public class raldevex_syncService_authAToken
    {
        /// <summary>
        /// Static and shared by all instances. It is set true when a timer is started, and set
        /// false only when a tick finds the timer setting off.
        /// </summary>
        private static bool isSyncTimer_Running = false;
        /// <summary>
        /// A single slot, so a timer tick and a one-off run of this service never start a check at
        /// the same time.
        /// </summary>
        private static SemaphoreSlim sync_semaphore = new SemaphoreSlim(1, 1);
        public static bool IsSyncTimer_Running
        {
            get
            {
                return isSyncTimer_Running;
            }//end get
        }

        public raldevex_syncService_authAToken() { }

        public string Sync_authAToken()
        {
            if (raldevex_auth.CurrentEmployee == null || App.connectivity_is_connected == false)
            {
                return string.Empty;
            }

            // The result is handled only in the continuations below. The semaphore held by the
            // callers covers starting the request, not waiting for it.
            var tokenTask = App.Raldevex_Auth.webAuth_ATokenAsync();

            tokenTask.ContinueWith((task) =>
            {
                // Clearing the employee is sent to the main thread, since the continuation runs
                // off the UI thread.
                if (task.Result == "ATOKEN_INVALID")
                {
                    //log off with force
                    Device.BeginInvokeOnMainThread(() =>
                    {
                    App.Raldevex_Auth.Clear_CurrentEmployee();
                    });
                }//fi
                else if (task.Result == "ATOKEN_VALID")
                {
                    App.Raldevex_SyncService_stats_goals.StartSyncOnce_stats();
                }//fi
                return task.Result;
            }, TaskContinuationOptions.NotOnFaulted);

            tokenTask.ContinueWith((task) =>
            {
                // Reading the exception marks it as observed. Nothing else is done with it.
                var error = task.Exception.InnerException;
            }, TaskContinuationOptions.OnlyOnFaulted);

            // Always empty, because the token answer arrives later in the continuation.
            return string.Empty;
        }//end func

        private bool Sync_authAToken_Timer()
        {
            // Checked on every tick. Returning false tells Device.StartTimer to stop, so turning
            // the setting off ends the timer at its next tick.
            if (raldevex_settings.ENABLED_SYNCSERVICE_AUTHATOKEN_TIMER == false)
            {
                isSyncTimer_Running = false;
                return false; //stream stop
            }
            isSyncTimer_Running = true;

            // Any exception is discarded, and the tick still returns true, so one failed check
            // does not stop the timer.
            sync_semaphore.Wait();
            try
            {
                Sync_authAToken();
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

        public void SyncTimer()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_AUTHATOKEN_TIMER == false)
            {
                return;
            }
            isSyncTimer_Running = true;

            // The interval is built from hours, minutes and seconds; for example, 0, 30 and 0
            // gives a tick every 30 minutes. The first tick comes one interval after the start.
            Device.StartTimer(new TimeSpan(raldevex_settings.SYNCSERVICE_AUTHATOKEN_TIMER_HOURS,
                                           raldevex_settings.SYNCSERVICE_AUTHATOKEN_TIMER_MINUTES,
                                           raldevex_settings.SYNCSERVICE_AUTHATOKEN_TIMER_SECONDS),
                              Sync_authAToken_Timer);
        }//end func

        public void StartSyncTimer()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_AUTHATOKEN_TIMER == false)
            {
                return;
            }
            isSyncTimer_Running = true;

            // Schedules SyncTimer on the default thread-pool scheduler, and DenyChildAttach keeps
            // tasks started inside it from attaching as children.
            Task.Factory.StartNew(() => SyncTimer(),
                      CancellationToken.None,
                      TaskCreationOptions.DenyChildAttach,
                      TaskScheduler.Default);
        }//end func

        private string SyncOnce()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_AUTHATOKEN_ONCE == false)
            {
                return string.Empty;
            }

            sync_semaphore.Wait();
            try
            {
                return Sync_authAToken();
            }
            catch (Exception)
            {

            }
            finally
            {
                sync_semaphore.Release();
            }

            return string.Empty;
        }//end func

        public void StartSyncOnce_authAToken()
        {
            // The setting is checked here as well as in SyncOnce, so no task is queued at all when
            // the one-off run is off.
            if (raldevex_settings.ENABLED_SYNCSERVICE_AUTHATOKEN_ONCE == false)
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
