/*
 * One navigation entry; IsModal and ModalSize mark entries that open in a dialog rather than being
 * followed.
 */
namespace CRM_APP.ViewModels;

public class MenuItem
{
    public string Uri { get; set; }
    public string SliderMenuId { get; set; }
    public string LinkText { get; set; }
    public string IconClass { get; set; }
    public bool IsModal { get; set; }
    public string ModalSize { get; set; }
}
