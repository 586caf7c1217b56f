using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace EKStestelev.Tests
{
    /// <summary>One browser on the site that start.sh serves: its own cookies, and the last page it got.</summary>
    class Browser
    {
        readonly HttpClient http;
        public string Html { get; private set; }
        public Uri Url { get; private set; }

        public Browser(string userAgent = "Mozilla/5.0 (X11; Linux x86_64)")
        {
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
            http.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
        }

        public string Get(string path) => Show(http.GetAsync(path).Result);

        /// <summary>Posts the page back as a click on a button of MainContent, with these fields set.</summary>
        public string Click(string button, params string[] fields)
        {
            var form = Regex.Matches(Html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value)).ToList();
            form.Add(new KeyValuePair<string, string>("ctl00$MainContent$" + button, button));
            for (int i = 0; i < fields.Length; i += 2)
                form.Add(new KeyValuePair<string, string>("ctl00$MainContent$" + fields[i], fields[i + 1]));
            return Show(http.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
        }

        string Show(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            Url = response.RequestMessage.RequestUri;
            return Html = response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The data rows of a grid in MainContent, each as its cells' text.</summary>
        public List<string[]> Rows(string grid) =>
            Regex.Matches(Regex.Match(Html, "id=\"ctl00_MainContent_" + grid + "\".*?</table>", RegexOptions.Singleline).Value, "<tr>(.*?)</tr>", RegexOptions.Singleline)
                .Cast<Match>().Skip(1)
                .Select(r => Regex.Matches(r.Groups[1].Value, "<td>(.*?)</td>").Cast<Match>().Select(c => c.Groups[1].Value).ToArray()).ToList();

        /// <summary>The texts of a drop-down list's options.</summary>
        public string[] Options(string list) =>
            Regex.Matches(Regex.Match(Html, "<select name=\"ctl00\\$MainContent\\$" + list + "\".*?</select>", RegexOptions.Singleline).Value, "<option[^>]*>(.*?)</option>")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }
}
