/*
 * Declares the SQLite row for one goal, keyed by an auto-numbered id and indexed by MemberNo and
 * Cycle_Type for lookups. It repeats EmpCycle's year, type, years-out-of-practice and four dates
 * under Cycle_ names, and adds a title. It also holds goal, motivation and reflection texts,
 * accredited and non-accredited hours, and text status fields, each paired with a date.
 */
using System;
using SQLite;

namespace CaltaVan
{
    #region "db obj"

    public class Goal
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }

        [MaxLength(250), Indexed]
        public string MemberNo { get; set; }
        public DateTime CreateDate { get; set; }

        public int Year { get; set; }//Cycle_Type year

        [MaxLength(250), Indexed]
        public string Cycle_Type { get; set; }
        public string Cycle_Type_Title { get; set; }
        public int Cycle_YearsOutOfPractice { get; set; }//years out of practice at current moment or when first create this  account

        /// <summary>
        /// DateTime is a value type, so any of these dates that is never set is stored as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Cycle_StartDate { get; set; }
        public DateTime Cycle_DeadlineDate { get; set; }
        public DateTime Cycle_OverdueDate { get; set; }
        public DateTime Cycle_ExtensionDate { get; set; }

        [MaxLength(2000)]
        public string Goal_details { get; set; }
        [MaxLength(250)]
        public string Motivation_type { get; set; }
        public int Motivation_type_index { get; set; }
        [MaxLength(2000)]
        public string Motivation_other { get; set; }




        [MaxLength(2000)]
        public string Reflect_relation_details { get; set; }
        [MaxLength(2000)]
        public string Reflect_future_details { get; set; }
        [MaxLength(2000)]
        public string Reflect_notes_details { get; set; }
        public int IsUseAsExample_index { get; set; }

        /// <summary>
        /// Hours are decimal here, while GoalActivity keeps its hours as double.
        /// </summary>
        public decimal Accredited_hours { get; set; }
        public decimal Nonaccredited_hours { get; set; }


        [MaxLength(50)]
        public string Upload_type { get; set; }//edit update
        [MaxLength(50)]
        public string Status { get; set; }//draft sent
        public DateTime StatusDate { get; set; }
        [MaxLength(50)]
        public string SendStatus { get; set; }//ready sent
        public DateTime LastSendDate { get; set; }

    }
    #endregion
}
