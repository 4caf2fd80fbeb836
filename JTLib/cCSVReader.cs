using System;
using System.IO;
using System.Text;
using System.Collections;

namespace JTLib
{
    ///<summary>
    /// CSVReader can read CSV file.
    ///</summary>
    public class cCSVReader : IDisposable
    {
        int i_TagColNo;
        int i_DateColNo;
        int i_ValColNo;
        public int DateColNo
        {
            get { return i_DateColNo; }
            set { i_DateColNo = value; }
        }

        public int TagColNo
        {
            get { return i_TagColNo; }
            set { i_TagColNo = value; }
        }

        public int ValColNo
        {
            get { return i_ValColNo; }
            set { i_ValColNo = value; }
        }

        char separator = ',';
		/// <summary>
		/// The separator is read on every parse, so a change takes effect from the next GetCSVLine.
		/// The quote character is always ".
		/// </summary>
		public char Separator
		{
			get { return separator; }
			set { separator = value; }
		}
		// Stream secified in contructor 		
		Stream stream;
		// StreamReader to be used in read operation
		StreamReader reader;
		public cCSVReader(Stream s) : this(s, null)
		{ }		

		public cCSVReader(Stream s, Encoding enc)
		{
			stream = s;
			// You can know whether the stream is readable by CanRead property.
			if (! s.CanRead) {
			    // CSVReaderException is application-defined exception.			   
                throw new CSVReaderException(cJTApplicationText.GetUserMessage("CSVERROR"));
			} 
			// Use StreamReader class for text input.
			if (enc!=null)
			    reader = new StreamReader(s, enc);
			else 
			    reader = new StreamReader(s);
		} 
		
		public cCSVReader(string filename) : this(filename, null)
		{ }

		public cCSVReader(string filename, Encoding enc)
			: this(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), enc)
		{ }

		/// <summary>Reads one record from the input sequence and parses it.</summary>
		/// <remarks>GetCSVLine method reads one record from the input sequence and
		/// parses it into the array of fields. This method detects end-of-stream
		/// condition by detecting that the reader returns null.
		/// </remarks>
		// Returns Array of Strings which hold field values.
		public string[] GetCSVLine()
		{
			// Records are split by ReadLine, so a quoted field cannot span lines.
			string data = reader.ReadLine();
			if (data == null)
				return null;
			// An empty line gives an empty array, not a single empty field. Only the end of the
			// stream gives null.
			if (data.Length == 0)
				return new string[0];
			ArrayList list = new ArrayList();
			ParseCSVFields(list, data);
			return (string[])list.ToArray(typeof(string));
		}

		// Parses CSV string and fills string list of fields.
		// It parses CSV fields separated by separator and stored into data,
		// and save each CSV field into result list.
		void ParseCSVFields(ArrayList result, string data)
		{
			int datalength = data.Length; 
			// startSeparatorPosition points at the separator before the next field, so -1 starts
			// the scan before the first character. Example: "a,b," gives "a", "b" and "", because
			// a trailing separator yields one empty last field.
			int startSeparatorPosition = -1;
			while ( startSeparatorPosition < datalength) {
                result.Add(ParseCSVField(data, ref startSeparatorPosition));
			}
		}
		// Parses CSF string. A field in CSV it may enclosed in 
		// double quotation. This function returns a field value.
		string ParseCSVField(string data, ref int startSeparatorPosition) 
		{
			// If it reached to the end of data, it returns empty string.
			if ( startSeparatorPosition == data.Length - 1 ) {
				startSeparatorPosition++;
				return "";
			}

			int fromPosition = startSeparatorPosition + 1;

			// Check out whether the first charactter is double quotation. 
			// If it is, go to parse CSV field enclosed in double quotation.
			if ( data[fromPosition] == '\"' ) {
				// If the charactter is the last character that means that
				// two consecutive double quotation are in the field.
				if ( fromPosition==data.Length - 1 ) {
					startSeparatorPosition = data.Length;
					return "\"";
				}

				// seek double quotation.
				int nextDoubleQuote = FindSingleQuote(data, fromPosition + 1);
				// The character right after the closing quote is treated as the separator without
				// being checked. An unclosed quote takes the rest of the line, because
				// FindSingleQuote then returns data.Length.
				startSeparatorPosition = nextDoubleQuote + 1;
				// Example: "x""y",z gives x"y and z. Doubled quotes inside a quoted field collapse
				// to one.
				return data.Substring(fromPosition + 1, nextDoubleQuote - fromPosition - 1).Replace("\"\"","\"");
			}

			// Parsing CSV field that is not enclosed in double quotation.
			// Seek the separator
			int nextComma = data.IndexOf(separator, fromPosition);
			if ( nextComma == -1 ) {
				startSeparatorPosition = data.Length;
				return data.Substring(fromPosition);
			}

			// Seek the separator.
			startSeparatorPosition = nextComma;
			return data.Substring(fromPosition, nextComma - fromPosition);
		}

        int FindSingleQuote(string data, int startFrom)
        {
            int nextDoubleQuote = startFrom - 1;

            while ((nextDoubleQuote = nextDoubleQuote + 1) < data.Length)
            {
                if (data[nextDoubleQuote] == '\"')
                {
                    if (nextDoubleQuote < data.Length - 1 && data[nextDoubleQuote + 1] == '\"')
                    {
                        nextDoubleQuote++;
                    }
                    else
                        return nextDoubleQuote;
                }
            }
            return nextDoubleQuote;
        }

		public void Dispose()
		{
			if (reader != null)
				reader.Close();
			else if (stream != null) // reader close also stream;
				stream.Close();
			GC.SuppressFinalize(this);
		}      
    }

    /// <summary>
    /// Summary description for CSVReaderException.
    /// </summary>
    public class CSVReaderException : System.ApplicationException 
    {
        public CSVReaderException(string message) : base(message) { }
    }

}
