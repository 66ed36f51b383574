// Replaces SqliteDatabase, the SQLite wrapper class the game's Access classes use (its source is
// not in the project). It hands on to Microsoft.Data.Sqlite and keeps the members the code calls:
// the constructor, ExecuteQuery and ExecuteNonQuery.
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
    private readonly string _connectionString;

    /// <summary>
    /// Uses persistentDataPath/dbName; when that file does not exist yet, it is created by running
    /// the script of the same name with the extension .sql from streamingAssetsPath.
    /// </summary>
    public SqliteDatabase(string dbName)
    {
        string path = Path.Combine(Application.persistentDataPath, dbName);
        _connectionString = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString();
        if (!File.Exists(path))
        {
            ExecuteNonQuery(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, Path.ChangeExtension(dbName, ".sql"))));
        }
    }

    /// <summary>
    /// Columns carry the names as declared; INTEGER cells come back as int, TEXT as string and
    /// NULL as null.
    /// </summary>
    public DataTable ExecuteQuery(string sql)
    {
        return Run(sql, command =>
        {
            DataTable table = new DataTable();
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        object value = reader.GetValue(i);
                        values[i] = value is long number ? (int)number : value is System.DBNull ? null : value;
                    }
                    table.AddRow(values);
                }
            }
            return table;
        });
    }

    public void ExecuteNonQuery(string sql)
    {
        Run(sql, command => command.ExecuteNonQuery());
    }

    // One connection per call, closed at once; a failing statement becomes the project's SqliteException.
    private T Run<T>(string sql, System.Func<SqliteCommand, T> run)
    {
        try
        {
            using (SqliteConnection connection = new SqliteConnection(_connectionString))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return run(command);
                }
            }
        }
        catch (Microsoft.Data.Sqlite.SqliteException e)
        {
            throw new SqliteException(e.Message);
        }
    }
}
