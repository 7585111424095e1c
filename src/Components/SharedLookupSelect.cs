using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace FENTEVIO.AbpBasicTheme.Web.Components;

/// <summary>
/// Wraps MudAutocomplete so the parent binds a TValue (such as an id) while the dropdown itself
/// works on whole TItem records.
/// </summary>
public class SharedLookupSelect<TItem, TValue> : ComponentBase
{
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

    /// <summary>
    /// Callback for fetching suggestions based on search query.
    /// </summary>
    [Parameter] public Func<string, Task<IEnumerable<TItem>>> SearchFunc { get; set; }

    /// <summary>
    /// Function to determine the internal value of a TItem.
    /// </summary>
    [Parameter] public Func<TItem, TValue> ItemValueFunc { get; set; }

    [Parameter] public string Label { get; set; } = string.Empty;
    [Parameter] public string Placeholder { get; set; } = string.Empty;
    [Parameter] public bool Required { get; set; } = false;
    [Parameter] public Expression<Func<TItem>> ForExpression { get; set; }

    /// <summary>
    /// Function to convert TItem to a display string.
    /// </summary>
    [Parameter] public Func<TItem, string> ItemTextFunc { get; set; } = (item) => item?.ToString() ?? string.Empty;

    [Parameter] public bool Clearable { get; set; } = true;
    [Parameter] public bool Disabled { get; set; } = false;
    [Parameter] public bool Dense { get; set; } = true;
    [Parameter] public Margin Margin { get; set; } = Margin.Dense;
    [Parameter] public Variant Variant { get; set; } = Variant.Outlined;
    [Parameter] public string RequiredError { get; set; } = "This field is required.";
    [Parameter] public string Class { get; set; } = string.Empty;

    /// <summary>
    /// Optional static list of items to search from.
    /// </summary>
    [Parameter] public IEnumerable<TItem> Items { get; set; }

    private TItem _selectedItem;

    // State flag to prevent circular recursion during ValueChanged updates.
    // This prevents OnParametersSetAsync from re-resolving the selected item
    // while we are in the middle of a manual value selection.
    private bool _isUpdating = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAutocomplete<TItem>>(0);
        builder.AddComponentParameter(1, "Label", Label);
        builder.AddComponentParameter(2, "Placeholder", Placeholder);
        builder.AddComponentParameter(3, "Value", _selectedItem);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<TItem>(this, OnItemSelected));
        builder.AddComponentParameter(5, "SearchFunc", new Func<string, CancellationToken, Task<IEnumerable<TItem>>>(SearchInternal));
        builder.AddComponentParameter(6, "ToStringFunc", new Func<TItem, string>(SafeItemTextFunc));
        builder.AddComponentParameter(7, "Clearable", Clearable);
        builder.AddComponentParameter(8, "Dense", Dense);
        builder.AddComponentParameter(9, "Margin", Margin);
        builder.AddComponentParameter(10, "Variant", Variant);
        builder.AddComponentParameter(11, "Required", Required);
        builder.AddComponentParameter(12, "RequiredError", RequiredError);
        builder.AddComponentParameter(13, "For", ForExpression);
        builder.AddComponentParameter(14, "Class", Class);
        builder.AddComponentParameter(15, "Disabled", Disabled);
        builder.AddComponentParameter(16, "ResetValueOnEmptyText", true);
        builder.AddComponentParameter(17, "CoerceText", false);
        builder.AddComponentParameter(18, "CoerceValue", false);
        builder.CloseComponent();
    }

    /// <summary>
    /// Turns the incoming Value back into the matching item so the field can show its text; skipped
    /// while a selection of our own is being pushed out through ValueChanged.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (!_isUpdating)
        {
            // A null or default value (0 for an int key, for example) counts as nothing selected
            // and clears the field.
            if (Value == null || Value.Equals(default(TValue)))
            {
                _selectedItem = default;
            }
            else
            {
                // Direct lookup when the item and value types are the same
                if (typeof(TItem) == typeof(TValue))
                {
                    // When TItem and TValue are the same type, the value is the item, so no lookup
                    // is needed.
                    _selectedItem = (TItem)(object)Value;
                }
                else if (ItemValueFunc != null)
                {
                    if (Items != null)
                    {
                        // With a static list, the item is the first one whose ItemValueFunc result
                        // equals Value; if none matches, the field shows empty.
                        _selectedItem = Items.FirstOrDefault(i => EqualityComparer<TValue>.Default.Equals(ItemValueFunc(i), Value));
                    }
                    else if (SearchFunc != null && (_selectedItem == null || !EqualityComparer<TValue>.Default.Equals(ItemValueFunc(_selectedItem), Value)))
                    {
                        // Looked up again when Value no longer matches the shown item. An empty
                        // query is sent, so the item is found only if SearchFunc returns it for
                        // empty text.
                        var results = await SearchFunc(string.Empty);
                        if (results != null)
                        {
                            _selectedItem = results.FirstOrDefault(i => EqualityComparer<TValue>.Default.Equals(ItemValueFunc(i), Value));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called when user selects an item from the autocomplete dropdown.
    /// </summary>
    private async Task OnItemSelected(TItem item)
    {
        // Set before the callback so that a parent re-render caused by ValueChanged does not
        // resolve the item again.
        _isUpdating = true;
        _selectedItem = item;
        
        // Clearing the field passes null here, which sends default(TValue) to the parent.
        TValue val = default;
        if (item != null)
        {
            if (ItemValueFunc != null)
            {
                val = ItemValueFunc(item);
            }
            else if (typeof(TItem) == typeof(TValue))
            {
                // Used only without ItemValueFunc; for other types the value stays default even
                // when an item is picked.
                val = (TValue)(object)item;
            }
        }

        Value = val;
        await ValueChanged.InvokeAsync(val);
        // Stays true if ValueChanged throws, which would stop later lookups in
        // OnParametersSetAsync.
        _isUpdating = false;
    }

    /// <summary>
    /// Internal search method supporting both async SearchFunc and static Items collection.
    /// </summary>
    private async Task<IEnumerable<TItem>> SearchInternal(string value, CancellationToken cancellationToken)
    {
        // SearchFunc takes priority over Items, and the cancellation token is not passed on to it.
        if (SearchFunc != null)
        {
            return await SearchFunc(value);
        }
        else if (Items != null)
        {
            // Empty text lists every item; other text matches anywhere in the display text,
            // ignoring case.
            if (string.IsNullOrEmpty(value)) return Items;
            return Items.Where(i => SafeItemTextFunc(i).Contains(value, StringComparison.OrdinalIgnoreCase));
        }
        return Array.Empty<TItem>();
    }

    private string SafeItemTextFunc(TItem item)
    {
        // Falls back to ToString when ItemTextFunc is null or returns null, so filtering and
        // display never get a null string.
        return item != null ? (ItemTextFunc?.Invoke(item) ?? item.ToString() ?? string.Empty) : string.Empty;
    }
}
