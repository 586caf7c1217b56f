/*
 * Enables FriendlyUrls routing with AutoRedirectMode off, so requests naming a page with its .aspx
 * extension are served without a redirect to the extensionless URL.
 */
using Microsoft.AspNet.FriendlyUrls;

namespace EKStestelev
{
    public static class RouteConfig
    {
        public static void RegisterRoutes(System.Web.Routing.RouteCollection routes)
        {
            var settings = new FriendlyUrlSettings();
            settings.AutoRedirectMode = RedirectMode.Off;
            routes.EnableFriendlyUrls(settings);
        }
    }
}
