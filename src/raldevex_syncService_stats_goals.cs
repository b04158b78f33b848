/*
 * Requests goal statistics through webAuth_statsGoalsAsync and reloads the stats view model when
 * the returned value is above 0. It runs either once or on a repeating Xamarin.Forms timer. The
 * timer tick and the one-off run each check their own enable setting and take the static semaphore
 * before calling SyncStats. SyncStats starts the request and returns 0 at once. The upload and
 * token services also start this sync after their own work.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CaltaVan
{
    public class raldevex_syncService_stats_goals
    {
        /// <summary>
        /// Shared by all instances. It turns false only when a tick finds the timer setting off.
        /// </summary>
        private static bool isSyncTimer_Running = false;
        /// <summary>
        /// A single slot keeps a timer tick and a one-off run from starting a request at the same
        /// time.
        /// </summary>
        private static SemaphoreSlim sync_semaphore = new SemaphoreSlim(1, 1);
        public static bool IsSyncTimer_Running
        {
            get
            {
                return isSyncTimer_Running;
            }//end get
        }
        public raldevex_syncService_stats_goals() { }

        public int SyncStats()
        {
            // With no current employee or no connection, no request is made.
            if (raldevex_auth.CurrentEmployee == null || App.connectivity_is_connected == false)
            {
                return 0;
            }

            var statsTask = App.Raldevex_Auth.webAuth_statsGoalsAsync();   

            // A result of, say, 4 triggers reload_stats_goals, while 0 or a negative value leaves
            // the view model as it is.
            statsTask.ContinueWith((task) =>
            {
                //success
                if (task.Result > 0)
                {
                    App.StatsViewModel.reload_stats_goals();
                }//fi
                return task.Result;
            }, TaskContinuationOptions.NotOnFaulted);

            statsTask.ContinueWith((task) =>
            {
                // Reading the exception only marks it as observed.
                var error = task.Exception.InnerException;            
            }, TaskContinuationOptions.OnlyOnFaulted);

            // Always 0, because the real count is known only in the continuation.
            return 0;
        }//end func

        private bool SyncStats_Timer()
        {
            // Returning false stops the Device timer, so the setting is read again on each tick.
            if (raldevex_settings.ENABLED_SYNCSERVICE_STATS_GOALS_TIMER == false)
            {
                isSyncTimer_Running = false;
                return false; //stream stop
            }
            isSyncTimer_Running = true;

            // Exceptions are dropped and the tick returns true, so the timer keeps running after a
            // failure.
            sync_semaphore.Wait();
            try
            {
                SyncStats();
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
            if ( raldevex_settings.ENABLED_SYNCSERVICE_STATS_GOALS_TIMER == false)
            {
                return;
            }
            isSyncTimer_Running = true;

            // The interval comes from three settings; for example, 1, 0 and 0 gives one tick per
            // hour, with the first tick one hour after the start.
            Device.StartTimer(new TimeSpan(raldevex_settings.SYNCSERVICE_STATS_GOALS_TIMER_HOURS,
                                           raldevex_settings.SYNCSERVICE_STATS_GOALS_TIMER_MINUTES,
                                           raldevex_settings.SYNCSERVICE_STATS_GOALS_TIMER_SECONDS),
                              SyncStats_Timer);
        }//end func

        public void StartSyncTimer()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_STATS_GOALS_TIMER == false)
            {
                return;
            }
            isSyncTimer_Running = true;

            // Runs SyncTimer on the default thread-pool scheduler. DenyChildAttach stops inner
            // tasks from attaching as children.
            Task.Factory.StartNew(() => SyncTimer(),
                      CancellationToken.None,
                      TaskCreationOptions.DenyChildAttach,
                      TaskScheduler.Default);
        }//end func


        private void SyncOnce()
        {
            if (raldevex_settings.ENABLED_SYNCSERVICE_STATS_GOALS_ONCE == false)
            {
                return;
            }

            // Waits for a timer tick that is already starting a request, so one-off calls queue up
            // instead of overlapping.
            sync_semaphore.Wait();
            try
            {
                SyncStats();
            }
            catch (Exception)
            {

            }
            finally
            {
                sync_semaphore.Release();
            }
        }//end func

        public void StartSyncOnce_stats()
        {
            // Checked before scheduling, so a disabled one-off sync never queues a task.
            if (raldevex_settings.ENABLED_SYNCSERVICE_STATS_GOALS_ONCE == false)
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
