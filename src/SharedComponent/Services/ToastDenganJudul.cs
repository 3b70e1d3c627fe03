using Blazored.Toast.Services;
using Microsoft.AspNetCore.Components;

namespace SharedComponent.Services
{
    /// <summary>
    /// The pages show toasts with a title as well as a message; Blazored.Toast 4 takes one
    /// message, so the title goes in bold above it.
    /// </summary>
    public static class ToastDenganJudul
    {
        public static void ShowError(this IToastService toast, string pesan, string judul) => toast.ShowError(Isi(pesan, judul));

        public static void ShowSuccess(this IToastService toast, string pesan, string judul) => toast.ShowSuccess(Isi(pesan, judul));

        public static void ShowInfo(this IToastService toast, string pesan, string judul) => toast.ShowInfo(Isi(pesan, judul));

        private static RenderFragment Isi(string pesan, string judul) => builder =>
        {
            builder.OpenElement(0, "b");
            builder.AddContent(1, judul);
            builder.CloseElement();
            builder.AddMarkupContent(2, "<br>");
            builder.AddContent(3, pesan);
        };
    }
}
