/*
 * Country lookup row; its int Id is what the forms post back.
 */
namespace CRM_APP.Models;

public class Country
{
    public int Id { get; set; }
    public string ShortName { get; set; }
}
