/*
 * Licence entity; ExpiryDate is stored as text and Nationality references a Country.
 */
namespace CRM_APP.Models;

public class LicenseDetails
{
    public Guid Id { get; set; }
    public string Number { get; set; }
    public string ExpiryDate { get; set; }
    public Country Nationality { get; set; }
    public string Passport { get; set; }
}
