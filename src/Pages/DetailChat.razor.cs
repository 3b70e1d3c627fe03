/*
 * Renders a chat conversation view built entirely from fixed markup: a TopNavbar that navigates
 * back to IndexChat, a countdown strip, a column of message bubbles and an input row. None of the
 * markup reads component state, so every render produces the same tree, with each message, time
 * and attachment written in literally.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using Blazored.Toast.Services;
using SharedComponent.Components;


namespace LormeNix.Pages;
/// <summary>
/// Restricts the page to authenticated users.
/// </summary>
[Authorize]
[Route("/DetailChat/")]
public class DetailChat : ComponentBase
{
    [Inject]
    private NavigationManager _navMan { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "detailChat");
        // Scope attribute on the outer div; the same name appears on every element inside the
        // markup strings below, so scoped styles match all of them.
        builder.AddAttribute(2, "b-suvrrcwq4m");
        builder.OpenComponent<TopNavbar>(3);
        builder.AddAttribute(4, "Navigasi", true);
        builder.AddAttribute(5, "Tujuan", "IndexChat");
        // The title is passed as a fixed string, not taken from any chat data.
        builder.AddAttribute(6, "Judul", "Nama Nakesnya");
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\r\n\r\n    ");
        // Bubble layout rules in this block: a bare "pesan" div is one side of the conversation
        // and "pesan kanan" is the other. Only "kanan" bubbles carry an ikon div, whose extra
        // class (dibaca, terkirim, pending or none) selects a delivery-state style. A "lampiran"
        // div inside "konten" holds an attached image, optionally followed by text.
        builder.AddMarkupContent(8, "<div class=\"isi\" b-suvrrcwq4m><div class=\"timer\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div b-suvrrcwq4m><p b-suvrrcwq4m><i class=\"far fa-clock\" b-suvrrcwq4m></i>Sisa Waktu</p>\r\n                    <span b-suvrrcwq4m>00:00</span></div>\r\n                <div b-suvrrcwq4m>\r\n                    Akhiri\r\n                </div></div></div>\r\n\r\n        <div class=\"pesan\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div class=\"teks\" b-suvrrcwq4m><div class=\"konten\" b-suvrrcwq4m><p b-suvrrcwq4m>It is a long established fact that a reader will be distracted by the readable content of a page when looking at its layout.</p></div>\r\n                    <div class=\"timeStamp\" b-suvrrcwq4m><span b-suvrrcwq4m>11.50</span></div></div></div></div>\r\n        <div class=\"pesan kanan\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div class=\"teks\" b-suvrrcwq4m><div class=\"konten\" b-suvrrcwq4m><p b-suvrrcwq4m>Lorem Ipsum is simply dummy text of the printing and typesetting industry.</p></div>\r\n                    <div class=\"timeStamp\" b-suvrrcwq4m><span b-suvrrcwq4m>12.09</span>\r\n                        <div class=\"ikon dibaca\" b-suvrrcwq4m></div></div></div></div></div>\r\n\r\n        <div class=\"pesan kanan\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div class=\"teks\" b-suvrrcwq4m><div class=\"konten\" b-suvrrcwq4m><p b-suvrrcwq4m>Lorem Ipsum.</p></div>\r\n                    <div class=\"timeStamp\" b-suvrrcwq4m><span b-suvrrcwq4m>12.09</span>\r\n                        <div class=\"ikon terkirim\" b-suvrrcwq4m></div></div></div></div></div>\r\n        <div class=\"pesan\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div class=\"teks\" b-suvrrcwq4m><div class=\"konten\" b-suvrrcwq4m><p b-suvrrcwq4m>When an unknown printer took a galley of type.</p></div>\r\n                    <div class=\"timeStamp\" b-suvrrcwq4m><span b-suvrrcwq4m>12.17</span></div></div></div></div>\r\n        <div class=\"pesan\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div class=\"teks\" b-suvrrcwq4m><div class=\"konten\" b-suvrrcwq4m><div class=\"lampiran\" b-suvrrcwq4m><img src=\"https://upload.wikimedia.org/wikipedia/id/9/97/Spongebob_squarepants_ver8.jpg\" b-suvrrcwq4m></div>\r\n                        <p b-suvrrcwq4m>Lorem Ipsum has been the industry's standard dummy text ever since the 1500s</p></div>\r\n                    <div class=\"timeStamp\" b-suvrrcwq4m><span b-suvrrcwq4m>12.09</span></div></div></div></div>\r\n        <div class=\"pesan kanan\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div class=\"teks\" b-suvrrcwq4m><div class=\"konten\" b-suvrrcwq4m><div class=\"lampiran\" b-suvrrcwq4m><span b-suvrrcwq4m></span>\r\n                            <img src=\"https://assets.kompasiana.com/items/album/2022/08/05/spongebob-jellyfishing-by-athenatt-da6y2g-62ec8cd408a8b514d7326582.jpg?t=o&v=770\" b-suvrrcwq4m></div></div>\r\n                    <div class=\"timeStamp\" b-suvrrcwq4m><span b-suvrrcwq4m>12.09</span>\r\n                        <div class=\"ikon\" b-suvrrcwq4m></div></div></div></div></div>\r\n        <div class=\"pesan kanan\" b-suvrrcwq4m><div class=\"wrap\" b-suvrrcwq4m><div class=\"teks\" b-suvrrcwq4m><div class=\"konten\" b-suvrrcwq4m><p b-suvrrcwq4m>Lorem Ipsum.</p></div>\r\n                    <div class=\"timeStamp\" b-suvrrcwq4m><span b-suvrrcwq4m>12.09</span>\r\n                        <div class=\"ikon pending\" b-suvrrcwq4m></div></div></div></div></div></div>\r\n\r\n    ");
        // The typing area is a contenteditable div with role textbox and tabindex 1 rather than an
        // input or textarea element, so its text is not bound to any field here; the send button
        // sits beside it.
        builder.AddMarkupContent(9, "<div class=\"inputan\" b-suvrrcwq4m><div class=\"textarea\" role=\"textbox\" tabindex=\"1\" contenteditable b-suvrrcwq4m></div>\r\n        <div b-suvrrcwq4m><span b-suvrrcwq4m></span>\r\n            <button b-suvrrcwq4m><i class=\"fas fa-paper-plane\" b-suvrrcwq4m></i></button></div></div>");
        // Closes the detailChat div opened first; the navbar and both markup blocks are its
        // children.
        builder.CloseElement();
    }
}
