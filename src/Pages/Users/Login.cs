using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Blazored.Toast.Services;
using ServiceProxies.Contracts;

using ServiceProxies.Models;
using SharedComponent.ModalGeneral;
using SharedComponent.Static;

namespace LormeNix.Pages.Users;
[Route("/login/")]
public class Login : ComponentBase, IDisposable
{
    [Inject]
    NavigationManager _navMan { get; set; }
    [Inject]
    IToastService _toastService { get; set; }
    [Inject]
    IAuthenticationRepository _authRepo { get; set; }

    LoginModel Model = new LoginModel();
    bool response = true;
    bool start = false;

    /// <summary>
    /// Sequence numbers must stay fixed literals that are unique within this method so the renderer
    /// can diff frames between renders. Renumbering or reusing one changes how updates are matched.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "wrapperLogin");
        // This is the CSS isolation scope attribute. Every element styled by the page's scoped
        // stylesheet must carry this exact value.
        __builder.AddAttribute(2, "b-vqg0smcnq6");
        __builder.AddMarkupContent(3, "<div class=\"bunder\" b-vqg0smcnq6><div b-vqg0smcnq6></div><div b-vqg0smcnq6></div><div b-vqg0smcnq6></div><div b-vqg0smcnq6></div></div>\r\n    ");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "kontenLogin");
        __builder.AddAttribute(6, "b-vqg0smcnq6");
        __builder.AddMarkupContent(7, "<div class=\"atas\" b-vqg0smcnq6><img src=\"https://storage.example/aset/Logo/logoNoText.png\" b-vqg0smcnq6>\r\n            <p b-vqg0smcnq6>Drarotra.ID</p></div>\r\n        ");
        __builder.OpenElement(8, "div");
        __builder.AddAttribute(9, "class", "tengah");
        __builder.AddAttribute(10, "b-vqg0smcnq6");
        if (!response)
        {
            __builder.AddMarkupContent(11, "<div class=\"alert alert-danger\" b-vqg0smcnq6><p b-vqg0smcnq6>Email atau password yang anda masukkan salah</p></div>");
        }
        __builder.OpenComponent<EditForm>(12);
        __builder.AddAttribute(13, "Model", (object)Model);
        __builder.AddAttribute(14, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleLogin));
        // DataAnnotationsValidator makes OnValidSubmit fire only when LoginModel's annotations
        // pass, so HandleLogin never sees input that fails them.
        __builder.AddAttribute(15, "ChildContent", (RenderFragment<EditContext>)(context => __builder2 =>
        {
            __builder2.OpenComponent<DataAnnotationsValidator>(16);
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(17, "\r\n                ");
            __builder2.OpenElement(18, "div");
            __builder2.AddAttribute(19, "class", "form-group");
            __builder2.AddAttribute(20, "b-vqg0smcnq6");
            __builder2.OpenElement(21, "input");
            __builder2.AddAttribute(22, "type", "email");
            __builder2.AddAttribute(23, "class", "form-control");
            __builder2.AddAttribute(24, "placeholder", "Alamat email...");
            __builder2.AddAttribute(25, "value", BindConverter.FormatValue(Model.EmailAddress));
            __builder2.AddAttribute(26, "oninput", EventCallback.Factory.CreateBinder(this, __value => Model.EmailAddress = __value, Model.EmailAddress));
            // This tells the renderer that the oninput binder updates "value", so the field keeps
            // what the user typed between renders.
            __builder2.SetUpdatesAttributeName("value");
            __builder2.AddAttribute(27, "b-vqg0smcnq6");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(28, "\r\n                    ");
            __builder2.OpenComponent<ValidationMessage<string>>(29);
            __builder2.AddAttribute(30, "For", (Expression<Func<string>>)(() => Model.EmailAddress));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(31, "\r\n                ");
            __builder2.OpenElement(32, "div");
            __builder2.AddAttribute(33, "class", "form-group");
            __builder2.AddAttribute(34, "b-vqg0smcnq6");
            __builder2.OpenElement(35, "div");
            __builder2.AddAttribute(36, "class", "wrapPass");
            __builder2.AddAttribute(37, "b-vqg0smcnq6");
            __builder2.OpenElement(38, "input");
            __builder2.AddAttribute(39, "type", "password");
            __builder2.AddAttribute(40, "class", "form-control");
            __builder2.AddAttribute(41, "placeholder", "Password...");
            __builder2.AddAttribute(42, "id", "passwordView");
            __builder2.AddAttribute(43, "value", BindConverter.FormatValue(Model.Password));
            __builder2.AddAttribute(44, "oninput", EventCallback.Factory.CreateBinder(this, __value => Model.Password = __value, Model.Password));
            __builder2.SetUpdatesAttributeName("value");
            __builder2.AddAttribute(45, "b-vqg0smcnq6");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(46, "\r\n                        ");
            // lihatPass is a page script function called straight from the markup, outside
            // Blazor's event handling.
            __builder2.AddMarkupContent(47, "<div class=\"showPass\" onclick=\"lihatPass()\" b-vqg0smcnq6><i class=\"far fa-eye\" b-vqg0smcnq6></i>\r\n                            <i class=\"far fa-eye-slash\" b-vqg0smcnq6></i></div>");
            __builder2.CloseElement();
            __builder2.AddMarkupContent(48, "\r\n                    ");
            __builder2.OpenComponent<ValidationMessage<string>>(49);
            __builder2.AddAttribute(50, "For", (Expression<Func<string>>)(() => Model.Password));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(51, "\r\n                ");
            __builder2.OpenElement(52, "p");
            __builder2.AddAttribute(53, "class", "reset");
            __builder2.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/ResetPassword", false, false)));
            __builder2.AddAttribute(55, "b-vqg0smcnq6");
            __builder2.AddContent(56, "lupa password?");
            __builder2.CloseElement();
            // While start is true the submit button is disabled, which blocks a second login
            // request while one is pending.
            if (start)
            {
                __builder2.OpenElement(57, "button");
                __builder2.AddAttribute(58, "type", "submit");
                __builder2.AddAttribute(59, "class", "plainBtn btnDefault btnFlex full phill");
                __builder2.AddAttribute(60, "disabled");
                __builder2.AddAttribute(61, "b-vqg0smcnq6");
                __builder2.AddContent(62, "Harap Tunggu");
                __builder2.OpenComponent<LoadingSpinner>(63);
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            else
            {
                __builder2.AddMarkupContent(64, "<button type=\"submit\" class=\"plainBtn btnDefault full phill\" b-vqg0smcnq6>login</button>");
            }
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(65, "\r\n    ");
        __builder.OpenElement(66, "div");
        __builder.AddAttribute(67, "class", "bawah");
        __builder.AddAttribute(68, "b-vqg0smcnq6");
        __builder.OpenElement(69, "p");
        __builder.AddAttribute(70, "b-vqg0smcnq6");
        __builder.AddContent(71, "Belum punya akun? ");
        __builder.OpenElement(72, "span");
        __builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaRegister));
        __builder.AddAttribute(74, "b-vqg0smcnq6");
        __builder.AddContent(75, "Daftar Sekarang");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(76, "\r\n        <span id=\"ClickOtomatis\" b-vqg0smcnq6></span>");
        __builder.CloseElement();
        __builder.CloseElement();
    }

    System.Threading.Timer? timer;

    /// <summary>
    /// The timer is created only on the first render so the page schedules a single reload.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            // The first tick comes after 3600000 ms (one hour). After that it repeats every 2000
            // ms until the reload replaces the page or the page is left.
            timer = new System.Threading.Timer(_ =>
            {
                // forceLoad true fetches the page again from the server and restarts the app,
                // which resets all in-memory state.
                _navMan.NavigateTo(_navMan.Uri, true);
            }, null, 3600000, 2000);
        }
    }
    private async Task HandleLogin()
    {
        // Blazor re-renders after the handler's first await, so the waiting button shows for the
        // whole Login call.
        start = true;
        Model.NamaLengkap = "string";
        var cek = await _authRepo.Login(Model);
        if (cek.Sukses)
        {
            start = false;
            // An empty URI resolves against the base address, which is the app's home page.
            _navMan.NavigateTo("", false, false);
        }
        else
        {
            // start is reset before any navigation or toast so the form comes back usable.
            start = false;
            if (cek.Isi.Contains(EndPoint.LoginTapiBelumConfirmEmailContent))
            {
                // The message is the part before the first "|||" and the code is the part after
                // the last. For example, "msg|||123" gives m "msg" and otp "123".
                var data = cek.Isi.Split("|||");

                var otp = data.Last();
                var m = data.First();

                _toastService.ShowError(m, "Gagal Login");
                // The code and the email go into the route as path segments, so
                // /inputOtp/{otp}/{email} has to match this order.
                _navMan.NavigateTo("/inputOtp/" + otp + "/" + Model.EmailAddress, false, false);
            }
            else
            {
                // Shows the alert above the form as well as the toast.
                response = false;
                _toastService.ShowError(cek.Isi, "Gagal Login");
            }
        }
    }
    void BukaRegister()
    {
        _navMan.NavigateTo("/registrasi", false, false);
    }

    /// <summary>Leaving the page, signed in or not, stops the reload.</summary>
    public void Dispose() => timer?.Dispose();
}
