/*
 * Stores and reads equipment counts in the Equipments table, mapping its integer columns to this
 * namespace's enums by position. The LoadEq overloads and LoadEqItem each open their own
 * connection, fill a DataTable and convert columns 0 to 7 the same way; they differ only in their
 * WHERE and ORDER BY clauses. LoadReportDates turns the distinct stored TDate values, read as
 * DateTime tick counts, into Persian calendar strings. The Get helpers map enum values to display
 * codes, and AddUpdate passes the fields, with enums as integer strings, to the inherited Insert.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Persia;
using System.Collections.Generic;

namespace Project_Management_Information_System1._0
{
    /// <summary>
    /// Column positions 0 to 7 map to Code, User_Code, TDate, E_Name, P_Name, O_Name, E_Type and
    /// E_Count in every loader and in AddUpdate.
    /// </summary>
    public class Equipments_Class : DB_BaseClass
    {
        public string Code;
        public string User_Code;
        public string TDate;
        public Project_Names P_Name;
        public Eq_Names E_Name;
        public Owner_Names O_Name;
        public Eq_Types E_Type;
        public int E_Count;

        public Equipments_Class() { }

        /// <summary>
        /// The parameters put E_Type before O_Name, the reverse of the column order used by the
        /// loaders and AddUpdate, so positional calls must follow this signature.
        /// </summary>
        public Equipments_Class(string _Code, string _User_Code, string _TDate, Project_Names _P_Name, Eq_Names _E_Name, Eq_Types _E_Type, Owner_Names _O_Name, int _E_Count)
        {
            Code = _Code;
            User_Code = _User_Code;
            TDate = _TDate;
            P_Name = _P_Name;
            E_Name = _E_Name;
            E_Type = _E_Type;
            O_Name = _O_Name;
            E_Count = _E_Count;
        }

        /// <summary>
        /// Returns every row, newest TDate first; an empty table yields an empty list, not null.
        /// </summary>
        public static List<Equipments_Class> LoadEq()
        {
            List<Equipments_Class> M = new List<Equipments_Class>();

            using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
            Conn.Open();

            string str1 = "SELECT T.* FROM [dbo].[Equipments] T " +
                          "ORDER BY T.TDate DESC";
            SqlCommand Oda = new SqlCommand(str1, Conn);

            DataTable dt = new DataTable();
            SqlDataAdapter adp1 = new SqlDataAdapter(Oda);
            adp1.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Equipments_Class E = new Equipments_Class();
                    E.Code = row[0].ToString();
                    E.User_Code = row[1].ToString();
                    E.TDate = row[2].ToString();
                    // The casts do no range check. A stored integer outside an enum's members
                    // becomes an unnamed enum value, which the Get helpers turn into an empty
                    // string, or X4 for owners. An empty or NULL column makes Convert.ToInt32
                    // throw FormatException.
                    E.E_Name = (Eq_Names)Convert.ToInt32(row[3].ToString());
                    E.P_Name = (Project_Names)Convert.ToInt32(row[4].ToString());
                    E.O_Name = (Owner_Names)Convert.ToInt32(row[5].ToString());
                    E.E_Type = (Eq_Types)Convert.ToInt32(row[6].ToString());
                    E.E_Count = Convert.ToInt32(row[7].ToString());

                    M.Add(E);
                }
            }

            return M;
        }
        /// <summary>
        /// Returns all entries of one report date, ordered by Eq_Code descending.
        /// </summary>
        public static List<Equipments_Class> LoadEq(string tdate)
        {
            List<Equipments_Class> M = new List<Equipments_Class>();

            using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
            Conn.Open();

            string str1 = "SELECT T.* FROM [dbo].[Equipments] T " +
                          "WHERE T.TDate = @TDate ORDER BY T.Eq_Code DESC";
            SqlCommand Oda = new SqlCommand(str1, Conn);
            // tdate is compared with = against the stored value, which LoadReportDates parses as a
            // tick count, so the caller must pass that stored form and not the slash-separated
            // strings LoadReportDates returns.
            Oda.Parameters.AddWithValue("@TDate", tdate ?? string.Empty);

            DataTable dt = new DataTable();
            SqlDataAdapter adp1 = new SqlDataAdapter(Oda);
            adp1.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Equipments_Class E = new Equipments_Class();
                    E.Code = row[0].ToString();
                    E.User_Code = row[1].ToString();
                    E.TDate = row[2].ToString();
                    E.E_Name = (Eq_Names)Convert.ToInt32(row[3].ToString());
                    E.P_Name = (Project_Names)Convert.ToInt32(row[4].ToString());
                    E.O_Name = (Owner_Names)Convert.ToInt32(row[5].ToString());
                    E.E_Type = (Eq_Types)Convert.ToInt32(row[6].ToString());
                    E.E_Count = Convert.ToInt32(row[7].ToString());

                    M.Add(E);
                }
            }

            return M;
        }
        /// <summary>
        /// Any argument of 100 or more leaves its column unfiltered; each smaller value, negatives
        /// included, adds an equality test on that column.
        /// </summary>
        public static List<Equipments_Class> LoadEq(int E_Name, int P_Name, int O_Name, int E_Type)
        {
            List<Equipments_Class> M = new List<Equipments_Class>();

            using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
            Conn.Open();

            string condition;

            // Only when all four are 100 or more is no filter applied.
            if (E_Name >= 100 && P_Name >= 100 && O_Name >= 100 && E_Type >= 100)
            {
                condition = "SELECT T.* FROM [dbo].[Equipments] T ORDER BY T.TDate DESC";
            }
            else
            {
                // Every clause except Eq_Types ends in AND. For example, with E_Name 2, P_Name 0
                // and the other two at 100, the text ends in "T.Eq_Code=2 AND  T.Project_Code=0
                // AND ", and the check below trims the final AND.
                condition = "SELECT T.* FROM [dbo].[Equipments] T WHERE ";
                if (E_Name < 100)
                {
                    condition += " T.Eq_Code=" + E_Name + " AND ";
                }
                if (P_Name < 100)
                {
                    condition += " T.Project_Code=" + P_Name + " AND ";
                }
                if (O_Name < 100)
                {
                    condition += " T.Owner_Code=" + O_Name + " AND ";
                }
                if (E_Type < 100)
                {
                    condition += " T.Eq_Types=" + E_Type;
                }
                // This drops the trailing "AND " left when Eq_Types is unfiltered; when Eq_Types
                // is filtered, the text ends in its number and nothing is removed.
                if (condition.Substring(condition.Length - 4) == "AND ")
                {
                    condition = condition.Remove(condition.Length - 4);
                }
                condition += " ORDER BY T.TDate DESC";
            }
            SqlCommand Oda = new SqlCommand(condition, Conn);

            DataTable dt = new DataTable();
            SqlDataAdapter adp1 = new SqlDataAdapter(Oda);
            adp1.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Equipments_Class E = new Equipments_Class();
                    E.Code = row[0].ToString();
                    E.User_Code = row[1].ToString();
                    E.TDate = row[2].ToString();
                    E.E_Name = (Eq_Names)Convert.ToInt32(row[3].ToString());
                    E.P_Name = (Project_Names)Convert.ToInt32(row[4].ToString());
                    E.O_Name = (Owner_Names)Convert.ToInt32(row[5].ToString());
                    E.E_Type = (Eq_Types)Convert.ToInt32(row[6].ToString());
                    E.E_Count = Convert.ToInt32(row[7].ToString());

                    M.Add(E);
                }
            }
            return M;
        }
        /// <summary>
        /// Returns a new object even when no row matches: the strings stay null, E_Count is 0 and
        /// each enum is its first member, so a null Code is the only sign of a miss.
        /// </summary>
        public static Equipments_Class LoadEqItem(string icode)
        {
            using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
            Conn.Open();

            string str1 = "SELECT T.* FROM [dbo].[Equipments] T " +
                          "WHERE T.Code = @Code";
            SqlCommand Oda = new SqlCommand(str1, Conn);
            Oda.Parameters.AddWithValue("@Code", icode ?? string.Empty);

            DataTable dt = new DataTable();
            SqlDataAdapter adp1 = new SqlDataAdapter(Oda);
            adp1.Fill(dt);

            Equipments_Class E = new Equipments_Class();
            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];
                E.Code = row[0].ToString();
                E.User_Code = row[1].ToString();
                E.TDate = row[2].ToString();
                E.E_Name = (Eq_Names)Convert.ToInt32(row[3].ToString());
                E.P_Name = (Project_Names)Convert.ToInt32(row[4].ToString());
                E.O_Name = (Owner_Names)Convert.ToInt32(row[5].ToString());
                E.E_Type = (Eq_Types)Convert.ToInt32(row[6].ToString());
                E.E_Count = Convert.ToInt32(row[7].ToString());
            }

            return E;
        }

        /// <summary>
        /// Each display code is the member's position plus one, so Moasese, value 2, gives P3; an
        /// unnamed value gives an empty string.
        /// </summary>
        public static string GetProjectName(Project_Names p)
        {
            switch (p)
            {
                case Project_Names.Line2: return "P1";
                case Project_Names.Line3: return "P2";
                case Project_Names.Moasese: return "P3";
                default: return "";
            }
        }
        /// <summary>
        /// The same pattern applies here: Vagon, value 21, gives N22.
        /// </summary>
        public static string GetEqName(Eq_Names p)
        {
            switch (p)
            {
                case Eq_Names.Savari: return "N1";
                case Eq_Names.Vanet: return "N2";
                case Eq_Names.Loder: return "N3";
                case Eq_Names.Bil: return "N4";
                case Eq_Names.Compressi: return "N5";
                case Eq_Names.Lifterak: return "N6";
                case Eq_Names.Locomotiv: return "N7";
                case Eq_Names.Jaresaghil: return "N8";
                case Eq_Names.Mixer: return "N9";
                case Eq_Names.Keshande: return "N10";
                case Eq_Names.Minibus: return "N11";
                case Eq_Names.Treyli: return "N12";
                case Eq_Names.Motorsiklet: return "N13";
                case Eq_Names.TBM: return "N14";
                case Eq_Names.Haffar: return "N15";
                case Eq_Names.JaresaghilBumKhoshk: return "N16";
                case Eq_Names.Greyder: return "N17";
                case Eq_Names.TankerAab: return "N18";
                case Eq_Names.VanetMazda: return "N19";
                case Eq_Names.TajhizatOmrani: return "N20";
                case Eq_Names.Baabkat: return "N21";
                case Eq_Names.Vagon: return "N22";
                default: return "";
            }
        }
        /// <summary>
        /// Unlike the other helpers, an unnamed owner value falls to X4 rather than an empty
        /// string.
        /// </summary>
        public static string GetOwnerName(Owner_Names o)
        {
            switch (o)
            {
                case Owner_Names.Ghorb: return "X1";
                case Owner_Names.Niru: return "X2";
                case Owner_Names.Estijari: return "X3";
                default: return "X4";
            }
        }
        /// <summary>
        /// The T-numbers break enum order for two members: Sangin_NimeSangin, value 3, gives T5,
        /// and Sabok, value 4, gives T4.
        /// </summary>
        public static string GetEqType(Eq_Types q)
        {
            switch (q)
            {
                case Eq_Types.Haffari_Mek: return "T1";
                case Eq_Types.Haffari_Omoomi: return "T2";
                case Eq_Types.Raahsazi: return "T3";
                case Eq_Types.Sabok: return "T4";
                case Eq_Types.Sangin_NimeSangin: return "T5";
                case Eq_Types.Tajhizat: return "T6";
                default: return "";
            }
        }

        /// <summary>
        /// Returns each distinct stored TDate once, ordered by the raw column value descending
        /// before any conversion.
        /// </summary>
        public static List<string> LoadReportDates()
        {
            List<string> M = new List<string>();

            using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
            Conn.Open();

            string str1 = "SELECT DISTINCT T.TDate FROM [dbo].[Equipments] T " +
                          "ORDER BY T.TDate DESC";
            SqlCommand Oda = new SqlCommand(str1, Conn);

            DataTable dt = new DataTable();
            SqlDataAdapter adp1 = new SqlDataAdapter(Oda);
            adp1.Fill(dt);

            foreach (DataRow row in dt.Rows)
            {
                // The column is read as a DateTime tick count, so a non-numeric TDate makes
                // Convert.ToInt64 throw; PersianDate then supplies the Persian calendar year,
                // month and day.
                PersianDate P = new PersianDate(new DateTime(Convert.ToInt64(row[0].ToString())));
                // The d2 format pads month and day to two digits but leaves the year as is, so
                // month 3 and day 7 give year/03/07.
                M.Add(P.Year + "/" + P.Month.ToString("d2") + "/" + P.Day.ToString("d2"));
            }

            return M;
        }

        /// <summary>
        /// Sends the fields in the column order the loaders read, with enums as their integer
        /// values, so E_Name Vagon becomes "21"; whether an existing Code is replaced depends on
        /// the inherited Insert.
        /// </summary>
        public void AddUpdate()
        {
            Insert(Table_Names.Equipments, Code, User_Code, TDate,
                   ((int)E_Name).ToString(), ((int)P_Name).ToString(), ((int)O_Name).ToString(), ((int)E_Type).ToString(), E_Count.ToString());
        }
    }
    /// <summary>
    /// Inside this namespace these enums take precedence over the global ones of the same names, so
    /// Equipments_Class uses these. Inserting or reordering members changes the integer each name
    /// maps to for rows already stored.
    /// </summary>
    public enum Project_Names { Line2, Line3, Moasese }
    public enum Eq_Names
    {
        Savari, Vanet, Loder, Bil, Compressi, Lifterak, Locomotiv, Jaresaghil, Mixer, Keshande, Minibus, Treyli, Motorsiklet, TBM, Haffar, JaresaghilBumKhoshk, Greyder,
        TankerAab, VanetMazda, TajhizatOmrani, Baabkat, Vagon
    }
    public enum Owner_Names { Ghorb, Niru, Estijari }
    public enum Eq_Types { Haffari_Mek, Haffari_Omoomi, Raahsazi, Sangin_NimeSangin, Sabok, Tajhizat }
}
