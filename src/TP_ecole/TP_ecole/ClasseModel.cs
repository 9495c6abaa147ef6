/*
 * Reads rows of the MySQL table class and maps each one to a Classe, taking its building link from
 * the batimentid column. Each instance owns one connection built from the LocalMySQL connection
 * string, which every query opens and closes. Instances are meant for use inside a using block, as
 * Program does. Program calls FindAllByBuilding to fill the class menu, then FindById for the
 * class the user picks.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace TP_ecole.Model
{
    public class ClasseModel : IDisposable
    {
        /// <summary>
        /// Shared by the three query methods, each of which opens it before its reader and closes
        /// it afterwards.
        /// </summary>
        private MySqlConnection cnx;
        public ClasseModel()
        {
            string chaineCnx = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;
            cnx = new MySqlConnection(chaineCnx);
        }

        public List<Classe> FindAll()
        {
            List<Classe> listeClasse = new List<Classe>();
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM class", cnx)
            {
                CommandType = System.Data.CommandType.Text
            };
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                Classe b = new Classe
                {
                    Id = reader.GetInt32("id"),
                    BuildingId = reader.GetInt32("batimentid"),
                    Level = reader["level"].ToString()
                };
                listeClasse.Add(b);
            }
            cnx.Close();
            return listeClasse;
        }

        public List<Classe> FindAllByBuilding(int id)
        {
            List<Classe> listeClasse = new List<Classe>();
            // Restricted to classes of the given building id, bound as an Int32 parameter. A
            // building with no classes, or an unknown id, gives an empty list.
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM class LEFT JOIN batiment ON batimentid = batiment.id WHERE batiment.id = @id", cnx)
            {
                CommandType = System.Data.CommandType.Text
            };
            cmd.Parameters.Add(new MySqlParameter("@id", MySqlDbType.Int32));
            cmd.Parameters["@id"].Value = id;
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                Classe b = new Classe
                {
                    Id = reader.GetInt32("id"),
                    BuildingId = reader.GetInt32("batimentid"),
                    Level = reader["level"].ToString()
                };
                listeClasse.Add(b);
            }
            cnx.Close();
            return listeClasse;
        }
        /// <summary>
        /// Starts from a blank Classe, so when no row matches it returns Id 0 and a null Level
        /// instead of null. Callers such as Student.Classe and LinkAndCreateBdd read its properties
        /// without a null check.
        /// </summary>
        public Classe FindById(int id)
        {
            Classe classe = new Classe();
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM class WHERE class.id = @id", cnx)
            {
                CommandType = System.Data.CommandType.Text
            };
            cmd.Parameters.Add(new MySqlParameter("@id", MySqlDbType.Int32));
            cmd.Parameters["@id"].Value = id;
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                classe = new Classe
                {
                    Id = reader.GetInt32("id"),
                    BuildingId = reader.GetInt32("batimentid"),
                    Level = reader["level"].ToString()
                };
            }
            cnx.Close();
            return classe;

        }

        public void Dispose()
        {
            cnx.Dispose();
        }
    }
}
