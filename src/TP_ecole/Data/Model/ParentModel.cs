using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace TP_ecole.Model
{
    /// <summary>
    /// Data access for parents and the parent_student link table. Each instance holds one
    /// connection that every method opens and closes itself, so calls on the same instance must not
    /// overlap. Dispose releases the connection.
    /// </summary>
    public class ParentModel : IDisposable
    {
        private MySqlConnection cnx;

        public ParentModel()
        {
            // If "LocalMySQL" is missing from the configuration, the indexer returns null and this
            // line throws before any connection exists.
            string connectionStr = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;

            if (cnx == null)
            {
                cnx = new MySqlConnection(connectionStr);
            }

        }

        /// <summary>
        /// Methods allowing to link a parent to a student
        /// </summary>
        /// <param name="idParent">ID of parent to link</param>
        /// <param name="idStudent">ID of the student to link</param>
        public void BindParent(int idParent, int idStudent)
        {
            //SQL query
            string sql = "INSERT INTO parent_student SET " +
                            "parent_id=@idParent, " +
                            "student_id = @idStudent";
            //Object obtention allowing to execute the SQL query
            MySqlCommand bindParent = new MySqlCommand(sql, cnx);
            // The parameter names added below must match the @ placeholders in the SQL text
            // exactly. Renaming one means renaming the other.
            bindParent.CommandType = CommandType.Text;
            //Assign the value of each parameter
            bindParent.Parameters.Add("@idParent", MySqlDbType.Int32);
            bindParent.Parameters.Add("@idStudent", MySqlDbType.Int32);
            // Values are assigned by name after Add, so the Int32 type set in Add stays in force.
            bindParent.Parameters["@idParent"].Value = idParent;
            bindParent.Parameters["@idStudent"].Value = idStudent;
            //Open connection
            cnx.Open();
            //Execute the SQL query against the connection
            bindParent.ExecuteReader();
            //Close connection
            cnx.Close();
        }

        /// <summary>
        /// Method to retrieve the last student registered in the database
        /// </summary>
        /// <returns>Last student registered in the database</returns>
        public Student FindLastStudent()
        {
            // This object is returned as is when the table is empty, so callers get a Student with
            // default field values, never null.
            Student studentObject = new Student();
            //SQL query
            string sql = "SELECT * FROM student " +
                "ORDER BY id DESC LIMIT 0,1";

            //Obtaining the object allowing to execute the SQL request against an open connection
            MySqlCommand findStudent = new MySqlCommand(sql, cnx);
            //Open connection
            cnx.Open();
            MySqlDataReader result = findStudent.ExecuteReader();
            //Assigning the results of the SQL query to the object student
            while (result.Read())
            {
                // With LIMIT 0,1 at most one row comes back, so this body runs at most once.
                // "Last" means the highest id, not the latest insert time.
                studentObject = new Student
                {
                    Id = result.GetInt32("id"),
                    Firstname = result["firstname"].ToString(),
                    Lastname = result["lastname"].ToString(),
                    CivilState = result["civilState"].ToString()

                };
            }
            //Close connection
            cnx.Close();
            //Return the object student generated
            return studentObject;
        }

        /// <summary>
        /// Method to retrieve the last user registered on the parent table
        /// </summary>
        /// <returns>Last user registered in the database</returns>
        public Parent FindLastParent()
        {
            // This object is returned unchanged when the parent table is empty, so callers get
            // default values, never null.
            Parent parentObject = new Parent();
            //SQL query
            string sql = "SELECT * FROM parent ORDER BY id DESC LIMIT 0,1";

            //Obtaining the object allowing to execute the SQL request against an open connection
            MySqlCommand findParent = new MySqlCommand(sql, cnx);
            //Open connection
            cnx.Open();
            MySqlDataReader result = findParent.ExecuteReader();
            //Assigning the results of the SQL query to the object parent
            while (result.Read())
            {
                // Ordering by id DESC means the parent with the highest id is read, whatever order
                // rows were inserted in.
                parentObject = new Parent
                {
                    Id = result.GetInt32("id"),
                    Type = result["type"].ToString(),
                    Firstname = result["firstname"].ToString(),
                    Lastname = result["lastname"].ToString(),
                    CivilState = result["civilState"].ToString(),
                    NumberPhone = result["numberPhone"].ToString()
                };
            }

            //Close connection
            cnx.Close();
            //Return the object parent generated
            return parentObject;
        }

        /// <summary>
        /// Method used to link a student to a parent
        /// </summary>
        /// <param name="idParent">Identifier of parent to link</param>
        /// <param name="idStudent">Identifier of the student to link</param>
        public void BindStudent(int idParent, int idStudent)
        {
            //SQL query
            string sql = "INSERT INTO parent_student (parent_id, student_id) " + "VALUES (@idParent, @idStudent)";

            //Object obtention allowing to execute the SQL query
            MySqlCommand bindStudent = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            bindStudent.CommandType = CommandType.Text;

            //Assign the value of each parameter
            bindStudent.Parameters.Add("@idParent", MySqlDbType.Int32);
            // Names here must match @idParent and @idStudent in the VALUES clause.
            bindStudent.Parameters.Add("@idStudent", MySqlDbType.Int32);
            bindStudent.Parameters["@idParent"].Value = idParent;
            bindStudent.Parameters["@idStudent"].Value = idStudent;

            //Open connection
            cnx.Open();
            //Execute the SQL query against the connection
            bindStudent.ExecuteReader();
            //Close connection
            cnx.Close();
        }

        /// <summary>
        /// Method to add a parent
        /// </summary>
        /// <param name="firstname">First name of the parent</param>
        /// <param name="lastname">Name of the parent</param>
        /// <param name="type">Type of the parent</param>
        /// <param name="civilState">Civil State of the parent</param>
        /// <param name="numberPhone">Phone number of the parent</param>
        /// <returns>Parent to add</returns>
        public Parent AddParent(string firstname, string lastname, string type, string civilState, string numberPhone)
        {
            // Only rows returned by the command replace this default object. Id is never assigned
            // anywhere in this method.
            Parent newParent = new Parent();
            //SQL query
            string sql = "INSERT INTO parent (firstname, lastname, type, civilState, numberPhone) " +
                                    "VALUES (@firstname, @lastname, @type, @civilState, @numberPhone)";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand addParent = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            addParent.CommandType = CommandType.Text;
            //Assign the value of each parameter
            addParent.Parameters.Add("@firstname", MySqlDbType.VarChar);
            addParent.Parameters.Add("@lastname", MySqlDbType.VarChar);
            addParent.Parameters.Add("@type", MySqlDbType.VarChar);
            addParent.Parameters.Add("@civilState", MySqlDbType.VarChar);
            addParent.Parameters.Add("@numberPhone", MySqlDbType.VarChar);

            // Arguments are bound as VarChar parameters, so quotes or other SQL characters in
            // names are sent as data, not as part of the query.
            addParent.Parameters["@firstname"].Value = firstname;
            addParent.Parameters["@lastname"].Value = lastname;
            addParent.Parameters["@type"].Value = type;
            addParent.Parameters["@civilState"].Value = civilState;
            addParent.Parameters["@numberPhone"].Value = numberPhone;

            //Open connection
            cnx.Open();
            //Execute the SQL query against the connection then returns result of the SQL query
            MySqlDataReader result = addParent.ExecuteReader();
            //Assigning new result of the SQL query to parent's object
            while (result.Read())
            {
                // Only the text columns are read here. Id keeps its default value.
                newParent = new Parent
                {
                    Type = result["type"].ToString(),
                    Firstname = result["firstname"].ToString(),
                    Lastname = result["lastname"].ToString(),
                    CivilState = result["civilState"].ToString(),
                    NumberPhone = result["numberPhone"].ToString()

                };
            }
            //Close connection
            cnx.Close();
            //Return the object parent generated
            return newParent;
        }

        /// <summary>
        /// Method allowing to display all parents on the table "parents"
        /// </summary>
        /// <returns>All parents listed in the parents table</returns>
        public List<Parent> FindAll()
        {
            // An empty table gives an empty list, never null.
            List<Parent> listParents = new List<Parent>();
            //SQL query
            string sql = "SELECT * FROM parent";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand findAllParents = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            findAllParents.CommandType = CommandType.Text;
            //Open connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader result = findAllParents.ExecuteReader();
            //Assigning SQL query results to parents' list
            while (result.Read())
            {
                // Id is not read, so every parent in this list carries the default Id and cannot
                // be told apart by it.
                Parent parentObject = new Parent
                {
                    Type = result["type"].ToString(),
                    Firstname = result["firstname"].ToString(),
                    Lastname = result["lastname"].ToString(),
                    CivilState = result["civilState"].ToString(),
                    NumberPhone = result["numberPhone"].ToString()
                };
                listParents.Add(parentObject);
            }
            //Close connection
            cnx.Close();

            //Return the list of parents
            return listParents;
        }

        /// <summary>
        /// Method used to display the students linked to parents
        /// </summary>
        /// <param name="idParent">Identifier of the parent</param>
        /// <returns>List of all students linked to parent</returns>
        public List<Student> FindStudentsByParent(int idParent)
        {
            // A parent with no links, or an unknown idParent, gives an empty list.
            List<Student> listStudents = new List<Student>();
            //SQL query
            string sql = "SELECT * FROM parent_student LEFT JOIN student ON id = student_id WHERE parent_id = @idParent";

            //Obtaining the object allowing to execute the SQL query
            MySqlCommand findStudentsByParent = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            findStudentsByParent.CommandType = CommandType.Text;
            //Assign the value of each parameter
            findStudentsByParent.Parameters.Add("@idParent", MySqlDbType.Int32);
            findStudentsByParent.Parameters["@idParent"].Value = idParent;

            //Open connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader result = findStudentsByParent.ExecuteReader();
            //Assigning the results of the SQL query to the objects contained in the students' list
            while (result.Read())
            {
                // Through the LEFT JOIN, a link whose student row is missing yields DBNull
                // columns, which ToString turns into empty strings. Id is not set.
                Student studentObject = new Student
                {
                    Firstname = result["firstname"].ToString(),
                    Lastname = result["lastname"].ToString(),
                    CivilState = result["civilState"].ToString()
                };
                listStudents.Add(studentObject);
            }
            //Close connection
            cnx.Close();
            //Return the student list
            return listStudents;
        }


        /// <summary>
        /// Releases the connection. The instance must not be used after this call.
        /// </summary>
        public void Dispose()
        {
            cnx.Dispose();
        }
    }
}
