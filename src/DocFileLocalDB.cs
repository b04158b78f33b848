/*
 * Stores DocFile rows in a SQLite file named from org_ID, and reads, saves and deletes them by id
 * or by id_parent. The constructor opens the connection and creates the table. Each data method
 * runs under one static lock and turns a SQLiteException into null or 0. Unlike the other stores,
 * SaveItem here does not check any member field before it writes.
 */
using SQLite;
using System.Collections.Generic;
using System.Linq;


namespace CaltaVan
{
    public class DocFileLocalDB
    {
        /// <summary>
        /// This connection is per instance, while the lock guarding it is static and shared by all
        /// instances.
        /// </summary>
        private SQLite.SQLiteConnection databaseFile;
        private string DatabasePath
        {
            get
            {
                return raldevex_common.getPath_filename_crossPlatform(raldevex_settings.org_ID + "FilesSQLite.db3");
            }//end get
        }
        private static object locker = new object();

        public DocFileLocalDB()
        {
            try
            {
                databaseFile = new SQLiteConnection(DatabasePath);
                // CreateTable keeps an existing table and its rows, so stored files survive a
                // reopen.
                databaseFile.CreateTable<DocFile>();
            }
            catch (SQLiteException ex)
            {
                //error: no store is made, and the next use tries again
                throw;
            }
        }//end cotr

        //get specific docfile
        public DocFile GetItem(int id)
        {
            lock (locker)
            {
                try
                {
                    return databaseFile.Table<DocFile>().FirstOrDefault(x => x.id == id);
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                // Returns null both when no row has the id and after a swallowed SQLiteException,
                // so callers cannot tell the two cases apart.
                return null;
            }
        }

        //get all docfile with specific id_parent
        public IEnumerable<DocFile> GetItems_ByParentId(int id_parent)
        {
            lock (locker)
            {
                try
                {
                    // The query runs here, inside the lock and the catch.
                    return databaseFile.Table<DocFile>().Where(x => x.id_parent == id_parent).OrderBy(x => x.id).ToList();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }

        //save docfile
        public int SaveItem(DocFile item)
        {
            lock (locker)
            {
                try
                {
                    // An id of 0 means the row is new. An update returns the caller's id, and an
                    // insert returns the count of rows added, which is 1 on success.
                    if (item.id != 0)
                    {
                        databaseFile.Update(item);
                        return item.id;
                    }
                    else
                    {
                        return databaseFile.Insert(item);
                    }
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                // Reached only after a swallowed SQLiteException.
                return 0;

            }
        }//end func

        //delete docfile (by id)
        public int DeleteItem(int id)
        {
            lock (locker)
            {
                try
                {
                    return databaseFile.Delete<DocFile>(id);
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return 0;
            }
        }//end func


        //delete all docfile with specific id_parent
        public int DeleteItems_ByParentId(int id_parent)
        {
            int result_counter = 0;

            // The nested lock inside GetItems_ByParentId is taken by the same thread, and Monitor
            // allows that, so the read and the deletes form one locked step.
            lock (locker)
            {
                try
                {
                    (GetItems_ByParentId(id_parent))
                        .ToList()
                        .ForEach(item =>
                        {
                            int result = databaseFile.Delete<DocFile>(item.id);
                            // The total is the sum of the per-row results; for example, two files
                            // under one parent give 2.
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
