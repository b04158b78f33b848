using System;
using SQLite;

namespace CaltaVan
{
    /// <summary>
    /// One review cycle per member, cycle type and year.
    /// </summary>
    public class EmpCycle
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }

        [MaxLength(250), Indexed]
        public string MemberNo { get; set; }
        [MaxLength(250), Indexed]
        public string CycleType { get; set; }
        /// <summary>
        /// Year, the cycle type and MemberNo together pick out the cycle; only MemberNo and
        /// CycleType are indexed.
        /// </summary>
        public int Year { get; set; }//Cycle_Type year







        public DateTime CreateDate { get; set; }

        public int YearsOutOfPractice { get; set; }//years out of practice at current moment or when first create this  account

        [MaxLength(250)]
        public string PlanStatus { get; set; }//didnt submit, earned
        [MaxLength(250)]
        public string LR_StepStatus { get; set; }//LR Step 1,2,3

        /// <summary>
        /// Four separate dates; the shown code puts no order between them.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime DeadlineDate { get; set; }
        public DateTime OverdueDate { get; set; }
        public DateTime ExtensionDate { get; set; }





    }
}
