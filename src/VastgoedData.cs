/*
 * Wraps one ODBC connection for the forms. OpenConnection must succeed before GetLogboekData can
 * query, and CloseConnection ends it. GetLabelString maps an energy index to a letter label
 * without touching the database.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;

namespace CYTETEC
{
	public class VastgoedData
	{
		private const string BasicErrorMessage = "Probleem opgetreden bij het ";
		private OdbcConnection odbcConn;
		private OdbcCommand odbcCmd;
		/// <summary>
		/// Sizes maxHuurPrijzen to 251 entries, indices 0 through 250.
		/// </summary>
		private const int AantalMaxPrijzen = 250;
		private readonly double[] maxHuurPrijzen = new double[AantalMaxPrijzen + 1];

		public VastgoedData()
		{
			odbcConn = new OdbcConnection();
			odbcCmd = new OdbcCommand();
		}


        public String GetLabelString(double energieIndex)
        {
            // The index is truncated to thousandths, then rounded up to hundredths: ei 1051 has
            // remainder 1, becomes 105 and then 106, which falls in band B; 1050 stays 105, band
            // A.
            int ei = (int)(1000 * energieIndex);
            bool h = ei % 10 > 0;                   //of er iets achter de komma zat
            ei /= 10;
            if (h)
                ei++;

            if (ei <= 50)
                return "A++";
            if (ei <= 70)
                return "A+";
            if (ei <= 105)
                return "A";
            if (ei <= 130)
                return "B";
            if (ei <= 160)
                return "C";
            if (ei <= 200)
                return "D";
            if (ei <= 240)
                return "E";
            if (ei <= 290)
                return "F";
            return "G";                             //nog slechter kan niet
        }

		/// <summary>
		/// Returns false when Open throws or leaves the connection in any state but Open; only on
		/// success is odbcCmd bound to the connection.
		/// </summary>
		public bool OpenConnection(string pi_sConnectionString)
		{
			bool lb_vOpenConnection = true;

			try
			{
				odbcConn.ConnectionString = pi_sConnectionString;
				odbcConn.Open();
				if (odbcConn.State == ConnectionState.Open)
				{

					odbcCmd.Connection = odbcConn;
				}
				else
				{
					lb_vOpenConnection = false;
				}
			}
			catch
			{
				lb_vOpenConnection = false;
			}

			return lb_vOpenConnection;
		}

		/// <summary>
		/// Closes only an open connection, so calling it again or after a failed open does nothing.
		/// </summary>
		public void CloseConnection()
		{
			if (null != odbcConn)
			{
				if (ConnectionState.Open == odbcConn.State)
				{
					odbcConn.Close();
				}
			}
		}

		public bool GetLogboekData(Guid objectId, ref BindingSource bs)
		{
			bool lb_vGetLogboekData = true;
			string ls_vGetLogboekData = "SELECT L.datumtijd, L.userCode, L.actieOmschrijving, L.comment, PRJ.projectgegevens_gebouw, O.objectadresgegevens_vheStrings, O.objectobject_naamObject, O.objectadresgegevens_straat, O.objectadresgegevens_huisnummer, O.objectadresgegevens_huisletterHuisnummertoevoeging, O.objectadresgegevens_detailaanduiding, O.objectadresgegevens_postcode, O.objectadresgegevens_plaats, O.objectadresgegevens_complex, O.objectadresgegevens_wijk, O.objectadresgegevens_vestiging FROM ae_logboek AS L INNER JOIN ae_object AS O ON O.id = L.objectid INNER JOIN ae_project AS PRJ ON O.projectid = PRJ.id WHERE L.objectid = ? ORDER BY L.datumtijd DESC";

			try
			{
				using (var cmd = new OdbcCommand(ls_vGetLogboekData, odbcConn))
				using (var oda = new OdbcDataAdapter(cmd))
				{
					// ODBC binds ? placeholders by position, so the parameter name is not matched
					// against the query; the Guid is sent in its default string form.
					cmd.Parameters.AddWithValue("@objectId", objectId.ToString());
					var dt = new DataTable {Locale = System.Globalization.CultureInfo.CurrentCulture};
					oda.Fill(dt);
					// Any exception thrown before this point leaves bs untouched and yields false;
					// the rows arrive newest first.
					bs.DataSource = dt;
				}
			}
			catch
			{
				lb_vGetLogboekData = false;
			}

			return lb_vGetLogboekData;
		}

	}

}
