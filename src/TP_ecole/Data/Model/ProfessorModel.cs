/*
 * Holds one MySQL connection built from the "LocalMySQL" configuration entry and releases it in
 * Dispose.
 */
using System;
using System.Configuration;
using MySql.Data.MySqlClient;

namespace TP_ecole.Model
{
    public class ProfessorModel : IDisposable
    {
        MySqlConnection cnx;

        public ProfessorModel()
        {
            // Throws NullReferenceException if the configuration has no "LocalMySQL" entry,
            // because the indexer then returns null.
            string connectionStr = ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString;
            cnx = new MySqlConnection(connectionStr);
        }

        public void Dispose()
        {
            cnx.Dispose();
        }
    }

}
