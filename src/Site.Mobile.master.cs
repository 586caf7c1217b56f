/*
 * Master page class declaring the HeadContent, FeaturedContent and MainContent placeholders and
 * the form1 form; its Page_Load is empty, so it runs no code of its own on load.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.AspNet.FriendlyUrls.Resolvers;
using Microsoft.AspNet.FriendlyUrls;
using System.Web.Routing;

namespace EKStestelev
{
    public class Site_Mobile : MasterPage
    {
        protected ContentPlaceHolder HeadContent;
        protected HtmlForm form1;
        protected ContentPlaceHolder FeaturedContent;
        protected ContentPlaceHolder MainContent;
       
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
