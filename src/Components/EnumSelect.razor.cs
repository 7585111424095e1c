/*
 * Renders a MudSelect dropdown with one option for each value of the enum, passing Value in and
 * raising ValueChanged when the user picks another option. Option text comes from the localizer
 * that OnParametersSet builds from ResourceType, looked up by a key made from the enum's type name
 * and the member.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Linq.Expressions;

namespace FENTEVIO.AbpBasicTheme.Web.Components
{
    public class EnumSelect<TEnum> : ComponentBase where TEnum : struct, Enum
    {
        [Parameter]
        public TEnum Value { get; set; }

        [Parameter]
        public EventCallback<TEnum> ValueChanged { get; set; }

        [Parameter]
        public string Label { get; set; } = string.Empty;

        [Parameter]
        public Type? ResourceType { get; set; }
        private IStringLocalizer? L;

        protected override void OnParametersSet()
        {
            // L is set only when ResourceType is given; without it each member shows its own name.
            if (ResourceType != null)
            {
                // The localizer is rebuilt on every parameter set while ResourceType is given.
                // Once created, it stays in use even if ResourceType later becomes null.
                L = LocalizerFactory.Create(ResourceType);
            }
        }

        [Inject] private IStringLocalizerFactory LocalizerFactory { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudSelect<TEnum>>(0);
            __builder.AddComponentParameter(1, nameof(MudSelect<TEnum>.Label), Label);
            __builder.AddComponentParameter(2, nameof(MudSelect<TEnum>.Value), Value);
            __builder.AddComponentParameter(3, nameof(MudSelect<TEnum>.ValueChanged), EventCallback.Factory.Create<TEnum>(this, ValueChanged));
            // For points MudSelect at this component's Value property, which it uses to tie the
            // field to form validation.
            __builder.AddComponentParameter(4, "For", (Expression<Func<TEnum>>)(() => Value));
            __builder.AddAttribute(5, "ChildContent", (RenderFragment)(__builder2 =>
            {
                foreach (var item in Enum.GetValues<TEnum>())
                {
                    // For an enum named Status with a member Active, the key is
                    // "Enum:Status:Active".
                    var key = $"Enum:{typeof(TEnum).Name}:{item}";
                    __builder2.OpenComponent<MudSelectItem<TEnum>>(6);
                    __builder2.AddComponentParameter(7, "Value", item);
                    __builder2.AddComponentParameter(8, "ChildContent", (RenderFragment)(__builder3 =>
                    {
                        __builder3.AddContent(9, L != null ? L[key] : item.ToString());
                    }));
                    __builder2.CloseComponent();
                }
            }));
            __builder.CloseComponent();
        }
    }
}
