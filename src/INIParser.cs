using System;
using System.Collections;
using System.Text;
using System.IO;

/**
 * INIParser
 * 
 * An INI parser based on INIParserJS
 */
public static class INIParser
{
	/**
	 * Event Type
	 */
	public enum ParseEvent {
		BEGIN = 0,
		SECTION,
		KEY,
		VALUE,
		END
	}
	
	/**
	 * INIParser Delegate
	 */
	public delegate void INIParserDelegate( ParseEvent type, string val );
	
	/**
	 * Parses the data into a hashtable pre-formatted to look something like:
	 * var props = new HashTable();
	 * props["NO_SECTION_KEY"] = "value";
	 * props["section_one"]["KEY"] = "value";
	 * props["section_one"]["ANOTHER KEY"] = "value";
	 * props["section_two"]["ANOTHERER KEY"] = "value";
     */
    public static Hashtable ParseToHashtable( Stream stream ) {
		Hashtable data = new Hashtable();
		
		string section = null;
		string key = null;
		
		// Prepare the delegate
		INIParserDelegate handler = delegate( ParseEvent type, string val ) {
			
			 if( type == ParseEvent.SECTION ) {
                section = val;
                data[section] = new Hashtable();
            } else if( type == ParseEvent.KEY ) {
                key = val;
            } else if( type == ParseEvent.VALUE ) {
                Hashtable tab = data;
                 
                if( section != null ) {
                    tab = (Hashtable)data[section];
                }
                 
                tab[key] = val;
            }

		};
		
		// Parse the stream with the custom delegate
		ParseStreamWithListener( stream, handler );

        return data;
    }


    // Parses an INI File
	public static void ParseStreamWithListener( Stream stream, INIParserDelegate listener ) {
		int next 		    = -1;
		// Bytes are cast straight to char, so multi-byte UTF-8 text is not decoded.
		int state		    = 0;		// 0 = zero state, 1 = section, 2 = key, 3 = value, 4 = comment
		StringBuilder buff 	= new StringBuilder();
		
		listener(ParseEvent.BEGIN, null);
		
		while( (next = stream.ReadByte()) != -1 ) {
			
			// Begin
			if( state == 0 ) {
				if( next == '[' ) {
					buff.Length = 0;
					state = 1;
				} else if( next >= 'A' && next <= 'Z' || next >= 'a' && next <= 'z' || next >= '0' && next <= '9' ) {
					buff.Length = 0;
					buff.Append((char)next);
					state = 2;
				} else if ( next == '#' || next == ';' ) {
					state =  4;
                }
			} else if ( state == 1 ) {
				if( next == ']' ) {
				    listener(ParseEvent.SECTION, buff.ToString());
				    state = 0;
				} else {
					buff.Append((char)next);
				}
			} else if( state == 2 ) {
				if( next == '=' ) {
					listener(ParseEvent.KEY, buff.ToString().Trim());
					buff.Length = 0;
					state = 3;
				} else {
					buff.Append((char)next);
				}
			} else if( state == 3 ) {
				// A value ends at a newline or at the end of the stream.
				if( next == '\n' || next == '\r' ) {
					listener(ParseEvent.VALUE, buff.ToString().Trim());
					state = 0;
				} else {
					buff.Append((char)next);
				}
			} else if ( state == 4 ) {
       			// Comments run until the end of the line. A '#' or ';' met after a key or value is
       			// kept as part of that text.
       			if( next == '\n' || next == '\r' ) {
       				state = 0;
       			}
       		}
		}
		
		if( state == 3 ) {
			listener(ParseEvent.VALUE, buff.ToString().Trim());
		}
		
		listener(ParseEvent.END, null);
	}
}
