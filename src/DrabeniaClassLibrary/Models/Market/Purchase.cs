using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Market
{
    /// <summary>
    /// A purchase of a template from the market.
    /// </summary>
    public class Purchase : Model<Purchase>
    {
        [PrimaryKey]
        public int PurchaseId { get; set; }
        public string PurchaseName { get; set; }
    }
}
