/*
 * Page code at /indexPengingat/ that holds a flag, which AddPengingat switches on.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace LormeNix.Pages;

[Route("/indexPengingat/")]
public partial class IndexPengingat
{
    [Inject] NavigationManager _navMan { get; set; }

    /// <summary>
    /// Defaults to false, as a bool field.
    /// </summary>
    bool IsAddPengingat;

    void AddPengingat()
    {
        IsAddPengingat = true;
    }

}
