/*
 * Entity Framework context holding the ASP.NET Core Identity tables plus the customer tables;
 * Program registers it both for SQLite and as the Identity store.
 */
using CRM_APP.Models;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace CRM_APP.Areas.Identity.Data;

public class AppDbContext : IdentityDbContext
{
    /// <summary>
    /// Takes typed options so AddDbContext can inject the configured SQLite provider.
    /// </summary>
    public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
    {
    }

    public DbSet<StakeHolder> StakeHolder { get; set; }
    public DbSet<CommunicationDetails> CommunicationDetails { get; set; }
    public DbSet<Country> Countries { get; set; }
    public DbSet<AddressDetails> AddressDetails { get; set; }
    public DbSet<LicenseDetails> LicenseDetails { get; set; }
    public DbSet<OtherDetails> OtherDetails { get; set; }
}
