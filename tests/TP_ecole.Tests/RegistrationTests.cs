/*
 * Runs the compiled registration program as a child process with scripted answers on standard
 * input, then checks both its console output and the rows it left in the MySQL database. Each test
 * makes a fresh last name with NewName, and every query filters on it, so a test only sees the
 * rows from its own run. Answer lists are built from Parent, Pupil and literal choices, then
 * flattened in order by Answers. Run fails the test on a timeout or a nonzero exit code. Rows
 * turns each result row into a pipe-joined string so whole rows can be compared with Assert.Equal.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using Xunit;

namespace TP_ecole.Tests
{
    // Lance le programme comme un utilisateur, ses reponses ecrites sur l'entree standard,
    // puis lit les lignes enregistrees dans MariaDB (base chargee depuis src/TP_ecole/Data/tp_ecole.sql).
    // Une seule classe : xunit l'execute en serie, le programme relisant le dernier eleve inscrit.
    public class RegistrationTests
    {
        /// <summary>
        /// the program dll is expected next to the test assembly, and the static constructor below
        /// uses its ".config" file.
        /// </summary>
        private static readonly string ProgramPath = Path.Combine(AppContext.BaseDirectory, "TP_ecole.dll");

        // les classes du programme lues ici trouvent LocalMySQL dans la configuration du programme
        static RegistrationTests() => AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", ProgramPath + ".config");

        /// <summary>
        /// returns everything the program printed, and only after the program has exited with code
        /// 0.
        /// </summary>
        private static string Run(params string[] answers)
        {
            var start = new ProcessStartInfo("dotnet", $"\"{ProgramPath}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using var process = Process.Start(start);
            // both streams start reading before any input is written, so a child that fills its
            // output pipe cannot block while the test is still writing or waiting.
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            // the answers are joined with newlines and given a trailing one, so the last answer is
            // a complete line as well.
            process.StandardInput.Write(string.Join("\n", answers) + "\n");
            // closing standard input marks the end of the answers, so the program cannot wait
            // forever for more.
            process.StandardInput.Close();
            // a 60 second limit; on timeout the whole process tree is killed and the output
            // printed so far goes into the failure message.
            if (!process.WaitForExit(60000))
            {
                process.Kill(true);
                Assert.Fail("Le programme ne s'est pas termine :\n" + output.Result);
            }
            // stdout and stderr together form the failure message, so a crash shows its trace.
            Assert.True(process.ExitCode == 0, output.Result + error.Result);
            return output.Result;
        }

        private static List<string> Rows(string sql, string name)
        {
            using var cnx = new MySqlConnection(ConfigurationManager.ConnectionStrings["LocalMySQL"].ConnectionString);
            using var cmd = new MySqlCommand(sql, cnx);
            cmd.Parameters.AddWithValue("@name", name);
            cnx.Open();
            using var reader = cmd.ExecuteReader();
            var rows = new List<string>();
            while (reader.Read())
            {
                // reader.GetValue is passed as the selector, mapping each column index to its
                // boxed value, and string.Join turns each value into text.
                rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
            }
            return rows;
        }

        /// <summary>
        /// "N" formats the GUID as 32 hex digits with no hyphens, and keeping 8 of them gives a
        /// 12-character name such as "Test" followed by 8 hex digits.
        /// </summary>
        private static string NewName() => "Test" + Guid.NewGuid().ToString("N").Substring(0, 8);

        // un parent, puis l'eleve jusqu'au choix de la classe
        private static string[] Parent(string firstname, string name, string type) =>
            new[] { firstname, name, type, "marie", "06 12 34 56 78", "2" };

        /// <summary>
        /// the last name comes before the first name here, unlike in Parent.
        /// </summary>
        private static string[] Pupil(string firstname, string name, string school, string building, string classe) =>
            new[] { name, firstname, "celibataire", school, building, classe };

        /// <summary>
        /// puts the answer groups into one list, keeping their order.
        /// </summary>
        private static string[] Answers(params string[][] parts) => parts.SelectMany(part => part).ToArray();

        [Fact]
        public void WholeRegistrationIsSavedAndLinked()
        {
            string name = NewName();
            string output = Run(Answers(Parent("Marie", name, "2"), Pupil("Lea", name, "1", "2", "3"),
                new[] { "2", "1", "2", "1", "2" }));

            Assert.Contains("Les parents de l'etudiant Lea sont :\nMarie " + name, output);
            Assert.Contains("l'ecole Ecole Jules Ferry A été demander, dans la classe CP de Primaire", output);
            Assert.Contains("Le ou les services choisis sont : \nCantine\n", output);
            Assert.Contains("Felicitation votre eleves a bien etait enregistré", output);
            // the query joins student, parent and service link on the same last name, so exactly
            // one row means one student, one parent and one service were saved and linked.
            Assert.Equal(new[] { "Lea|3|celibataire|Marie|Mere|marie|06 12 34 56 78|1" }, Rows(
                "SELECT s.firstname, s.classid, s.civilState, p.firstname, p.type, p.civilState, p.numberPhone, ss.serve_id " +
                "FROM student s JOIN parent_student ps ON ps.student_id = s.id JOIN parent p ON p.id = ps.parent_id " +
                "JOIN services_students ss ON ss.student_id = s.id WHERE s.lastname = @name AND p.lastname = @name", name));
        }

        [Fact]
        public void BuildingsAndClassesAreThoseOfTheChosenSchoolAndBuilding()
        {
            string name = NewName();
            string output = Run(Answers(Parent("Paul", name, "1"), Pupil("Tom", name, "2", "4", "8"),
                new[] { "2", "3", "2", "1", "2" }));

            // cuts the output between two prompts to get only the listed buildings; if the prompt
            // is missing, indexing [1] throws and the test fails.
            string buildings = output.Split("Choisissez une section : \n")[1].Split("Type d'etablissement")[0];
            Assert.Equal("3 - Primaire : Batiment Nord\n4 - College : Batiment Sud\n", buildings);
            string classes = output.Split("Choisissez une Classe : \n")[1].Split("Classe : ")[0];
            Assert.Equal("7 - 6eme\n8 - 5eme\n", classes);
            Assert.Contains("l'ecole Groupe scolaire Victor Hugo A été demander, dans la classe 5eme de College", output);
            // the stored classid is 8, the number shown next to the chosen class.
            Assert.Equal(new[] { "8" }, Rows("SELECT classid FROM student WHERE lastname = @name", name));
        }

        [Fact]
        public void TwoRestrictionsAreListedAndSaved()
        {
            string name = NewName();
            string output = Run(Answers(Parent("Marie", name, "2"), Pupil("Lea", name, "1", "2", "4"),
                new[] { "1", "allergie", "arachide", "1", "religion", "porc", "2", "1", "2", "1", "2" }));

            Assert.Contains("Ses restriction alimentaire ou autre sont :\narachide de type allergie\nporc de type religion\n", output);
            // ORDER BY pai.id gives the two restrictions a fixed order, so they can be compared as
            // an array.
            Assert.Equal(new[] { "arachide|allergie", "porc|religion" }, Rows(
                "SELECT pai.name, pai.type FROM student s JOIN pai_student ps ON ps.student_id = s.id " +
                "JOIN pai ON pai.id = ps.pai_id WHERE s.lastname = @name ORDER BY pai.id", name));
        }

        [Fact]
        public void SecondChildHasTheSameParentsButItsOwnRestrictionsAndServices()
        {
            string name = NewName();
            string output = Run(Answers(Parent("Sophie", name, "2"), Pupil("Lea", name, "1", "1", "1"),
                new[] { "1", "allergie", "arachide", "1", "religion", "porc", "2", "1", "1", "2", "2", "1", "1" },
                Pupil("Tom", name, "1", "2", "3"), new[] { "2", "3", "2", "1", "2" }));

            Assert.Contains("Les parents de l'etudiant Tom sont :\nSophie " + name + "\n", output);
            Assert.Contains("classe CP de Primaire\nSes restriction alimentaire ou autre sont :\n" +
                "Le ou les services choisis sont : \nTransport scolaire\nCela", output);
            // {0} is the link table, aliased x, and {1} is an optional extra join. Rows are
            // ordered by student id and then by the second selected column, so Lea's rows come
            // before Tom's.
            const string LinkedToStudent = "FROM student s JOIN {0} x ON x.student_id = s.id {1} WHERE s.lastname = @name ORDER BY s.id, 2";
            Assert.Equal(new[] { "Lea|arachide", "Lea|porc" },
                Rows("SELECT s.firstname, pai.name " + string.Format(LinkedToStudent, "pai_student", "JOIN pai ON pai.id = x.pai_id"), name));
            // Tom is expected to have only service 3, while Lea keeps services 1 and 2.
            Assert.Equal(new[] { "Lea|1", "Lea|2", "Tom|3" },
                Rows("SELECT s.firstname, x.serve_id " + string.Format(LinkedToStudent, "services_students", ""), name));
            Assert.Equal(new[] { "Lea|Sophie " + name, "Tom|Sophie " + name },
                Rows("SELECT s.firstname, CONCAT(p.firstname, ' ', p.lastname) " +
                    string.Format(LinkedToStudent, "parent_student", "JOIN parent p ON p.id = x.parent_id"), name));

            // les parents ne sont enregistres qu'une fois, et chacun ne relit que ses propres liens
            string parent = Assert.Single(Rows("SELECT id FROM parent WHERE lastname = @name", name));
            // Parent and Student are the program's own classes, built here with only an Id. Their
            // Children, Pai and Parent values come from the database that the static constructor's
            // config points to.
            Assert.Equal(new[] { "Lea", "Tom" }, new Parent { Id = int.Parse(parent) }.Children.Select(child => child.Firstname));
            // ordered by id, pupils[0] is expected to be Lea and pupils[1] to be Tom.
            int[] pupils = Rows("SELECT id FROM student WHERE lastname = @name ORDER BY id", name).Select(int.Parse).ToArray();
            Assert.Equal(new[] { "allergie", "religion" }, new Student { Id = pupils[0] }.Pai.Select(pai => pai.Type));
            Assert.Empty(new Student { Id = pupils[1] }.Pai);
            Assert.Equal(new[] { "Sophie" }, new Student { Id = pupils[1] }.Parent.Select(p => p.Firstname));
        }

        [Fact]
        public void RecapAnswerTwoStartsAgainAndSavesOnlyTheSecondEntry()
        {
            string first = NewName(), second = NewName();
            string output = Run(Answers(Parent("Marie", first, "2"), Pupil("Lea", first, "1", "1", "1"),
                new[] { "2", "1", "2", "2" },
                Parent("Paul", second, "1"), Pupil("Tom", second, "2", "3", "5"),
                new[] { "2", "2", "2", "1", "2" }));

            // splitting on the heading gives one more piece than there are occurrences, so 2 means
            // the form started twice.
            Assert.Equal(2, output.Split("Information parentale").Length - 1);
            Assert.Contains("Les parents de l'etudiant Tom sont :\nPaul " + second + "\nUne inscription", output);
            // UNION ALL looks in both tables for the first name, and an empty result shows that
            // nothing from the abandoned first entry was saved.
            Assert.Empty(Rows("SELECT id FROM student WHERE lastname = @name UNION ALL SELECT id FROM parent WHERE lastname = @name", first));
            Assert.Equal(new[] { "Tom|5|Paul|2" }, Rows(
                "SELECT s.firstname, s.classid, p.firstname, ss.serve_id FROM student s " +
                "JOIN parent_student ps ON ps.student_id = s.id JOIN parent p ON p.id = ps.parent_id " +
                "JOIN services_students ss ON ss.student_id = s.id WHERE s.lastname = @name", second));
        }
    }
}
