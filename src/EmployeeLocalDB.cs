/*
 * Keeps the signed-in Employee in a SQLite file as an Employee_enc row with its text fields
 * encrypted. encrypt_employee and decrypt_employee convert between the two types through
 * App.Raldevex_Auth. MemberNo, CreateDate and PToken stay in plain form. SaveItem replaces the
 * table's contents with one row inside a transaction. GetLastCreated returns the row with the
 * newest CreateDate, decrypted. A failed encryption or decryption yields null, and a
 * SQLiteException yields null or 0.
 */
using SQLite;
using System;

namespace CaltaVan
{
    public class EmployeeLocalDB
    {
        private SQLite.SQLiteConnection databaseEmployee;
        private string DatabasePath
        {
            get
            {
                return raldevex_common.getPath_filename_crossPlatform(raldevex_settings.org_ID + "EmployeeSQLite.db3");
            }//end get
        }
        /// <summary>
        /// This lock is an instance field, not static, so it serializes calls on one instance only.
        /// </summary>
        private object locker = new object();

        public EmployeeLocalDB()
        {
            try
            {
                databaseEmployee = new SQLiteConnection(DatabasePath);
                databaseEmployee.CreateTable<Employee_enc>();
            }
            catch (SQLiteException ex)
            {
                // A failed open makes no store, and the error goes to the caller; the next use
                // tries again.
                databaseEmployee = null;
                throw;
            }
        }//end ctor

        private Employee_enc encrypt_employee(Employee employee)
        {
            if (employee == null)
            {
                return null;
            }

            // These three fields are copied as they are; the rest go through encrypt_data2.
            Employee_enc employee_enc = new Employee_enc();
            employee_enc.MemberNo = employee.MemberNo;
            employee_enc.CreateDate = employee.CreateDate;
            employee_enc.PToken = employee.PToken;
            try
            {
                employee_enc.enc_username = App.Raldevex_Auth.encrypt_data2(employee.username);
                employee_enc.enc_FirstName = App.Raldevex_Auth.encrypt_data2(employee.FirstName);
                employee_enc.enc_LastName = App.Raldevex_Auth.encrypt_data2(employee.LastName); 
                employee_enc.enc_AToken = App.Raldevex_Auth.encrypt_data2(employee.AToken);
                employee_enc.enc_app_profile = App.Raldevex_Auth.encrypt_data2(employee.app_profile);
                employee_enc.enc_emp_category = App.Raldevex_Auth.encrypt_data2(employee.emp_category);

                return employee_enc;
            }
            catch (Exception ex) { }

            // Any exception from encryption makes the whole result null, never a half-filled row,
            // so SaveItem then returns 0 without writing.
            return null;
        }//end func

        private Employee decrypt_employee(Employee_enc employee_enc)
        {
            if (employee_enc == null)
            {
                return null;
            }

            Employee employee = new Employee();
            employee.MemberNo = employee_enc.MemberNo;
            employee.CreateDate = employee_enc.CreateDate;
            employee.PToken = employee_enc.PToken;
            try
            {
                employee.username = App.Raldevex_Auth.decrypt_data2(employee_enc.enc_username);
                employee.FirstName = App.Raldevex_Auth.decrypt_data2(employee_enc.enc_FirstName);
                employee.LastName = App.Raldevex_Auth.decrypt_data2(employee_enc.enc_LastName);
                // These three optional fields decrypt only when stored non-empty and otherwise
                // become string.Empty. The username and name fields above are always passed to
                // decrypt_data2.
                employee.AToken = !string.IsNullOrEmpty(employee_enc.enc_AToken) ? App.Raldevex_Auth.decrypt_data2(employee_enc.enc_AToken):string.Empty;
                employee.app_profile = !string.IsNullOrEmpty(employee_enc.enc_app_profile) ? App.Raldevex_Auth.decrypt_data2(employee_enc.enc_app_profile) : string.Empty;
                employee.emp_category = !string.IsNullOrEmpty(employee_enc.enc_emp_category) ? App.Raldevex_Auth.decrypt_data2(employee_enc.enc_emp_category) : string.Empty;

                return employee;
            }
            catch (Exception ex) { }

            // Any exception during decryption discards the partly filled Employee and returns
            // null.
            return null;
        }//end func

        public Employee GetLastCreated()
        {
            try
            {
                Employee_enc employee_enc;
                lock (locker)
                {
                    // Returns the row with the latest CreateDate, or null when the table is empty.
                    // decrypt_employee passes that null through.
                    employee_enc = databaseEmployee.Table<Employee_enc>().OrderByDescending(x => x.CreateDate).Take(1).FirstOrDefault();                
                }
                // Decryption runs after the lock is released, so the lock covers only the database
                // read.
                return decrypt_employee(employee_enc);
            }
            catch (SQLiteException ex)
            {
                //error
            }
            return null;
        }//end func


        public int SaveItem(Employee employee)
        {
            // A null employee or an empty MemberNo returns 0 without touching the table.
            if (employee != null && string.IsNullOrEmpty(employee.MemberNo) == false)
            {
                try
                {
                    int saveResult = 0;
                    // Encryption runs before the lock, so a slow or failing encrypt does not hold
                    // other callers.
                    Employee_enc employee_enc = encrypt_employee(employee);

                    if(employee_enc == null)
                    {
                        return 0;
                    }//fi

                    // DeleteAll and the insert run under one lock and in one transaction, so no read
                    // sees an empty table, and a failed insert keeps the member stored before.
                    lock (locker)
                    {
                        // DeleteAll takes the same lock again on this thread, which Monitor
                        // allows. After the transaction at most one employee row remains.
                        databaseEmployee.RunInTransaction(() =>
                        {
                            DeleteAll();
                            saveResult = databaseEmployee.InsertOrReplace(employee_enc);
                        });
                    }
                    return saveResult;
                }
                catch (SQLiteException ex)
                {
                    //error
                }
            }
            return 0;
        }//end func

        //delete all
        public int DeleteAll()
        {
            try
            {
                lock (locker)
                {
                    // Returns the count of rows removed, which is 0 for an empty table.
                    return databaseEmployee.DeleteAll<Employee_enc>();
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
