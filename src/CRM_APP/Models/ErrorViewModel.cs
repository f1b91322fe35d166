/*
 * Carries the request id that the error page shows.
 */
namespace CRM_APP.Models;

public class ErrorViewModel
{
    public string RequestId { get; set; }
}
