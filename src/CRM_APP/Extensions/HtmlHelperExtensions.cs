/*
 * Razor HTML helpers for the page header and the side menu. RenderBreadcrumbs looks up a trail by
 * GUID and assembles a Bootstrap row by appending markup strings, with the trail in one column and
 * a title in the other. MenuGroup and MenuGroupWithItems build a clickable group title with
 * TagBuilder. MenuGroupWithItems also adds a hidden child list whose entries come from MenuLink
 * for plain links or ModalMenuLink for modal openers. Each TagBuilder tree is written once with
 * HtmlEncoder.Default and returned as an HtmlString, so the already-encoded text is emitted as is.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Text.Encodings.Web;
using CRM_APP.Breadcrumbs;
using CRM_APP.ViewModels;

namespace CRM_APP.Extensions
{
    public static class HtmlHelperExtensions
    {
        public static IHtmlContent RenderBreadcrumbs(this IHtmlHelper htmlHelper, string breadcrumbId, string pageTitle = null)
        {
            // Checked first so a missing id fails with a clear ArgumentException. A non-empty
            // value that is not a GUID still makes Guid.Parse throw FormatException.
            if (string.IsNullOrEmpty(breadcrumbId))
            {
                throw new ArgumentException("Breadcrumb ID cannot be null or empty.", nameof(breadcrumbId));
            }
    
            var breadcrumbIdGuid = Guid.Parse(breadcrumbId);
            var breadcrumbs = BreadcrumbData.GetBreadcrumbTrail(breadcrumbIdGuid);
    
            // Bootstrap order classes swap the visual order. The trail is emitted first but sits
            // right of the title from the md breakpoint up, and above it on narrower screens. The
            // raw id string is echoed into data-breadcrumb-id, while the parsed GUID is used for
            // lookup and comparison.
            var htmlBuilder = new HtmlContentBuilder();
    
            // Row start
            htmlBuilder.AppendHtml($"<div class='row align-items-center' data-breadcrumb-id='{breadcrumbId}'>");
    
            // Right section: breadcrumb trail, the current page last
            htmlBuilder.AppendHtml("<div class='col-12 col-md-6 order-md-2 text-md-end mb-2 mb-md-0'>");
            htmlBuilder.AppendHtml("<nav aria-label='breadcrumb'><ol class='breadcrumb' style='justify-content:flex-end;'>");
    
            foreach (var item in breadcrumbs)
            {
                // Only entries that are not the current page and are Active become links to
                // /Controller/Action; everything else is plain text marked active. For example, a
                // trail Home, Customers, Create with breadcrumbId equal to Create's Id and all
                // entries Active gives two links and then plain Create. An inactive Customers
                // would also render as plain text.
                if (!item.Id.Equals(breadcrumbIdGuid) && item.Active)
                {
                    htmlBuilder.AppendHtml($"<li class='breadcrumb-item'><a href='/{item.Controller}/{item.Action}' class='text-decoration-none'>{item.Text}</a></li>");
                }
                else
                {
                    htmlBuilder.AppendHtml("<li class='breadcrumb-item active' aria-current='page'>" + item.Text + "</li>");
                }
            }
            
            htmlBuilder.AppendHtml("</ol></nav>");
            htmlBuilder.AppendHtml("</div>");
    
            // Left section: page title or the last breadcrumb
            htmlBuilder.AppendHtml("<div class='col-12 col-md-6 order-md-1'>");
            htmlBuilder.AppendHtml("<p class='h5 mb-3'>");
    
            // A non-empty pageTitle wins. Otherwise the last trail entry becomes the title, which
            // needs a trail of at least one entry.
            if (!string.IsNullOrEmpty(pageTitle))
            {
                htmlBuilder.AppendHtml(pageTitle);
            }
            else
            {
                var last = breadcrumbs[breadcrumbs.Count-1].Text;
                htmlBuilder.AppendHtml($"<span class='bg-breadcrumb1'>{last}</span>");
            }
    
            htmlBuilder.AppendHtml("</p>");
            htmlBuilder.AppendHtml("</div>");
    
            htmlBuilder.AppendHtml("</div>");
    
            return htmlBuilder;
        }
    
        public static IHtmlContent MenuGroup(this IHtmlHelper htmlHelper, string groupId, string onClickAction, string iconClass, string text)
        {
            // Produces only the group title, with no chevron and no child list, unlike
            // MenuGroupWithItems. onClickAction is written as the onclick attribute, and its value
            // is attribute-encoded when the tag is written.
            var menuGroup = new TagBuilder("div");
            menuGroup.AddCssClass("nev-group");
            menuGroup.Attributes["id"] = groupId;
    
            var menuTitle = new TagBuilder("div");
            menuTitle.AddCssClass("list-group-item m-1 mb-0 nev-group-parent");
            menuTitle.Attributes["role"] = "button";
            menuTitle.Attributes["onclick"] = onClickAction;
    
            var menuTitleContent = new TagBuilder("div");
            menuTitleContent.AddCssClass("d-flex align-items-center");
    
            var icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);
    
            var menuTitleText = new TagBuilder("span");
            menuTitleText.Attributes["aria-current"] = "true";
            // Append HTML-encodes the label text, unlike the AppendHtml calls used for nested
            // tags.
            menuTitleText.InnerHtml.Append(text);
    
            menuTitleContent.InnerHtml.AppendHtml(icon);
            menuTitleContent.InnerHtml.AppendHtml(menuTitleText);
    
            menuTitle.InnerHtml.AppendHtml(menuTitleContent);
            menuGroup.InnerHtml.AppendHtml(menuTitle);
    
            // Serialising here turns the tree into a fixed string, and wrapping it in HtmlString
            // keeps Razor from encoding it a second time.
            using (var writer = new StringWriter())
            {
                menuGroup.WriteTo(writer, HtmlEncoder.Default);
                return new HtmlString(writer.ToString());
            }
        }
    
        /// <summary>
        /// menuItems is a params array, so callers list any number of items inline. With none, the
        /// group gets an empty child container.
        /// </summary>
        public static IHtmlContent MenuGroupWithItems(this IHtmlHelper htmlHelper, string groupId, string onClickAction, string iconClass, string text, params MenuItem[] menuItems)
        {
            var menuGroup = new TagBuilder("div");
            menuGroup.AddCssClass("nev-group");
            menuGroup.Attributes["id"] = groupId;
    
            var menuTitle = new TagBuilder("div");
            menuTitle.AddCssClass("list-group-item nev-group-parent");
            menuTitle.Attributes["role"] = "button";
            menuTitle.Attributes["onclick"] = onClickAction;
    
            var menuTitleContent = new TagBuilder("div");
            menuTitleContent.AddCssClass("d-flex justify-content-between align-items-center");
    
            var leftContent = new TagBuilder("div");
            leftContent.AddCssClass("d-flex align-items-center");
    
            var icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);
    
            var menuTitleText = new TagBuilder("span");
            menuTitleText.Attributes["aria-current"] = "true";
            menuTitleText.AddCssClass("fw-light");
            menuTitleText.InnerHtml.Append(text);
    
            leftContent.InnerHtml.AppendHtml(icon);
            leftContent.InnerHtml.AppendHtml(menuTitleText);
    
            menuTitleContent.InnerHtml.AppendHtml(leftContent);
    
            // The chevron sits at the right edge because the title content uses
            // justify-content-between against the icon-and-label block.
            var arrowIcon = new TagBuilder("span");
            arrowIcon.AddCssClass("btn btn-icon");
    
            var arrow = new TagBuilder("i");
            arrow.AddCssClass("bi bi-chevron-right");
    
            arrowIcon.InnerHtml.AppendHtml(arrow);
    
            menuTitleContent.InnerHtml.AppendHtml(arrowIcon);
    
            menuTitle.InnerHtml.AppendHtml(menuTitleContent);
            menuGroup.InnerHtml.AppendHtml(menuTitle);
    
            var menuContent = new TagBuilder("div");
            menuContent.AddCssClass("d-none m-1 p-1 nev-group-child"); // Hidden by default
    
            // Each item is dispatched on IsModal, and only modal items pass ModalSize on.
            foreach (var item in menuItems)
            {
                if (item.IsModal) {
                    menuContent.InnerHtml.AppendHtml(ModalMenuLink(htmlHelper, item.Uri, item.SliderMenuId, item.LinkText, item.IconClass, item.ModalSize));
                } else {
                    menuContent.InnerHtml.AppendHtml(MenuLink(htmlHelper, item.Uri, item.SliderMenuId, item.LinkText, item.IconClass));
                }
            }
    
            menuGroup.InnerHtml.AppendHtml(menuContent);
    
            using (var writer = new StringWriter())
            {
                menuGroup.WriteTo(writer, HtmlEncoder.Default);
                return new HtmlString(writer.ToString());
            }
        }
    
        /// <summary>
        /// A plain navigation entry: the URI goes in href, and data-slider-menu-id is added only
        /// for a non-empty id, so an empty string produces no attribute.
        /// </summary>
        private static IHtmlContent MenuLink(IHtmlHelper htmlHelper, string uri, string dataSliderMenuId, string linkText, string iconClass)
        {
            var anchorTag = new TagBuilder("a");
            anchorTag.Attributes["href"] = uri;
            if (!string.IsNullOrEmpty(dataSliderMenuId))
            {
                anchorTag.Attributes["data-slider-menu-id"] = dataSliderMenuId;
            }
            anchorTag.AddCssClass("list-group-item child-item");
    
            var contentDiv = new TagBuilder("div");
            contentDiv.AddCssClass("d-flex align-items-center");
    
            var icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);
    
            var linkTextSpan = new TagBuilder("span");
            linkTextSpan.AddCssClass("fw-lighter");
            linkTextSpan.InnerHtml.Append(linkText);
    
            contentDiv.InnerHtml.AppendHtml(icon);
            contentDiv.InnerHtml.AppendHtml(linkTextSpan);
    
            anchorTag.InnerHtml.AppendHtml(contentDiv);
    
            using (var writer = new StringWriter())
            {
                anchorTag.WriteTo(writer, HtmlEncoder.Default);
                return new HtmlString(writer.ToString());
            }
        }
        
        /// <summary>
        /// Same markup as MenuLink but with no href. The URI is kept in data-bs-url, and
        /// data-bs-toggle with data-bs-target make Bootstrap open the element with id actionModal
        /// instead of navigating. data-bs-size is added only when modalSize is non-empty.
        /// </summary>
        private static IHtmlContent ModalMenuLink(IHtmlHelper htmlHelper, string uri, string dataSliderMenuId, string linkText, string iconClass, string modalSize)
        {
            var anchorTag = new TagBuilder("a");
            anchorTag.Attributes["data-bs-url"] = uri;
            anchorTag.Attributes["data-bs-toggle"] = "modal"; 
            anchorTag.Attributes["data-bs-target"] = "#actionModal";    
    
            if (!string.IsNullOrEmpty(modalSize))
            {
                anchorTag.Attributes["data-bs-size"] = modalSize;
            }
    
            if (!string.IsNullOrEmpty(dataSliderMenuId))
            {
                anchorTag.Attributes["data-slider-menu-id"] = dataSliderMenuId;
            }
            anchorTag.AddCssClass("list-group-item child-item");
    
            var contentDiv = new TagBuilder("div");
            contentDiv.AddCssClass("d-flex align-items-center");
    
            var icon = new TagBuilder("i");
            icon.AddCssClass(iconClass);
    
            var linkTextSpan = new TagBuilder("span");
            linkTextSpan.AddCssClass("fw-lighter");
            linkTextSpan.InnerHtml.Append(linkText);
    
            contentDiv.InnerHtml.AppendHtml(icon);
            contentDiv.InnerHtml.AppendHtml(linkTextSpan);
    
            anchorTag.InnerHtml.AppendHtml(contentDiv);
    
            using (var writer = new StringWriter())
            {
                anchorTag.WriteTo(writer, HtmlEncoder.Default);
                return new HtmlString(writer.ToString());
            }
        }
    }
}
