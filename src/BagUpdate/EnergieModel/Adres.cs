using System;

namespace CYTETEC.BagUpdate.EnergieModel
{
    /// <summary>
    /// One Object element of the XML file, with the BAG ids that the lookup finds for it.
    /// </summary>
    public class Adres
    {
        public Guid Id { get; set; }
        public string Vhe { get; set; }
        public string Postcode { get; set; }
        public string Straat { get; set; }
        public string Plaats { get; set; }
        public int Nummer { get; set; }
        public string Extensie { get; set; }
        public string Volgnummer { get; set; }
        public string BagVerblijfsobjectId { get; set; }
        public string BagPandId { get; set; }
    }
}
