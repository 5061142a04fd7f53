using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;
using Workshop.Client.Services;
using Workshop.Client.Startup;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

builder.Services.AddMudServices();
// Scoped is one instance for the whole app in the browser, so every component shares one game.
builder.Services.AddScoped<INotificationService, NotificationService>();
builder.Services.AddScoped<IEmulationGameService, EmulationGameService>();

await builder.Build().RunAsync();
