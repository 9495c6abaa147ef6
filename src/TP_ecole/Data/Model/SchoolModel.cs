using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace TP_ecole.Model
{
    /// <summary>
    /// Read-only queries on the school table. One connection per instance, opened and closed inside
    /// each method, so calls on one instance must not overlap.
    /// </summary>
    public class SchoolModel : IDisposable
    {
        MySqlConnection cnx;

        public SchoolModel()
        {
            string connectionStr = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;
            cnx = new MySqlConnection(connectionStr);
        }

        /// <summary>
        /// Method to list all schools in the school table
        /// </summary>
        /// <returns>List of schools</returns>
        public List<School> FindAll()
        {
            // No schools gives an empty list, never null.
            List<School> listSchool = new List<School>();
            //SQL query
            string sql = "SELECT * FROM school";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand findSchool = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            findSchool.CommandType = CommandType.Text;
            // Ouvrir la connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader result = findSchool.ExecuteReader();
            //Assigning the results of the SQL query to the schools contained in the list
            while (result.Read())
            {
                // GetInt32 and GetDateTime throw when id or created_at is NULL. The text columns
                // instead become empty strings through ToString.
                School schoolObject = new School()
                {
                    Id = result.GetInt32("id"),
                    Name = result["name"].ToString(),
                    Adress = result["adress"].ToString(),
                    CreatedAt = result.GetDateTime("created_at")
                };
                listSchool.Add(schoolObject);
            }
            //Close connection
            cnx.Close();
            //Return list of schools
            return listSchool;
        }


        /// <summary>
        /// Method allowing to search a school by its identifier
        /// </summary>
        /// <param name="id">School identifier</param>
        /// <returns>School corresponding to the searched identifier</returns>
        public School FindById(int id)
        {
            // Returned unchanged when no row has this id, so a missing school comes back as a
            // default School rather than null. Callers must check the fields to detect it.
            School schoolObject = new School();

            string sql = "SELECT * FROM school WHERE school.id = @id";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand findSchoolForId = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            findSchoolForId.CommandType = CommandType.Text;
            //Assign the value of the parameter
            findSchoolForId.Parameters.Add("@id", MySqlDbType.Int32);
            findSchoolForId.Parameters["@id"].Value = id;
            //Open connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader result = findSchoolForId.ExecuteReader();
            //Assigning the results of the SQL query to the school object
            while (result.Read())
            {
                // If several rows matched, each pass replaces the object, so the last row read is
                // the one returned.
                schoolObject = new School
                {
                    Id = result.GetInt32("id"),
                    Name = result["name"].ToString(),
                    Adress = result["adress"].ToString(),
                    CreatedAt = result.GetDateTime("created_at")
                };
            }
            //Close connection
            cnx.Close();
            //Return the school object
            return schoolObject;
        }

        public void Dispose()
        {          
            cnx.Dispose();
        }
    }

}
