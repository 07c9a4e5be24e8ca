using System.Collections.Generic;

namespace CYTETEC.BagUpdate.GwbModel
{
    /// <summary>
    /// One address that the geo service returns, with its BAG ids.
    /// </summary>
    public class GwbQueryResult
    {
        public GwbAddress Address { get; set; }
        public string BagResidenceId { get; set; }
        public List<string> BagHouseIds { get; set; }
    }

    public class GwbAddress
    {
        public string ZipCode { get; set; }
        public int HouseNumber { get; set; }
        public string HouseLetter { get; set; }
        public string HouseNumberAddition { get; set; }
    }

    /// <summary>
    /// The body that comes with a 400: the results for the valid part of the request.
    /// </summary>
    public class GwbQueryResultWithErrors
    {
        public List<GwbQueryResult> Result { get; set; }
    }
}
