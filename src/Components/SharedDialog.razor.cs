/*
 * Wraps a MudBlazor dialog in a fixed layout. The header holds an optional icon, the title and a
 * close button. The body sits inside a MudForm, and the footer holds Cancel and Submit buttons or
 * actions the caller supplies. The form reports its validity through a two-way binding into
 * _isValid, which enables or disables Submit, and the captured _form reference lets Submit run
 * validation again before it acts. Cancel and the default Submit both go through the cascaded
 * dialog instance, so the component has to be rendered as the content of a MudBlazor dialog.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Components;

public class SharedDialog : ComponentBase
{
    /// <summary>
    /// Set by the reference capture when the form renders. It stays null before the first render,
    /// and in that case Submit skips validation.
    /// </summary>
    private MudForm? _form;
    /// <summary>
    /// Mirrors the form's validity through IsValidChanged. It starts false, so the default Submit
    /// button stays disabled until the form first reports itself valid.
    /// </summary>
    private bool _isValid;

    /// <summary>
    /// MudBlazor supplies this when the component is shown as dialog content. Cancel and the
    /// default Submit dereference it without a null check, so the component must be opened through
    /// the dialog service.
    /// </summary>
    [CascadingParameter]
    private IMudDialogInstance? MudDialog { get; set; }

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string Icon { get; set; } = string.Empty;

    [Parameter]
    public bool ShowCloseButton { get; set; } = true;

    [Parameter]
    public string Class { get; set; } = string.Empty;

    [Parameter]
    public bool IsLoading { get; set; }

    /// <summary>
    /// Affects only the Submit button. When true it disables the button and shows a small spinner
    /// with SubmittingText in place of SubmitButtonText.
    /// </summary>
    [Parameter]
    public bool IsSubmitting { get; set; }

    [Parameter]
    public string LoadingText { get; set; } = "Loading...";

    [Parameter]
    public string SubmittingText { get; set; } = "Saving...";

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// When set, this fragment replaces both default footer buttons, so Submit and its validation
    /// can't be reached from the footer. The fragment has to provide its own actions.
    /// </summary>
    [Parameter]
    public RenderFragment? CustomActions { get; set; }

    /// <summary>
    /// If this is bound, the dialog stays open after a successful submit and closing it is left to
    /// the handler. If it is not bound, a valid form closes the dialog with Ok(true).
    /// </summary>
    [Parameter]
    public EventCallback OnSubmit { get; set; }

    [Parameter]
    public string SubmitButtonText { get; set; } = "Save";

    [Parameter]
    public string CancelButtonText { get; set; } = "Cancel";

    /// <summary>
    /// Backs both the header close icon and the footer Cancel button. Whoever awaits the dialog
    /// gets a canceled result.
    /// </summary>
    private void Cancel() => MudDialog!.Cancel();

    /// <summary>
    /// Validates the form again on every click instead of trusting _isValid. If any field fails, it
    /// returns early and leaves the dialog open.
    /// </summary>
    private async Task Submit()
    {
        if (_form != null)
        {
            await _form.ValidateAsync();
            if (!_form.IsValid) return;
        }

        // With a handler, the handler is awaited and the dialog is not closed here. Without one,
        // callers awaiting the dialog get a non-canceled result that carries true.
        if (OnSubmit.HasDelegate)
        {
            await OnSubmit.InvokeAsync();
        }
        else
        {
            MudDialog!.Close(DialogResult.Ok(true));
        }
    }

    /// <summary>
    /// Blazor's diff matches frames by these sequence numbers, so each source position must keep a
    /// constant number. When adding or moving content, give new positions new numbers and don't
    /// renumber conditional branches.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<MudDialog>(0);
        __builder.AddComponentParameter(1, "Class", Class);
        __builder.AddAttribute(2, "TitleContent", (RenderFragment)(__builder2 =>
        {
            __builder2.OpenElement(3, "div");
            __builder2.AddAttribute(4, "class", "d-flex align-center justify-space-between");
            
            __builder2.OpenElement(5, "div");
            __builder2.AddAttribute(6, "class", "d-flex align-center");
            
            // An empty Icon skips the icon completely, so the title starts flush left without the
            // me-2 gap.
            if (!string.IsNullOrEmpty(Icon))
            {
                __builder2.OpenComponent<MudIcon>(7);
                __builder2.AddComponentParameter(8, "Icon", Icon);
                __builder2.AddComponentParameter(9, "Class", "me-2");
                __builder2.CloseComponent();
            }
            
            __builder2.OpenComponent<MudText>(10);
            __builder2.AddComponentParameter(11, "Typo", Typo.h6);
            __builder2.AddAttribute(12, "ChildContent", (RenderFragment)(__builder3 =>
            {
                __builder3.AddContent(13, Title);
            }));
            __builder2.CloseComponent();
            
            __builder2.CloseElement(); // end left container
            
            if (ShowCloseButton)
            {
                __builder2.OpenComponent<MudIconButton>(14);
                __builder2.AddComponentParameter(15, "Icon", Icons.Material.Filled.Close);
                // The close icon uses the same Cancel handler as the footer button, so both
                // produce a canceled result.
                __builder2.AddComponentParameter(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                __builder2.AddComponentParameter(17, "Color", Color.Default);
                __builder2.AddComponentParameter(18, "Size", Size.Small);
                __builder2.CloseComponent();
            }
            
            __builder2.CloseElement(); // end header wrapper
        }));

        __builder.AddAttribute(19, "DialogContent", (RenderFragment)(__builder2 =>
        {
            // The form wraps the body even while loading, so the reference and validity binding
            // stay in place. ChildContent fields exist inside it only while IsLoading is false.
            __builder2.OpenComponent<MudForm>(20);
            __builder2.AddComponentParameter(21, "Class", "py-2");
            __builder2.AddComponentParameter(22, "IsValid", _isValid);
            // MudForm raises this callback when its validity changes. The callback targets this
            // component, so the component re-renders and the Submit button's Disabled state
            // follows the new value.
            __builder2.AddComponentParameter(23, "IsValidChanged", EventCallback.Factory.Create<bool>(this, __value => _isValid = __value));
            __builder2.AddAttribute(24, "ChildContent", (RenderFragment)(__builder3 =>
            {
                if (IsLoading)
                {
                    __builder3.OpenElement(25, "div");
                    __builder3.AddAttribute(26, "class", "d-flex flex-column align-center justify-center my-8");
                    __builder3.OpenComponent<MudProgressCircular>(27);
                    __builder3.AddComponentParameter(28, "Color", Color.Primary);
                    __builder3.AddComponentParameter(29, "Indeterminate", true);
                    __builder3.AddComponentParameter(30, "Class", "mb-2");
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(31, "\n                    ");
                    __builder3.OpenComponent<MudText>(32);
                    __builder3.AddComponentParameter(33, "Typo", Typo.body2);
                    __builder3.AddComponentParameter(34, "Color", Color.Secondary);
                    __builder3.AddAttribute(35, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.AddContent(36, LoadingText);
                    }));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                }
                else
                {
                    __builder3.OpenComponent<MudStack>(37);
                    __builder3.AddComponentParameter(38, "Spacing", 4);
                    __builder3.AddAttribute(39, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.AddContent(40, ChildContent);
                    }));
                    __builder3.CloseComponent();
                }
            }));
            // Stores the MudForm instance once it exists, so Submit can call ValidateAsync and
            // then read IsValid.
            __builder2.AddComponentReferenceCapture(41, __value => _form = (MudForm)__value);
            __builder2.CloseComponent();
        }));

        __builder.AddAttribute(42, "DialogActions", (RenderFragment)(__builder2 =>
        {
            // While loading, the footer renders nothing: neither CustomActions nor Cancel/Submit.
            // The header close button, if ShowCloseButton is true, is then the only control here
            // that dismisses the dialog.
            if (!IsLoading)
            {
                if (CustomActions != null)
                {
                    __builder2.AddContent(43, CustomActions);
                }
                else
                {
                    __builder2.OpenComponent<MudButton>(44);
                    __builder2.AddComponentParameter(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                    __builder2.AddComponentParameter(46, "Variant", Variant.Text);
                    __builder2.AddComponentParameter(47, "Color", Color.Default);
                    __builder2.AddAttribute(48, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddContent(49, CancelButtonText);
                    }));
                    __builder2.CloseComponent();
                    
                    __builder2.AddMarkupContent(50, "\n                ");
                    
                    __builder2.OpenComponent<MudButton>(51);
                    __builder2.AddComponentParameter(52, "Color", Color.Primary);
                    __builder2.AddComponentParameter(53, "Variant", Variant.Filled);
                    __builder2.AddComponentParameter(54, "ButtonType", ButtonType.Button); // Trigger Submit manually to control async
                    __builder2.AddComponentParameter(55, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
                    // Example: a valid form that is not submitting gives Disabled false. An
                    // invalid form or IsSubmitting set to true disables the button, which blocks
                    // repeat clicks while the parent's handler runs.
                    __builder2.AddComponentParameter(56, "Disabled", !_isValid || IsSubmitting);
                    __builder2.AddAttribute(57, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        if (IsSubmitting)
                        {
                            __builder3.OpenComponent<MudProgressCircular>(58);
                            __builder3.AddComponentParameter(59, "Class", "ms-n1 me-1");
                            __builder3.AddComponentParameter(60, "Size", Size.Small);
                            __builder3.AddComponentParameter(61, "Indeterminate", true);
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(62, "\n                        ");
                            __builder3.OpenElement(63, "span");
                            __builder3.AddAttribute(64, "class", "ms-1");
                            __builder3.AddContent(65, SubmittingText);
                            __builder3.CloseElement();
                        }
                        else
                        {
                            __builder3.AddContent(66, SubmitButtonText);
                        }
                    }));
                    __builder2.CloseComponent();
                }
            }
        }));

        __builder.CloseComponent();
    }
}
