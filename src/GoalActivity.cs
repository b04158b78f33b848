/*
 * Declares the SQLite row for one activity, with an auto-numbered id, an id_parent number, and
 * indexed MemberNo and Cycle_Type. Its cycle columns repeat Goal's. The rest hold the activity
 * type as text and as an index, the course title, provider, details and completion date, with CEUs
 * and both hour counts as double.
 */
using System;
using SQLite;

namespace CaltaVan
{
    public class GoalActivity
    {


        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        /// <summary>
        /// This is an int, so a row saved without setting it holds 0.
        /// </summary>
        public int id_parent { get; set; }





        [MaxLength(250), Indexed]
        public string MemberNo { get; set; }
        public DateTime CreateDate { get; set; }

        public int Year { get; set; }//Cycle_Type year

        [MaxLength(250), Indexed]
        public string Cycle_Type { get; set; }
        public string Cycle_Type_Title { get; set; }
        public int Cycle_YearsOutOfPractice { get; set; }//years out of practice at current moment or when first create this  account

        public DateTime Cycle_StartDate { get; set; }
        public DateTime Cycle_DeadlineDate { get; set; }
        public DateTime Cycle_OverdueDate { get; set; }
        public DateTime Cycle_ExtensionDate { get; set; }

        [MaxLength(50)]
        public string Activity_type { get; set; }
        public int Activity_type_index { get; set; }

        [MaxLength(250)]
        public string Course_title { get; set; }
        [MaxLength(250)]
        public string Provider { get; set; }

        public double CEUs { get; set; }
        [MaxLength(2000)]
        public string Details { get; set; }
        public DateTime CompletedDate { get; set; }

        public double Accredited_hours { get; set; }
        public double Nonaccredited_hours { get; set; }



    }
}
