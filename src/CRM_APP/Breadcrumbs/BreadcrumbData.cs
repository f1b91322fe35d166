/*
 * Static breadcrumb tree in which each page has a fixed id and an optional parent; a trail is
 * built by walking parent links up to the root.
 */
namespace CRM_APP.Breadcrumbs;

public record BreadcrumbItem(Guid Id, Guid? ParentId, string Text, string Controller, string Action, bool Active = true);

public static class BreadcrumbData
{
    /// <summary>
    /// Pages are searched for these exact strings, so their text form must stay as written.
    /// </summary>
    public const string Home = "6f1c2a9e-0b4d-4c57-9a61-2d8e3f7b1c01";
    public const string Privacy = "6f1c2a9e-0b4d-4c57-9a61-2d8e3f7b1c02";
    public const string Error = "6f1c2a9e-0b4d-4c57-9a61-2d8e3f7b1c03";
    public const string Customers = "6f1c2a9e-0b4d-4c57-9a61-2d8e3f7b1c04";
    public const string NewCustomer = "6f1c2a9e-0b4d-4c57-9a61-2d8e3f7b1c05";
    public const string EditCustomer = "6f1c2a9e-0b4d-4c57-9a61-2d8e3f7b1c06";

    private static readonly List<BreadcrumbItem> Items = new()
    {
        new(Guid.Parse(Home), null, "Home", "Home", "Index"),
        new(Guid.Parse(Privacy), Guid.Parse(Home), "Privacy", "Home", "Privacy"),
        new(Guid.Parse(Error), Guid.Parse(Home), "Error", "Home", "Error"),
        new(Guid.Parse(Customers), Guid.Parse(Home), "Customers", "Customer", "Index"),
        new(Guid.Parse(NewCustomer), Guid.Parse(Customers), "New customer", "Customer", "Create"),
        new(Guid.Parse(EditCustomer), Guid.Parse(Customers), "Edit customer", "Customer", "Edit", false),
    };

    // The trail from the root to the given id, the current page last.
    public static List<BreadcrumbItem> GetBreadcrumbTrail(Guid id)
    {
        var trail = new List<BreadcrumbItem>();
        // Walks upward until Find returns null. The root's null ParentId never equals a Guid, so
        // the walk stops there, and an unknown id gives an empty list.
        for (var item = Items.Find(i => i.Id == id); item != null; item = Items.Find(i => i.Id == item.ParentId))
        {
            // Inserting at the front reverses the walk, so EditCustomer, Customers, Home becomes
            // Home, Customers, Edit customer.
            trail.Insert(0, item);
        }
        return trail;
    }
}
