/*
 * Tests Equipments_Class and HR_Class end to end through SqlClient against SqlServer.Server, which
 * listens on a free port. Rows are seeded with AddEq, which goes through AddUpdate, or with AddHR,
 * a raw INSERT. Each test then checks the codes, fields or order that a load returns. Run sends
 * one batch with its values bound to @V0, @V1 and so on, and releases its connection before
 * returning. The empty tables at the start of each test keep rows from leaking between tests.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace Project_Management_Information_System1._0.Tests
{
    /// <summary>
    /// Runs the jobs through SqlClient against the SQL Server stand-in, each test on emptied tables.
    /// The pool holds one connection, so a job that leaves its connection open fails its test.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// The dates are in order, Day1 &lt; Day2 &lt; Day3, and are stored as their Ticks.
        /// </summary>
        static readonly DateTime Day1 = new DateTime(2024, 3, 20);
        static readonly DateTime Day2 = new DateTime(2024, 5, 1);
        static readonly DateTime Day3 = new DateTime(2024, 10, 5);

        static DatabaseTests()
        {
            // Start(0) takes a free port. The static constructor runs once, so every test shares
            // one server and one database. Connect Timeout=3 bounds how long Dispose waits for a
            // connection still held.
            DB_BaseClass.ConnectionStringStr = "Data Source=127.0.0.1," + SqlServer.Server.Start(0) + ";Encrypt=false;Max Pool Size=1;Connect Timeout=3";
        }

        public DatabaseTests()
        {
            // xUnit builds a new instance for each test, so both tables are emptied before every
            // test.
            Run("DELETE FROM [dbo].[Equipments]; DELETE FROM [dbo].[Human_Resource]");
        }

        /// <summary>
        /// Takes the pool's one connection, which times out while a job still holds it.
        /// </summary>
        public void Dispose()
        {
            Run("SELECT 1");
        }

        /// <summary>
        /// The using block returns the connection to the pool before the next call, which matters
        /// when the pool holds only one.
        /// </summary>
        static void Run(string Sql, params object[] Values)
        {
            using (SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr))
            {
                Conn.Open();
                SqlCommand Cmd = new SqlCommand(Sql, Conn);
                for (int i = 0; i < Values.Length; i++)
                {
                    Cmd.Parameters.AddWithValue("@V" + i, Values[i]);
                }
                Cmd.ExecuteNonQuery();
            }
        }

        static void AddHR(string Code, DateTime Day, object Data1)
        {
            // Fifteen values go in: code, user, tick date, the counts 1 to 11, then Data1. Passing
            // DBNull.Value for Data1 stores NULL.
            Run("INSERT INTO [dbo].[Human_Resource] VALUES (@V0, @V1, @V2, @V3, @V4, @V5, @V6, @V7, @V8, @V9, @V10, @V11, @V12, @V13, @V14)",
                Code, "U1", Day.Ticks, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, Data1);
        }

        /// <summary>
        /// Type Sabok and count 4 are fixed here, so tests using AddEq vary only the code, date,
        /// name, project and owner.
        /// </summary>
        static void AddEq(string Code, DateTime Day, Eq_Names Name, Project_Names Project = Project_Names.Line2, Owner_Names Owner = Owner_Names.Ghorb)
        {
            new Equipments_Class(Code, "U1", Day.Ticks.ToString(), Project, Name, Eq_Types.Sabok, Owner, 4).AddUpdate();
        }

        static string Codes(List<Equipments_Class> M)
        {
            return string.Join(",", M.Select(E => E.Code));
        }

        [Fact]
        public void AddUpdate_StoresEveryField()
        {
            new Equipments_Class("E1", "U1", Day1.Ticks.ToString(), Project_Names.Moasese, Eq_Names.Haffar, Eq_Types.Sangin_NimeSangin, Owner_Names.Estijari, 7).AddUpdate();

            Equipments_Class E = Assert.Single(Equipments_Class.LoadEq());
            Assert.Equal(("E1", "U1", Day1.Ticks.ToString()), (E.Code, E.User_Code, E.TDate));
            Assert.Equal((Eq_Names.Haffar, Project_Names.Moasese, Owner_Names.Estijari, Eq_Types.Sangin_NimeSangin, 7), (E.E_Name, E.P_Name, E.O_Name, E.E_Type, E.E_Count));
        }

        [Fact]
        public void AddUpdate_ExistingCode_ReplacesRow()
        {
            AddEq("E1", Day1, Eq_Names.Savari);
            AddEq("E1", Day2, Eq_Names.TBM);

            Equipments_Class E = Assert.Single(Equipments_Class.LoadEq());
            Assert.Equal((Day2.Ticks.ToString(), Eq_Names.TBM), (E.TDate, E.E_Name));
        }

        [Fact]
        public void LoadEq_NewestDateFirst()
        {
            AddEq("E1", Day2, Eq_Names.Savari);
            AddEq("E2", Day3, Eq_Names.Savari);
            AddEq("E3", Day1, Eq_Names.Savari);

            // Newest first: Day3 gives E2, Day2 gives E1, Day1 gives E3.
            Assert.Equal("E2,E1,E3", Codes(Equipments_Class.LoadEq()));
        }

        [Fact]
        public void LoadEqOfDate_OnlyThatDate_ByEqCodeDescending()
        {
            AddEq("E1", Day1, Eq_Names.Loder);
            AddEq("E2", Day1, Eq_Names.Haffar);
            AddEq("E3", Day2, Eq_Names.Vagon);
            AddEq("E4", Day1, Eq_Names.Savari);

            // E3 is on Day2 and drops out. The other three keep the order the test name states.
            Assert.Equal("E2,E1,E4", Codes(Equipments_Class.LoadEq(Day1.Ticks.ToString())));
        }

        [Fact]
        public void LoadEqFiltered_JoinsFilters_And100MeansAny()
        {
            AddEq("E1", Day1, Eq_Names.Savari, Project_Names.Line3, Owner_Names.Niru);
            AddEq("E2", Day2, Eq_Names.Savari, Project_Names.Line3, Owner_Names.Ghorb);
            AddEq("E3", Day3, Eq_Names.Vanet, Project_Names.Line2, Owner_Names.Niru);

            // Only E1 has both Line3 and Niru. The name filter 100 matches any name.
            Assert.Equal("E1", Codes(Equipments_Class.LoadEq(100, (int)Project_Names.Line3, (int)Owner_Names.Niru, 100)));
            // AddEq gives every row type Sabok, so all three match and come back newest first.
            Assert.Equal("E3,E2,E1", Codes(Equipments_Class.LoadEq(100, 100, 100, (int)Eq_Types.Sabok)));
            Assert.Equal("E3,E2,E1", Codes(Equipments_Class.LoadEq(100, 100, 100, 100)));
        }

        [Fact]
        public void LoadEqFiltered_LoneNameOf11OrMore_ReturnsOnlyThatName()
        {
            AddEq("E1", Day1, Eq_Names.Savari);
            AddEq("E2", Day2, Eq_Names.Haffar);

            // Haffar alone as the name filter leaves out E1's Savari.
            Assert.Equal("E2", Codes(Equipments_Class.LoadEq((int)Eq_Names.Haffar, 100, 100, 100)));
        }

        [Fact]
        public void LoadEqItem_FindsByCode()
        {
            AddEq("E1", Day1, Eq_Names.Savari);
            AddEq("E2", Day2, Eq_Names.Mixer);

            Equipments_Class E = Equipments_Class.LoadEqItem("E2");
            Assert.Equal(("E2", Day2.Ticks.ToString(), Eq_Names.Mixer), (E.Code, E.TDate, E.E_Name));
        }

        [Fact]
        public void UnknownCode_GivesDefaults()
        {
            AddEq("E1", Day1, Eq_Names.Mixer);
            AddHR("H1", Day1, 12);

            Equipments_Class E = Equipments_Class.LoadEqItem("E9");
            // An unknown code gives an object, not null, with null strings, count 0 and the name
            // Savari.
            Assert.Equal((null, null, null, Eq_Names.Savari, 0), (E.Code, E.User_Code, E.TDate, E.E_Name, E.E_Count));
            HR_Class H = new HR_Class("H9");
            // An unknown HR code likewise gives null strings and zero counts.
            Assert.Equal((null, null, 0, 0), (H.Code, H.TDate, H.Line3, H.Data1));
        }

        [Fact]
        public void LoadReportDates_EachDateOnce_NewestFirst_Padded()
        {
            AddEq("E1", Day1, Eq_Names.Savari);
            AddEq("E2", Day3, Eq_Names.Savari);
            AddEq("E3", Day1, Eq_Names.Vanet);

            // 2024-03-20 is 1403/01/01 and 2024-10-05 is 1403/07/14 in the Persian calendar. The
            // two Day1 rows give one entry, with month and day padded to two digits.
            Assert.Equal(new[] { "1403/07/14", "1403/01/01" }, Equipments_Class.LoadReportDates());
        }

        [Fact]
        public void HR_LoadsRecordByCode()
        {
            AddHR("H1", Day1, 12);
            AddHR("H2", Day2, 13);

            HR_Class H = new HR_Class("H2");
            Assert.Equal(("H2", "U1", Day2.Ticks.ToString()), (H.Code, H.User_Code, H.TDate));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 13 },
                new[] { H.Line3, H.Line2, H.Rasmi, H.Gharardaadi, H.Vazife, H.Saati, H.Edu_PhD, H.Edu_Master, H.Edu_Bachelor, H.Edu_Diploma, H.Edu_Cycle, H.Data1 });
        }

        [Fact]
        public void HR_NullCount_ThrowsFormatException()
        {
            AddHR("H1", Day1, DBNull.Value);

            // A NULL in the Data1 column makes the constructor throw FormatException rather than
            // give 0.
            Assert.Throws<FormatException>(() => new HR_Class("H1"));
        }

        [Fact]
        public void LoadHR_BothEndsIncluded_OldestFirst()
        {
            AddHR("H3", Day3, 0);
            AddHR("H0", new DateTime(2023, 1, 1), 0);
            AddHR("H1", Day1, 0);
            AddHR("H4", new DateTime(2025, 1, 1), 0);
            AddHR("H2", Day2, 0);

            // H0 (2023) and H4 (2025) fall outside the range. Day1 and Day3 themselves are
            // included, oldest first.
            List<HR_Class> M = HR_Class.LoadHR(Day1.Ticks.ToString(), Day3.Ticks.ToString());
            Assert.Equal("H1,H2,H3", string.Join(",", M.Select(H => H.Code)));
        }
    }
}
