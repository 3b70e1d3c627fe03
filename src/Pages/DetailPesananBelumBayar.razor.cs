/*
 * Renders an unpaid-order detail page from fixed markup. It shows a TopNavbar back to
 * IndexPesanan, then a status block with payment deadline, remaining time, order date and order
 * number. A virtual-account payment block with a copy icon follows, then the shared
 * ContentDetailPesanan component, and a cancel button at the bottom.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using SharedComponent.Components;

namespace LormeNix.Pages;

[Route("/DetailPesananBelumBayar/")]
public class DetailPesananBelumBayar : ComponentBase
{
    [Inject]
    private NavigationManager _navMan { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "pageDetailPesanan");
        // Scope attribute on the outer div, repeated on every element in the markup strings so
        // scoped styles match them.
        builder.AddAttribute(2, "b-dxu38gsvti");
        builder.OpenComponent<TopNavbar>(3);
        builder.AddAttribute(4, "Navigasi", true);
        builder.AddAttribute(5, "Tujuan", "IndexPesanan");
        builder.AddAttribute(6, "Judul", "Detail Pesanan");
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\r\n\r\n    ");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "isi");
        builder.AddAttribute(10, "b-dxu38gsvti");
        builder.AddMarkupContent(11, "<div class=\"item status\" b-dxu38gsvti><p b-dxu38gsvti>Menunggu Pembayaran</p>\r\n            <div b-dxu38gsvti><span b-dxu38gsvti>Batas Pembayaran</span>\r\n                <span b-dxu38gsvti>17 November 2022 21.48</span></div>\r\n            <div b-dxu38gsvti><span b-dxu38gsvti>Sisa Waktu Pembayaran</span>\r\n                <span b-dxu38gsvti>00 : 35 : 57</span></div>\r\n            <div b-dxu38gsvti><span b-dxu38gsvti>Tanggal Pesanan</span>\r\n                <span b-dxu38gsvti>16/09/2022 | 11.00 Wib</span></div>\r\n            <div b-dxu38gsvti><span b-dxu38gsvti>Nomor Pesanan</span>\r\n                <span b-dxu38gsvti>KTM-b905790a-45de-4bbd-a6a4-ed4bcbc96d24</span></div></div>\r\n\r\n        ");
        // The copy icon's div is made focusable with tabindex 0.
        builder.AddMarkupContent(12, "<div class=\"item\" b-dxu38gsvti><div class=\"metode\" b-dxu38gsvti><div class=\"nomor\" b-dxu38gsvti><img src=\"https://upload.wikimedia.org/wikipedia/commons/thumb/5/5c/Bank_Central_Asia.svg/2560px-Bank_Central_Asia.svg.png\" b-dxu38gsvti>\r\n                    <div b-dxu38gsvti><span b-dxu38gsvti>Virtual Account</span>\r\n                        <span b-dxu38gsvti>0000 0000 0000</span></div></div>\r\n                <div class=\"salin\" tabindex=\"0\" b-dxu38gsvti><i class=\"far fa-copy\" b-dxu38gsvti></i></div></div></div>\r\n\r\n        ");
        // Rendered with no parameters, inside the isi div after the two fixed blocks.
        builder.OpenComponent<LormeNix.Components.ContentDetailPesanan>(13);
        builder.CloseComponent();
        // Closes isi, so the button block that follows is a direct child of pageDetailPesanan
        // rather than part of the content list.
        builder.CloseElement();
        builder.AddMarkupContent(15, "\r\n    ");
        // The cancel button sits in its own tombol div as the last child of the page.
        builder.AddMarkupContent(16, "<div class=\"tombol\" b-dxu38gsvti><button class=\"plainBtn btnDanger full phill\" b-dxu38gsvti>Batalkan pesanan</button></div>");
        builder.CloseElement();
    }
}
