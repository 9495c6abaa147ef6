/*
 * Reads rows of the MySQL table batiment and maps each one to a Building, taking its id, name,
 * type and schoolid columns. Each instance owns one connection built from the LocalMySQL
 * connection string. Every query opens that connection, reads all rows and closes it, so calls on
 * one instance run one after another. The instance is disposed after use; Program does this with
 * using blocks. Nothing here writes to the database.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace TP_ecole.Model
{
    public class BuildingModel : IDisposable
    {
        /// <summary>
        /// Created once in the constructor and reused by every query, each of which opens and
        /// closes it.
        /// </summary>
        private MySqlConnection cnx;

        public BuildingModel()
        {
            string chaineCnx = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;
            cnx = new MySqlConnection(chaineCnx);
        }

        public List<Building> FindAll()
        {
            List<Building> listeBatiment = new List<Building>();
            // Every building in the table, in the order the database returns them.
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM batiment ", cnx)
            {
                CommandType = System.Data.CommandType.Text
            };
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                Building b = new Building
                {
                    Id = reader.GetInt32("id"),
                    Name = reader["name"].ToString(),
                    Type = reader["type"].ToString(),
                    SchoolId = reader.GetInt32("schoolid")
                };
                listeBatiment.Add(b);
            }
            cnx.Close();
            return listeBatiment;
        }

        public List<Building> FindBySchool(int id)
        {
            List<Building> listeBatiment = new List<Building>();
            // Only buildings linked to the given school id, which is bound as an Int32 parameter.
            // An unknown school id gives an empty list, and Program then shows an empty building
            // menu.
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM batiment LEFT JOIN school ON schoolid = school.id WHERE school.id = @id", cnx)
            {
                CommandType = System.Data.CommandType.Text
            };
            cmd.Parameters.Add(new MySqlParameter("@id", MySqlDbType.Int32));
            cmd.Parameters["@id"].Value = id;
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                Building b = new Building
                {
                    Id = reader.GetInt32("id"),
                    Name = reader["name"].ToString(),
                    Type = reader["type"].ToString(),
                    SchoolId = reader.GetInt32("schoolid")
                };
                listeBatiment.Add(b);
            }
            cnx.Close();
            return listeBatiment;
        }

        public void Dispose()
        {
            cnx.Dispose();
        }

        /// <summary>
        /// Starts from a blank Building, so when no row matches it returns Id 0 and a null Name
        /// rather than null. This is why Classe.Building caches after one query.
        /// </summary>
        public Building FindById(int id)
        {
            Building building = new Building();
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM batiment WHERE batiment.id = @id", cnx)
            {
                CommandType = System.Data.CommandType.Text
            };
            cmd.Parameters.Add(new MySqlParameter("@id", MySqlDbType.Int32));
            cmd.Parameters["@id"].Value = id;
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                building = new Building
                {
                    Id = reader.GetInt32("id"),
                    Name = reader["name"].ToString(),
                    Type = reader["type"].ToString(),
                    SchoolId = reader.GetInt32("schoolid")
                };
            }
            cnx.Close();
            return building;
        }
    }
}
