using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace TP_ecole.Model
{
    /// <summary>
    /// Read-only queries on the service table. Each method opens and closes the shared connection,
    /// so calls on one instance must not overlap.
    /// </summary>
    public class ServiceModel : IDisposable
    {
        MySqlConnection cnx;

        public ServiceModel()
        {
            string connectionStr = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;
            cnx = new MySqlConnection(connectionStr);
        }

        /// <summary>
        /// Method allowing to display the list of services in the table "service"
        /// </summary>
        /// <returns>List of services</returns>
        public List<Service> FindAll()
        {
            // An empty table yields an empty list, never null.
            List<Service> listService = new List<Service>();
            //SQL query
            string sql = "SELECT * FROM service";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand findService = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            findService.CommandType = CommandType.Text;
            // Ouvrir la connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader result = findService.ExecuteReader();
            //Assigning the results of the SQL query to the services contained in the list
            while (result.Read())
            {
                // GetInt32 throws if id is NULL. A NULL type becomes an empty string through
                // ToString.
                Service serviceObject = new Service()
                {
                    Id = result.GetInt32("id"),
                    Type = result["type"].ToString()
                };
                listService.Add(serviceObject);
            }
            //Close connection
            cnx.Close();
            //Return list of services
            return listService;
        }


        /// <summary>
        /// Method to find a service thanks to its identifier
        /// </summary>
        /// <param name="id">Searched ID</param>
        /// <returns>The service corresponding to the searched identifier</returns>
        public Service FindById(int id)
        {
            // This default Service is returned when no row has the given id, so "not found" shows
            // as default field values, not null.
            Service serviceObject = new Service();
            //SQL query
            string sql = "SELECT * FROM service WHERE service.id = @id";
            //Obtaining the object allowing to execute the SQL query
            MySqlCommand findServiceForId = new MySqlCommand(sql, cnx);
            //Indicate which types of command can be passed from the string
            findServiceForId.CommandType = CommandType.Text;
            //Assign the value of the parameter
            findServiceForId.Parameters.Add("@id", MySqlDbType.Int32);
            findServiceForId.Parameters["@id"].Value = id;
            //Open connection
            cnx.Open();
            //Obtaining the result on the query SQL
            MySqlDataReader result = findServiceForId.ExecuteReader();
            //Assigning the results of the SQL query to the service object
            while (result.Read())
            {
                // Each row read replaces the previous object, so with several matches the last one
                // wins.
                serviceObject = new Service
                {
                    Id = result.GetInt32("id"),
                    Type = result["type"].ToString(),
                };
            }
            //Close connection
            cnx.Close();

            return serviceObject;
        }

        public void Dispose()
        {
            cnx.Dispose();
        }
    }

}
