/*
 * Exercises the customer pages end to end over HTTP. IClassFixture shares one AppFactory, and so
 * one database, across every test in the class, while each test gets a new client. The tests
 * therefore use distinct names and e-mails and check only for their own. Customer builds a valid
 * form whose country and nationality ids, 1 and 2, are expected to exist.
 */
using System.Net;
using System.Text.RegularExpressions;
using CRM_APP.Areas.Identity.Data;
using Microsoft.Extensions.DependencyInjection;

namespace CRM_APP.Tests;

public class CustomerTests : IClassFixture<AppFactory>
{
    private readonly HttpClient _client;

    public CustomerTests(AppFactory factory)
    {
        _client = factory.CreateClient();
    }

    /// <summary>
    /// Dates travel as yyyy-MM-dd, and the edit form is expected to give back the same text.
    /// </summary>
    private static Dictionary<string, string> Customer(string name, string email, string country = "1") => new()
    {
        ["StakeholderName"] = name,
        ["StakeholderEmail"] = email,
        ["StakeholderMobile"] = "33001122",
        ["StakeholderTelMobile"] = "17001700",
        ["StakeholderShopNo"] = "12",
        ["StakeholderCountry"] = country,
        ["StakeholderNationality"] = "2",
        ["StakeholderDlExpiryDate"] = "2027-05-01",
    };

    [Fact]
    public async Task CreatedCustomerStandsInList()
    {
        var response = await AppFactory.Post(_client, "/Customer/Create", Customer("Alice Trading", "alice@example.com"));
        // Redirects are followed, so ending on /Customer shows that a successful create leads to
        // the list.
        Assert.Equal("/Customer", response.RequestMessage.RequestUri.AbsolutePath);
        var list = await response.Content.ReadAsStringAsync();
        // GCC ID is not posted, hence the empty cell between name and mobile.
        Assert.Matches("<td>Alice Trading</td>\\s*<td></td>\\s*<td>33001122</td>[\\s\\S]*<td>alice@example.com</td>\\s*<td><a href=\"/Customer/Edit/[0-9a-f-]{36}\">Edit</a>", list);
    }

    [Fact]
    public async Task MissingNameShowsMessageAndKeepsCountries()
    {
        // A failing post re-renders the form rather than redirecting.
        var page = await (await AppFactory.Post(_client, "/Customer/Create", Customer("", "noname@example.com"))).Content.ReadAsStringAsync();
        Assert.Contains("The Name field is required.", page);
        // The posted country stays selected and the options are rebuilt.
        Assert.Matches("<select class=\"form-select\"[^>]*name=\"StakeholderCountry\">\\s*<option selected=\"selected\" value=\"1\">Bahrain</option>", page);
        Assert.DoesNotContain("noname@example.com", await _client.GetStringAsync("/Customer"));
    }

    [Fact]
    public async Task UnknownCountryIsRefused()
    {
        // 999 matches no country, so the refused form lists Bahrain without a selected mark.
        var page = await (await AppFactory.Post(_client, "/Customer/Create", Customer("Nowhere Ltd", "x@example.com", "999"))).Content.ReadAsStringAsync();
        Assert.Contains("Invalid country selected.", page);
        Assert.Contains("<option value=\"1\">Bahrain</option>", page);
        Assert.DoesNotContain("Nowhere Ltd", await _client.GetStringAsync("/Customer"));
    }

    [Fact]
    public async Task EmptyCountriesTableSaysSo()
    {
        // Uses a separate factory so that emptying the table leaves the shared database untouched;
        // the using statement deletes its file afterwards.
        using var factory = new AppFactory();
        var client = factory.CreateClient();
        using (var scope = factory.Services.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<AppDbContext>();
            context.Countries.RemoveRange(context.Countries);
            context.SaveChanges();
        }
        Assert.Contains("No countries available.", await client.GetStringAsync("/Customer/Create"));
    }

    [Fact]
    public async Task EditFillsFormAndUpdatesCustomer()
    {
        var list = await (await AppFactory.Post(_client, "/Customer/Create", Customer("Bob Stores", "bob@example.com"))).Content.ReadAsStringAsync();
        // Takes the Edit link from the row that holds this customer's e-mail.
        var url = Regex.Match(list, "<td>bob@example.com</td>\\s*<td><a href=\"([^\"]+)\"").Groups[1].Value;

        var form = await _client.GetStringAsync(url);
        Assert.Contains("value=\"Bob Stores\"", form);
        Assert.Contains("value=\"2027-05-01\"", form);
        Assert.Contains("name=\"StakeholderShopNo\" type=\"text\" value=\"12\"", form);
        Assert.Contains("<option selected=\"selected\" value=\"2\">India</option>", form);

        // Post GETs the edit page first for a token, then submits to the same url.
        var updated = await (await AppFactory.Post(_client, url, Customer("Robert Stores", "robert@example.com"))).Content.ReadAsStringAsync();
        Assert.Contains("<td>Robert Stores</td>", updated);
        Assert.Contains("<td>robert@example.com</td>", updated);
        Assert.DoesNotContain("Bob Stores", updated);
    }

    [Fact]
    public async Task EditOfUnknownCustomerIsNotFound()
    {
        // Both a non-Guid id and a Guid with no row give 404.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("/Customer/Edit/999")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync($"/Customer/Edit/{Guid.NewGuid()}")).StatusCode);
    }
}
