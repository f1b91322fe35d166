/*
 * Form model for creating and editing a customer, flattening the fields of StakeHolder and its
 * detail entities into one post. Display names become the labels and feed validation text, so an
 * empty name yields "The Name field is required."
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace CRM_APP.ViewModels.Stakeholder;

public class CreateStakeholderViewModel
{
    /// <summary>
    /// The only required field; customers are created without a GCC ID, a CR No. or address text
    /// and still succeed.
    /// </summary>
    [Required]
    [Display(Name = "Name")]
    public string StakeholderName { get; set; }
    [Display(Name = "GCC ID")]
    public string StakeholderSsid { get; set; }
    [Display(Name = "CR No.")]
    public string StakeholderCrNo { get; set; }
    [Display(Name = "Secondary mobile")]
    public string SecondaryMobile { get; set; }
    [Display(Name = "Mobile")]
    public string StakeholderMobile { get; set; }
    [Display(Name = "E-mail")]
    public string StakeholderEmail { get; set; }
    [Display(Name = "WhatsApp")]
    public string StakeholderWhatsappMobile { get; set; }
    [Display(Name = "Telephone")]
    public string StakeholderTelMobile { get; set; }
    [Display(Name = "Block")]
    public string StakeholderBlock { get; set; }
    [Display(Name = "Road")]
    public string StakeholderRoad { get; set; }
    [Display(Name = "Building")]
    public string StakeholderBuilding { get; set; }
    [Display(Name = "Flat No.")]
    public string StakeholderFlatNo { get; set; }
    [Display(Name = "Shop No.")]
    public string StakeholderShopNo { get; set; }
    [Display(Name = "Area")]
    public string StakeholderArea { get; set; }
    [Display(Name = "P.O. Box")]
    public string StakeholderPoBox { get; set; }
    /// <summary>
    /// Holds a Country Id; an id with no matching row is expected to be refused.
    /// </summary>
    [Display(Name = "Country")]
    public int StakeholderCountry { get; set; }
    [Display(Name = "Nationality")]
    public int StakeholderNationality { get; set; }
    [Display(Name = "Driving licence No.")]
    public string StakeholderDlNo { get; set; }
    /// <summary>
    /// Nullable so that an empty date binds to null instead of failing; the Date type renders it as
    /// yyyy-MM-dd.
    /// </summary>
    [DataType(DataType.Date)]
    [Display(Name = "Licence expiry date")]
    public DateTime? StakeholderDlExpiryDate { get; set; }
    [Display(Name = "Passport No.")]
    public string StakeholderPassportNo { get; set; }
    [Display(Name = "Image URL")]
    public string StakeholderImage { get; set; }
    [Display(Name = "Remark")]
    public string StakeholderRemark { get; set; }
    /// <summary>
    /// Options for the country selects; they are not posted back, so this list must be refilled
    /// whenever the form is shown again.
    /// </summary>
    public List<SelectListItem> Countries { get; set; }
}
