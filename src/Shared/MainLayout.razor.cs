/*
 * Builds the app's page shell by hand. A toast host configures BlazoredToasts with Font Awesome
 * icons, a progress bar, no close button and a timeout of 3. A page wrapper follows, holding the
 * update detector, the notification-permission popup, the routed page content and the bottom
 * navbar.
 */
using Blazored.Toast;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace LormeNix.Shared
{
    public class MainLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers run 0 to 23 as fixed literals. Each must stay unique and in source
            // order within this method so the renderer can match frames between renders, so new
            // elements need fresh numbers.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "infoToast");
            builder.AddAttribute(2, "b-1rbc9w032j");
            builder.OpenComponent<BlazoredToasts>(3);
            builder.AddAttribute(4, "ShowProgressBar", true);
            builder.AddAttribute(5, "ShowCloseButton", false);
            builder.AddAttribute(6, "IconType", IconType.FontAwesome);
            builder.AddAttribute(7, "ErrorIcon", "fas fa-ban");
            builder.AddAttribute(8, "SuccessIcon", "far fa-check-circle");
            builder.AddAttribute(9, "WarningIcon", "fas fa-exclamation");
            builder.AddAttribute(10, "InfoIcon", "fas fa-info");
            builder.AddAttribute(11, "Timeout", 3);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "page");
            builder.AddAttribute(14, "b-1rbc9w032j");
            builder.OpenComponent<UpdateAvailableDetector>(15);
            builder.CloseComponent();
            builder.OpenComponent<PopupIzinNotifikasi>(16);
            builder.CloseComponent();
            builder.OpenElement(17, "main");
            builder.AddAttribute(18, "b-1rbc9w032j");
            builder.OpenElement(19, "article");
            builder.AddAttribute(20, "class", "content");
            builder.AddAttribute(21, "b-1rbc9w032j");
            // Body is placed inside the article, and NavbarMobile comes after the article within
            // main, so the navbar always follows the page content in the DOM.
            builder.AddContent(22, Body);
            builder.CloseElement();
            builder.OpenComponent<NavbarMobile>(23);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
