/*
 * Holds a table of string cells stored column by column, each column name mapping to its list of
 * values. The order of columnNames fixes the order of values in rows, both when adding and when
 * reading them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Dataframe 
{
    private List<string> columnNames;
    private Dictionary<string, List<string>> columns;

    public Dataframe()
    {
        columnNames = new List<string>();
        columns = new Dictionary<string, List<string>>();
    }

    public void SetColumnNames(string[] columnNames)
    {
        // Replaces the stored names and gives each name a new empty column.
        this.columnNames = columnNames.ToList();
        foreach (string columnName in columnNames)
        {
            columns[columnName] = new List<string>();
        }


    }

    /// <summary>
    /// Appends generated names; for example, 3 gives Column1, Column2 and Column3.
    /// </summary>
    public void SetColumnNames(int numColumns)
    {
        for(int i=1; i<=numColumns; i++)
        {
            columnNames.Add("Column" + i.ToString());
            columns[columnNames[columnNames.Count - 1]] = new List<string>();
        }
    }

    /// <summary>
    /// Builds the row by reading the same index from each column, in column-name order.
    /// </summary>
    public List<string> GetRow(int index)
    {
        List<string> columnValues = new List<string>();
        foreach(string columnName in columnNames)
        {
            columnValues.Add(columns[columnName][index]);
        }
        return columnValues;
    }

    public int GetIndex(string value, string columnName)
    {
        // Returns the first matching index, or -1 if the value is absent.
        return columns[columnName].IndexOf(value);
    }


    /// <summary>
    /// Values are matched to columns by position; values beyond the column count are ignored, and a
    /// shorter list throws when indexed.
    /// </summary>
    public void AddRow(List<string> columnValues)
    {
        for(int i=0; i<columnNames.Count; i++)
        {
            columns[columnNames[i]].Add(columnValues[i]);
        }
    }

    internal List<string> GetColumnNames()
    {
        // Returns the internal list itself, so callers' changes affect this dataframe.
        return this.columnNames;
    }
}
