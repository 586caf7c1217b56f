// Stand-in for Microsoft.AspNet.FriendlyUrls, which the registry here does not serve: only the
// members EKStestelev calls. Each page in the site's root gets a route without ".aspx"; the ".aspx"
// URLs keep being served as they are, since routing skips existing files.
using System;
using System.IO;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.Routing;
using System.Web.UI;
using Microsoft.AspNet.FriendlyUrls.Resolvers;

namespace Microsoft.AspNet.FriendlyUrls
{
    public enum RedirectMode { Off }

    public class FriendlyUrlSettings
    {
        public RedirectMode AutoRedirectMode { get; set; }
    }

    public static class FriendlyUrlExtensions
    {
        public static void EnableFriendlyUrls(this RouteCollection routes, FriendlyUrlSettings settings)
        {
            routes.Add("AspNet.FriendlyUrls.SwitchView", new Route("__FriendlyUrls_SwitchView/{view}", new RouteValueDictionary { { "__FriendlyUrls_SwitchViews", true } }, new SwitchViewHandler()));
            foreach (string file in Directory.GetFiles(HostingEnvironment.MapPath("~/"), "*.aspx"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                routes.Add(new Route(name, new PageRouteHandler("~/" + name + ".aspx")));
            }
        }
    }

    /// <summary>Serves the page; in the mobile view it swaps each master page X.Master for X.Mobile.Master.</summary>
    class PageRouteHandler : IRouteHandler
    {
        readonly string path;
        public PageRouteHandler(string path) { this.path = path; }

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            var page = (Page)BuildManager.CreateInstanceFromVirtualPath(path, typeof(Page));
            if (WebFormsFriendlyUrlResolver.IsMobileView(requestContext.HttpContext))
                page.PreInit += (s, e) => page.MasterPageFile = page.MasterPageFile?.Replace(".Master", ".Mobile.Master");
            return page;
        }
    }

    /// <summary>Records the view named by the route's {view} value in a cookie, then goes back to ReturnUrl.</summary>
    class SwitchViewHandler : IRouteHandler, IHttpHandler
    {
        public IHttpHandler GetHttpHandler(RequestContext requestContext) => this;
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {
            context.Response.Cookies.Add(new HttpCookie(WebFormsFriendlyUrlResolver.ViewCookie, (string)context.Request.RequestContext.RouteData.Values["view"]));
            context.Response.Redirect(context.Request.QueryString["ReturnUrl"] ?? "~/");
        }
    }
}

namespace Microsoft.AspNet.FriendlyUrls.Resolvers
{
    public static class WebFormsFriendlyUrlResolver
    {
        internal const string ViewCookie = "FriendlyUrlsView";

        /// <summary>The view this browser chose, else whether it is a phone ("Mobi" in its user agent).</summary>
        public static bool IsMobileView(HttpContextBase httpContext)
        {
            HttpCookie chosen = httpContext.Request.Cookies[ViewCookie];
            if (chosen != null)
                return chosen.Value == "Mobile";
            return httpContext.Request.Browser.IsMobileDevice || (httpContext.Request.UserAgent ?? "").Contains("Mobi");
        }
    }
}
