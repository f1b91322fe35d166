/*
 * Resolves the database context from its own scope, makes sure the schema exists, then seeds a
 * fixed country list once.
 */
using CRM_APP.Areas.Identity.Data;
using CRM_APP.Models;

namespace CRM_APP.Data;

public static class DbInitializer
{
    // Creates the schema when it is missing and adds the countries the drop-downs need.
    public static void Initialize(IServiceProvider services)
    {
        // The scope owns the context, so both are disposed when this method returns.
        using var scope = services.CreateScope();
        var context = scope.ServiceProvider.GetRequiredService<AppDbContext>();
        context.Database.EnsureCreated();
        // The seed runs only on an empty table, so later runs add nothing, even if some of the
        // seven names are missing.
        if (!context.Countries.Any())
        {
            foreach (var name in new[] { "Bahrain", "India", "Kuwait", "Oman", "Qatar", "Saudi Arabia", "United Arab Emirates" })
            {
                context.Countries.Add(new Country { ShortName = name });
            }
            // One save writes all seven rows.
            context.SaveChanges();
        }
    }
}
