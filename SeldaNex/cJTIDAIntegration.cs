/*
 * Declares an empty public class whose only constructor does nothing.
 */
using System.Windows.Forms;

namespace SeldaNex
{
	public class cJTIDAIntegration
	{

		public cJTIDAIntegration()
		{
		}
	}
}
