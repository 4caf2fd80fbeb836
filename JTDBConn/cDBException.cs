using System;
using System.Resources;
using System.Reflection;

namespace JTDBConn
{
	public class cDBException : System.ApplicationException
	{
		/// <summary>
		/// Static, so the resource manager is created once and shared by all instances.
		/// </summary>
		private static ResourceManager rmdbmessages;
		private string s_jtmessage;

		#region Functions
		public string GetDBMessage(string s_text)
		{
			if(rmdbmessages == null)
			{
				rmdbmessages = new ResourceManager("JTDBConn.JTDBMessages"
					,Assembly.GetExecutingAssembly());
			}
			// GetString returns null for a key that is not in the resources.
			return rmdbmessages.GetString(s_text);
		}

		public string GetDBMessage(string s_text, string s_replace1)
		{
			if(rmdbmessages == null)
			{
				rmdbmessages = new ResourceManager("JTDBConn.JTDBMessages"
					, Assembly.GetExecutingAssembly());
			}
			string s_message;
			s_message = rmdbmessages.GetString(s_text);
			// "#1" in the resource text is the placeholder for the extra value.
			s_message = s_message.Replace("#1", s_replace1);
			return s_message;
		}
		#endregion //Functions

		#region Constructors
		public cDBException()
		{
			if(Message == "")
			{
				s_jtmessage = "Dette er en feil, men den har ikke noe navn dessverre....";
					
			}
			else
			{
				s_jtmessage = Message;
			}
		}

		/// <summary>
		/// The message also serves as the message type. A message starting with "DBE" is therefore
		/// treated as a resource key below.
		/// </summary>
		public cDBException(string s_message) : this( s_message, s_message)
		{
		}

		public cDBException(string s_inmessage, string s_messagetype)
		{
			string s_orgmessage = s_inmessage;
			if(s_inmessage == null)
			{
				s_orgmessage = "";
			}
			// Each check on the length before Substring(0,9) keeps short texts like "ORA-1" from
			// throwing.
			if(s_orgmessage.Length > 3 &&
				s_orgmessage.Substring(0,3) == "ORA")
			{
				//Let us see if we can handle this specific
				//message

				if(s_orgmessage.Length > 8 &&
					s_orgmessage.Substring(0,9) == "ORA-00001")
				{
					//We have a PK-violation
					int i_found = -1;
					int i_end = -1;
					// For "ORA-00001: unique constraint (APP.PK_ORDERS) violated", "PK" is found
					// and the text up to ")" gives "PK_ORDERS". A constraint without "PK" in its
					// name gets the general message.
					i_found = s_orgmessage.IndexOf("PK");
					if(i_found > -1)
					{
						//We found the PK
						//Now find the end of the primary key name
						i_end = s_orgmessage.IndexOf(")",i_found);
						if(i_end < 0)
						{
							i_end = s_orgmessage.IndexOf(" ",i_found);
						}
						if(i_end > -1)
						{
							string s_pkname;
							s_pkname = s_orgmessage.Substring(i_found,i_end-i_found);
							s_jtmessage = GetDBMessage("DBEPKVIOLATION_SHOWPKNAME",
								s_pkname);

						}
						else
						{
							s_jtmessage = GetDBMessage("DBEPKVIOLATION",
								s_orgmessage);
						}
					}
					else
					{
						//We did not find the PK name
						s_jtmessage = GetDBMessage("DBEPKVIOLATION",
							s_orgmessage);
					}

                }
				else if(s_orgmessage.Length > 8 &&
					s_orgmessage.Substring(0,9) == "ORA-01691")
				{
					s_jtmessage = GetDBMessage("DBE_DBFULL",
						s_orgmessage);
				}
				else if(s_orgmessage.Length > 8 &&
					s_orgmessage.Substring(0,9) == "ORA-12541")
				{
					s_jtmessage = GetDBMessage("DBE_NOLISTENER",
						s_orgmessage);
				}
				else
				{
					s_jtmessage = s_orgmessage;
				}
			}
			else
			{
				s_jtmessage = s_orgmessage;
			}
			// If we suply the error code
			if(s_messagetype != null && s_messagetype.Length > 3 && 
				s_messagetype.Substring(0,3) == "DBE")
			{
				if(s_orgmessage.Length > 3 && s_orgmessage.Substring(0,3) != "DBE")
				{
					// Add the supplied message if we do not have the
					// error code in the message
					s_jtmessage = GetDBMessage(s_messagetype) + " - " + s_jtmessage;
				}
				else
				{
					s_jtmessage = GetDBMessage(s_messagetype);
				}
			}
			else
			{
				// Otherwise the message is tried as a resource key, and the text found above is kept
				// when no resource matches.
				string s_keymessage = GetDBMessage(s_orgmessage);
				if(s_keymessage != null)
				{
					s_jtmessage = s_keymessage;
				}
			}

		}
		#endregion //Constructors

		#region Properties
		public string JTMessage
		{
			get
			{
				return s_jtmessage;
			}
		}
		#endregion //Properties
	}
}
