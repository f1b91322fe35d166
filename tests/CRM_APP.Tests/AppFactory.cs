/*
 * Test host that boots the real Program against a fresh temporary SQLite file per factory. It
 * posts forms the way a browser would: fetch the page, copy its antiforgery token, then submit
 * with the same client and its cookies.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Data.Sqlite;

namespace CRM_APP.Tests;

// The real Program, each factory on its own temporary SQLite file.
public class AppFactory : WebApplicationFactory<Program>
{
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"crm_app_{Guid.NewGuid():N}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // Overrides the key that Program reads through GetConnectionString("DefaultConnection").
        builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={_database}");
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Pooled SQLite connections can keep the file open after the host stops; clearing them
        // lets the delete go through.
        SqliteConnection.ClearAllPools();
        File.Delete(_database);
    }

    public static async Task<string> Token(HttpClient client, string url)
    {
        var page = await client.GetStringAsync(url);
        // Expects the attributes in this order; with no match Groups[1].Value is empty and the
        // post lacks a valid token.
        return Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
    }

    public static async Task<HttpResponseMessage> Post(HttpClient client, string url, Dictionary<string, string> form)
    {
        // GETs the same url first so the token matches the antiforgery cookie stored on this
        // client.
        form["__RequestVerificationToken"] = await Token(client, url);
        return await client.PostAsync(url, new FormUrlEncodedContent(form));
    }

    public static async Task Register(HttpClient client, string email)
    {
        // The password meets Identity's default rules. Redirects are followed, so OK refers to the
        // final page, and the client stays signed in afterwards.
        var response = await Post(client, "/Identity/Account/Register", new()
        {
            ["Input.Email"] = email,
            ["Input.Password"] = "Passw0rd!",
            ["Input.ConfirmPassword"] = "Passw0rd!",
        });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
    }
}
