/*
 * Entity for an image reference and a free-text remark.
 */
namespace CRM_APP.Models;

public class OtherDetails
{
    public Guid Id { get; set; }
    public string Image { get; set; }
    public string Remark { get; set; }
}
