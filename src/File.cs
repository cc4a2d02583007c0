/*
 * Reads a delimited text file into a Dataframe. A constructor fixes the file name, whether the
 * first line holds column names, and the delimiters, chosen either by the caller or from the
 * extension. Load must succeed before GetLines or GetDataframe, because both read the stream that
 * Load opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class File 
{
    private string fileName;
    private bool hasColumnLine;
    public bool isFileLoaded;
    public StreamReader stream;
    char[] delimiters;
    public File(string fileName, bool hasColumnNameLine, char[] delimiters)
    {
        this.fileName = fileName;
        this.hasColumnLine = hasColumnNameLine;
        this.delimiters = delimiters;

    }
    
    public File(string fileName, bool hasColumnNameLine)
    {
        this.fileName = fileName;
        this.hasColumnLine = hasColumnNameLine;
        // .txt and .csv split on commas and .tsv on tabs. The comparison is case-sensitive, so for
        // example .CSV or any other extension leaves the single delimiter as the default '\0'
        // character, and lines are not split.
        string extension = Path.GetExtension(fileName);
        char[] delimiters = new char[1];
        if (extension == ".txt")
        {
          
            delimiters[0] = ',';
        }else if(extension == ".csv") 
        {
            delimiters[0] = ',';
        }
        else if (extension == ".tsv")
        {
            delimiters[0] = '\t'; 
        }
        this.delimiters = delimiters;
    }
    /// <summary>
    /// Leaves the name and delimiters null.
    /// </summary>
    public File()
    {
        this.isFileLoaded = false;
    }

    public string GetFullPath()
    {
        return Path.GetFullPath(this.fileName);
    }

    public bool Load()
    {
        try
        {
            // Any exception while opening is reported as false instead of being thrown.
            stream = new StreamReader(GetFullPath());
            isFileLoaded = true;
            return true;
        }
        catch(Exception){
            isFileLoaded = false;
            return false;
        }
        
    }

    /// <summary>
    /// Reads to the end and closes the stream, so the file must be loaded again before it is read
    /// again.
    /// </summary>
    public List<string> GetLines()
    {
        List<string> lines = new List<string>();
        while (!stream.EndOfStream)
        {
            var line = stream.ReadLine();
            lines.Add(line);
        }
        stream.Close();
        return lines;
    }

    public Dataframe GetDataframe()
    {
        Dataframe df = new Dataframe();
        List<string> lines = GetLines();
        int startIndex = 0;
        if (hasColumnLine)
        {
            string[] columnNames = lines[0].Split(delimiters);
            df.SetColumnNames(columnNames);
            startIndex = 1;
        }
        else if (!hasColumnLine) 
        {
            int numColumns = lines[0].Split(delimiters).Length;
            df.SetColumnNames(numColumns);
        }

        for(int i=startIndex; i<lines.Count; i++)
        {
            // Fields beyond the column count are dropped by AddRow.
            string[] row = lines[i].Split(delimiters);
            df.AddRow(row.ToList());

        }
        return df;
    }
}
