/*
 * Works out on each load whether the request is in the FriendlyUrls mobile view, records the
 * current and opposite view names, and builds a URL to the FriendlyUrls switch-view route that
 * carries the current raw URL as an encoded ReturnUrl. When that route is not registered, the
 * control hides itself and leaves SwitchUrl unset.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.AspNet.FriendlyUrls.Resolvers;
using Microsoft.AspNet.FriendlyUrls;
using System.Web.Routing;

namespace EKStestelev
{
    public class ViewSwitcher : System.Web.UI.UserControl
    {
        protected string CurrentView { get; private set; }
        protected string AlternateView { get; private set; }
        protected string SwitchUrl { get; private set; }
        protected void Page_Load(object sender, EventArgs e)
        {
            bool isMobile = WebFormsFriendlyUrlResolver.IsMobileView(new HttpContextWrapper(this.Context));
            
            CurrentView = isMobile ? "Mobile" : "Desktop";
            AlternateView = isMobile ? "Desktop" : "Mobile";

           
            var switchViewRouteName = "AspNet.FriendlyUrls.SwitchView";
            RouteBase switchViewRoute = RouteTable.Routes[switchViewRouteName];
            if (switchViewRoute == null)
            {
                Visible = false;
                return;
            }

            string switchUrl = GetRouteUrl(switchViewRouteName, new { view = AlternateView, __FriendlyUrls_SwitchViews = true });
            // UrlEncode keeps the query string and special characters of the current address from
            // breaking up the added ReturnUrl parameter.
            switchUrl += "?ReturnUrl=" + HttpUtility.UrlEncode(Request.RawUrl);

            SwitchUrl = switchUrl;
        }
    }
}
