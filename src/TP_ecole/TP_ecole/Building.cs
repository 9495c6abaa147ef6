/*
 * Building entity whose School property loads lazily: the first read calls
 * SchoolModel.FindById(SchoolId) and caches any non-null result, and the setter fills that cache
 * without a query.
 */
using System;
using TP_ecole.Model;

namespace TP_ecole
{
    public class Building
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }

        public School School
        {
            get
            {
                if (_school != null)
                {
                    return _school;
                }
                using (var schoolModel = new SchoolModel())
                {
                    _school = schoolModel.FindById(SchoolId);
                }
                return _school;
            }
            set { _school = value; }
        }
        public int SchoolId { get; set; }



        private School _school = null;



    }
}
