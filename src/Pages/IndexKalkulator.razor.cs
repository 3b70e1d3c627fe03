/*
 * Renders a static page with a header holding a home button that returns to /IndexDashboard,
 * followed by three feature cards. BuildRenderTree writes the frame tree directly and hands each
 * card to RenderFitur. RenderFitur wraps each card in a region and attaches a click handler only
 * when it is given an action. As written, only the risk-check card navigates, to indexKSPRmandiri.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Text.Json;

namespace LormeNix.Pages
{
    /// <summary>
    /// The route is /indexKalkulator/, and the class has no authorization attribute of its own.
    /// </summary>
    [Route("/indexKalkulator/")]
    public class IndexKalkulator : ComponentBase
    {
        /// <summary>
        /// Valueless marker attribute stamped on the page's elements and inside the tags of the
        /// markup strings.
        /// </summary>
        private const string Scope = "b-kvrxg4ii87";

        [Inject] NavigationManager _navMan { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "indexKalk");
            builder.AddAttribute(2, Scope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "atas");
            builder.AddAttribute(5, Scope);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "kembali");
            // Client-side navigation back to /IndexDashboard without a full reload, adding a
            // history entry.
            builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/IndexDashboard", false, false)));
            builder.AddAttribute(9, Scope);
            builder.AddMarkupContent(10, $"<span {Scope}><i class=\"fas fa-home\" {Scope}></i>\r\n                <p {Scope}>Beranda</p></span>");
            builder.CloseElement();
            builder.AddMarkupContent(11, "\r\n        ");
            // Title and description are emitted as one raw markup fragment, not as separate
            // frames.
            builder.AddMarkupContent(12,
                $"<div class=\"judul\" {Scope}><p {Scope}>Kalkulator Kehamilan</p>\r\n" +
                $"            <p {Scope}>Kumpulan fitur menarik dan bermanfaat dari Drarotra.ID dikhususkan untuk Bunda agar kehamilan tetap aman, sehat dan menyenangkan.</p></div>");
            builder.CloseElement();
            builder.AddMarkupContent(13, "\r\n\r\n    ");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "isi");
            builder.AddAttribute(16, Scope);
            // A null action produces a card with no onclick attribute, so clicking it does
            // nothing.
            RenderFitur(builder, 17, "img-kalk-reminder.png", "Pengingat Minum Vitamin",
                "Bunda sering lupa minum vitamin? Gunakan pengingat agar asupan vitamin tetap terjaga.",
                "Atur Pengingat", null);
            builder.AddMarkupContent(18, "\r\n        ");
            // The URI has no leading slash, so NavigationManager resolves it against the app's
            // base URI.
            RenderFitur(builder, 19, "img-kalk-skrining.png", "Cek Resiko Kehamilan",
                "Apakah kehamilan bunda berisiko? Deteksi tingkat risiko kehamilan secara mandiri disini.",
                "Deteksi Sekarang", () => _navMan.NavigateTo("indexKSPRmandiri", false, false));
            builder.AddMarkupContent(20, "\r\n        ");
            RenderFitur(builder, 21, "img-kalk-hpl.png", "Hitung HPL",
                "Ingin tahu tanggal kelahiran? Yuk Bunda, hitung perkiraan hari kelahiran buah hati dengan mudah.",
                "Mulai Hitung", null);
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// gambar, judul, keterangan and aksi are inserted as-is into one markup string. The region
        /// gives each card its own sequence space starting at 0.
        /// </summary>
        private void RenderFitur(RenderTreeBuilder builder, int sequence, string gambar, string judul, string keterangan, string aksi, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "item");
            // Skipping sequence 2 when there is no action is allowed, because numbers only need to
            // rise.
            if (onClick != null)
            {
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            }
            builder.AddAttribute(3, Scope);
            // gambar is a relative path, so the image loads relative to the page's base URI.
            builder.AddMarkupContent(4,
                $"<img src=\"{gambar}\" {Scope}>\r\n            " +
                $"<div {Scope}><p {Scope}>{judul}</p>\r\n" +
                $"                <p {Scope}>{keterangan}</p>\r\n" +
                $"                <span {Scope}>{aksi} <i class=\"fas fa-angle-right\" {Scope}></i></span></div>");
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
