/*
 * Entity for contact numbers and e-mail, keyed by a Guid Id.
 */
namespace CRM_APP.Models;

public class CommunicationDetails
{
    public Guid Id { get; set; }
    public string Mobile { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
    public string TelNo { get; set; }
}
