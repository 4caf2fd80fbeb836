/*
 * Filters out every window message, since PreFilterMessage always returns true.
 */
using System;
using System.Windows.Forms;

namespace SeldaNex
{
	public class cJTMessageFilter : IMessageFilter
	{
		public Boolean PreFilterMessage(ref Message m)
		{
			return true;
		}
	}
}
