/*
 * Lets a user pick an image, checks its size against MaxFileSizeMb, reads it into memory and hands
 * it to the parent as a base64 data URL through ImageUrlChanged, so ImageUrl can be two-way bound.
 * A transparent InputFile covers the whole zone, so clicks and drops anywhere on it reach the file
 * input. The zone shows one of three states in order of priority: a spinner while _isUploading,
 * the current image with a delete overlay when ImageUrl is set, or an empty prompt. Errors from
 * the size check or from reading the file are stored in _errorMessage and shown below the zone.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.IO;
using System.Threading.Tasks;

namespace FENTEVIO.AbpBasicTheme.Web.Components;

public class SharedImageUploader : ComponentBase
{
    [Parameter]
    public string ImageUrl { get; set; } = string.Empty;

    [Parameter]
    public EventCallback<string> ImageUrlChanged { get; set; }

    [Parameter]
    public string Label { get; set; } = string.Empty;

    [Parameter]
    public string Width { get; set; } = "200px";

    [Parameter]
    public string Height { get; set; } = "200px";

    /// <summary>
    /// Limit in mebibytes, used both for the size pre-check and as the cap on the read stream. The
    /// default 5 gives 5 * 1024 * 1024 = 5,242,880 bytes.
    /// </summary>
    [Parameter]
    public int MaxFileSizeMb { get; set; } = 5;

    [Parameter]
    public string Class { get; set; } = string.Empty;

    /// <summary>
    /// Raised with the raw IBrowserFile before the file is read. The data URL is built and
    /// ImageUrlChanged raised whether or not this callback is bound.
    /// </summary>
    [Parameter]
    public EventCallback<IBrowserFile> OnImageSelected { get; set; }

    /// <summary>
    /// Unique per instance, so several uploaders on one page don't share an input id.
    /// </summary>
    private readonly string _fileInputId = $"file-input-{Guid.NewGuid():N}";
    /// <summary>
    /// Takes precedence over ImageUrl when choosing what the zone shows. The finally block in
    /// HandleFileSelected resets it, so a failure does not leave the spinner up.
    /// </summary>
    private bool _isUploading = false;
    /// <summary>
    /// Shown as a percentage only while _isUploading. Its values come from fixed steps in
    /// HandleFileSelected, not from bytes read.
    /// </summary>
    private int _uploadProgress = 0;
    /// <summary>
    /// Cleared at the start of each selection and on removal. When it is non-empty, a red caption
    /// renders below the zone.
    /// </summary>
    private string _errorMessage = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "d-flex flex-column gap-2 " + Class);
        
        // Label
        if (!string.IsNullOrEmpty(Label))
        {
            __builder.OpenComponent<MudText>(2);
            __builder.AddComponentParameter(3, "Typo", Typo.subtitle2);
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(5, Label);
            }));
            __builder.CloseComponent();
        }

        // Drag & Drop Zone
        __builder.OpenElement(6, "div");
        __builder.AddAttribute(7, "class", "image-uploader-container position-relative d-flex align-center justify-center border-2 border-dashed rounded-lg mud-border-primary pa-4");
        // Height sets a minimum height and Width a fixed width. Both are raw CSS lengths placed
        // straight into the style string, for example "200px".
        __builder.AddAttribute(8, "style", "min-height: " + Height + "; width: " + Width + "; overflow: hidden; background-color: var(--mud-palette-background-grey);");
        
        // Invisible input overlaying the container
        __builder.OpenComponent<InputFile>(9);
        __builder.AddComponentParameter(10, "id", _fileInputId);
        __builder.AddComponentParameter(11, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleFileSelected));
        // The accept filter applies only to the browser's picker. The data URL later uses whatever
        // ContentType the browser reports.
        __builder.AddComponentParameter(12, "accept", "image/*");
        __builder.AddComponentParameter(13, "class", "position-absolute cursor-pointer");
        // Being full-size, transparent and at z-index 10 lets the input catch clicks and drops
        // anywhere in the zone. The overlay at 15 and the delete button at 20 sit above it, so the
        // button stays clickable.
        __builder.AddComponentParameter(14, "style", "opacity: 0; width: 100%; height: 100%; top: 0; left: 0; z-index: 10;");
        __builder.CloseComponent();
        
        if (_isUploading)
        {
            // Progress Indicator
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "class", "d-flex flex-column align-center justify-center");
            
            __builder.OpenComponent<MudProgressCircular>(17);
            __builder.AddComponentParameter(18, "Color", Color.Primary);
            __builder.AddComponentParameter(19, "Indeterminate", true);
            __builder.AddComponentParameter(20, "Class", "mb-2");
            __builder.CloseComponent();
            
            __builder.AddMarkupContent(21, "\n                ");
            
            __builder.OpenComponent<MudText>(22);
            __builder.AddComponentParameter(23, "Typo", Typo.caption);
            __builder.AddAttribute(24, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(25, _uploadProgress);
                __builder2.AddContent(26, "%");
            }));
            __builder.CloseComponent();
            
            __builder.CloseElement();
        }
        else if (!string.IsNullOrEmpty(ImageUrl))
        {
            // Display Image
            __builder.OpenElement(27, "div");
            __builder.AddAttribute(28, "class", "position-relative w-100 h-100 d-flex justify-center align-center");
            
            __builder.OpenElement(29, "img");
            __builder.AddAttribute(30, "src", ImageUrl);
            __builder.AddAttribute(31, "style", "max-width: 100%; max-height: 100%; object-fit: contain; border-radius: 8px;");
            __builder.CloseElement();
            
            __builder.AddMarkupContent(32, "\n                ");
            
            // Overlay actions (hover effect)
            __builder.OpenElement(33, "div");
            __builder.AddAttribute(34, "class", "image-uploader-overlay position-absolute d-flex align-center justify-center gap-2 rounded-lg");
            // The overlay starts invisible. The style block at the end of the render sets it to
            // opacity 1 on container hover, using !important to override this inline opacity.
            __builder.AddAttribute(35, "style", "background: rgba(0,0,0,0.5); opacity: 0; transition: opacity 0.2s; z-index: 15; top: 0; left: 0; right: 0; bottom: 0;");
            
            // Clear Button
            __builder.OpenComponent<MudIconButton>(36);
            __builder.AddComponentParameter(37, "Icon", Icons.Material.Filled.Delete);
            __builder.AddComponentParameter(38, "Color", Color.Error);
            __builder.AddComponentParameter(39, "Size", Size.Medium);
            __builder.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveImage));
            __builder.AddComponentParameter(41, "Style", "z-index: 20;");
            __builder.CloseComponent();
            
            __builder.CloseElement();
            __builder.CloseElement();
        }
        else
        {
            // Empty State - Inviting Prompt
            __builder.OpenElement(42, "div");
            __builder.AddAttribute(43, "class", "d-flex flex-column align-center text-center pa-4");
            
            __builder.OpenComponent<MudIcon>(44);
            __builder.AddComponentParameter(45, "Icon", Icons.Material.Filled.CloudUpload);
            __builder.AddComponentParameter(46, "Color", Color.Primary);
            __builder.AddComponentParameter(47, "Size", Size.Large);
            __builder.AddComponentParameter(48, "Class", "mb-2");
            __builder.CloseComponent();
            
            __builder.AddMarkupContent(49, "\n                ");
            
            __builder.OpenComponent<MudText>(50);
            __builder.AddComponentParameter(51, "Typo", Typo.body2);
            __builder.AddAttribute(52, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(53, "Drop image or click to select");
            }));
            __builder.CloseComponent();
            
            __builder.AddMarkupContent(54, "\n                ");
            
            __builder.OpenComponent<MudText>(55);
            __builder.AddComponentParameter(56, "Typo", Typo.caption);
            __builder.AddComponentParameter(57, "Color", Color.Secondary);
            __builder.AddAttribute(58, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(59, "PNG, JPG max ");
                __builder2.AddContent(60, MaxFileSizeMb);
                __builder2.AddContent(61, "MB");
            }));
            __builder.CloseComponent();
            
            __builder.CloseElement();
        }
        
        __builder.CloseElement(); // End Drag & Drop Zone

        // Error Message display
        if (!string.IsNullOrEmpty(_errorMessage))
        {
            __builder.OpenComponent<MudText>(62);
            __builder.AddComponentParameter(63, "Typo", Typo.caption);
            __builder.AddComponentParameter(64, "Color", Color.Error);
            __builder.AddAttribute(65, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.AddContent(66, _errorMessage);
            }));
            __builder.CloseComponent();
        }
        
        __builder.CloseElement(); // end main container
        
        __builder.AddMarkupContent(67, "\n\n");
        
        // Emitted on every render. It supplies the hover rule that reveals the overlay and forces
        // the dashed border style.
        __builder.AddMarkupContent(68, "<style>\n    .image-uploader-container:hover .image-uploader-overlay { opacity: 1 !important; }\n    .border-dashed { border-style: dashed !important; }\n</style>");
    }

    /// <summary>
    /// Example with MaxFileSizeMb 5: a 6,000,000-byte file exceeds 5,242,880, so the error is set
    /// and the method returns before any spinner appears. A 1 MB file shows progress 0, then 10,
    /// 30, 50, 70 and 90, is read into memory, becomes a data URL, and the parent is notified.
    /// </summary>
    private async Task HandleFileSelected(InputFileChangeEventArgs e)
    {
        _errorMessage = string.Empty;
        var file = e.File;

        // A null file returns with only the error cleared.
        if (file == null) return;

        if (file.Size > MaxFileSizeMb * 1024 * 1024)
        {
            _errorMessage = $"Image size exceeds limit ({MaxFileSizeMb}MB).";
            // No StateHasChanged is needed here. The callback was created against this component,
            // so Blazor re-renders it after the handler returns and the message appears.
            return;
        }

        _isUploading = true;
        _uploadProgress = 0;
        // Shows the spinner at once instead of waiting for the handler to finish.
        StateHasChanged();

        try
        {
            // Five steps (i = 10, 30, 50, 70, 90) at 50 ms each, about 250 ms in all. Each render
            // pushes the new percentage to the caption.
            for (int i = 10; i <= 90; i += 20)
            {
                _uploadProgress = i;
                StateHasChanged();
                await Task.Delay(50);
            }

            if (OnImageSelected.HasDelegate)
            {
                // Awaited before the stream is read, so the parent's handler finishes first. If it
                // throws, the data URL step is skipped and the catch block takes over.
                await OnImageSelected.InvokeAsync(file);
            }

            // Passing the same limit as the size check lets OpenReadStream accept files up to
            // MaxFileSizeMb instead of its much smaller default.
            await using var stream = file.OpenReadStream(MaxFileSizeMb * 1024 * 1024);
            using var ms = new MemoryStream();
            await stream.CopyToAsync(ms);
            var bytes = ms.ToArray();
            
            // The whole file becomes base64, about four thirds of its byte size. For example, a 3
            // MB file yields roughly 4 MB of text, held in ImageUrl and sent to the parent.
            ImageUrl = $"data:{file.ContentType};base64,{Convert.ToBase64String(bytes)}";
            await ImageUrlChanged.InvokeAsync(ImageUrl);

            _uploadProgress = 100;
        }
        catch (Exception ex)
        {
            // A failure from the parent's handler, the size-capped read or ImageUrlChanged becomes
            // a visible message instead of propagating.
            _errorMessage = $"Error processing image: {ex.Message}";
        }
        finally
        {
            // Restores the normal view and renders whether the read succeeded or failed.
            _isUploading = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Clears both the local URL and any error, then passes an empty string to the parent. The
    /// click callback targets this component, so it re-renders afterward and shows the empty
    /// prompt.
    /// </summary>
    private async Task RemoveImage()
    {
        ImageUrl = string.Empty;
        _errorMessage = string.Empty;
        await ImageUrlChanged.InvokeAsync(string.Empty);
    }
}
