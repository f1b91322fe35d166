/*
 * A row of the customer list; the list is expected to show name, mobile and e-mail, plus an Edit
 * link ending in a Guid.
 */
namespace CRM_APP.ViewModels.Stakeholder;

public class StakeholderViewModel
{
    public Guid StakeholderId { get; set; }
    public string StakeholderName { get; set; }
    public string StakeholderGCCID { get; set; }
    public string StakeholderMobile { get; set; }
    public string StakeholderWhatsapp { get; set; }
    public string StakeholderEmail { get; set; }
}
