using CRM_APP.Areas.Identity.Data;
using CRM_APP.Models;
using CRM_APP.ViewModels.Stakeholder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore.Storage;

namespace CRM_APP.Controllers;

public class CustomerController : Controller
{
    private readonly AppDbContext _context;

    public CustomerController(AppDbContext context)
    {
        _context = context;
    }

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

        if (countries == null || !countries.Any())
        {
            ModelState.AddModelError("", "No countries available.");
            return View();
        }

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
        try
        {
            if (!ModelState.IsValid)
            {
                return View(viewModel);
            }

            // Start a transaction
            using (var transaction = await _context.Database.BeginTransactionAsync())
            {
                try
                {                    
                    var stakeHolder = new StakeHolder
                    {
                        Name = viewModel.StakeholderName,
                        GCCID = viewModel.StakeholderSsid,
                        CRNo = viewModel.StakeholderCrNo,
                        Type = "1",
                        PrimaryContact = viewModel.SecondaryContactPerson,
                        SecondaryContact = viewModel.SecondaryMobile
                    };
                    await _context.AddAsync(stakeHolder);

                    // Create and save StakeholderCommunicationDetails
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
                    int selectedCountryId = viewModel.StakeholderCountry;
                    var selectedCountry = await _context.Countries.FirstOrDefaultAsync(c => c.Id == selectedCountryId);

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
                        ShopNo = viewModel.StakeholderTelMobile,
                        Area = viewModel.StakeholderArea,
                        POBox = viewModel.StakeholderPoBox,
                        Country = selectedCountry
                    };
                    await _context.AddAsync(addressDetails);

                    // Create and save License Details with the selected country
                    int selectedNationalityId = viewModel.StakeholderNationality;
                    var selectedNationality = await _context.Countries.FirstOrDefaultAsync(c => c.Id == selectedNationalityId);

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

                    // Create and save StakeholderOtherDetails (e.g., Image)
                    var otherDetails = new OtherDetails
                    {
                        Id = stakeHolder.Id,
                        Image = viewModel.StakeholderImage,
                        Remark = viewModel.StakeholderDlExpiryDate.ToString()
                    };                    
                    await _context.AddAsync(otherDetails);

                    // Save all changes first
                    await _context.SaveChangesAsync();

                    // Commit the transaction
                    await transaction.CommitAsync();

                    return RedirectToAction(nameof(Index));
                }
                catch (Exception ex)
                {
                    // Rollback in case of any error
                    await transaction.RollbackAsync();
                    ModelState.AddModelError("", $"An error occurred: { ex.Message }");
                    return View(viewModel);
                }
            }

        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            ModelState.AddModelError(String.Empty, "An Unexpected Error Occured Please Try Again Later");
        }

        return View(viewModel);
    }
    public Task<IActionResult> Edit(string id)
    {
        return null;
    }
}
