/*
 * Renders a fixed chat-list page by writing the render tree by hand: a top navbar component
 * pointing at IndexDashboard, a "Chat Baru" button, a group of four active conversation items and
 * a group of two finished ones. BuildRenderTree lays out the containers and calls RenderItem once
 * per conversation. RenderItem turns a few flags into an item's CSS class, photo, status dot, time
 * text and unread badge. Every item navigates to /DetailChat when clicked. The page keeps no
 * state, so each render produces the same tree.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SharedComponent.Components;
using System.Text.Json;

namespace LormeNix.Pages
{
    /// <summary>
    /// Access to the page goes through ASP.NET Core authorization, and Route binds it to
    /// /IndexChat/.
    /// </summary>
    [Authorize]
    [Route("/IndexChat/")]
    public class IndexChat : ComponentBase
    {
        /// <summary>
        /// Valueless attribute added to the page's elements and written into the tags of the raw
        /// markup fragments, so all of them carry the same marker for styles to match.
        /// </summary>
        private const string Scope = "b-4ensrvn4lo";
        /// <summary>
        /// Image that an item's img switches to through its onerror handler when loading fails.
        /// </summary>
        private const string NoPicture = "https://storage.example/aset/global/noPicture.jpg";
        /// <summary>
        /// Photo URLs passed to RenderItem as the foto argument of the items.
        /// </summary>
        private const string FotoSatu = "https://assets.nick.com/uri/mgid:arc:imageassetref:nick.com:62ae89d7-f962-443c-a3f9-a66eb8a20e7e?quality=0.7&gen=ntrn&legacyStatusCode=true";
        private const string FotoDua = "https://dl.kaskus.id/upload.wikimedia.org/wikipedia/en/3/3b/SpongeBob_SquarePants_main_characters.png";
        /// <summary>
        /// Preview text written into the lower row of every item.
        /// </summary>
        private const string Keluhan = "Jadi begini dok keluhan saya, pada malam itu waktu dirumah";

        /// <summary>
        /// Filled by the framework's injection before rendering and used by each item's click
        /// handler.
        /// </summary>
        [Inject] NavigationManager _navMan { get; set; }

        /// <summary>
        /// Sequence numbers are fixed literals rising in source order so the diff can match frames
        /// between renders. Each RenderItem call uses up one number, because the region it opens
        /// restarts numbering inside.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "indexChat");
            builder.AddAttribute(2, Scope);

            builder.OpenComponent<TopNavbar>(3);
            builder.AddAttribute(4, "Navigasi", true);
            builder.AddAttribute(5, "Tujuan", "IndexDashboard");
            builder.AddAttribute(6, "Judul", "Konsultasi Online");
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n\r\n    ");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "isi");
            builder.AddAttribute(10, Scope);
            builder.AddMarkupContent(11, $"<button {Scope}>Chat Baru</button>\r\n\r\n        ");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "aktif");
            builder.AddAttribute(14, Scope);
            // Traced: foto null gives a bare src, adaStatus and online give the "online" status
            // span, and 7 unread adds a badge showing 7.
            RenderItem(builder, 15, "item terkirim", null, true, true, "00.00", 7);
            builder.AddMarkupContent(16, "\r\n            ");
            RenderItem(builder, 17, "item dibaca", FotoSatu, true, true, "00.00", 0);
            builder.AddMarkupContent(18, "\r\n            ");
            // online false still renders a status span, but without the "online" class.
            RenderItem(builder, 19, "item", FotoDua, true, false, "00.00", 0);
            builder.AddMarkupContent(20, "\r\n            ");
            RenderItem(builder, 21, "item pending", FotoDua, true, false, "00.00", 0);
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n\r\n        ");

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "selesai");
            builder.AddAttribute(25, Scope);
            // adaStatus false drops the status span, the time slot shows "Selesai", and 0 unread
            // leaves out the badge.
            RenderItem(builder, 26, "item dibaca", FotoSatu, false, false, "Selesai", 0);
            builder.AddMarkupContent(27, "\r\n            ");
            RenderItem(builder, 28, "item dibaca", FotoSatu, false, false, "Selesai", 0);
            builder.CloseElement();

            // The first close ends the "isi" container and the second ends the outer "indexChat"
            // div.
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region lets the method reuse sequence numbers 0 to 5 on every call without clashing
        /// with the caller's numbers or with other items.
        /// </summary>
        private void RenderItem(RenderTreeBuilder builder, int sequence, string cssClass, string foto, bool adaStatus, bool online, string waktu, int belumDibaca)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", cssClass);
            // forceLoad false keeps navigation inside the running app, and replace false adds a
            // history entry.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/DetailChat", false, false)));
            builder.AddAttribute(3, Scope);

            // With no foto the img gets an empty src attribute, and the onerror handler can put
            // NoPicture in its place.
            var src = foto == null ? "src" : $"src=\"{foto}\"";
            // adaStatus false yields no span at all; otherwise online picks between a span with
            // the "online" class and a plain span.
            var status = !adaStatus
                ? ""
                : online
                    ? $"\r\n                    <span class=\"online\" {Scope}></span>"
                    : $"\r\n                    <span {Scope}></span>";
            builder.AddMarkupContent(4,
                $"<div class=\"foto\" {Scope}><img {src} onerror=\"this.src = '{NoPicture}';\" {Scope}>{status}</div>\r\n                ");

            // The badge appears only for a positive count, so 0 or a negative number renders
            // nothing.
            var badge = belumDibaca > 0 ? $"\r\n                        <span {Scope}>{belumDibaca}</span>" : "";
            builder.AddMarkupContent(5,
                $"<div class=\"teks\" {Scope}><div class=\"atas\" {Scope}><p {Scope}>Nama Nakesnya</p>\r\n                        <p {Scope}>{waktu}</p></div>\r\n" +
                $"                    <div class=\"bawah\" {Scope}><div class=\"konten\" {Scope}><div class=\"ikon\" {Scope}></div>\r\n" +
                $"                            <p {Scope}>{Keluhan}</p></div>{badge}</div></div>");

            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
