/*
 * Reads and inserts rows of the pai table through one connection that the instance owns and opens
 * for each call. LinkAndCreateBdd calls the two methods as a pair. AddPai inserts a row, then
 * FindLastPai reads back the row with the highest id, which supplies the Id used to link the
 * restriction to the student.
 */
using MySql.Data.MySqlClient;
using System;
using System.Configuration;

namespace TP_ecole.Model
{
    public class PaiModel : IDisposable
    {
        private MySqlConnection cnx;

        public PaiModel()
        {
            string chaineCnx = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;
            cnx = new MySqlConnection(chaineCnx);
        }

        /// <summary>
        /// ORDER BY id DESC LIMIT 0,1 yields at most one row, the one with the highest id. An empty
        /// table leaves the blank Pai with Id 0.
        /// </summary>
        public Pai FindLastPai()
        {
            Pai pai = new Pai();
            MySqlCommand cmd = new MySqlCommand("SELECT * FROM pai ORDER BY id DESC LIMIT 0,1", cnx);
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                pai = new Pai
                {
                    Id = reader.GetInt32("id"),
                    Type = reader["type"].ToString(),
                    Name = reader["name"].ToString()
                };
            }
            cnx.Close();
            return pai;
        }
        public Pai AddPai(string paiName, string paiType)
        {
            Pai p = new Pai();
            // Name and type are bound as string parameters. The id is not supplied, so it is read
            // back afterwards with FindLastPai.
            MySqlCommand cmd = new MySqlCommand("INSERT INTO pai (name, type) VALUES (@name, @type)", cnx)
            {
                CommandType = System.Data.CommandType.Text
            };
            cmd.Parameters.Add(new MySqlParameter("@name", MySqlDbType.String));
            cmd.Parameters.Add(new MySqlParameter("@type", MySqlDbType.String));// creation des paramettre des column
            cmd.Parameters["@name"].Value = paiName;
            cmd.Parameters["@type"].Value = paiType;
            cnx.Open();
            MySqlDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                p = new Pai
                {
                    Name = reader["name"].ToString(),
                    Type = reader["type"].ToString()
                };
            }
            cnx.Close();
            return p;
        }

        public void Dispose()
        {
            cnx.Dispose();
        }
    }
}
