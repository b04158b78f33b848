/*
 * Wraps one SQLite connection to a file of RaldevexCache rows, which are looked up by the
 * Cache_key and MemberNo pair. The constructor opens the file and creates the table, and it
 * rethrows any failure. Each public method after that takes the static lock and turns an
 * SQLiteException into 0 or null. C# locks are re-entrant on one thread, so these methods can call
 * each other while holding the lock, as SaveItem does with GetMaxID. SaveItem works as an upsert:
 * it reuses the stored row for the same pair, or numbers a new row from the highest id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

using System.Linq;
using SQLite;

namespace CaltaVan
{
    public class RaldevexCacheLocalDB
    {
        #region "init"

        /// <summary>
        /// Static, so all instances share it, which matters because SaveItem goes through
        /// App.DatabaseRaldevexCache, not this instance.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// The constructor sets this once, and every query in this class runs on it.
        /// </summary>
        SQLiteConnection databaseRaldevexCache;


        public RaldevexCacheLocalDB()
        {
            try
            {
                // Opening the connection creates the file if it is absent. CreateTable on an
                // existing table leaves its rows in place, so this runs on every construction.
                this.databaseRaldevexCache = new SQLiteConnection(DatabasePath);
                this.databaseRaldevexCache.CreateTable<RaldevexCache>();
            }
            catch (SQLiteException)
            {
                // No store is made, and the error goes to the caller; the next use tries again.
                databaseRaldevexCache = null;
                throw;
            }
        }
        private string DatabasePath
        {
            get
            {
                return raldevex_common.getPath_filename_crossPlatform("RaldevexCache2SQLite.db3");
            }
        }

        public int GetMaxID()
        {
            lock (locker)
            {
                try
                {


                    // Finds the highest id by sorting descending and taking one row; for example,
                    // ids 3, 9 and 12 give 12. An empty table or an error gives 0, so the first id
                    // that SaveItem hands out is 1.
                    var item_maxid = this.databaseRaldevexCache.Table<RaldevexCache>().OrderByDescending(x => x.id).Take(1).FirstOrDefault();

                    if (item_maxid != null) { return item_maxid.id; }


                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }

        #endregion

        public RaldevexCache GetItem_byCachkeyMemberNo(string Cache_key, string MemberNo)
        {
            lock (locker)
            {
                try
                {
                    // If several rows match, this returns whichever one the query yields first. It
                    // returns null when no row matches or when the query fails.
                    return this.databaseRaldevexCache.Table<RaldevexCache>().FirstOrDefault(x => x.Cache_key == Cache_key && x.MemberNo == MemberNo);

                }
                catch (SQLiteException)
                {
                }

                return null;
            }
        }
        public IEnumerable<RaldevexCache> GetItems_byMemberNo(string MemberNo)
        {
            lock (locker)
            {
                try
                {
                    // The query runs here, inside the lock and the catch; null when it fails.
                    return this.databaseRaldevexCache.Table<RaldevexCache>().Where(x => x.MemberNo == MemberNo).OrderBy(x => x.Cache_key).ToList();
                }
                catch (SQLiteException)
                {
                }
                return null;


            }
        }

        public int SaveItem(RaldevexCache item)
        {

            lock (locker)
            {

                // A null item, an empty key or MemberNo, or a null value saves nothing and returns
                // 0. An empty Cache_value still passes, because only null is refused.
                if (item != null && !string.IsNullOrEmpty(item.Cache_key) && !string.IsNullOrEmpty(item.MemberNo) && item.Cache_value != null)
                {

                    try
                    {
                        // GetItem_byCachkeyMemberNo takes the same static lock, and C# locks are
                        // re-entrant, so this nested call on the same thread does not wait.
                        var item_saved = App.DatabaseRaldevexCache.GetItem_byCachkeyMemberNo(item.Cache_key, item.MemberNo);

                        if (item_saved != null)
                        {
                            // Only the value is copied onto the stored row, so the caller's item
                            // keeps its own id and fields.
                            item_saved.Cache_value = item.Cache_value;

                        }
                        else
                        {
                            item_saved = item;
                        }




                        // An id below 1 counts as unsaved. For example, if the highest id is 12,
                        // the new row gets id 13.
                        if (null != item_saved && item_saved.id < 1)
                        {
                            int newid = this.GetMaxID() + 1;
                            item_saved.id = newid;
                        }

                        item_saved.CreateDate = DateTime.Now;



                        // sqlite-net's InsertOrReplace works by primary key: it replaces the row
                        // with that id or inserts a new one. It returns the number of rows
                        // written.
                        return this.databaseRaldevexCache.InsertOrReplace(item_saved);
                    }
                    catch (SQLiteException)
                    {
                    }
                }

                return 0;


            }
        }

        public int DeleteItem(RaldevexCache item)
        {

            lock (locker)
            {
                try
                {
                    if (item != null)
                    {
                        // Deletes by primary key alone, so the item's other fields play no part.
                        // It returns 0 when no row has that id.
                        return this.databaseRaldevexCache.Delete<RaldevexCache>(item.id);
                    }
                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }

        public int DeleteItems_byMemberNo(string MemberNo)
        {

            lock (locker)
            {
                try
                {
                    int result_counter = 0;
                    // The matching rows are already read into a list before any delete runs. Each
                    // delete adds its row count, so three matches give 3.
                    IEnumerable<RaldevexCache> items = GetItems_byMemberNo(MemberNo);
                    items.ToList().ForEach(item =>
                    {
                        var result = this.databaseRaldevexCache.Delete<RaldevexCache>(item.id);
                        result_counter += result;
                    });





                    return result_counter;
                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }
        public int DeleteItems_byCachekey(string Cachekey)
        {
            lock (locker)
            {
                try
                {
                    int result_counter = 0;
                    // Matches this Cache_key for every member. ToList reads all the matches before
                    // the first delete.
                    IEnumerable<RaldevexCache> items = (from p in this.databaseRaldevexCache.Table<RaldevexCache>() where p.Cache_key == Cachekey orderby p.MemberNo select p);
                    items.ToList().ForEach(item =>
                    {
                        var result = this.databaseRaldevexCache.Delete<RaldevexCache>(item.id);
                        result_counter += result;
                    });

                    return result_counter;
                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }

        public int DeleteItem_byCachkeyMemberNo(string Cache_key, string MemberNo)
        {

            lock (locker)
            {
                try
                {

                    var item = GetItem_byCachkeyMemberNo(Cache_key, MemberNo);
                    if (item != null)
                    {
                        return this.databaseRaldevexCache.Delete<RaldevexCache>(item.id);
                    }
                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }


        public int DeleteAll()
        {
            lock (locker)
            {
                try
                {
                    // Removes every row but keeps the table, and returns how many rows went.
                    return this.databaseRaldevexCache.DeleteAll<RaldevexCache>();
                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }







    }




}
