/*
 * Admin endpoint middleware that answers requests whose path starts with /loadPackageConfiguration
 * with a JSON object holding the purchased flag, and passes every other request down the pipeline.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Solnevik.Extensions.Http;

namespace RenraroAddOn;

public class RenraroAdminEndpointExtension : AdminEndpointExtension
{
    public override async Task InvokeAsync(AdminEndpointContext context, Func<Task> next, CancellationToken cancellationToken)
    {
        var licenseApi = new LicenseApi(Api);

        if (context.Request.Path.StartsWith("/loadPackageConfiguration", StringComparison.OrdinalIgnoreCase))
        {
            var package = new
            {
                Purchased = licenseApi.IsPurchased(),
            };
            
            await context.Response.WriteAsJsonAsync(package, cancellationToken);
            
            // Returning without calling next() ends the pipeline here for this path.
            return;
        }

        await next();
    }
}
