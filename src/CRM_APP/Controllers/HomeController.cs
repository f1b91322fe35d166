/*
 * Serves the home page only to signed-in users and redirects others to the Identity login page. It
 * also serves a privacy page and an uncached error page showing a request id.
 */
using System.Diagnostics;
using CRM_APP.Models;
using Microsoft.AspNetCore.Mvc;

namespace CRM_APP.Controllers;

public class HomeController : Controller
{
    private readonly ILogger<HomeController> _logger;

    public HomeController(ILogger<HomeController> logger)
    {
        _logger = logger;
    }

    public IActionResult Index()
    {
        if (User.Identity.IsAuthenticated)
        {
            return View();
        }
        return Redirect("~/identity/account/login"); // Redirect to login
    }

    public IActionResult Privacy()
    {
        return View();
    }

    [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
    public IActionResult Error()
    {
        // Prefers the current Activity's id and falls back to the request's TraceIdentifier when
        // no Activity exists.
        return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
    }
}
