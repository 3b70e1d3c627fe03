/*
 * Dialog whose open state is a two-way bound parameter; closing sets it false and reports that to
 * the parent through the paired change callback.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;

namespace LormeNix.Pages
{
    public partial class AddPengingat : ComponentBase
    {
        [Parameter]
        public bool IsBuka { get; set; }
        [Parameter]
        public EventCallback<bool> IsBukaChanged { get; set; }

        private async Task Tutup()
        {
            IsBuka = false; // Tutup dialog
            // Without this, the parent's bound value would stay true after closing.
            await IsBukaChanged.InvokeAsync(IsBuka);
        }
    }
}
