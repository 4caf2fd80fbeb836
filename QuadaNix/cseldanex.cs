/*
 * Declares a sender-only delegate and a text edit validation interface.
 */
using System;
using System.Windows.Forms;

namespace QuadaNix
{
	public delegate void SendSelectedButton(object sender);

	public interface iJTTextEdits
	{
		event System.EventHandler jtvalidate;
		void ValidateTextBoxValue(string s_event);		
	}
}
