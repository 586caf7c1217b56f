/*
 * Lists pupils, classes, subjects and teachers from the SQL database named by the ConnCms
 * connection string and shows them in grids. Each query method opens its own connection, loads
 * every row into a new DataTable and closes the connection before returning, so no connection or
 * table is shared between calls. On the first request Page_Load fills the subject and class
 * drop-down lists and only then calls BindGrid, which reads their selections to pick a query for
 * GridView2. Button handlers later rebind GridView2 with a filtered, full, count or teacher
 * listing, while the surname search fills GridView1.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Principal;

namespace EKStestelev
{
    public class About : Page
    {
        protected string buttonClicked;
        protected TextBox SøkElever;
        protected Button Button;
        protected GridView GridView1;
        /// <summary>
        /// Holds class names appended by BindDropDownKlasse; BindGrid treats its index 0 as no
        /// class filter.
        /// </summary>
        protected DropDownList Liste;
        /// <summary>
        /// Holds subject names appended by BindDropDownFag; BindGrid likewise treats index 0 as no
        /// subject filter.
        /// </summary>
        protected DropDownList Liste1;
        protected Button btn;
        protected Button Button1;
        protected Button Antall;
        protected Button Fag;
        protected GridView GridView2;
        /// <summary>
        /// Shows "Feil" when BindGrid matches none of its selection cases; nothing in this class
        /// clears it again.
        /// </summary>
        protected Label lblerror;

       
        protected void Page_Load(object sender, EventArgs e)
        {


            // The Bind methods append items rather than replace them, so they run only on the
            // first request instead of adding the items again on every postback; the lists must be
            // filled before BindGrid reads their selections.
            if(!IsPostBack) { 
            BindDropDownFag();
            // Passing null for sender and e is harmless because the method uses neither.
            BindDropDownKlasse(null, null);
            BindGrid();
              
            }
        }
        /// <summary>
        /// Finds rows whose surname equals the text box value and shows them in GridView1; because
        /// the query inner-joins fagElev and fag, a pupil gets one row per subject, and a pupil
        /// with no subject or no matching postal code gets none.
        /// </summary>
        protected void SøkElever_Click(object sender, EventArgs e)
        {
            SqlParameter elevEtternavn;
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtLagreSøk = new DataTable();
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                con.Open();
                SqlCommand getFag = new SqlCommand("select elev.Etternavn, klasser.klasseNavn, poststeder.poststed, poststeder.postNr, klasser.klasseID, elev.fornavn, elev.addrese, elev.elevID, fagelev.fagkode, fag.fagnavn from elev inner Join klasser ON elev.klasseID = Klasser.KlasseID inner JOin Poststeder ON elev.PostNr = Poststeder.PostNr inner join fagElev ON elev.elevID = fagElev.elevID inner join fag ON fagElev.Fagkode = fag.fagkode where Etternavn = @elevEtternavn", con);
                getFag.CommandType = CommandType.Text;
                // The search text goes in as a parameter rather than into the SQL text, so quotes
                // typed in the box are compared as plain characters.
                elevEtternavn = new SqlParameter("@elevEtternavn", SqlDbType.NChar);
                elevEtternavn.Value = SøkElever.Text;
                getFag.Parameters.Add(elevEtternavn);
                SqlDataReader sdr = getFag.ExecuteReader();
                // DataTable.Load reads every row before the reader and connection are closed, so
                // the table stays usable after the using block.
                dtLagreSøk.Load(sdr);
                sdr.Close();
                con.Close();

            }
            




            GridView1.DataSource = dtLagreSøk;
            GridView1.DataBind();


        }

        /// <summary>
        /// Reads every class name and appends each as a list item whose text is also its value,
        /// since only the text is given; rows arrive in whatever order the query returns, as it has
        /// no ORDER BY.
        /// </summary>
        protected void BindDropDownKlasse(object sender, EventArgs e)
        {

            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtLagreKlasse = new DataTable();
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                con.Open();
                SqlCommand box = new SqlCommand("select KlasseNavn from klasser", con);
                box.CommandType = CommandType.Text;
                SqlDataReader sdr = box.ExecuteReader();
                dtLagreKlasse.Load(sdr);
                sdr.Close();
                con.Close();

            }
            foreach (DataRow dr in dtLagreKlasse.Rows) //liste med klasser
            {
                ListItem liste = new ListItem(dr["KlasseNavn"].ToString());
                Liste.Items.Add(liste);

            }


            this.Liste.DataBind();

        }
        /// <summary>
        /// Does the same for subject names from the Fag table into Liste1, again unsorted and
        /// appended after any items already in the list.
        /// </summary>
        protected void BindDropDownFag()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtBindFag = new DataTable();
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                con.Open();
                SqlCommand getFag = new SqlCommand("SELECT FagNavn FROM Fag", con);
                getFag.CommandType = CommandType.Text;
                SqlDataReader sdr = getFag.ExecuteReader();
                dtBindFag.Load(sdr);
                sdr.Close();
                con.Close();

            }
            foreach (DataRow dr in dtBindFag.Rows)
            {
                //listitem egen klasse som også heter dette 
                ListItem liste = new ListItem(dr["FagNavn"].ToString());
                Liste1.Items.Add(liste);

            }           
            this.Liste1.DataBind();
        }


        /// <summary>
        /// Picks one of four queries for GridView2 from the two list selections, and starts from
        /// the full pupil list so the grid is still bound when no case matches.
        /// </summary>
        private void BindGrid()
        {
        DataTable dtJoinTabell = AlleElever();
      

           

            // Since && binds tighter than ||, this reads (class chosen and subject at index 0) or
            // subject value "2.2"; for example class index 2 with subject index 0 loads only that
            // class through GetKlasse, one row per pupil with no subject columns.
            if (Liste.SelectedIndex > 0 && Liste1.SelectedIndex == 0 || Liste1.SelectedValue == "2.2")
            {
                dtJoinTabell = GetKlasse(Liste.SelectedItem.Text);
            }
                else if (Liste1.SelectedIndex > 0 && Liste.SelectedIndex == 0 || Liste.SelectedValue == "2.2")
                {
                    dtJoinTabell = GetFag(Liste1.SelectedItem.Text);
                }
                    else if(Liste.SelectedIndex > 0 && Liste1.SelectedIndex > 0)
                    {
                        // Both lists are past index 0, so pupils must match the subject and the
                        // class; for example subject index 1 with class index 3 gives only that
                        // class's rows for that subject.
                        dtJoinTabell = GetFagKlasse(Liste1.SelectedItem.Text, Liste.SelectedItem.Text);
                    }
                        else if(Liste.SelectedIndex == 0 && Liste1.SelectedIndex == 0 || Liste.SelectedValue == "2.2" && Liste1.SelectedValue == "2.2")
                        {
                            dtJoinTabell = AlleElever();
                        }
                            
                        else
                        {
                            // Reached for any other combination, for example when both lists are
                            // empty and each SelectedIndex is -1; the grid then still shows the
                            // AlleElever rows loaded at the top.
                            lblerror.Text= "Feil";

                        }
            GridView2.DataSource = dtJoinTabell;
            GridView2.DataBind();
        }
        /// <summary>
        /// Counts distinct pupils per class name, so a class with three pupils yields one row with
        /// AntallElever 3; the inner join leaves out classes that have no pupils.
        /// </summary>
        private DataTable AntallElever()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtAntallElever = new DataTable();
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                con.Open();
                SqlCommand getFag = new SqlCommand("SELECT klasser.klasseNavn, COUNT(DISTINCT elev.elevID) AntallElever from klasser Join elev ON klasser.klasseID = elev.KlasseID group BY Klasser.KlasseNavn", con);
                getFag.CommandType = CommandType.Text;
                SqlDataReader sdr = getFag.ExecuteReader();
                dtAntallElever.Load(sdr);
                sdr.Close();
                con.Close();

            }
            return dtAntallElever;
        }
        /// <summary>
        /// Lists each teacher once per subject linked through Lærerfag, ordered by surname;
        /// teachers with no subject are dropped by the inner joins.
        /// </summary>
        private DataTable LærerFag()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtLærerFag = new DataTable();
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                con.Open();
                SqlCommand getFag = new SqlCommand("select Lærere.Fornavn, Lærere.Etternavn, lærere.lærerID, fag.fagnavn from lærere inner join Lærerfag ON lærere.lærerID = lærerfag.lærerID inner join fag ON lærerfag.Fagkode = fag.fagkode order by etternavn\r\n", con);
                getFag.CommandType = CommandType.Text;
                SqlDataReader sdr = getFag.ExecuteReader();
                dtLærerFag.Load(sdr);
                sdr.Close();
                con.Close();

            }
            return dtLærerFag;
        }
        /// <summary>
        /// Returns every pupil-subject pair with class and postal place, ordered by surname; a
        /// pupil with three subjects appears on three rows.
        /// </summary>
        private DataTable AlleElever()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtAlleElever = new DataTable();
            using (SqlConnection con = new SqlConnection(connectionString))
            {

                con.Open();
                SqlCommand getFag = new SqlCommand("select elev.Etternavn, elev.fornavn, elev.addrese, elev.elevID, klasser.klasseNavn, poststeder.poststed, poststeder.postNr, klasser.klasseID, fagelev.fagkode, fag.fagnavn from elev inner Join klasser ON elev.klasseID = Klasser.KlasseID inner JOin Poststeder ON elev.PostNr = Poststeder.PostNr inner join fagElev ON elev.elevID = fagElev.elevID inner join fag ON fagElev.Fagkode = fag.fagkode order by etternavn", con);
                getFag.CommandType = CommandType.Text;
                SqlDataReader sdr = getFag.ExecuteReader();
                dtAlleElever.Load(sdr);
                sdr.Close();
                con.Close();

            }
            return dtAlleElever;
        }
        /// <summary>
        /// Same columns and joins as AlleElever, limited to rows whose subject name equals the
        /// given text exactly.
        /// </summary>
        private DataTable GetFag(string selectedfag)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtGetFag = new DataTable();
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand("select elev.Etternavn, klasser.klasseNavn, poststeder.poststed, poststeder.postNr, klasser.klasseID, elev.fornavn, elev.addrese, elev.elevID, fagelev.fagkode, fag.fagnavn from elev inner Join klasser ON elev.klasseID = Klasser.KlasseID inner JOin Poststeder ON elev.PostNr = Poststeder.PostNr inner join fagElev ON elev.elevID = fagElev.elevID inner join fag ON fagElev.Fagkode = fag.fagkode where fag.fagnavn = @fag order by etternavn", conn))
                {
                    cmd.Parameters.Add("@fag", SqlDbType.NVarChar).Value = selectedfag;
                    cmd.CommandType = CommandType.Text;
                    SqlDataReader sdr = cmd.ExecuteReader();
                    dtGetFag.Load(sdr);

                    sdr.Close();


                }
                conn.Close();
            }
            return dtGetFag;
        }
        /// <summary>
        /// Unlike the other pupil queries, joins only classes, so each pupil in the class appears
        /// once and pupils without subjects or postal rows are still included.
        /// </summary>
        private DataTable GetKlasse(string selectedklasse)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtGetFag = new DataTable();
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand("select elev.elevid, elev.fornavn, elev.etternavn, klasser.klassenavn from elev JOIN Klasser ON Elev.KlasseID = Klasser.KlasseID where klasser.KlasseNavn = @klasse", conn))
                {
                    cmd.Parameters.Add("@klasse", SqlDbType.NVarChar).Value = selectedklasse;
                    cmd.CommandType = CommandType.Text;
                    SqlDataReader sdr = cmd.ExecuteReader();
                    dtGetFag.Load(sdr);

                    sdr.Close();


                }
                conn.Close();
            }
            return dtGetFag;
        }

        /// <summary>
        /// Both filters must hold; an empty result binds an empty grid rather than falling back to
        /// all pupils.
        /// </summary>
        private DataTable GetFagKlasse(string selectedfag, string selectedklasse)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["ConnCms"].ConnectionString;
            DataTable dtGetFag = new DataTable();
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                using (SqlCommand cmd = new SqlCommand("select elev.Etternavn, klasser.klasseNavn, poststeder.poststed, poststeder.postNr, klasser.klasseID, elev.fornavn, elev.addrese, elev.elevID, fagelev.fagkode, fag.fagnavn from elev inner Join klasser ON elev.klasseID = Klasser.KlasseID inner JOin Poststeder ON elev.PostNr = Poststeder.PostNr inner join fagElev ON elev.elevID = fagElev.elevID inner join fag ON fagElev.Fagkode = fag.fagkode where Fag.Fagnavn = @fag AND klasser.KlasseNavn = @klasse;", conn))
                {
                    cmd.Parameters.Add("@fag", SqlDbType.NVarChar).Value = selectedfag;
                    cmd.Parameters.Add("@klasse", SqlDbType.NVarChar).Value = selectedklasse;
                    cmd.CommandType = CommandType.Text;
                    SqlDataReader sdr = cmd.ExecuteReader();
                    dtGetFag.Load(sdr);

                    sdr.Close();


                }
                conn.Close();
            }
            return dtGetFag;
        }
        /// <summary>
        /// Reruns BindGrid so GridView2 follows the current list selections.
        /// </summary>
        protected void btn_Click(object sender, EventArgs e)
        {

            BindGrid();

        }
        /// <summary>
        /// Replaces GridView2 with the unfiltered pupil list regardless of the list selections.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {

            GridView2.DataSource = AlleElever();
            GridView2.DataBind();
            AlleElever();

        }

        /// <summary>
        /// Shows the per-class counts in GridView2, whose columns then differ from the pupil
        /// listings.
        /// </summary>
        protected void Antall_Click(object sender, EventArgs e)
        {
            GridView2.DataSource = AntallElever();
            GridView2.DataBind();
            AntallElever();
        }
        /// <summary>
        /// Shows the teacher-subject listing in GridView2.
        /// </summary>
        protected void Fag_Click(object sender, EventArgs e)
        {
            GridView2.DataSource = LærerFag();
            GridView2.DataBind();
            LærerFag();
        }
    }
    }
