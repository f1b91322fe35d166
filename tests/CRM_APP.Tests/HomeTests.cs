/*
 * Checks the signed-out redirect, the shared layout with its menu and modal, sign-out and the
 * breadcrumb trail over HTTP, plus one direct call to RenderBreadcrumbs. The factory is shared,
 * but each test makes its own client, so sign-in cookies never cross between tests.
 */
using System.Net;
using System.Text.RegularExpressions;
using CRM_APP.Breadcrumbs;
using CRM_APP.Extensions;
using Microsoft.AspNetCore.Mvc.Testing;

namespace CRM_APP.Tests;

public class HomeTests : IClassFixture<AppFactory>
{
    private readonly AppFactory _factory;

    public HomeTests(AppFactory factory)
    {
        _factory = factory;
    }

    [Fact]
    public async Task SignedOutHomeRedirectsToLogin()
    {
        // Redirects are turned off so that the 302 and its Location header can be inspected.
        var client = _factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        var response = await client.GetAsync("/");
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        // The login path arrives in lower case, hence the case-insensitive check after logout
        // below.
        Assert.Equal("/identity/account/login", response.Headers.Location.OriginalString);
    }

    [Fact]
    public async Task RegisteredUserSeesHomeWithMenuUntilLogOut()
    {
        var client = _factory.CreateClient();
        // Register leaves the client signed in, so the home page shows the user and the menu.
        await AppFactory.Register(client, "home@example.com");

        var home = await client.GetStringAsync("/");
        Assert.Contains($"data-breadcrumb-id='{BreadcrumbData.Home}'", home);
        Assert.Contains("home@example.com", home);
        Assert.Contains("onclick=\"toggleMenuGroup(this)\"", home);
        Assert.Contains("<a class=\"list-group-item child-item\" href=\"/Customer/Index\">", home);
        Assert.Contains("data-bs-size=\"modal-xl\" data-bs-target=\"#actionModal\" data-bs-toggle=\"modal\" data-bs-url=\"/Customer/Create\"", home);
        Assert.Contains("id=\"actionModal\"", home);

        // Logging out returns to /, which redirects a signed-out user to the login page.
        var logout = await AppFactory.Post(client, "/Identity/Account/Logout?returnUrl=%2F", new());
        Assert.EndsWith("/Identity/Account/Login", logout.RequestMessage.RequestUri.AbsolutePath, StringComparison.OrdinalIgnoreCase);
        Assert.DoesNotContain("home@example.com", await logout.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task PrivacyAndErrorRenderInLayout()
    {
        // A client that never signs in still gets both pages inside the layout.
        var client = _factory.CreateClient();
        var privacy = await client.GetStringAsync("/Home/Privacy");
        Assert.Contains("id=\"actionModal\"", privacy);
        Assert.Contains($"data-breadcrumb-id='{BreadcrumbData.Privacy}'", privacy);

        var error = await client.GetStringAsync("/Home/Error");
        Assert.Contains("id=\"actionModal\"", error);
        Assert.Matches("Request ID:</strong> <code>[^<]+</code>", error);
    }

    [Fact]
    public async Task BreadcrumbTrailLinksAncestorsAndEndsWithCurrentPage()
    {
        var page = await _factory.CreateClient().GetStringAsync("/Customer/Create");
        // The non-greedy match stops at the first closing tag and needs the list to be on one
        // line.
        var trail = Regex.Match(page, "<ol class='breadcrumb'.*?</ol>").Value;
        // Ancestors render as links, and the current page renders as the active item without one.
        Assert.Equal(
            "<ol class='breadcrumb' style='justify-content:flex-end;'>"
            + "<li class='breadcrumb-item'><a href='/Home/Index' class='text-decoration-none'>Home</a></li>"
            + "<li class='breadcrumb-item'><a href='/Customer/Index' class='text-decoration-none'>Customers</a></li>"
            + "<li class='breadcrumb-item active' aria-current='page'>New customer</li></ol>", trail);

        // An empty id string is expected to throw ArgumentException even with no helper.
        Assert.Throws<ArgumentException>(() => HtmlHelperExtensions.RenderBreadcrumbs(null, ""));
    }
}
