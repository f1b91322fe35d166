/*
 * Postal address entity; every part is free text, Id is the key by convention, and Country links
 * to a Country row.
 */
namespace CRM_APP.Models;

public class AddressDetails
{
    public Guid Id { get; set; }
    public string Block { get; set; }
    public string Road { get; set; }
    public string Building { get; set; }
    public string FlatNo { get; set; }
    public string ShopNo { get; set; }
    public string Area { get; set; }
    public string POBox { get; set; }
    public Country Country { get; set; }
}
