/*
 * Page class with an empty Page_Load, so it runs no server-side code of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EKStestelev
{
    public class Contact : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
