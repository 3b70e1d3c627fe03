/*
 * Renders the sign-in page by hand with a RenderTreeBuilder and sends the entered email and
 * password to the injected authentication repository. The EditForm binds Model, and a valid submit
 * runs HandleLogin, which sets start so a disabled button with a spinner replaces the submit
 * button while the call runs. On success it navigates to the root. On failure it either forwards
 * to the OTP page, when the reply text holds the unconfirmed-email marker, or sets response false
 * so the next render shows the error alert. A timer started on the first render forces full
 * reloads of the current address, and Dispose stops it.
 */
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

    /// <summary>
    /// Holds the form's values: the input binders write into it on every keystroke, and HandleLogin
    /// passes this same instance to the repository.
    /// </summary>
    LoginModel Model = new LoginModel();
    /// <summary>
    /// Starts true so no alert shows, and HandleLogin sets it false only on a failure without the
    /// unconfirmed-email marker.
    /// </summary>
    bool response = true;
    /// <summary>
    /// True while the login call is pending, and BuildRenderTree reads it to choose between the
    /// disabled waiting button and the plain submit button.
    /// </summary>
    bool start = false;

    /// <summary>
    /// Each sequence number is a fixed literal tied to its place in this method so that diffing can
    /// match frames between renders. A new element needs its own unused number rather than a
    /// renumbering, and the two branches of each if use distinct numbers.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "wrapperLogin");
        builder.AddAttribute(2, "b-vqg0smcnq6");
        builder.AddMarkupContent(3, "<div class=\"bunder\" b-vqg0smcnq6><div b-vqg0smcnq6></div><div b-vqg0smcnq6></div><div b-vqg0smcnq6></div><div b-vqg0smcnq6></div></div>\r\n    ");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "kontenLogin");
        builder.AddAttribute(6, "b-vqg0smcnq6");
        builder.AddMarkupContent(7, "<div class=\"atas\" b-vqg0smcnq6><img src=\"https://storage.example/aset/Logo/logoNoText.png\" b-vqg0smcnq6>\r\n            <p b-vqg0smcnq6>Drarotra.ID</p></div>\r\n        ");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "tengah");
        builder.AddAttribute(10, "b-vqg0smcnq6");
        // Reads response on every render, so the alert appears after the first failed login that
        // takes the plain error path.
        if (!response)
        {
            builder.AddMarkupContent(11, "<div class=\"alert alert-danger\" b-vqg0smcnq6><p b-vqg0smcnq6>Email atau password yang anda masukkan salah</p></div>");
        }
        builder.OpenComponent<EditForm>(12);
        builder.AddAttribute(13, "Model", Model);
        // OnValidSubmit calls HandleLogin only after the DataAnnotationsValidator inside the form
        // finds no errors on Model, so an invalid entry never reaches the repository.
        builder.AddAttribute(14, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleLogin));
        builder.AddAttribute(15, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenComponent<DataAnnotationsValidator>(16);
            form.CloseComponent();
            form.AddMarkupContent(17, "\r\n                ");
            form.OpenElement(18, "div");
            form.AddAttribute(19, "class", "form-group");
            form.AddAttribute(20, "b-vqg0smcnq6");
            form.OpenElement(21, "input");
            form.AddAttribute(22, "type", "email");
            form.AddAttribute(23, "class", "form-control");
            form.AddAttribute(24, "placeholder", "Alamat email...");
            form.AddAttribute(25, "value", BindConverter.FormatValue(Model.EmailAddress));
            form.AddAttribute(26, "oninput", EventCallback.Factory.CreateBinder(this, value => Model.EmailAddress = value, Model.EmailAddress));
            // Tells the renderer that oninput updates the value attribute, so the typed text is
            // not overwritten on the next render.
            form.SetUpdatesAttributeName("value");
            form.AddAttribute(27, "b-vqg0smcnq6");
            form.CloseElement();
            form.AddMarkupContent(28, "\r\n                    ");
            form.OpenComponent<ValidationMessage<string>>(29);
            form.AddAttribute(30, "For", (Expression<Func<string>>)(() => Model.EmailAddress));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(31, "\r\n                ");
            form.OpenElement(32, "div");
            form.AddAttribute(33, "class", "form-group");
            form.AddAttribute(34, "b-vqg0smcnq6");
            form.OpenElement(35, "div");
            form.AddAttribute(36, "class", "wrapPass");
            form.AddAttribute(37, "b-vqg0smcnq6");
            form.OpenElement(38, "input");
            form.AddAttribute(39, "type", "password");
            form.AddAttribute(40, "class", "form-control");
            form.AddAttribute(41, "placeholder", "Password...");
            form.AddAttribute(42, "id", "passwordView");
            form.AddAttribute(43, "value", BindConverter.FormatValue(Model.Password));
            form.AddAttribute(44, "oninput", EventCallback.Factory.CreateBinder(this, value => Model.Password = value, Model.Password));
            form.SetUpdatesAttributeName("value");
            form.AddAttribute(45, "b-vqg0smcnq6");
            form.CloseElement();
            form.AddMarkupContent(46, "\r\n                        ");
            // The eye icons use a plain onclick attribute inside static markup, so a click calls
            // the script function lihatPass by name in the browser instead of a .NET callback.
            form.AddMarkupContent(47, "<div class=\"showPass\" onclick=\"lihatPass()\" b-vqg0smcnq6><i class=\"far fa-eye\" b-vqg0smcnq6></i>\r\n                            <i class=\"far fa-eye-slash\" b-vqg0smcnq6></i></div>");
            form.CloseElement();
            form.AddMarkupContent(48, "\r\n                    ");
            form.OpenComponent<ValidationMessage<string>>(49);
            form.AddAttribute(50, "For", (Expression<Func<string>>)(() => Model.Password));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(51, "\r\n                ");
            form.OpenElement(52, "p");
            form.AddAttribute(53, "class", "reset");
            form.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMan.NavigateTo("/ResetPassword", false, false)));
            form.AddAttribute(55, "b-vqg0smcnq6");
            form.AddContent(56, "lupa password?");
            form.CloseElement();
            // Blazor renders once when HandleLogin first awaits, so start being true at that point
            // shows this disabled button with the spinner until the call returns.
            if (start)
            {
                form.OpenElement(57, "button");
                form.AddAttribute(58, "type", "submit");
                form.AddAttribute(59, "class", "plainBtn btnDefault btnFlex full phill");
                form.AddAttribute(60, "disabled");
                form.AddAttribute(61, "b-vqg0smcnq6");
                form.AddContent(62, "Harap Tunggu");
                form.OpenComponent<LoadingSpinner>(63);
                form.CloseComponent();
                form.CloseElement();
            }
            else
            {
                form.AddMarkupContent(64, "<button type=\"submit\" class=\"plainBtn btnDefault full phill\" b-vqg0smcnq6>login</button>");
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(65, "\r\n    ");
        builder.OpenElement(66, "div");
        builder.AddAttribute(67, "class", "bawah");
        builder.AddAttribute(68, "b-vqg0smcnq6");
        builder.OpenElement(69, "p");
        builder.AddAttribute(70, "b-vqg0smcnq6");
        builder.AddContent(71, "Belum punya akun? ");
        builder.OpenElement(72, "span");
        builder.AddAttribute(73, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BukaRegister));
        builder.AddAttribute(74, "b-vqg0smcnq6");
        builder.AddContent(75, "Daftar Sekarang");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(76, "\r\n        <span id=\"ClickOtomatis\" b-vqg0smcnq6></span>");
        builder.CloseElement();
        builder.CloseElement();
    }

    System.Threading.Timer? timer;

    protected override void OnAfterRender(bool firstRender)
    {
        // Only the first render creates the timer, so later renders do not start extra timers.
        if (firstRender)
        {
            // The first tick comes after 3600000 ms (one hour). After that it repeats every 2000
            // ms until the reload replaces the page or the page is left.
            timer = new System.Threading.Timer(_ =>
            {
                // Passing true forces a full browser load of the current address rather than an
                // in-app navigation.
                _navMan.NavigateTo(_navMan.Uri, true);
            }, null, 3600000, 2000);
        }
    }
    private async Task HandleLogin()
    {
        // Both branches below clear start before navigating or reporting, so the submit button
        // comes back whenever the call returns a result.
        start = true;
        Model.NamaLengkap = "string";
        var cek = await _authRepo.Login(Model);
        // Sukses picks the branch, and Isi carries either the error text to show or the OTP
        // details.
        if (cek.Sukses)
        {
            start = false;
            _navMan.NavigateTo("", false, false);
        }
        else
        {
            start = false;
            // A reply holding this marker from EndPoint sends the user to enter a code instead of
            // showing the alert.
            if (cek.Isi.Contains(EndPoint.LoginTapiBelumConfirmEmailContent))
            {
                // The message is the part before the first "|||" and the code is the part after
                // the last. For example, "msg|||123" gives pesan "msg" and otp "123".
                var data = cek.Isi.Split("|||");

                var otp = data.Last();
                var pesan = data.First();

                _toastService.ShowError(pesan, "Gagal Login");
                // The route carries the code taken from the reply and the typed email as path
                // segments.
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
    /// <summary>
    /// Opens the registration page from the link below the form.
    /// </summary>
    void BukaRegister()
    {
        _navMan.NavigateTo("/registrasi", false, false);
    }

    /// <summary>Leaving the page, signed in or not, stops the reload.</summary>
    public void Dispose() => timer?.Dispose();
}
