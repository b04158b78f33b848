/*
 * Keeps RaldevexCacheYear rows behind a connection that the constructor opens, where the table is
 * also created and any SQLiteException is rethrown. Each public method after that takes the static
 * lock and turns an SQLiteException into 0 or null. Because C# locks are re-entrant, these methods
 * can call one another while holding the lock. In lookups and deletes, a Year argument below
 * raldevex_settings.MOBILE_PLAN_MIN_YEAR is replaced with the current year, while SaveItem refuses
 * such items instead. Saving is an upsert on the year, key and member triple. Deletes go by
 * primary key, either one row or every match of a filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

using System.Linq;
using SQLite;

namespace CaltaVan
{
    /// <summary>
    /// The same cache as RaldevexCacheLocalDB, but keyed by (Year, Cache_key, MemberNo), in its own
    /// file with its own lock.
    /// </summary>
    public class RaldevexCacheYearLocalDB
    {
        #region "init"

        /// <summary>
        /// This lock is static and shared by all instances. SaveItem's lookup and the Delete
        /// methods re-enter it from the same thread without waiting.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Set once by the constructor and used by every query in this class.
        /// </summary>
        SQLiteConnection databaseRaldevexCacheYear;


        public RaldevexCacheYearLocalDB()
        {
            try
            {
                // Opening the connection creates the file if it is absent, and CreateTable leaves
                // the rows of an existing table in place.
                this.databaseRaldevexCacheYear = new SQLiteConnection(DatabasePath);
                this.databaseRaldevexCacheYear.CreateTable<RaldevexCacheYear>();
            }
            catch (SQLiteException)
            {
                // No store is made, and the next use tries again.
                databaseRaldevexCacheYear = null;
                throw;
            }
        }
        private string DatabasePath
        {
            get
            {
                return raldevex_common.getPath_filename_crossPlatform("RaldevexCacheYear2SQLite.db3");
            }
        }

        public int GetMaxID()
        {
            lock (locker)
            {
                try
                {


                    // Returns the highest id, or 0 for an empty table or an error; for example,
                    // ids 2 and 5 give 5. SaveItem adds one to this value for each new row.
                    var item_maxid = this.databaseRaldevexCacheYear.Table<RaldevexCacheYear>().OrderByDescending(x => x.id).Take(1).FirstOrDefault();

                    if (item_maxid != null) { return item_maxid.id; }


                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }

        #endregion

        public RaldevexCacheYear GetItem_byYearCachkeyMemberNo(int Year, string Cache_key, string MemberNo)
        {
            lock (locker)
            {
                // A Year below the minimum, such as 0 from an unset int, becomes the current year.
                // So GetItem_byYearCachkeyMemberNo(0, "k", "m") reads this year's row for that key
                // and member.
                if (Year < raldevex_settings.MOBILE_PLAN_MIN_YEAR) { Year = DateTime.Now.Year; }
                try
                {

                    // If several rows match, this returns the first one the query yields, or null
                    // when none match or the query fails.
                    return this.databaseRaldevexCacheYear.Table<RaldevexCacheYear>().FirstOrDefault(x => x.Year == Year && x.Cache_key == Cache_key && x.MemberNo == MemberNo);

                }
                catch (SQLiteException)
                {
                }

                return null;
            }
        }
        public IEnumerable<RaldevexCacheYear> GetItems_byMemberNo(string MemberNo)
        {
            lock (locker)
            {
                try
                {
                    // Run here, inside the lock and the catch; ordered by Year, then Cache_key.
                    return this.databaseRaldevexCacheYear.Table<RaldevexCacheYear>().Where(x => x.MemberNo == MemberNo).OrderBy(x => x.Year).ThenBy(x => x.Cache_key).ToList();
                }
                catch (SQLiteException)
                {
                }
                // Also reached when the query throws, so callers get null rather than an empty
                // list.
                return null;


            }
        }

        public IEnumerable<RaldevexCacheYear> GetItems_byYearMemberNo(int Year, string MemberNo)
        {
            lock (locker)
            {
                if (Year < raldevex_settings.MOBILE_PLAN_MIN_YEAR) { Year = DateTime.Now.Year; }
                try
                {
                    // Every row here shares the one Year, so in effect the result is in Cache_key
                    // order.
                    return this.databaseRaldevexCacheYear.Table<RaldevexCacheYear>().Where(x => x.Year == Year && x.MemberNo == MemberNo).OrderBy(x => x.Year).ThenBy(x => x.Cache_key).ToList();
                }
                catch (SQLiteException)
                {
                }
                return null;
            }
        }
        public IEnumerable<RaldevexCacheYear> GetItems_byCachkeyMemberNo(string Cache_key, string MemberNo)
        {
            lock (locker)
            {
                try
                {
                    // Returns this pair's row for every year, with the earliest year first.
                    return this.databaseRaldevexCacheYear.Table<RaldevexCacheYear>().Where(x => x.Cache_key == Cache_key && x.MemberNo == MemberNo).OrderBy(x => x.Year).ThenBy(x => x.Cache_key).ToList();
                }
                catch (SQLiteException)
                {
                }
                return null;
            }
        }

        public int SaveItem(RaldevexCacheYear item)
        {

            lock (locker)
            {

                // An item whose Year is below the minimum returns 0 and writes nothing; unlike the
                // lookups, it is not moved to the current year. A null or empty key or MemberNo is
                // refused too, as is a null value, though an empty value passes.
                if (item != null && item.Year >= raldevex_settings.MOBILE_PLAN_MIN_YEAR && !string.IsNullOrEmpty(item.Cache_key) && !string.IsNullOrEmpty(item.MemberNo) && item.Cache_value != null)
                {

                    try
                    {
                        // The Year has already passed the guard, so the lookup uses it as given
                        // and does not replace it.
                        var item_saved = App.DatabaseRaldevexCacheYear.GetItem_byYearCachkeyMemberNo(item.Year, item.Cache_key, item.MemberNo);

                        if (item_saved != null)
                        {
                            // Only the value is copied onto the stored row; the caller's item
                            // keeps its own id and fields.
                            item_saved.Cache_value = item.Cache_value;

                        }
                        else
                        {
                            // With no stored row, the caller's own object is saved, and its id and
                            // CreateDate are written into it.
                            item_saved = item;
                        }




                        // An id below 1 counts as unsaved. For example, if the highest id is 40,
                        // the new row gets id 41.
                        if (null != item_saved && item_saved.id < 1)
                        {
                            int newid = this.GetMaxID() + 1;
                            item_saved.id = newid;
                        }

                        // The timestamp is refreshed on every save, whether it updates a row or
                        // inserts one.
                        item_saved.CreateDate = DateTime.Now;



                        // InsertOrReplace replaces the row with this id or inserts a new one, and
                        // returns the number of rows written.
                        return this.databaseRaldevexCacheYear.InsertOrReplace(item_saved);
                    }
                    catch (SQLiteException)
                    {
                    }
                }

                return 0;


            }
        }

        public int DeleteItem(RaldevexCacheYear item)
        {

            lock (locker)
            {
                try
                {
                    if (item != null)
                    {
                        // Deletes by primary key alone; the item's Year, key and member play no
                        // part.
                        return this.databaseRaldevexCacheYear.Delete<RaldevexCacheYear>(item.id);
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
                    // The member's rows across all years are already read into a list before the
                    // deletes begin.
                    IEnumerable<RaldevexCacheYear> items = GetItems_byMemberNo(MemberNo);
                    items.ToList().ForEach(item =>
                    {
                        var result = this.databaseRaldevexCacheYear.Delete<RaldevexCacheYear>(item.id);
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

        public int DeleteItems_byYearMemberNo(int Year, string MemberNo)
        {

            lock (locker)
            {
                // A Year below the minimum becomes the current year, so passing 0 removes this
                // year's rows for the member.
                if (Year < raldevex_settings.MOBILE_PLAN_MIN_YEAR) { Year = DateTime.Now.Year; }
                try
                {
                    int result_counter = 0;
                    IEnumerable<RaldevexCacheYear> items = GetItems_byYearMemberNo(Year, MemberNo);
                    items.ToList().ForEach(item =>
                    {
                        var result = this.databaseRaldevexCacheYear.Delete<RaldevexCacheYear>(item.id);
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
                    // Matches this key across every member and year, and ToList reads all the
                    // matches before the first delete.
                    IEnumerable<RaldevexCacheYear> items = (from p in this.databaseRaldevexCacheYear.Table<RaldevexCacheYear>() where p.Cache_key == Cachekey orderby p.MemberNo select p);
                    items.ToList().ForEach(item =>
                    {
                        var result = this.databaseRaldevexCacheYear.Delete<RaldevexCacheYear>(item.id);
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

        public int DeleteItems_byCachekeyMemberNo(string Cachekey, string MemberNo)
        {
            lock (locker)
            {
                try
                {
                    int result_counter = 0;
                    // Removes this key and member pair from every year, adding up the row counts;
                    // two years give 2.
                    IEnumerable<RaldevexCacheYear> items = GetItems_byCachkeyMemberNo(Cachekey, MemberNo);
                    items.ToList().ForEach(item =>
                    {
                        var result = this.databaseRaldevexCacheYear.Delete<RaldevexCacheYear>(item.id);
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

        public int DeleteItem_byYearCachkeyMemberNo(int Year, string Cache_key, string MemberNo)
        {

            lock (locker)
            {
                // The Year is replaced here before GetItem_byYearCachkeyMemberNo is called, so
                // both use the same year.
                if (Year < raldevex_settings.MOBILE_PLAN_MIN_YEAR) { Year = DateTime.Now.Year; }
                try
                {

                    var item = GetItem_byYearCachkeyMemberNo(Year, Cache_key, MemberNo);
                    if (item != null)
                    {
                        // Removes only the one row found. If duplicates exist for the triple, the
                        // others stay.
                        return this.databaseRaldevexCacheYear.Delete<RaldevexCacheYear>(item.id);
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
                    // Removes every row from every year but keeps the table, and returns the count
                    // removed.
                    return this.databaseRaldevexCacheYear.DeleteAll<RaldevexCacheYear>();
                }
                catch (SQLiteException)
                {
                }

                return 0;
            }
        }


    }




}
