/*
 * Parent entity whose Children getter loads students through ParentModel.FindStudentsByParent(Id)
 * on first read and caches them. The setter fills that cache without a query.
 */
using System;
using System.Collections.Generic;
using TP_ecole.Model;

namespace TP_ecole
{
    public class Parent
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }

        public string CivilState { get; set; }

        public string NumberPhone { get; set; }

        public List<Student> Children
        {
            get
            {
                // The cache test is Count > 0, so a parent with no children is queried again on
                // every read.
                if (_children.Count > 0)
                {
                    return _children;
                }
                using (var parentModel = new ParentModel())
                {
                    _children = parentModel.FindStudentsByParent(Id);
                }
                return _children;
            }
            
            set { _children = value; }
        }

        private object ChildrenId { get; set; }

        private List<Student> _children = new List<Student>();
    }
}
