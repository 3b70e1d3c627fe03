/*
 * Renders a full-height modal notification panel whose visibility is bound to the IsBuka
 * parameter. The notification list is fixed markup inside a Syncfusion SfDialog that slides in
 * from the right. Closing from the navbar, by an overlay click or by the dialog's Closed event all
 * go through Tutup, which reports the new state to the parent.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using SharedComponent.Components;
using Syncfusion.Blazor.Popups;

namespace LormeNix.Pages
{
    /// <summary>
    /// Rendering requires an authenticated user under the app's authorization setup.
    /// </summary>
    [Authorize]

    public class IndexNotifikasi : ComponentBase
    {
        [Parameter]
        public bool IsBuka { get; set; }
        [Parameter]
        public EventCallback<bool> IsBukaChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "ID", "areaNotifikasi");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "ShowCloseIcon", false);
            builder.AddAttribute(4, "Visible", IsBuka);
            // This updates only the local IsBuka; the parent is told about closing through Tutup,
            // which the dialog's Closed event also calls.
            builder.AddAttribute(5, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsBuka = value));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogEvents>(7);
                dialog.CloseComponent();
                dialog.AddMarkupContent(8, "\r\n    ");

                dialog.OpenComponent<DialogTemplates>(9);
                dialog.AddAttribute(10, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<TopNavbar>(11);
                    content.AddAttribute(12, "Navigasi", false);
                    // The navbar's close action is passed as a bool callback, but Tutup ignores
                    // the value and always closes.
                    content.AddAttribute(13, "TutupModal", EventCallback.Factory.Create<bool>(this, Tutup));
                    content.AddAttribute(14, "Judul", "Notifikasi");
                    content.CloseComponent();
                    content.AddMarkupContent(15, "\r\n\r\n            ");
                    content.AddMarkupContent(16, "<div class=\"isi\" b-g1lq4zxirw><div class=\"listNotif\" b-g1lq4zxirw><div class=\"item info new\" b-g1lq4zxirw><div class=\"stamp\" b-g1lq4zxirw><p b-g1lq4zxirw>Info</p>\r\n                            <p b-g1lq4zxirw>Hari Ini</p></div>\r\n                        <div class=\"konten\" b-g1lq4zxirw><p b-g1lq4zxirw>Promo 11.11 dimulai hari ini 😍</p>\r\n                            <p b-g1lq4zxirw>Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book.</p></div></div>\r\n\r\n                    <div class=\"item new tindakan\" b-g1lq4zxirw><div class=\"stamp\" b-g1lq4zxirw><p b-g1lq4zxirw>Perlu Tindakan</p>\r\n                            <p b-g1lq4zxirw>Kemarin</p></div>\r\n                        <div class=\"konten\" b-g1lq4zxirw><p b-g1lq4zxirw>KTP-mu perlu diverifikasi</p>\r\n                            <p b-g1lq4zxirw>Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book.</p>\r\n                            <div class=\"tombol\" b-g1lq4zxirw><button b-g1lq4zxirw>Verifikasi Sekarang</button></div></div></div>\r\n                    <div class=\"item info\" b-g1lq4zxirw><div class=\"stamp\" b-g1lq4zxirw><p b-g1lq4zxirw>Info</p>\r\n                            <p b-g1lq4zxirw>13 Mar 2022</p></div>\r\n                        <div class=\"konten\" b-g1lq4zxirw><p b-g1lq4zxirw>Vouchermu jangan dianggurin 😔</p>\r\n                            <p b-g1lq4zxirw>Lorem Ipsum is simply dummy text of the printing and typesetting industry.</p></div></div>\r\n                    <div class=\"item info\" b-g1lq4zxirw><div class=\"stamp\" b-g1lq4zxirw><p b-g1lq4zxirw>Info</p>\r\n                            <p b-g1lq4zxirw>12 Mar 2022</p></div>\r\n                        <div class=\"konten\" b-g1lq4zxirw><p b-g1lq4zxirw>Selamat datang di drarotra.ID</p>\r\n                            <p b-g1lq4zxirw>Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book.</p></div></div></div></div>");
                }));
                dialog.CloseComponent();
                dialog.AddMarkupContent(17, "\r\n    ");

                dialog.OpenComponent<DialogAnimationSettings>(18);
                // The panel slides in from the right over 200 milliseconds.
                dialog.AddAttribute(19, "Effect", DialogEffect.SlideRight);
                dialog.AddAttribute(20, "Duration", 200d);
                dialog.CloseComponent();
                dialog.AddMarkupContent(21, "\r\n    ");

                // Both a normal close and a click on the modal overlay end in Tutup, so the
                // parent's flag is reset whichever way the dialog is dismissed.
                dialog.OpenComponent<DialogEvents>(22);
                dialog.AddAttribute(23, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, Tutup));
                dialog.AddAttribute(24, "OnOverlayModalClick", EventCallback.Factory.Create<OverlayModalClickEventArgs>(this, Tutup));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(25, "\r\n\r\n\r\n");
            // Stretches the dialog with id areaNotifikasi to full height, lifts Syncfusion's
            // max-height limit and turns the content area into an unpadded flex column so the
            // navbar and list fill it.
            builder.AddMarkupContent(26, "<style b-g1lq4zxirw>\r\n    #areaNotifikasi.e-dialog {\r\n        height: 100%;\r\n        max-height: unset !important;\r\n    }\r\n    #areaNotifikasi.e-dialog .e-dlg-content {\r\n        display: flex;\r\n        flex-direction: column;\r\n        padding: 0 !important;\r\n    }\r\n</style>");
        }

        /// <summary>
        /// Sets the local flag first, so the next render hides the dialog even if the parent has no
        /// IsBukaChanged handler.
        /// </summary>
        async Task Tutup()
        {
            IsBuka = false;
            // Sends false to the parent, which keeps the parent's bound flag in sync and lets it
            // reopen the panel later.
            await IsBukaChanged.InvokeAsync(IsBuka);
        }
    }
}
