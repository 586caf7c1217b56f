/*
 * Loads the About page and checks its drop-downs and grids against the rows of the database
 * script. Each test first fetches the page so that Click can post back its hidden fields. Then it
 * drives searches by surname, filters by class and subject, and the buttons for all students,
 * per-class counts and teachers' subjects.
 */
using System.Linq;
using Xunit;

namespace EKStestelev.Tests
{
    /// <summary>The staff page against the database script's rows, served by the SQL Server stand-in.</summary>
    public class StaffTests
    {
        /// <summary>
        /// Click copies the hidden "__" fields from the last page, so a Get must come before any
        /// Click.
        /// </summary>
        static Browser Open()
        {
            var browser = new Browser();
            browser.Get("/About");
            return browser;
        }

        /// <summary>
        /// Takes one cell from each data row by zero-based index, and throws if a row has fewer
        /// cells.
        /// </summary>
        static string[] Column(Browser browser, string grid, int cell) => browser.Rows(grid).Select(r => r[cell]).ToArray();

        [Fact]
        public void FirstLoadFillsTheListsAndShowsEveryStudentWithSubjects()
        {
            var page = Open();
            // The first option of each list is the "all" entry, followed by the values in order.
            Assert.Equal(new[] { "Alle klasser", "1A", "1B" }, page.Options("Liste"));
            Assert.Equal(new[] { "Alle fag", "Matematikk", "Norsk", "Engelsk" }, page.Options("Liste1"));
            Assert.Equal(new[] { "Berg", "Dahl", "Hansen", "Hansen", "Olsen" }, Column(page, "GridView2", 0));
        }

        [Fact]
        public void SearchShowsOnlyTheRowsOfThatSurname()
        {
            var page = Open();
            page.Click("Button", "SøkElever", "Hansen");
            Assert.Equal(new[] { "Hansen", "Hansen" }, Column(page, "GridView1", 0));
            // Column 9 holds the subject, and the two rows are sorted because their order is not
            // fixed.
            Assert.Equal(new[] { "Matematikk", "Norsk" }, Column(page, "GridView1", 9).OrderBy(f => f));

            page.Click("Button", "SøkElever", "Ukjent");
            // Rows returns nothing both when the grid has only a header row and when it is not
            // rendered.
            Assert.Empty(page.Rows("GridView1"));
            page.Click("Button", "SøkElever", "");
            Assert.Empty(page.Rows("GridView1"));
        }

        [Fact]
        public void FilterByClassSubjectBothOrNeither()
        {
            var page = Open();
            // The arguments after the button come in name and value pairs, here Liste=1A and
            // Liste1=Alle fag.
            page.Click("btn", "Liste", "1A", "Liste1", "Alle fag");
            Assert.Equal(new[] { "Hansen", "Olsen", "Lie" }, Column(page, "GridView2", 2));
            // With a class and no subject, the grid has four columns and the surname sits in
            // column 2.
            Assert.All(page.Rows("GridView2"), r => Assert.Equal(4, r.Length));

            page.Click("btn", "Liste", "Alle klasser", "Liste1", "Norsk");
            Assert.Equal(new[] { "Dahl", "Hansen" }, Column(page, "GridView2", 0));

            page.Click("btn", "Liste", "1A", "Liste1", "Norsk");
            Assert.Equal(new[] { "Hansen" }, Column(page, "GridView2", 0));

            page.Click("btn", "Liste", "Alle klasser", "Liste1", "Alle fag");
            // With neither filter set, all five student rows come back.
            Assert.Equal(5, page.Rows("GridView2").Count);
        }

        [Fact]
        public void ButtonsShowAllStudentsCountsPerClassAndTeachersSubjects()
        {
            var page = Open();
            page.Click("Antall");
            // Each row gives a class and its count, for example 1A with 3.
            Assert.Equal(new[] { "1A 3", "1B 2" }, page.Rows("GridView2").Select(r => r[0] + " " + r[1]));

            page.Click("Button1");
            Assert.Equal(new[] { "Berg", "Dahl", "Hansen", "Hansen", "Olsen" }, Column(page, "GridView2", 0));

            page.Click("Fag");
            Assert.Equal(new[] { "Bakke", "Nilsen", "Nilsen" }, Column(page, "GridView2", 1));
            // The rows are sorted before comparing because the query's row order is not asserted.
            Assert.Equal(new[] { "Bakke Norsk", "Nilsen Engelsk", "Nilsen Matematikk" }, page.Rows("GridView2").Select(r => r[1] + " " + r[3]).OrderBy(r => r));
        }
    }
}
