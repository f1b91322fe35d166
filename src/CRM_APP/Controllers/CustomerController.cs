/*
 * Lists, creates and edits customers. Each customer is a StakeHolder row with Type "1" plus four
 * detail rows (CommunicationDetails, AddressDetails, LicenseDetails, OtherDetails) that reuse the
 * stakeholder's Id as their own key. Create writes all five rows inside one explicit transaction.
 * Edit loads them by that shared key into the same CreateStakeholderViewModel and renders the
 * Create view, and its post handler updates the tracked rows in place. CountryList refills the
 * country dropdown before every redisplay, because a posted form does not carry the list back.
 * Index reads only the stakeholder and communication rows, joined on the shared key.
 */
using CRM_APP.Areas.Identity.Data;
using CRM_APP.Models;
using CRM_APP.ViewModels.Stakeholder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace CRM_APP.Controllers;

public class CustomerController : Controller
{
    /// <summary>
    /// Database context supplied through the constructor. Edit's post handler relies on its change
    /// tracking, since it saves entities it loaded without calling Update.
    /// </summary>
    private readonly AppDbContext _context;

    public CustomerController(AppDbContext context)
    {
        _context = context;
    }

    /// <summary>
    /// The inner join lists a Type "1" stakeholder only if a CommunicationDetails row with the same
    /// Id exists. The projection runs inside the query, so only the listed columns are read.
    /// </summary>
    public async Task<IActionResult> Index()
    {
        // Fetch the list of StakeholderViewModel from the database
        var stakeholders = await _context.StakeHolder
            .Where(c => c.Type == "1")
            .Join(
                _context.CommunicationDetails,
                stakeholder => stakeholder.Id,  // Primary key from StakeHolder
                comm => comm.Id,                // Foreign key from CommunicationDetails
                (stakeholder, comm) => new StakeholderViewModel
                {
                    StakeholderId = stakeholder.Id,
                    StakeholderName = stakeholder.Name,
                    StakeholderGCCID = stakeholder.GCCID,
                    StakeholderMobile = stakeholder.PrimaryContact,
                    StakeholderWhatsapp = stakeholder.SecondaryContact,
                    StakeholderEmail = comm.Email,
                }
            )
            .ToListAsync();

        return View(stakeholders);
    }

