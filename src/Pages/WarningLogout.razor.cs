/*
 * Shows a modal confirmation before logging out and keeps its open state in step with the parent
 * through the IsBuka and IsBukaChanged pair. The parent opens the dialog by setting IsBuka. The
 * cancel button, a click on the overlay and the dialog's Closed event all go through Tutup, which
 * clears the flag and reports false back. The logout button navigates to /logout. While the dialog
 * is open, a NavigationLock cancels any other internal navigation and closes the dialog instead. A
 * style block keyed on the dialog's ID lays out the picture, the text and the two buttons.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Popups;

namespace LormeNix.Pages
{
    public class WarningLogout : ComponentBase
    {
        /// <summary>
        /// Set by the parent to open the dialog; closing is reported back through IsBukaChanged, so
        /// the two form a pair for two-way binding.
        /// </summary>
        [Parameter] public bool IsBuka { get; set; }
        [Parameter] public EventCallback<bool> IsBukaChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each builder call uses a fixed literal sequence number so the renderer can match
            // frames across renders; new calls need new unique constants, not computed ones.
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "ID", "warningLogout");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "ShowCloseIcon", false);
            builder.AddAttribute(4, "ZIndex", 1001d);
            builder.AddAttribute(5, "Visible", IsBuka);
            // The dialog's own visibility changes update only the local flag; the parent hears of
            // a close through Tutup, which the Closed event calls.
            builder.AddAttribute(6, "VisibleChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBuka = nilai));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogEvents>(8);
                dialog.CloseComponent();

                dialog.OpenComponent<DialogTemplates>(9);
                dialog.AddAttribute(10, "Content", (RenderFragment)(isi =>
                {
                    // The picture sits in a relative box at least 200px high; the style below
                    // lifts the image 3rem above it, and it stays visible because the content rule
                    // sets overflow to unset.
                    isi.AddMarkupContent(11, "<div class=\"gambar\"><img src=\"https://cdn.example/aset/Global/warning-logout-pasien.png\"></div>\r\n            ");
                    isi.AddMarkupContent(12, "<div class=\"teks\"><p>Logout Aplikasi</p>\r\n                <p>Apakah anda yakin akan keluar dari aplikasi?</p></div>\r\n            ");
                    isi.OpenElement(13, "div");
                    isi.AddAttribute(14, "class", "tombol");

                    isi.OpenElement(15, "span");
                    // This span is the cancel button; the stylesheet's nth-of-type(1) rules colour
                    // it, so the order of the two spans must stay as it is.
                    isi.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Tutup));
                    isi.AddContent(17, "Batal");
                    isi.CloseElement();

                    isi.OpenElement(18, "span");
                    // This navigation passes the NavigationLock below, because
                    // TutupModalDariNavigation lets the /logout path through even with the dialog
                    // open.
                    isi.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/logout")));
                    isi.AddContent(20, "Log Out");
                    isi.CloseElement();

                    isi.CloseElement();
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<DialogAnimationSettings>(21);
                dialog.AddAttribute(22, "Effect", DialogEffect.Zoom);
                dialog.AddAttribute(23, "Duration", 200d);
                dialog.CloseComponent();

                dialog.OpenComponent<DialogEvents>(24);
                dialog.AddAttribute(25, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, Tutup));
                dialog.AddAttribute(26, "OnOverlayModalClick", EventCallback.Factory.Create<OverlayModalClickEventArgs>(this, Tutup));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<NavigationLock>(27);
            // The handler does nothing while IsBuka is false, so navigation is only held back
            // while the dialog is showing.
            builder.AddAttribute(28, "OnBeforeInternalNavigation", EventCallback.Factory.Create<LocationChangingContext>(this, TutupModalDariNavigation));
            builder.CloseComponent();

            // Every selector starts with #warningLogout to match the ID set on the dialog, so
            // renaming the ID also means changing these rules.
            builder.AddMarkupContent(29, @"<style>
    #warningLogout.e-dialog {
        max-width: 300px;
        border-radius: 1rem;
        user-select: none;
    }
    #warningLogout.e-dialog .e-dlg-content {
        display: flex;
        flex-direction: column;
        padding: 0 !important;
        border-radius: 1rem;
        overflow: unset;
    }

    #warningLogout .gambar {
        position: relative;
        min-height: 200px;
    }
    #warningLogout img {
        position: absolute;
        top: -3rem;
        left: 0;
        right: 0;
        margin: auto;
        width: 80%;
    }
    #warningLogout .teks {
        text-align: center;
        padding: 1rem;
        padding-bottom: 1.5rem;
    }
    #warningLogout p:nth-of-type(1) {
        font-size: 1.3rem;
        font-weight: 700;
        text-transform: uppercase;
        margin-bottom: 0;
    }
    #warningLogout p:nth-of-type(2) {
        font-size: 1rem;
        font-weight: 400;
        margin-bottom: 0;
    }
    #warningLogout .tombol {
        display: flex;
        justify-content: space-between;
        border-top: 1px solid #e1e1e1;
        border-radius: 0 0 1rem 1rem;
        overflow: hidden;
    }
    #warningLogout .tombol span {
        display: flex;
        justify-content: center;
        align-items: center;
        width: 50%;
        font-size: 1rem;
        font-weight: 600;
        padding: 1rem;
        transition: .3s ease;
        cursor: pointer;
    }
    #warningLogout .tombol span:nth-of-type(1) {
        color: var(--primer);
        border-right: 1px solid #eeeeee;
    }
    #warningLogout .tombol span:nth-of-type(1):hover {
        color: #fff;
        background-color: var(--primer);
    }
    #warningLogout .tombol span:nth-of-type(2) {
        color: grey;
    }
    #warningLogout .tombol span:nth-of-type(2):hover {
        color: #fff;
        background-color: var(--abang);
    }
</style>");
        }

        #region FUNGSI
        private async Task Tutup()
        {
            // The local flag is cleared before the callback, so this component renders closed even
            // if the parent has bound no handler, since invoking an unset EventCallback does
            // nothing.
            IsBuka = false;
            await IsBukaChanged.InvokeAsync(IsBuka);
        }

        /// <summary>
        /// With the dialog open, a target such as /logout?x=1 has the AbsolutePath /logout and
        /// proceeds, because the query is not part of AbsolutePath; a target whose path is /profil
        /// is cancelled and Tutup runs.
        /// </summary>
        private async Task TutupModalDariNavigation(LocationChangingContext context)
        {
            // TargetLocation is the absolute URI, so the logout page is matched by its path. Any
            // other target, such as a browser back, is blocked while the dialog is open, so that
            // first attempt only closes it and the user must navigate again.
            if (IsBuka == true && new Uri(context.TargetLocation).AbsolutePath != "/logout")
            {
                context.PreventNavigation();
                await Tutup();
            }
        }
        #endregion

        // INJECT
        [Inject] private NavigationManager _navMan { get; set; }
    }
}
