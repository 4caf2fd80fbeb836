using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Reflection;
using System.Resources;

namespace CommonLibraries.DatabaseManager
{

	// You always use a subtype of ApplicationException as the subclass of your UDE.  
	public class DatabaseException : System.ApplicationException 
	{
		// Declare the resource manager to access the resources.
		private static ResourceManager resourceManager = null;
		// Declare message
		private string message;

		// Implement the GetDatabaseMessage method to get the file and text.
		public string GetDatabaseMessage(string text)
		{
			// Initialize the ResourceManager
			if (resourceManager == null)
			{
				// The resource manager is shared by every instance and created on first use, so
				// the lookup path only has to be built once per process.
				resourceManager = new ResourceManager("CommonLibraries.DatabaseManager.DatabaseMessages", Assembly.GetExecutingAssembly());
			}
			// Return the pull string to the method caller.
			string messageLocal;
			// GetString returns null when no resource has this name; callers rely on that null to
			// detect unknown keys.
			messageLocal = resourceManager.GetString(text);
			return messageLocal;
		}

		// Implement the GetDatabaseMessage method to get the file and text, replacing text
		public string GetDatabaseMessage(string text, string replacingText)
		{
			// Initialize the ResourceManager
			if (resourceManager == null)
			{
				resourceManager = new ResourceManager("CommonLibraries.DatabaseManager.DatabaseMessages", Assembly.GetExecutingAssembly());
			}
			// Return the pull string to the method caller.
			string messageLocal;
			messageLocal = resourceManager.GetString(text);
			// The message template marks the insertion point with "#1". A key with no resource
			// gives null here, and Replace then throws a NullReferenceException.
			messageLocal = messageLocal.Replace("#1", replacingText);
			return messageLocal;
		}

		public DatabaseException()
		{
			// Message comes from ApplicationException and is never empty when no text was passed,
			// so the catch-all text is set only if the base message happens to be empty.
			if (this.Message == "")
			{
				// No message is passed.  Display a "catch-all" message, along with some troubleshooting instructions.
				message = "Dette er en feil, men den har ikke noe navn dessverre....";
			}
			else
			{
				message = this.Message;
			}
		}

		// The constructor you normally use.  
		public DatabaseException(string message): this(message, message) {}

		// The constructor to implement if you have other constructors with custom types.
		public DatabaseException(string inMessage, string messageType)
		{
			// A null message is treated as empty, so the length checks below never see null.
			string messageLocal = inMessage;
			if (inMessage == null)
			{
				messageLocal = "";
			}
			// set DatabaseException message
			if (messageLocal.Length > 3 && messageLocal.Substring(0, 3) == "ORA")
			{
				// 3 character "ORA": FORMAT: ORA-nnnnn
				message = GetORAMessage(messageLocal);
			}
			else
			{// use the given message
				message = messageLocal;
			}

			// MessageType specified
			if (messageType != null && messageType.Length > 3 && messageType.Substring(0, 3) == "DBE")
			{
				// Both this check and the "ORA" check need more than three characters. A message
				// of exactly "DBE" therefore falls into the else branch and is replaced by the
				// looked-up text.
				if (messageLocal.Length > 3 && messageLocal.Substring(0, 3) != "DBE")
				{
					// existing message + new text
					message = GetDatabaseMessage(messageType) + " - " + message;
				}
				else
				{
					message = GetDatabaseMessage(messageType);
				}
			}
			else
			{// no constant message specified: try to find a parallel constant message defined in the messages file
				// Any text not tagged "DBE" is itself tried as a resource key. For example, a
				// message equal to a key such as "DBE_DBFULL" becomes its localized text.
				string lookedUp = GetDatabaseMessage(message);
				if (lookedUp != null)
				{
					// A resource matched, so its text is used; otherwise the message, including any
					// ORA translation computed above, is kept.
					message = lookedUp;
				}
			}
		}// end constructor

		//get description for database exceptions
		private string GetORAMessage(string messageLocal)
		{
			// unique_constraint_violation
			if (messageLocal.Length > 8 && messageLocal.Substring(0, 9) == "ORA-00001")
			{
				// The key name runs from "PK" up to the first ")" after it, or otherwise up to the
				// first space. For "...(SCHEMA.PK_ORDER) violated", the name is "PK_ORDER)" minus
				// the ")", giving "PK_ORDER".
				int pkPos = -1;
				int pkPosTerm = -1;
				pkPos = messageLocal.IndexOf("PK");
				if (pkPos > -1)
				{
					pkPosTerm = messageLocal.IndexOf(")", pkPos);
					if (pkPosTerm < 0)
					{
						pkPosTerm = messageLocal.IndexOf(" ", pkPos);
					}
					if (pkPosTerm > -1)
					{
						//create message with pk name specified
						string pkName = messageLocal.Substring(pkPos, pkPosTerm - pkPos);
						message = GetDatabaseMessage("DBEPKVIOLATION_SHOWPKNAME", pkName);
					}
					else
					{
						// no terminator found in text
						message = GetDatabaseMessage("DBEPKVIOLATION", messageLocal);
					}
				}
				else
				{//PK
					// no PK spec found in text
					message = GetDatabaseMessage("DBEPKVIOLATION", messageLocal);
				}
			}
				// unable to extend a table with extend size because of tablespace exhausted
			else if (messageLocal.Length > 8 && messageLocal.Substring(0, 9) == "ORA-01691")
			{
				// Each ORA code maps to one resource key, and the full text is substituted for
				// "#1".
				message = GetDatabaseMessage("DBE_DBFULL", messageLocal);
			}
				// no listener running
			else if (messageLocal.Length > 8 && messageLocal.Substring(0, 9) == "ORA-12541")
			{
				message = GetDatabaseMessage("DBE_NOLISTENER", messageLocal);
			}
			else
			{
				message = messageLocal;
			}
			// This also sets the field, and the caller then overwrites it with the returned value.
			return message;
		}

		public string DatabaseMessage
		{
			get {return message;}
		}
	}
}
