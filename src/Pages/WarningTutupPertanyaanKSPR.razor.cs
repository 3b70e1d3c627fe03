/*
 * Asks the user in a modal dialog to confirm ending a questionnaire, with the dialog's open state
 * bound to the parent through IsBuka and IsBukaChanged. Choosing to end awaits the Akhiri callback
 * and then closes through Tutup. Continuing, a click on the overlay and the dialog's Closed event
 * reach Tutup without raising Akhiri. The parent therefore learns two things separately: from
 * IsBukaChanged, whether the dialog is open, and from Akhiri, whether the user chose to end. A
 * style block keyed on the dialog's ID sizes the dialog and arranges the text and buttons.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Popups;

namespace LormeNix.Pages
{
    public class WarningTutupPertanyaanKSPR : ComponentBase
    {
        /// <summary>
        /// Set by the parent to open the dialog; Tutup writes false here and echoes it through
        /// IsBukaChanged.
        /// </summary>
        [Parameter] public bool IsBuka { get; set; }
        [Parameter] public EventCallback<bool> IsBukaChanged { get; set; }
        /// <summary>Raised by "Akhiri" only, so the questionnaire can tell it from "Lanjutkan".</summary>
        [Parameter] public EventCallback Akhiri { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "ID", "warningTutupPertanyaanKSPR");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "ShowCloseIcon", false);
            builder.AddAttribute(4, "ZIndex", 1001d);
            builder.AddAttribute(5, "Visible", IsBuka);
            // This only keeps the local flag in step with the dialog's own visibility; the parent
            // is told through Tutup.
            builder.AddAttribute(6, "VisibleChanged", EventCallback.Factory.Create<bool>(this, nilai => IsBuka = nilai));
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<DialogEvents>(8);
                dialog.CloseComponent();

                dialog.OpenComponent<DialogTemplates>(9);
                dialog.AddAttribute(10, "Content", (RenderFragment)(isi =>
                {
                    // Static markup whose three paragraphs are styled by position in the style
                    // block, the first as the title and the next two as justified text, so adding
                    // a paragraph shifts those rules.
                    isi.AddMarkupContent(11, "<div class=\"isi\"><img src=\"https://cdn.iconscout.com/icon/free/png-256/folder-alert-4594750-3824191.png?f=avif&w=128\">\r\n                <p>Akhiri Pertanyaan?</p>\r\n                <p>Dengan menjawab seluruh pertanyaan yang diberikan, anda dapat mengetahui tingkat risiko pada kehamilan anda.</p>\r\n                <p>Apakah anda yakin akan mengakhiri pertanyaan ini? Semua jawaban tidak akan disimpan.</p></div>\r\n            ");
                    isi.OpenElement(12, "div");
                    isi.AddAttribute(13, "class", "tombol");

                    // Akhiri is awaited before Tutup, so the parent's handler finishes before it
                    // is told the dialog closed; if that handler throws, Tutup is not reached.
                    isi.OpenElement(14, "button");
                    // These classes have no rules in the style block here, so the button look
                    // comes from styles outside this component.
                    isi.AddAttribute(15, "class", "plainBtn btnDanger phill full");
                    // Ending raises Akhiri, then goes through Tutup, which reports false to the parent.
                    isi.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => { await Akhiri.InvokeAsync(); await Tutup(); }));
                    isi.AddContent(17, "Akhiri");
                    isi.CloseElement();

                    isi.OpenElement(18, "button");
                    isi.AddAttribute(19, "class", "plainBtn btnDefault phill full");
                    // Continuing changes only the local flag; the dialog's Closed then calls Tutup,
                    // but Akhiri is not raised.
                    isi.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => IsBuka = false));
                    isi.AddContent(21, "Lanjutkan");
                    isi.CloseElement();

                    isi.CloseElement();
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<DialogAnimationSettings>(22);
                // Slides in from the bottom over 200 milliseconds.
                dialog.AddAttribute(23, "Effect", DialogEffect.SlideBottom);
                dialog.AddAttribute(24, "Duration", 200d);
                dialog.CloseComponent();

                dialog.OpenComponent<DialogEvents>(25);
                dialog.AddAttribute(26, "Closed", EventCallback.Factory.Create<CloseEventArgs>(this, Tutup));
                // A click on the overlay closes the dialog the same way as continuing does, so it
                // never raises Akhiri.
                dialog.AddAttribute(27, "OnOverlayModalClick", EventCallback.Factory.Create<OverlayModalClickEventArgs>(this, Tutup));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();

            // Every rule is scoped by #warningTutupPertanyaanKSPR, the ID given to the dialog
            // above, and the .tombol rule sets the two buttons side by side with a small gap.
            builder.AddMarkupContent(28, @"<style>
    #warningTutupPertanyaanKSPR.e-dialog {
        max-width: 350px;
        border-radius: 1rem;
    }
    #warningTutupPertanyaanKSPR.e-dialog .e-dlg-content {
        padding: 1.25rem !important;
        border-radius: 1rem;
    }
    #warningTutupPertanyaanKSPR .isi {
        text-align: center;
    }
    #warningTutupPertanyaanKSPR .isi img {
        width: 90px;
        height: auto;
        margin: 1rem 0;
    }
    #warningTutupPertanyaanKSPR .isi p:nth-of-type(1) {
        font-size: 1.5rem;
        font-weight: 700;
        text-align: center;
        margin-bottom: .25rem;
    }
    #warningTutupPertanyaanKSPR .isi p:nth-of-type(2) {
        font-size: 1rem;
        font-weight: 400;
        text-align: justify;
        margin-bottom: .5rem;
    }
    #warningTutupPertanyaanKSPR .isi p:nth-of-type(3) {
        font-size: 1rem;
        font-weight: 400;
        text-align: justify;
        margin-bottom: 0;
    }
    #warningTutupPertanyaanKSPR .tombol {
        display: flex;
        justify-content: space-between;
        align-items: center;
        gap: .5rem;
        margin-top: 1.5rem;
    }
</style>");
        }

        #region FUNGSI
        private async Task Tutup()
        {
            // The flag is cleared here first, so the dialog closes even if the parent has bound no
            // IsBukaChanged handler, since invoking an unset EventCallback does nothing.
            IsBuka = false;
            await IsBukaChanged.InvokeAsync(IsBuka);
        }
        #endregion
    }
}
