/*
 * Checks the site that Browser reaches over HTTP, each test with a new Browser and so with no
 * cookies. The tests cover the home page's links in the desktop master, the Contact page with and
 * without ".aspx", a round trip through the view switcher and back, and a phone user agent that
 * gets the mobile master at once. The last test calls _Default's static Main through reflection
 * and captures what it writes to the console.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace EKStestelev.Tests
{
    public class SiteTests
    {
        /// <summary>
        /// The tests read the presence of this form id as the mobile view being served and its
        /// absence as the desktop view.
        /// </summary>
        const string MobileForm = "id=\"ctl00_form1\"";

        [Fact]
        public void HomePageLinksToTheOtherPagesInTheDesktopMaster()
        {
            string html = new Browser().Get("/");
            Assert.Contains("Velkommen til EKS", html);
            Assert.Contains("href=\"About\"", html);
            Assert.Contains("href=\"Contact\"", html);
            Assert.DoesNotContain(MobileForm, html);
        }

        [Theory]
        [InlineData("/Contact")]
        [InlineData("/Contact.aspx")]
        public void ContactPageAnswersWithAndWithoutExtension(string path)
        {
            // "/Contact" reaches the page through the extensionless route added for each root
            // .aspx file, and "/Contact.aspx" reaches the file itself.
            Assert.Contains("Kontakt oss", new Browser().Get(path));
        }

        [Fact]
        public void ViewSwitcherGoesToTheMobileViewAndBack()
        {
            var browser = new Browser();
            browser.Get("/Contact");
            Assert.Contains("Desktop visning", browser.Html);
            // The link names the Mobile view and carries the current path as ReturnUrl.
            Assert.Equal("/__FriendlyUrls_SwitchView/Mobile?ReturnUrl=%2fContact", SwitchLink(browser.Html));

            // The switch handler stores "Mobile" in the view cookie and redirects to ReturnUrl, so
            // Url ends up on /Contact again.
            browser.Get(SwitchLink(browser.Html));
            Assert.Equal("/Contact", browser.Url.AbsolutePath);
            Assert.Contains(MobileForm, browser.Html);
            Assert.Contains("Bytt til Desktop", browser.Html);

            // The cookie now holds the other view name, and IsMobileView treats any value but
            // "Mobile" as desktop.
            browser.Get(SwitchLink(browser.Html));
            Assert.Contains("Desktop visning", browser.Html);
            Assert.DoesNotContain(MobileForm, browser.Html);
        }

        [Fact]
        public void PhoneGetsTheMobileViewAtOnce()
        {
            var phone = new Browser("Mozilla/5.0 (iPhone; CPU iPhone OS 17_0 like Mac OS X) Mobile/15E148");
            // With no cookie set, "Mobi" in this user agent is enough for the mobile master.
            Assert.Contains(MobileForm, phone.Get("/"));
        }

        static string SwitchLink(string html) =>
            WebUtility.HtmlDecode(Regex.Match(html, "<a href=\"([^\"]*)\">Bytt til").Groups[1].Value);

        [Fact]
        public void MainPrintsThePositionOfTheSmallestNumber()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Main's output goes into the StringWriter, and the finally block puts the real
            // console back even when Invoke throws.
            Console.SetOut(output);
            try
            {
                typeof(_Default).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("posisjonen til den minste tallet 3", output.ToString().Trim());
        }
    }
}
