using System;
using System.Data.SqlClient;

/// <summary>
/// Base of the data classes: holds the connection string and writes rows.
/// </summary>
public class DB_BaseClass
{
    /// <summary>
    /// The caller's connection string, opened by every load and write.
    /// </summary>
    public static string ConnectionStringStr;

    /// <summary>
    /// Adds a row to the table, with the values in column order, after deleting the row that has
    /// the same Code (the first value), so an existing Code is replaced.
    /// </summary>
    protected static void Insert(Table_Names Table, params string[] Values)
    {
        using SqlConnection Conn = new SqlConnection(DB_BaseClass.ConnectionStringStr);
        Conn.Open();

        string names = "@V0";
        for (int i = 1; i < Values.Length; i++)
        {
            names += ", @V" + i;
        }
        string str1 = "DELETE FROM [dbo].[" + Table + "] WHERE Code = @V0; " +
                      "INSERT INTO [dbo].[" + Table + "] VALUES (" + names + ")";
        SqlCommand Oda = new SqlCommand(str1, Conn);
        for (int i = 0; i < Values.Length; i++)
        {
            Oda.Parameters.AddWithValue("@V" + i, (object)Values[i] ?? DBNull.Value);
        }
        Oda.ExecuteNonQuery();
    }
}

public enum Table_Names { Equipments }
