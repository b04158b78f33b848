/*
 * Stores GoalActivity rows in a SQLite file named from org_ID, and reads, saves and deletes them
 * by id or by id_parent. The constructor opens the connection and creates the table, so the data
 * methods need an instance whose constructor succeeded. Each data method takes one static lock
 * before it touches the connection. The data methods catch SQLiteException and return null or 0
 * instead of throwing it. A static dictionary maps activity type codes to labels for selection
 * lists.
 */
using SQLite;
using System.Collections.Generic;
using System.Linq;


namespace CaltaVan
{
    public class ActivityLocalDB
    {
        /// <summary>
        /// Each instance opens its own connection, but the lock is static, so every instance in the
        /// process waits on the same lock.
        /// </summary>
        private SQLite.SQLiteConnection databaseActivity;
        private string DatabasePath
        {
            get
            {
                // The file name is org_ID followed by a fixed suffix, so each org_ID value gets a
                // separate file.
                return raldevex_common.getPath_filename_crossPlatform(raldevex_settings.org_ID + "goalActivitySQLite.db3");
            }//end get
        }
        private static object locker = new object();
        /// <summary>
        /// Key -1 holds the default selection text, and keys 1 to 5 hold the named types. Callers
        /// read it through activityActivityTypeDict.
        /// </summary>
        private static IReadOnlyDictionary<int, string> activityActivityTypeDictionary = new Dictionary<int, string>()
            {
            { -1, raldevex_settings.GOAL_ACTIVITY_TYPE_SELECTION_DEFAULT},
            {1,"Live program" },
            {2,"Self-study program" },
            {3,"Reading materials" },
            {4,"Workplace learning" },
            {5,"Other" },

            };
        public static IReadOnlyDictionary<int, string> activityActivityTypeDict
        {
            get
            {
                return activityActivityTypeDictionary;
            }
        }
        public ActivityLocalDB()
        {
            try
            {
                databaseActivity = new SQLiteConnection(DatabasePath);
                // sqlite-net's CreateTable keeps an existing table and its rows, so reopening the
                // file does not lose stored activities.
                databaseActivity.CreateTable<GoalActivity>();
            }
            catch (SQLiteException ex)
            {
                //error: no store is made, and the next use tries again
                throw;
            }
        }//end ctor

        //get all goalActivities with a specific id_parent
        public IEnumerable<GoalActivity> GetItems_ByParentId(int id_parent)
        {
            lock (locker)
            {
                try
                {
                    // The query runs here, inside the lock and the catch.
                    return databaseActivity.Table<GoalActivity>().Where(x => x.id_parent == id_parent).OrderBy(x => x.id).ToList();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                // Reached only after a SQLiteException was swallowed, so callers get null here
                // rather than an empty list.
                return null;
            }
        }//end func

        //get specific goalActivity
        public GoalActivity GetItem(int id)
        {
            lock (locker)
            {
                try
                {
                    return databaseActivity.Table<GoalActivity>().FirstOrDefault(x => x.id == id);
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }//end func

        //save goalActivity
        public int SaveItem(GoalActivity item)
        {
            lock (locker)
            {
                // A string length is never negative, so any non-null MemberNo passes, including
                // the empty string. A null MemberNo skips the save, and the method returns 0.
                if (item.MemberNo != null && item.MemberNo.Length >= 0)
                {
                    try
                    {
                        // An id of 0 marks an unsaved row. For a non-zero id the row is updated
                        // and the id is returned; Insert instead returns the count of rows added,
                        // which is 1 on success, not the new id.
                        if (item.id != 0)
                        {
                            databaseActivity.Update(item);
                            return item.id;
                        }
                        else
                        {
                            return databaseActivity.Insert(item);
                        }
                    }
                    catch (SQLiteException ex)
                    {
                        //error
                    }
                }
            }
            return 0;
        }//end func

        //delete goalActivity (by id)
        public int DeleteItem(int id)
        {
            lock (locker)
            {
                try
                {
                    // Deletes by primary key and returns the count of rows removed, which is 0
                    // when no row has that id.
                    return databaseActivity.Delete<GoalActivity>(id);
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return 0;
            }
        }//end func

        //delete all goalActivity of a specific id_parent
        public int DeleteItems_ByParentId(int id_parent)
        {
            int result_counter = 0;

            // GetItems_ByParentId takes this same lock again on the same thread. Monitor locks are
            // reentrant, so that call does not block, and the read and the deletes run as one
            // locked step.
            lock (locker)
            {
                try
                {
                    (GetItems_ByParentId(id_parent))
                        .ToList()
                        .ForEach(item =>
                        {
                            int result = databaseActivity.Delete<GoalActivity>(item.id);
                            // Adds each Delete result to the total, so three child rows deleted
                            // one by one give 3.
                            result_counter += result;
                        });

                    return result_counter;
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return 0;
            }
        }//end func
    }//end class
}
