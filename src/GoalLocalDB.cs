/*
 * Stores Goal rows for members in a SQLite file named from org_ID, and lists them by the draft or
 * sending Status. It also fetches one draft, saves a goal and deletes a goal by id. Two static
 * read-only dictionaries supply labels for the motivation type and the use-as-example choice. Each
 * data method runs under one static lock, and a SQLiteException ends as null or 0. Null or empty
 * member numbers give null before any query runs.
 */
using SQLite;
using System.Collections.Generic;
using System.Linq;


namespace CaltaVan
{
    public class GoalLocalDB
    {
        private SQLite.SQLiteConnection databaseGoal;
        private string DatabasePath
        {
            get
            {
                return raldevex_common.getPath_filename_crossPlatform(raldevex_settings.org_ID + "goalSQLite.db3");
            }//end get
        }
        private static object locker = new object();
        /// <summary>
        /// Key -1 holds the default selection text, and keys 1 to 7 hold the named motivations.
        /// </summary>
        private static IReadOnlyDictionary<int, string> goalMotivationTypeDictionary = new Dictionary<int, string>()
        {
            { -1, raldevex_settings.GOAL_MOTIVATION_TYPE_SELECTION_DEFAULT},
            {1,"Self assessment using the questionnaire from the college" },
            {2,"Changes in the regulatory or policy-related environment" },
            {3,"Specific patient cases or practice-related problems" },
            {4,"Information requests from patients, colleagues, or other health professionals" },
            {5,"Changes in practice or clinical guidelines" },
            {6,"Participation in writing, research, teaching" },
            {7,"Other" },

        };
        public static IReadOnlyDictionary<int, string> goalMotivationTypeDict
        {
            get
            {
                return goalMotivationTypeDictionary;
            }
        }
        /// <summary>
        /// A two-way choice: key 0 maps to the NO setting text, and key 1 maps to the YES setting
        /// text.
        /// </summary>
        private static IReadOnlyDictionary<int, string> goalIsUseAsExampleDictionary = new Dictionary<int, string>()
        {
            {0,raldevex_settings.GOAL_ISUSEASEXAMPLE_NO},
            {1,raldevex_settings.GOAL_ISUSEASEXAMPLE_YES},

        };
        public static IReadOnlyDictionary<int, string> goalIsUseAsExampleDict
        {
            get
            {
                return goalIsUseAsExampleDictionary;
            }
        }
        public GoalLocalDB()
        {
            try
            {
                databaseGoal = new SQLiteConnection(DatabasePath);
                databaseGoal.CreateTable<Goal>();
            }
            catch (SQLiteException ex)
            {
                //error: no store is made, and the next use tries again
                throw;
            }
            
        }//end ctor

        //get all draft goal of an employee
        public IEnumerable<Goal> GetItems_byMemberNo_draft(string MemberNo)
        {
            if (string.IsNullOrEmpty(MemberNo))
            {
                return null;
            }

            lock (locker)
            {
                try
                {
                    // Draft goals of the member, oldest id first; the query runs here, inside the
                    // lock and the catch.
                    return databaseGoal.Table<Goal>().Where(x => x.MemberNo == MemberNo && x.Status == raldevex_settings.STATUS_DRAFT).OrderBy(x => x.id).ToList();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }//end func

        //get all sending goal of an employee
        public IEnumerable<Goal> GetItems_byMemberNo_sending(string MemberNo)
        {
            if (string.IsNullOrEmpty(MemberNo))
            {
                return null;
            }

            lock (locker)
            {
                try
                {
                    // Same as the draft list, but filtered on the sending status.
                    return databaseGoal.Table<Goal>().Where(x => x.MemberNo == MemberNo && x.Status == raldevex_settings.STATUS_SENDING).OrderBy(x => x.id).ToList();
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }//end func

        //get first draft goal of an employee
        public Goal GetItem_byMemberNo_draft(string MemberNo)
        {
            if (string.IsNullOrEmpty(MemberNo))
            {
                return null;
            }

            lock (locker)
            {
                try
                {
                    // No order is applied, so the draft returned is whichever matching row the
                    // query yields first. It is null when the member has no draft.
                    return databaseGoal.Table<Goal>().FirstOrDefault(x => x.MemberNo == MemberNo && x.Status == raldevex_settings.STATUS_DRAFT);
                }
                catch (SQLiteException ex)
                {
                    //error
                }
                return null;
            }
        }//end func

        //save
        public int SaveItem(Goal item)
        {
            lock (locker)
            {
                // Any non-null MemberNo passes, including the empty string. A null MemberNo leads
                // to a return of 0.
                if (item.MemberNo != null && item.MemberNo.Length >= 0)
                {
                    try
                    {
                        // A non-zero id updates the row and returns that id. An id of 0 inserts,
                        // and the return value is the row count from Insert, which is 1 on
                        // success.
                        if (item.id != 0)
                        {
                            databaseGoal.Update(item);
                            return item.id;
                        }
                        else
                        {
                            return databaseGoal.Insert(item);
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

        //delete
        public int DeleteItem(int id)
        {
            lock (locker)
            {
                try
                {
                    // Returns 1 when a goal with this primary key was removed, and 0 when none
                    // matched.
                    return databaseGoal.Delete<Goal>(id);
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
