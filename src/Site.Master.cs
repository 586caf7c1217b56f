/*
 * Master page class declaring the MainContent placeholder, with an empty Page_Load that adds no
 * behavior.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EKStestelev
{
    public class SiteMaster : MasterPage
    {
        protected ContentPlaceHolder MainContent;
       
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        }
}
