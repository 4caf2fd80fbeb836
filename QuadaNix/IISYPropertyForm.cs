/*
 * Property form contract: update from a node, save, close, set read-only.
 */
using FDVSQL;

namespace QuadaNix
{
	public interface IISYPropertyForm
	{
		string ObjectUserPriv();
		void UpdateForm(cNodeType jtnode);
		bool SaveForm();
        bool Close();
        void SetReadOnly(bool b_ro);
        string Category();
	}
}
