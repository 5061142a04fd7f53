/*
 * Renders the page header as one empty nav element with navbar, bottom-margin and shadow classes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Workshop.Client.Features.Layout
{
    public class Header : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<nav class=\"navbar mb-5 shadow\"></nav>");
        }
    }
}
