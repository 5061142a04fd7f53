using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.Workshop.Client.Features.Home.PositionForm;

/// <summary>
/// The generic component helpers that Razor writes beside a compiled component, for the calls in
/// PositionForm.BuildRenderTree.
/// </summary>
internal static class TypeInference
{
    public static void CreateMudSelectItem_0<T>(RenderTreeBuilder __builder, int seq, int __seq0, T __arg0)
    {
        __builder.OpenComponent<global::MudBlazor.MudSelectItem<T>>(seq);
        __builder.AddAttribute(__seq0, "Value", __arg0);
        __builder.CloseComponent();
    }

    public static void CreateMudCheckBox_1<T>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, global::MudBlazor.Size __arg1, int __seq2, global::MudBlazor.Color __arg2, int __seq3, T __arg3, int __seq4, EventCallback<T> __arg4)
    {
        __builder.OpenComponent<global::MudBlazor.MudCheckBox<T>>(seq);
        __builder.AddAttribute(__seq0, "Class", __arg0);
        __builder.AddAttribute(__seq1, "Size", __arg1);
        __builder.AddAttribute(__seq2, "Color", __arg2);
        __builder.AddAttribute(__seq3, "Value", __arg3);
        __builder.AddAttribute(__seq4, "ValueChanged", __arg4);
        __builder.CloseComponent();
    }
}
