// Stand-in for the parts of Syncfusion.Blazor.Popups that the app uses: the dialog's templates,
// events, animation settings and event arguments. Only the members the app touches exist.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Popups
{
    /// <summary>Renders its Content inside the dialog box while the dialog is open.</summary>
    public class DialogTemplates : ComponentBase
    {
        [CascadingParameter] public SfDialog? Dialog { get; set; }
        [Parameter] public RenderFragment? Content { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Dialog?.Terbuka == true) builder.AddContent(0, Content);
        }
    }

    /// <summary>Registers its callbacks with the enclosing dialog; a dialog may hold several.</summary>
    public class DialogEvents : ComponentBase
    {
        [CascadingParameter] public SfDialog? Dialog { get; set; }
        [Parameter] public EventCallback<BeforeOpenEventArgs> OnOpen { get; set; }
        [Parameter] public EventCallback<BeforeCloseEventArgs> OnClose { get; set; }
        [Parameter] public EventCallback<CloseEventArgs> Closed { get; set; }
        [Parameter] public EventCallback<OverlayModalClickEventArgs> OnOverlayModalClick { get; set; }

        protected override void OnParametersSet() => Dialog?.Daftar(this);
    }

    /// <summary>Accepted and ignored: the stand-in does not animate.</summary>
    public class DialogAnimationSettings : ComponentBase
    {
        [Parameter] public DialogEffect Effect { get; set; }
        [Parameter] public double Duration { get; set; }
    }

    public enum DialogEffect { SlideRight, SlideBottom, Zoom }

    public class BeforeOpenEventArgs
    {
        public bool Cancel { get; set; }
    }

    public class BeforeCloseEventArgs
    {
        public string ClosedBy { get; set; } = "";
        public bool Cancel { get; set; }
    }

    public class CloseEventArgs { }

    public class OverlayModalClickEventArgs { }
}