    public async Task<IActionResult> Create()
    {
        // Fetch countries from the database
        var countries = await _context.Countries.ToListAsync();

        // With no countries the form cannot offer a choice, so the error is added and the view
        // renders with no model at all.
        if (countries == null || !countries.Any())
        {
            ModelState.AddModelError("", "No countries available.");
            return View();
        }

        // Id becomes the option value and ShortName the visible text, the same shape CountryList
        // builds for the post handlers.
        var countryList = countries.Select(b => new SelectListItem
        {
            Value = b.Id.ToString(),
            Text = b.ShortName
        }).ToList();

        // Pass the SelectListItems to the view model
        var viewModel = new CreateStakeholderViewModel
        {
            Countries = countryList
        };

        return View(viewModel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Create(CreateStakeholderViewModel viewModel)
    {
        // Filled before validation so that every return path below, including both catch blocks,
        // redisplays the form with its dropdowns.
        viewModel.Countries = await CountryList();
        try
        {
            // Invalid input returns before any transaction is opened.
            if (!ModelState.IsValid)
            {
                return View(viewModel);
            }

            // Start a transaction
            using (var transaction = await _context.Database.BeginTransactionAsync())
            {
                try
                {                    
                    // Type is fixed to "1", the value Index filters on, so every stakeholder made
                    // here appears in the list.
                    var stakeHolder = new StakeHolder
                    {
                        Name = viewModel.StakeholderName,
                        GCCID = viewModel.StakeholderSsid,
                        CRNo = viewModel.StakeholderCrNo,
                        Type = "1",
                        PrimaryContact = viewModel.StakeholderMobile,
                        SecondaryContact = viewModel.SecondaryMobile
                    };
                    // Added first because each detail row below copies stakeHolder.Id as its own
                    // key. All five rows therefore share one Id, which Edit later uses to find
                    // each of them.
                    await _context.AddAsync(stakeHolder);

                    // Create and save CommunicationDetails
                    var communicationDetails = new CommunicationDetails
                    {
                        Id = stakeHolder.Id,
                        Mobile = viewModel.StakeholderMobile,
                        Email = viewModel.StakeholderEmail,
                        Phone = viewModel.StakeholderWhatsappMobile,
                        TelNo = viewModel.StakeholderTelMobile
                    };
                    await _context.AddAsync(communicationDetails);

                    // Retrieve the selected country based on ID from the dropdown
                    var selectedCountry = await _context.Countries.FirstOrDefaultAsync(c => c.Id == viewModel.StakeholderCountry);

                    // Returning here leaves the added entities unsaved, since SaveChangesAsync has
                    // not run. Disposing the transaction then ends it without a commit.
                    if (selectedCountry == null)
                    {
                        ModelState.AddModelError("StakeholderCountry", "Invalid country selected.");
                        return View(viewModel);
                    }

                    // Create and save Address Details using the selected country id
                    var addressDetails = new AddressDetails
                    {
                        Id = stakeHolder.Id,
                        Block = viewModel.StakeholderBlock,
                        Road = viewModel.StakeholderRoad,
                        Building = viewModel.StakeholderBuilding,
                        FlatNo = viewModel.StakeholderFlatNo,
                        ShopNo = viewModel.StakeholderShopNo,
                        Area = viewModel.StakeholderArea,
                        POBox = viewModel.StakeholderPoBox,
                        Country = selectedCountry
                    };
                    await _context.AddAsync(addressDetails);

                    // Create and save License Details with the selected country
                    var selectedNationality = await _context.Countries.FirstOrDefaultAsync(c => c.Id == viewModel.StakeholderNationality);

                    // This check reports under the StakeholderCountry key too, so both lookups
                    // place their message on the same field.
                    if (selectedNationality == null)
                    {
                        ModelState.AddModelError("StakeholderCountry", "Invalid country selected.");
                        return View(viewModel);
                    }
                    var licenseDetails = new LicenseDetails
                    {
                        Id = stakeHolder.Id,
                        Number = viewModel.StakeholderDlNo,
                        ExpiryDate = viewModel.StakeholderDlExpiryDate.ToString(),
                        Nationality = selectedNationality,
                        Passport = viewModel.StakeholderPassportNo
                    };
                    await _context.AddAsync(licenseDetails);

                    // Create and save OtherDetails (e.g., Image)
                    var otherDetails = new OtherDetails
                    {
                        Id = stakeHolder.Id,
                        Image = viewModel.StakeholderImage,
                        Remark = viewModel.StakeholderRemark
                    };                    
                    await _context.AddAsync(otherDetails);

                    // Save all changes first
                    await _context.SaveChangesAsync();

                    // Commit the transaction
                    await transaction.CommitAsync();

                    // Redirecting after the commit means a browser refresh does not resubmit the
                    // form.
                    return RedirectToAction(nameof(Index));
                }
                catch (Exception ex)
                {
                    // Rollback in case of any error
                    await transaction.RollbackAsync();
                    // The rollback undoes anything SaveChangesAsync wrote. The exception message
                    // is added as a model-level error shown with the form.
                    ModelState.AddModelError("", $"An error occurred: { ex.Message }");
                    return View(viewModel);
                }
            }

        }
        catch (Exception ex)
        {
            // Reached only by failures outside the inner try, such as opening the transaction.
            // Those fall through to the final return with a generic message.
            Console.WriteLine(ex.Message);
            ModelState.AddModelError(String.Empty, "An Unexpected Error Occured Please Try Again Later");
        }

        return View(viewModel);
    }
    public async Task<IActionResult> Edit(string id)
    {
        // A non-GUID id and an unknown stakeholder both yield 404. The pattern match also binds
        // the found entity for use below.
        if (!Guid.TryParse(id, out var key) || await _context.StakeHolder.FindAsync(key) is not StakeHolder stakeHolder)
        {
            return NotFound();
        }
        var communicationDetails = await _context.CommunicationDetails.FindAsync(key);
        // Include loads the Country navigation so its Id can be read below. FirstAsync throws
        // InvalidOperationException if no address row has this key, while FindAsync on the other
        // tables returns null instead.
        var addressDetails = await _context.AddressDetails.Include(a => a.Country).FirstAsync(a => a.Id == key);
        var licenseDetails = await _context.LicenseDetails.Include(l => l.Nationality).FirstAsync(l => l.Id == key);
        var otherDetails = await _context.OtherDetails.FindAsync(key);

        // Reuses the Create view, mapping the stored values back onto the form fields, including
        // the country and nationality Ids from the loaded navigations.
        return View("Create", new CreateStakeholderViewModel
        {
            StakeholderName = stakeHolder.Name,
            StakeholderSsid = stakeHolder.GCCID,
            StakeholderCrNo = stakeHolder.CRNo,
            SecondaryMobile = stakeHolder.SecondaryContact,
            StakeholderMobile = communicationDetails.Mobile,
            StakeholderEmail = communicationDetails.Email,
            StakeholderWhatsappMobile = communicationDetails.Phone,
            StakeholderTelMobile = communicationDetails.TelNo,
            StakeholderCountry = addressDetails.Country.Id,
            StakeholderBlock = addressDetails.Block,
            StakeholderRoad = addressDetails.Road,
            StakeholderBuilding = addressDetails.Building,
            StakeholderFlatNo = addressDetails.FlatNo,
            StakeholderShopNo = addressDetails.ShopNo,
            StakeholderArea = addressDetails.Area,
            StakeholderPoBox = addressDetails.POBox,
            StakeholderNationality = licenseDetails.Nationality.Id,
            StakeholderDlNo = licenseDetails.Number,
            StakeholderDlExpiryDate = DateTime.TryParse(licenseDetails.ExpiryDate, out var expiryDate) ? expiryDate : null,
            StakeholderPassportNo = licenseDetails.Passport,
            StakeholderImage = otherDetails.Image,
            StakeholderRemark = otherDetails.Remark,
            Countries = await CountryList()
        });
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<IActionResult> Edit(string id, CreateStakeholderViewModel viewModel)
    {
        // The id is parsed and checked again on post, so a missing stakeholder gives 404 before
        // any validation runs.
        if (!Guid.TryParse(id, out var key) || await _context.StakeHolder.FindAsync(key) is not StakeHolder stakeHolder)
        {
            return NotFound();
        }
        viewModel.Countries = await CountryList();
        // FindAsync looks up by primary key, so a posted Id with no matching country gives null.
        // Either failure is reported under StakeholderCountry, which makes ModelState invalid
        // below.
        var selectedCountry = await _context.Countries.FindAsync(viewModel.StakeholderCountry);
        var selectedNationality = await _context.Countries.FindAsync(viewModel.StakeholderNationality);
        if (selectedCountry == null || selectedNationality == null)
        {
            ModelState.AddModelError("StakeholderCountry", "Invalid country selected.");
        }
        if (!ModelState.IsValid)
        {
            return View("Create", viewModel);
        }

        // Update the five records the way Create writes them
        stakeHolder.Name = viewModel.StakeholderName;
        // Type is left unchanged, so an edited stakeholder stays in the Index list.
        stakeHolder.GCCID = viewModel.StakeholderSsid;
        stakeHolder.CRNo = viewModel.StakeholderCrNo;
        stakeHolder.PrimaryContact = viewModel.StakeholderMobile;
        stakeHolder.SecondaryContact = viewModel.SecondaryMobile;

        // The detail rows are tracked entities found by the shared key, so assigning their
        // properties is enough for SaveChangesAsync to write the changes.
        var communicationDetails = await _context.CommunicationDetails.FindAsync(key);
        communicationDetails.Mobile = viewModel.StakeholderMobile;
        communicationDetails.Email = viewModel.StakeholderEmail;
        communicationDetails.Phone = viewModel.StakeholderWhatsappMobile;
        communicationDetails.TelNo = viewModel.StakeholderTelMobile;

        var addressDetails = await _context.AddressDetails.FindAsync(key);
        addressDetails.Block = viewModel.StakeholderBlock;
        addressDetails.Road = viewModel.StakeholderRoad;
        addressDetails.Building = viewModel.StakeholderBuilding;
        addressDetails.FlatNo = viewModel.StakeholderFlatNo;
        addressDetails.ShopNo = viewModel.StakeholderShopNo;
        addressDetails.Area = viewModel.StakeholderArea;
        addressDetails.POBox = viewModel.StakeholderPoBox;
        // Assigning the tracked Country entity updates the address's country reference even though
        // FindAsync did not load the old one.
        addressDetails.Country = selectedCountry;

        var licenseDetails = await _context.LicenseDetails.FindAsync(key);
        licenseDetails.Number = viewModel.StakeholderDlNo;
        // Uses the same text format as Create, so the Edit GET action can parse it back.
        licenseDetails.ExpiryDate = viewModel.StakeholderDlExpiryDate.ToString();
        licenseDetails.Nationality = selectedNationality;
        licenseDetails.Passport = viewModel.StakeholderPassportNo;

        var otherDetails = await _context.OtherDetails.FindAsync(key);
        otherDetails.Image = viewModel.StakeholderImage;
        otherDetails.Remark = viewModel.StakeholderRemark;

        // There is no explicit transaction here; EF Core's SaveChangesAsync applies all pending
        // updates in one transaction of its own by default.
        await _context.SaveChangesAsync();
        return RedirectToAction(nameof(Index));
    }

    /// <summary>
    /// Builds the dropdown items as a database-side projection. The query task is returned without
    /// awaiting, so each caller awaits it directly.
    /// </summary>
    private Task<List<SelectListItem>> CountryList()
    {
        return _context.Countries.Select(b => new SelectListItem
        {
            Value = b.Id.ToString(),
            Text = b.ShortName
        }).ToListAsync();
    }
}
