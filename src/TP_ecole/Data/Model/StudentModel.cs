using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace TP_ecole.Model
{
    /// <summary>
    /// Each method opens cnx, runs one command and closes it again, so a second call must not start
    /// on the same instance while another is still between Open and Close, because opening a
    /// connection that is already open throws.
    /// </summary>
    public class StudentModel : IDisposable
    {
        MySqlConnection cnx;

        /// <summary>
        /// Constructor of the StudentModel class instantiating the MySqlConnection object, cnx
        /// </summary>
        public StudentModel()
        {
            // The "LocalMySQL" entry must exist in the application's configuration; without it the
            // indexer gives null and reading ConnectionString throws before any connection exists.
            string connectionStr = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;

            if (cnx == null)
            {
                //Instantiate connection object with connection string from App.Config
                cnx = new MySqlConnection(connectionStr);
            }
        }

        /// <summary>
        /// Method used to link a pai to a student
        /// </summary>
        /// <param name="idPai">Identifier of the pai to link</param>
        /// <param name="idStudent">Identifier of the student to link</param>
        public void BindPai(int idPai, int idStudent)
        {
            //SQL query
            string sql = "INSERT INTO pai_student (pai_id, student_id) VALUES (@idPai, @idStudent)";
            //object obtention allowing to execute the SQL query
            MySqlCommand bindPai = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            bindPai.CommandType = CommandType.Text;
            //Assign the value of each parameter
            bindPai.Parameters.Add("@idPai", MySqlDbType.Int32);    
            // Each name must match a placeholder in sql, and both values go to the server as
            // 32-bit integers.
            bindPai.Parameters.Add("@idStudent", MySqlDbType.Int32);
            bindPai.Parameters["@idPai"].Value = idPai;
            bindPai.Parameters["@idStudent"].Value = idStudent;
            //Open connection
            cnx.Open();
            //Execute the SQL query against the connection
            bindPai.ExecuteReader();
            //Close connection
            cnx.Close();
        }


        /// <summary>
        /// Method to retrieve the last student registered in the student table
        /// </summary>
        /// <returns>Last student registered in the table</returns>
        public Student FindLastStudent()
        {
            // Returned unchanged when the student table is empty, so the caller then gets a
            // Student holding only default values. ORDER BY id DESC LIMIT 0,1 keeps only the row
            // with the highest id, so the loop below runs at most once.
            Student studentObject = new Student();
            //SQL query
            string sql = "SELECT * FROM student ORDER BY id DESC LIMIT 0,1";

            //Obtaining the object allowing to execute the SQL request against an open connection
            MySqlCommand findStudent = new MySqlCommand(sql, cnx);
            //Open connection
            cnx.Open();
            //Execution of the SQL query on the cnx connection.
            MySqlDataReader result = findStudent.ExecuteReader();
            //Assigning the results of the SQL query to the object student
            while (result.Read())
            {
                // Classid is not read here and keeps its default value.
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
        /// Method to link a student to a parent
        /// </summary>
        /// <param name="idParent">Identifier of the parent to link</param>
        /// <param name="idStudent">Identifier of the student to link</param>
        public void BindParent(int idParent, int idStudent)
        {
            //SQL query
            string sql = "INSERT INTO parent_student SET " +
                            "parent_id=@idParent, " +
                            "student_id = @idStudent";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand bindParent = new MySqlCommand(sql, cnx);
            // INSERT ... SET is the MySQL form that names each column beside its value; it stores
            // the same row as a column list with VALUES.
            bindParent.CommandType = CommandType.Text;
            //Assign the value of each parameter
            bindParent.Parameters.Add("@idParent", MySqlDbType.Int32);
            // Each name must match a placeholder in sql.
            bindParent.Parameters.Add("@idStudent", MySqlDbType.Int32);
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
        /// Method to connect a student to a service
        /// </summary>
        /// <param name="idService">Identifier of the service to link</param>
        /// <param name="idStudent">Identifier of the student to link</param>
        public void BindService(int idService, int idStudent)
        {
            //SQL query
            string sql = "INSERT INTO services_students (serve_id, student_id) VALUES (@idService, @idStudent)";
            //Obtaining the object allowing to allowing to execute the SQL query
            MySqlCommand serviceStudent = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            serviceStudent.CommandType = CommandType.Text;
            //Assign the value of each parameter
            serviceStudent.Parameters.Add("@idService", MySqlDbType.Int32);
            // The service identifier is stored in the serve_id column.
            serviceStudent.Parameters.Add("@idStudent", MySqlDbType.Int32);
            serviceStudent.Parameters["@idService"].Value = idService;
            serviceStudent.Parameters["@idStudent"].Value = idStudent;
            //Open connection
            cnx.Open();
            //Execute the SQL query against the connection
            serviceStudent.ExecuteReader();
            //close connection
            cnx.Close();
        }

        /// <summary>
        /// Method that retrieves all students from the student table.
        /// </summary>
        /// <returns>List of students in the student table</returns>
        public List<Student> FindAll()
        {
            //Instantiation of a List of Student type
            List<Student> listStudent = new List<Student>();
            //SQL query
            string sql = "SELECT * FROM student";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand findStudent = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            findStudent.CommandType = CommandType.Text;
            //Open connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader result = findStudent.ExecuteReader();
            //Assigning SQL query results to student class
            while (result.Read())
            {
                // Id is not read, so every Student in the list keeps the default Id.
                Student studentObject = new Student()
                {
                    Firstname = result["firstname"].ToString(),
                    Lastname = result["lastname"].ToString(),
                    CivilState = result["civilState"].ToString(),
                    Classid = result.GetInt32("Classid"),
                };
                //Add object to students list
                listStudent.Add(studentObject);
            }
            //Close connection
            cnx.Close();
            //Return the list of the class Student
            return listStudent;
        }

        /// <summary>
        /// Method to retrieve the parent of a student
        /// </summary>
        /// <param name="idStudent">Identifier of the student</param>
        /// <returns>List of parents</returns>
        public List<Parent> GetParent(int idStudent)
        {
            //Instantiation of a List of Parent type
            List<Parent> parentsList = new List<Parent>();
            //SQL query
            string sql = "SELECT * FROM parent left join parent_student ps on parent.id = ps.parent_id WHERE ps.student_id = @idStudent";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand find = new MySqlCommand(sql, cnx);
            //Assign the value of each parameter
            find.Parameters.Add("@idStudent", MySqlDbType.Int32);
            // The WHERE condition is on a parent_student column, so parents with no link to this
            // student drop out and the left join returns only linked parents; an unknown student
            // id gives an empty list.
            find.Parameters["@idStudent"].Value = idStudent;
            //Open connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader dataReader = find.ExecuteReader();
            //Assigning the results of the SQL query in the variables contained in the Parent class
            while (dataReader.Read())
            {
                // Only the names and civil state are filled; Id and any other field keep their
                // defaults.
                Parent parentObject = new Parent()
                {
                    Firstname = dataReader["firstname"].ToString(),
                    Lastname = dataReader["lastname"].ToString(),
                    CivilState = dataReader["civilState"].ToString()
                };
                //Add object in list
                parentsList.Add(parentObject);
            }
            //Close connection
            cnx.Close();
            //Return the list of the class Parent
            return parentsList;
        }


        /// <summary>
        /// Method to get the pais linked to students
        /// </summary>
        /// <param name="idStudent">Identifier of the student</param>
        /// <returns>List of pais</returns>
        public List<Pai> GetStudentsLinkPai(int idStudent)
        {
            //Instantiation of a List of Pai type
            List<Pai> paiList = new List<Pai>();
            //SQL query
            string sql = "SELECT * FROM pai left join pai_student ps on pai.id = ps.pai_id WHERE ps.student_id = @idStudent";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand find = new MySqlCommand(sql, cnx);
            //Assign the value of each parameter
            find.Parameters.Add("@idStudent", MySqlDbType.Int32);
            // As in GetParent, the WHERE on pai_student keeps only the pai rows linked to this
            // student; an unknown id gives an empty list.
            find.Parameters["@idStudent"].Value = idStudent;
            //Open connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader dataReader = find.ExecuteReader();
            //Assigning the results of the SQL query in the variables contained
            while (dataReader.Read())
            {
                // Only Type is read, so the name of the restriction is not in the returned
                // objects.
                Pai paiObject = new Pai()
                {
                    Type = dataReader["type"].ToString(),
                };
                //Add object in list
                paiList.Add(paiObject);
            }

            //Close connection
            cnx.Close();
            //Return the list of the class Pai
            return paiList;
        }


        /// <summary>
        /// Method to add a student
        /// </summary>
        /// <param name="studentFirstname">First name of the student</param>
        /// <param name="studentLastname">Lastname of the student</param>
        /// <param name="studentClasse">Class of the student</param>
        /// <param name="studentCivilState">Civil State of the Student</param>
        /// <returns>Student to add</returns>
        public Student AddStudent(string studentFirstname, string studentLastname, int studentClasse, string studentCivilState)
        {
            // An INSERT returns no rows, so the read loop below does not run and this empty
            // Student is the one returned. The new row, with its id, is read back with
            // FindLastStudent, which takes the highest id.
            Student student = new Student();

            //SQL query
            string sql = "INSERT INTO student (firstname, lastname, classid, civilState) " +
                                    "VALUES (@firstname, @lastname, @classid, @civilState)";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand addStudent = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            addStudent.CommandType = CommandType.Text;

            //Assign the value of each parameter
            addStudent.Parameters.Add("@firstname", MySqlDbType.VarChar);
            addStudent.Parameters.Add("@lastname", MySqlDbType.VarChar);
            addStudent.Parameters.Add("@classid", MySqlDbType.Int32);
            addStudent.Parameters.Add("@civilState", MySqlDbType.VarChar);
            addStudent.Parameters["@firstname"].Value = studentFirstname;
            addStudent.Parameters["@lastname"].Value = studentLastname;
            addStudent.Parameters["@classid"].Value = studentClasse;
            addStudent.Parameters["@civilState"].Value = studentCivilState;

            //Open connection
            cnx.Open();
            //Execute the SQL query against the connection then returns the result of the SQL query in the MySqlDataReader object
            MySqlDataReader result = addStudent.ExecuteReader();

            //Assigning the results of the SQL query to the variables contained in the MySqlDataReader object
            while (result.Read())
            {
                student = new Student
                {
                    Firstname = result["firstname"].ToString(),
                    Lastname = result["lastname"].ToString(),
                    Classid = result.GetInt32("classid"),
                    CivilState = result["civilState"].ToString()
                };
            }
            //Close connection
            cnx.Close();
            //Return the object student generated by SQL request
            return student;
        }

        /// <summary>
        /// Releases the connection; the instance cannot run queries afterwards.
        /// </summary>
        public void Dispose()
        {
            cnx.Dispose();
        }
    }
}
