/*
 * Student entity whose Pai, Parent and Classe properties load from the database on first read and
 * cache the result; setters fill the cache without a query. The list getters test Count > 0, so an
 * empty result is fetched again on every read. Classe caches any non-null object, and
 * ClasseModel.FindById never returns null.
 */
using System.Collections.Generic;
using TP_ecole.Model;

namespace TP_ecole
{
    public class Student
    {
        public int Id { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string CivilState { get; set; }

        public string Service { get; set; }

        /// <summary>
        /// Read only by the Classe getter while no Classe is cached. Program sets Classe directly,
        /// which leaves this at 0.
        /// </summary>
        public int Classid { get; set; }

        public List<Pai> Pai
        {
            get
            {
                if(_listPai.Count > 0)
                {
                    return _listPai;
                }
                using (var studentModel = new StudentModel())
                {
                    _listPai = studentModel.GetStudentsLinkPai(Id);
                }
                return _listPai;
            }

            set { _listPai = value; }

        }
        public List<Parent> Parent
        {
            get
            {
                if (_listParents.Count > 0)
                {
                    return _listParents;
                }
                using (var studentModel = new StudentModel())
                {
                    _listParents = studentModel.GetParent(Id);
                }
                return _listParents;
            }

            set { _listParents = value; }

        }

        public Classe Classe
        {
            get
            {
                if (_classe != null)
                {
                    return _classe;
                }
                using (var classeModel = new ClasseModel())
                {
                    _classe = classeModel.FindById(Classid);
                }
                return _classe;
            }

            set { _classe = value; }

        }

        /// <summary>
        /// These fields start empty rather than null, which is what the Count &gt; 0 tests depend
        /// on.
        /// </summary>
        private List<Pai> _listPai = new List<Pai>();
        private List<Parent> _listParents = new List<Parent>();
        private Classe _classe = null;


    }
}
