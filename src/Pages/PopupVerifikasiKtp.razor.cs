/*
 * Blazor popup for KTP verification, opened and closed through two-way bound parameters. Opening
 * pushes an entry onto a popup list in local storage, so a navigation attempt closes the topmost
 * popup instead of leaving the page. A successful upload sets the bound status to 3 and closes the
 * popup.
 */
using Blazored.Toast.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;

using ServiceProxies.Contracts;
using ServiceProxies.Models;

using SharedComponent;
namespace LormeNix.Pages;
[Authorize]
public partial class PopupVerifikasiKtp
{
    [Inject] private IListPopup _listPopup { get; set; }
    [Inject] private IToastService _toast { get; set; }
    [Inject] private IUploadRepository _uploadRepo { get; set; }

    [Parameter]
    public bool IsBuka { get; set; }
    [Parameter]
    public EventCallback<bool> IsBukaChanged { get; set; }

    [Parameter]
    public int StatusVerifikasi { get; set; }
    [Parameter]
    public EventCallback<int> StatusVerifikasiChanged { get; set; }


    private async Task Buka()
    {
        await SimpanDataPopup();
    }

    private async Task SimpanDataPopup()
    {
        var data = await _listPopup.AmbilDataLocalWithClassList(Static.EndPoint.listPopUpStorage);

        // A missing or empty stored list starts fresh, with this popup at order 1.
        if (data == null || data.Count == 0)
        {
            data = new List<ListPopUp>();
            data.Add(new ListPopUp
            {
                urutan = 1,
                namaPopup = "PopupVerifikasiKTP"
            });
        }
        else
        {
            data.Add(new ListPopUp
            {
                urutan = (data.Max(x => x.urutan) + 1),
                namaPopup = "PopupVerifikasiKTP"
            });
        }

        await _listPopup.UbahDataLokalWithClassList(data, Static.EndPoint.listPopUpStorage);
    }
    private async Task TutupModalDariNavigation(LocationChangingContext context)
    {
        if (IsBuka)
        {
            var data = await _listPopup.AmbilDataLocalWithClassList(Static.EndPoint.listPopUpStorage);
            if (data != null)
            {
                var popupIni = data.LastOrDefault(x => x.namaPopup == "PopupVerifikasiKTP");
                if (popupIni != null)
                {
                    // Closes only when this popup's latest entry holds the highest order;
                    // otherwise another popup is on top and navigation is left alone.
                    if (popupIni.urutan == data.Max(x => x.urutan))
                    {
                        data.Remove(popupIni);
                        await _listPopup.UbahDataLokalWithClassList(data, Static.EndPoint.listPopUpStorage);
                        await Tutup();
                        // The navigation is cancelled, so this location change only closes the
                        // popup.
                        context.PreventNavigation();
                    }
                }
            }
        }
    }

    private async Task Tutup()
    {
        IsBuka = false;
        // The parent receives the new value through the callback to keep the binding in sync.
        await IsBukaChanged.InvokeAsync(IsBuka);
    }

    private ElementReference InputReferenceSIP;
    private async Task OpenFile(InputFileChangeEventArgs e)
    {
        var hasilUpload = await _uploadRepo.AmbilFileLangsungUpload(e.File, "pp", Static.EndPoint.KTPUploadEndPoint);
        // On failure nothing is shown, the popup stays open and the status is unchanged.
        if (hasilUpload.isSukses)
        {
            _toast.ShowSuccess("Berhasil Upload data. Harap tunggu hasil verifikasi");
            StatusVerifikasi = 3;
            await StatusVerifikasiChanged.InvokeAsync(StatusVerifikasi);


            await Tutup();
            StateHasChanged();
        }
    }
}
