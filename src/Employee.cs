/*
 * Declares two SQLite row types that share a text primary key, MemberNo, so each table holds at
 * most one row per member number, and each also has a CreateDate. Employee keeps its name, token,
 * profile and category columns under plain names. Employee_enc holds the same set with an enc_
 * prefix, except PToken, which is named alike in both.
 */
using System;
using SQLite;


namespace CaltaVan
{
    public class Employee
    {
        [PrimaryKey, MaxLength(250)]
        public string MemberNo { get; set; }

        public DateTime CreateDate { get; set; }

        [MaxLength(250)]
        public string username { get; set; }
        [MaxLength(250)]
        public string FirstName { get; set; }
        [MaxLength(250)]
        public string LastName { get; set; }

        [MaxLength(1000)]
        public string AToken { get; set; }

        [MaxLength(250)]
        public string app_profile { get; set; }

        [MaxLength(1000)]
        public string PToken { get; set; }

        [MaxLength(250)]
        public string emp_category { get; set; }

        /// <summary>
        /// sqlite-net's generic queries build an object for each row they read through a new()
        /// constraint, which this parameterless constructor meets.
        /// </summary>
        public Employee()
        {
        }
    }
    public class Employee_enc
    {
        [PrimaryKey, MaxLength(250)]
        public string MemberNo { get; set; }

        public DateTime CreateDate { get; set; }

        [MaxLength(250)]
        public string enc_username { get; set; }
        [MaxLength(250)]
        public string enc_FirstName { get; set; }
        [MaxLength(250)]
        public string enc_LastName { get; set; }

        [MaxLength(1000)]
        public string enc_AToken { get; set; }

        [MaxLength(250)]
        public string enc_app_profile { get; set; }

        [MaxLength(1000)]
        public string PToken { get; set; }

        [MaxLength(250)]
        public string enc_emp_category { get; set; }

        public Employee_enc()
        {
        }
    }
}
