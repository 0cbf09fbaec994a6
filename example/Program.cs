/*
 * Seeds equipment rows through Equipments_Class.AddUpdate and prints what each equipment query
 * returns. It then writes two Human_Resource rows with plain SqlClient and reads them back through
 * HR_Class. The static connection string is set first because every load and write reads it. Dates
 * travel as DateTime.Ticks written as decimal text, so a query must be given the same text that
 * was stored.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Project_Management_Information_System1._0.Example
{
    /// <summary>
    /// Runs the library's calls against the server given as the first argument (this machine's
    /// port 1433 when none is given).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The value takes SqlClient's "host,port" form, and Encrypt=false keeps the connection
            // unencrypted.
            string Server = args.Length > 0 ? args[0] : "127.0.0.1,1433";
            DB_BaseClass.ConnectionStringStr = "Data Source=" + Server + ";Encrypt=false";

            // Day1 and Day2 are reused as filter values below, so they must be the exact strings
            // written here.
            string Day1 = new DateTime(2024, 3, 20).Ticks.ToString();
            string Day2 = new DateTime(2024, 10, 5).Ticks.ToString();
            new Equipments_Class("E1", "U1", Day1, Project_Names.Line2, Eq_Names.Haffar, Eq_Types.Haffari_Mek, Owner_Names.Ghorb, 3).AddUpdate();
            new Equipments_Class("E2", "U1", Day1, Project_Names.Line3, Eq_Names.Savari, Eq_Types.Sabok, Owner_Names.Estijari, 12).AddUpdate();
            // E3 is written on Day2 with count 2 and then rewritten on Day1, so loads show only
            // the Day1 row with count 5.
            new Equipments_Class("E3", "U2", Day2, Project_Names.Moasese, Eq_Names.Loder, Eq_Types.Raahsazi, Owner_Names.Niru, 2).AddUpdate();
            // The same Code again replaces the row: E3 now counts 5 on Day1.
            new Equipments_Class("E3", "U2", Day1, Project_Names.Moasese, Eq_Names.Loder, Eq_Types.Raahsazi, Owner_Names.Niru, 5).AddUpdate();
            new Equipments_Class("E4", "U2", Day2, Project_Names.Line2, Eq_Names.Haffar, Eq_Types.Haffari_Mek, Owner_Names.Niru, 1).AddUpdate();

            Print("LoadEq()", Equipments_Class.LoadEq());
            Print("LoadEq(Day1)", Equipments_Class.LoadEq(Day1));
            // 100 in the project, owner and type places matches any value, as the tests check, so
            // only the name filter narrows this call.
            Print("LoadEq(Haffar, any, any, any)", Equipments_Class.LoadEq((int)Eq_Names.Haffar, 100, 100, 100));
            // The code asks for a code that exists; an unknown one would still give an object,
            // with default fields, not null.
            Print("LoadEqItem(\"E3\")", new List<Equipments_Class> { Equipments_Class.LoadEqItem("E3") });
            Console.WriteLine("LoadReportDates(): " + string.Join(", ", Equipments_Class.LoadReportDates()));

            SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
            Conn.Open();
            // Each row holds code, user, tick date, then twelve counts. The counts alternate @A=40
            // and @B=7, with H2 starting on @B. A named parameter may appear many times in one
            // batch.
            SqlCommand Cmd = new SqlCommand("INSERT INTO [dbo].[Human_Resource] VALUES " +
                "(@Code1, @User, @Day1, @A, @B, @A, @B, @A, @B, @A, @B, @A, @B, @A, @B), " +
                "(@Code2, @User, @Day2, @B, @A, @B, @A, @B, @A, @B, @A, @B, @A, @B, @A)", Conn);
            Cmd.Parameters.AddWithValue("@Code1", "H1");
            Cmd.Parameters.AddWithValue("@Code2", "H2");
            Cmd.Parameters.AddWithValue("@User", "U1");
            Cmd.Parameters.AddWithValue("@Day1", Day1);
            Cmd.Parameters.AddWithValue("@Day2", Day2);
            Cmd.Parameters.AddWithValue("@A", 40);
            Cmd.Parameters.AddWithValue("@B", 7);
            Cmd.ExecuteNonQuery();
            Conn.Close();

            HR_Class H = new HR_Class("H2");
            // H2's first count is @B and its last @A, so this prints Line3 7, Line2 40 and Data1
            // 40.
            Console.WriteLine("new HR_Class(\"H2\"): Line3 " + H.Line3 + ", Line2 " + H.Line2 + ", Data1 " + H.Data1);
            // Both ends of the range are included and results come oldest first, so H1 prints
            // before H2.
            foreach (HR_Class R in HR_Class.LoadHR(Day1, Day2))
            {
                Console.WriteLine("LoadHR(Day1, Day2): " + R.Code + " " + R.TDate + " Line3 " + R.Line3);
            }
        }

        /// <summary>
        /// Prints one line per item, turning the enum fields into labels with the Get* helpers. An
        /// empty list prints nothing.
        /// </summary>
        static void Print(string Call, List<Equipments_Class> M)
        {
            foreach (Equipments_Class E in M)
            {
                Console.WriteLine(Call + ": " + E.Code + " " + E.TDate + " " + Equipments_Class.GetEqName(E.E_Name) + " " +
                    Equipments_Class.GetProjectName(E.P_Name) + " " + Equipments_Class.GetOwnerName(E.O_Name) + " " +
                    Equipments_Class.GetEqType(E.E_Type) + " x" + E.E_Count);
            }
        }
    }
}
