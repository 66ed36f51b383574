/*
 * An in-memory table made of a list of column names and rows that are string-keyed dictionaries.
 * AddRow pairs each value with a column by position, and reading a missing column returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataRow : Dictionary<string, object>
{
    public new object this[string column]
    {
        // Reading a column that is not present returns null instead of throwing
        // KeyNotFoundException. Writing adds the column if it is absent and replaces the value
        // otherwise.
        get { return ContainsKey(column) ? base[column] : null; }

        set
        {
            if (this.ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                this.Add(column,value);
            }
        }

    }
}

public class DataTable
{
    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    public List<string> Columns { get; set; }

    public List<DataRow> Rows { get; set; }

    public DataRow this[int row]
    {
        get { return Rows[row]; }
    }

    public void AddRow(object[] values)
    {
        // Values match columns by position, so a count mismatch throws. If a column name repeats,
        // the later value overwrites the earlier one in the row.
        if (values.Length != this.Columns.Count)
        {
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }

        DataRow row = new DataRow();
        for (int column = 0; column < values.Length; column++)
        {
            row[this.Columns[column]] = values[column];
        }

        this.Rows.Add(row);
    }

}
