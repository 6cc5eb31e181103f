/*
 * Loads comma-separated text into a list of rows of trimmed strings. It records the widest row as
 * the field count and the row total as the record count. Records are then read by index or looked
 * up by their first field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CSVFile {
    private List<List<string>> m_table;
    private int m_width;
    private int m_height;
    
    public CSVFile( TextAsset csv ) {
        m_table = new List<List<string>>();
        
        char[] delimiters = new char[] {','};
        string line = "";
        
        StringReader reader = new StringReader( csv.text );
        
        while( (line = reader.ReadLine()) != null ) {
            List<string> row = new List<string>();
            string[] fields = line.Split(delimiters);
            
            for( int i = 0; i < fields.Length; ++i ) {
                row.Add(fields[i].Trim());
            }
            
            // Rows may differ in length, so NumFields is the longest row's count; rows of 3 and 5
            // fields give 5, and shorter rows lack the later indices.
            if( fields.Length > m_width ) {
                m_width = fields.Length;
            }
            
            m_table.Add(row);
        }
        
        m_height = m_table.Count;
    }
    
    
    // The number of entires in a row
    public int NumFields {
        get { return m_width; }
    }
    
    
    // The number of rows
    public int NumRecords {
        get { return m_height; }
    }
    
    public List<string> GetRecord(int index) {
        return m_table[index];
    }
    
    public string GetField( string record_id, int field_idx ) {
        foreach( List<string> row in m_table ) {
            // Matches exactly on the first field and returns the first matching row's field; null
            // when no row matches.
            if( string.Equals( row[0], record_id ) ) {
                return row[field_idx];
            }
        }
        
        return null;
    }
}
