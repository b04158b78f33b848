/*
 * Keeps EmpCycle rows in a SQLite file named from org_ID, and reads and deletes them per member or
 * for the whole table. Callers can ask for the highest id, for all cycles of one member, or for
 * the newest cycle of the FULL or REIN type by CreateDate. Saves go through InsertOrReplace, so
 * the primary key alone decides whether a row is added or overwritten. All database work runs
 * under one static lock. A SQLiteException ends as null or 0.
 */
using SQLite;
using System.Collections.Generic;
using System.Linq;


namespace CaltaVan
{
    public class EmpCycleLocalDB
    {
        private SQLite.SQLiteConnection databaseEmpCycle;

        private string DatabasePath
        {
            get
            {
                return raldevex_common.getPath_filename_crossPlatform(raldevex_settings.org_ID + "empCycleSQLite.db3");
            }//end get
        }
        /// <summary>
        /// The lock is static, so all instances queue behind one another even though each has its
        /// own connection.
        /// </summary>
        private static object locker = new object();
        public EmpCycleLocalDB()
        {
            try
            {
                databaseEmpCycle = new SQLiteConnection(DatabasePath);
                databaseEmpCycle.CreateTable<EmpCycle>();
            }
            catch (SQLiteException ex)
            {
                //error: no store is made, and the next use tries again
                throw;
            }
        }

        //gets max id
        public int GetMaxID()
        {
            lock (locker)
            {
                try
                {
                    // Sorts by id in descending order and keeps the first row. With ids 3, 7 and 5
                    // the result is 7, and an empty table gives 0.
                    var item = databaseEmpCycle.Table<EmpCycle>().OrderByDescending(x => x.id).Take(1).FirstOrDefault();

                    if (item != null)
                    {
                        return item.id;
                    }
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return 0;
            }
        }

        //returns all
        public IEnumerable<EmpCycle> GetItems_byMemberNo(string MemberNo)
        {
            // A null or empty MemberNo returns null without touching the database, which is also
            // what callers get after an error.
            if (string.IsNullOrEmpty(MemberNo))
            {
                return null;
            }

            lock (locker)
            {
                try
                {
                    // Sorted by cycle type, then by id; the query runs here, inside the lock and
                    // the catch.
                    return databaseEmpCycle.Table<EmpCycle>().Where(x => x.MemberNo == MemberNo)
                                                        .OrderBy(x => x.CycleType)
                                                        .ThenBy(x => x.id)
                                                        .ToList();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }//end func

        public EmpCycle GetLatestItem_byMemberNo_FULL(string MemberNo)
        {
            if (string.IsNullOrEmpty(MemberNo))
            {
                return null;
            }

            lock (locker)
            {
                try
                {

                    // Filters to this member's FULL cycles and keeps the one with the latest
                    // CreateDate. It returns null when the member has none.
                    return databaseEmpCycle.Table<EmpCycle>().Where(x => x.MemberNo == MemberNo && x.CycleType == raldevex_settings.CYCLETYPE_FULL)
                                                        .OrderByDescending(x => x.CreateDate)                                                     
                                                        .Take(1)
                                                        .FirstOrDefault();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }//end func

        public EmpCycle GetLatestItem_byMemberNo_REIN(string MemberNo)
        {
            if (string.IsNullOrEmpty(MemberNo))
            {
                return null;
            }

            lock (locker)
            {
                try
                {
                        // Same as the FULL lookup, but for REIN cycles.
                        return databaseEmpCycle.Table<EmpCycle>().Where(x => x.MemberNo == MemberNo && x.CycleType == raldevex_settings.CYCLETYPE_REIN)
                                                                .OrderByDescending(x => x.CreateDate)
                                                                .Take(1)
                                                                .FirstOrDefault();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }//end func

        //save
        public int SaveItem(EmpCycle item)
        {
            lock (locker)
            {
                // Any non-null MemberNo passes, the empty string included. Only a null MemberNo
                // returns 0 without a write.
                if (item.MemberNo != null && item.MemberNo.Length >= 0)
                {
                    try
                    {
                        // InsertOrReplace overwrites the row with the same primary key, or adds a
                        // new one, and returns the count of rows it changed.
                        return databaseEmpCycle.InsertOrReplace(item);
                    }
                    catch (SQLiteException ex)
                    {
                        //error
                    }
                }

                return 0;
            }
        }//end func

        //delete
        public int DeleteItems_byMemberNo(string MemberNo)
        {
            if (string.IsNullOrEmpty(MemberNo))
            {
                return 0;
            }

            lock (locker)
            {
                try
                {                    
                    // Only the Where filter decides which rows go. The returned count is the
                    // number of this member's rows deleted.
                    return databaseEmpCycle.Table<EmpCycle>().Where(x => x.MemberNo == MemberNo)
                                                        .OrderBy(x => x.CycleType)
                                                        .ThenBy(x => x.id)
                                                        .Delete();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return 0;
            }
        }//end func


        //delete all
        public int DeleteAll()
        {
            try
            {
                // Unlike the other methods, the lock sits inside the try here, so the catch runs
                // after the lock is released.
                lock (locker)
                {
                    return databaseEmpCycle.DeleteAll<EmpCycle>();
                }
            }
            catch (SQLiteException ex)
            {
                //error
            }
            return 0;
        }//end func
    }//end class
}
