/*
 * Records this terms dialog in an ordered popup list kept in local storage, so that a navigation
 * attempt can close the dialog instead of leaving the page. Opening adds an entry ranked above the
 * current highest order. On a location change, the entry is removed and navigation is cancelled
 * only while the dialog is open and its entry is the highest-ranked one. Closing clears IsBuka and
 * reports it through IsBukaChanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using ServiceProxies.Contracts;
using ServiceProxies.Models;
using Syncfusion.Blazor.Popups;

namespace LormeNix.Pages.Users
{
    public partial class SyaratKetentuan
    {
        [Inject]
        private IListPopup _listPopup { get; set; }

        [Parameter]
        public bool IsBuka { get; set; }

        [Parameter]
        public EventCallback<bool> IsBukaChanged { get; set; }

        private async Task Buka()
        {
            await SimpanDataPopup();
        }

        private async Task SimpanDataPopup()
        {
            var listpopup = await _listPopup.AmbilDataLocalWithClassList(SharedComponent.Static.EndPoint.listPopUpStorage);

            if (listpopup == null || listpopup.Count == 0)
            {
                listpopup = new List<ListPopUp>();

                listpopup.Add(new ListPopUp()
                {
                    urutan = 1,
                    namaPopup = "SyaratKetentuan2"
                });
            }
            else
            {
                // Orders 1 and 3 give the new entry 4, because the maximum is used rather than the
                // count.
                listpopup.Add(new ListPopUp()
                {
                    urutan = listpopup.Max(x => x.urutan) + 1,
                    namaPopup = "SyaratKetentuan2"
                });
            }

            await _listPopup.UbahDataLokalWithClassList(listpopup, SharedComponent.Static.EndPoint.listPopUpStorage);
        }

        //terjadi ketika location change

        private async Task TutupModalDariNavigation(Microsoft.AspNetCore.Components.Routing.LocationChangingContext context)
        {
            if (IsBuka)
            {
                var listpopup = await _listPopup.AmbilDataLocalWithClassList(SharedComponent.Static.EndPoint.listPopUpStorage);
                if (listpopup != null)
                {
                    var popup = listpopup.LastOrDefault(x => x.namaPopup == "SyaratKetentuan2");
                    // Only the topmost popup reacts: if this dialog has order 1 and another popup
                    // has 2, nothing happens here.
                    if (popup != null && popup.urutan == listpopup.Max(x => x.urutan))
                    {
                        listpopup.Remove(popup);

                        await _listPopup.UbahDataLokalWithClassList(listpopup, SharedComponent.Static.EndPoint.listPopUpStorage);

                        await Tutup();

                        // The route change then only closes the dialog.
                        context.PreventNavigation();
                    }
                }
            }
        }

        /// <summary>
        /// Every way of closing ends here, so the dialog's entry leaves the popup list however it
        /// was closed.
        /// </summary>
        private async Task Tutup()
        {
            IsBuka = false;
            await _listPopup.HapusDataLokalWithClassList("SyaratKetentuan2", SharedComponent.Static.EndPoint.listPopUpStorage);
            await IsBukaChanged.InvokeAsync(IsBuka);
        }

        private void WaktuMauTutup(BeforeCloseEventArgs args)
        {
            if (args.ClosedBy == "Escape")
            {
                // Escape is blocked, while other close triggers still go through.
                args.Cancel = true;
            }
        }
    }
}
