/*
 * Decides whether the add-on may run from the license subscription type and a "Purchased" flag in
 * the package configuration.
 */
using System;
using Solnevik.Extensions;
using Solnevik.Extensions.Licensing;

namespace RenraroAddOn;

public class LicenseApi
{
    private readonly SolnevikApi solnevikApi;

    public LicenseApi(SolnevikApi solnevikApi)
    {
        this.solnevikApi = solnevikApi;
    }

    public bool IsPurchased()
    {
        return solnevikApi.PackageConfiguration.ReadBool("Purchased");
    }
    
    public bool IsEnabled()
    {
        if(solnevikApi.LicenseSubscription.Type == SubscriptionType.Development)
        {
            return true;
        }
        
        // Production also needs the purchased flag, and any other subscription type falls through
        // to false.
        if(solnevikApi.LicenseSubscription.Type == SubscriptionType.Production && IsPurchased())
        {
            return true;
        }

        return false;
    }
}
