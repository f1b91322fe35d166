/*
 * Core customer entity; apart from the Guid key, every field is plain text, with no links to the
 * detail entities.
 */
namespace CRM_APP.Models;

public class StakeHolder
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string GCCID { get; set; }
    public string CRNo { get; set; }
    public string Type { get; set; }
    public string PrimaryContact { get; set; }
    public string SecondaryContact { get; set; }
}
