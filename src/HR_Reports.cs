/*
 * Reads rows of the Human_Resource table into HR_Class objects, either one record by Code through
 * the string constructor or every record in a TDate range through LoadHR. Both paths open a
 * connection from the shared DB_BaseClass connection string, fill a DataTable through a
 * parameterized query and copy columns by position: strings from columns 0 to 2 and integers from
 * columns 3 to 14 in field declaration order. Because the reads are positional, reordering the
 * table's columns would move values into the wrong fields.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

public class HR_Class : DB_BaseClass
{
    public string Code;
    public string User_Code;
    public string TDate;
    public int Line3;
    public int Line2;
    public int Rasmi;
    public int Gharardaadi;
    public int Vazife;
    public int Saati;
    public int Edu_PhD;
    public int Edu_Master;
    public int Edu_Bachelor;
    public int Edu_Diploma;
    public int Edu_Cycle;
    public int Data1;

    public HR_Class() { }
    /// <summary>
    /// Loads the record whose Code equals code. If no row matches, every field keeps its default:
    /// null strings and zero counts.
    /// </summary>
    public HR_Class(string code)
    {
        using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
        Conn.Open();

        string str1 = "SELECT * FROM [dbo].[Human_Resource] T WHERE T.Code = @Code";
        SqlDataAdapter Oda = new SqlDataAdapter(str1, Conn);
        // A null code is sent as an empty string, because AddWithValue with a null value would
        // leave the parameter unsupplied and the query would fail.
        Oda.SelectCommand.Parameters.AddWithValue("@Code", code ?? string.Empty);

        DataTable dt = new DataTable();
        Oda.Fill(dt);

        if (dt != null && dt.Rows.Count > 0)
        {
            // Only the first row is read; if several rows share the same Code, the rest are
            // ignored.
            DataRow row = dt.Rows[0];

            Code = row[0].ToString();
            User_Code = row[1].ToString();
            TDate = row[2].ToString();
            // DBNull.ToString() returns an empty string, so a NULL count column makes
            // Convert.ToInt32 throw FormatException and the whole load fails.
            Line3 = Convert.ToInt32(row[3].ToString());
            Line2 = Convert.ToInt32(row[4].ToString());
            Rasmi = Convert.ToInt32(row[5].ToString());
            Gharardaadi = Convert.ToInt32(row[6].ToString());
            Vazife = Convert.ToInt32(row[7].ToString());
            Saati = Convert.ToInt32(row[8].ToString());
            Edu_PhD = Convert.ToInt32(row[9].ToString());
            Edu_Master = Convert.ToInt32(row[10].ToString());
            Edu_Bachelor = Convert.ToInt32(row[11].ToString());
            Edu_Diploma = Convert.ToInt32(row[12].ToString());
            Edu_Cycle = Convert.ToInt32(row[13].ToString());
            Data1 = Convert.ToInt32(row[14].ToString());
        }
    }

    /// <summary>
    /// Returns the records whose TDate lies between FromDate and ToDate, both ends included,
    /// ordered by TDate ascending; an empty range yields an empty list, not null.
    /// </summary>
    public static List<HR_Class> LoadHR(string FromDate, string ToDate)
    {
        List<HR_Class> M = new List<HR_Class>();

        using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
        Conn.Open();

        string str1 = "SELECT T.* FROM [dbo].[Human_Resource] T " +
                        "WHERE T.TDate BETWEEN @FromDate AND @ToDate ORDER BY T.TDate";
        SqlDataAdapter Oda = new SqlDataAdapter(str1, Conn);
        // Nulls become empty strings for the same reason as in the constructor.
        Oda.SelectCommand.Parameters.AddWithValue("@FromDate", FromDate ?? string.Empty);
        Oda.SelectCommand.Parameters.AddWithValue("@ToDate", ToDate ?? string.Empty);

        DataTable dt = new DataTable();
        Oda.Fill(dt);

        foreach (DataRow row in dt.Rows)
        {
            // The parameterless constructor is used because the string constructor would run a
            // separate query for each row.
            HR_Class H = new HR_Class();
            H.Code = row[0].ToString();
            H.User_Code = row[1].ToString();
            H.TDate = row[2].ToString();
            H.Line3 = Convert.ToInt32(row[3].ToString());
            H.Line2 = Convert.ToInt32(row[4].ToString());
            H.Rasmi = Convert.ToInt32(row[5].ToString());
            H.Gharardaadi = Convert.ToInt32(row[6].ToString());
            H.Vazife = Convert.ToInt32(row[7].ToString());
            H.Saati = Convert.ToInt32(row[8].ToString());
            H.Edu_PhD = Convert.ToInt32(row[9].ToString());
            H.Edu_Master = Convert.ToInt32(row[10].ToString());
            H.Edu_Bachelor = Convert.ToInt32(row[11].ToString());
            H.Edu_Diploma = Convert.ToInt32(row[12].ToString());
            H.Edu_Cycle = Convert.ToInt32(row[13].ToString());
            H.Data1 = Convert.ToInt32(row[14].ToString());

            M.Add(H);
        }

        return M;
    }
}

public enum HR_Report_Types { Project, Ozviat, Education }
