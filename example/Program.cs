using FENTEVIO.AbpBasicTheme.Example;
using Microsoft.AspNetCore.Http.HttpResults;
using Volo.Abp;

var builder = WebApplication.CreateBuilder(args);
// Serves MudBlazor's and the framework's files from the build output, as in development.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddAuthorizationCore();
await builder.Services.AddApplicationAsync<ExampleHostModule>(options =>
    options.Services.ReplaceConfiguration(builder.Configuration));

var app = builder.Build();
await app.Services.GetRequiredService<IAbpApplicationWithExternalServiceProvider>().InitializeAsync(app.Services);

app.UseAntiforgery();
app.MapStaticAssets();
// Pages check authorization in the interactive router (App), not on the HTTP request.
app.MapRazorComponents<ExampleDocument>().AddInteractiveServerRenderMode().AllowAnonymous();
// Any other address gets the same document; the interactive router then shows the not-found text.
app.MapFallback(() => new RazorComponentResult<ExampleDocument>());
app.Run();
