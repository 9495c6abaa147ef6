/*
 * Class entity whose Building getter loads BuildingModel.FindById(BuildingId) on first read and
 * caches it. That method always returns an object, so later reads never query again, even for an
 * unknown id.
 */
using TP_ecole.Model;

namespace TP_ecole
{
    public class Classe
    {
        public int Id { get; set; }
        public string Level { get; set; }

        public Building Building
        {
            get
            {
                if(_building != null)
                {
                    return _building;
                }
                using (var buildingModel = new BuildingModel())
                {
                    _building = buildingModel.FindById(BuildingId);
                }
                return _building;
            }
            set { _building = value; }
        }
        public int BuildingId { get; set; }
        private Building _building = null;
    }
}
