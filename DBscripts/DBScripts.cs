/*
 * Reads a named entry from the assembly's DBscripts.DBScript resources through its own
 * ResourceManager and returns it as text.
 */
using System;
using System.Resources;
using System.Reflection;

namespace DBscripts
{
  /// Hente ut
  public class DBScripts
  {
    private ResourceManager scriptres;
    public DBScripts() {
        scriptres = new ResourceManager("DBscripts.DBScript", 
                        Assembly.GetExecutingAssembly());
    }

    public String GetTextFile(string s_file) 
    {
      object obj = scriptres.GetObject(s_file);
      // An unknown name makes GetObject return null, so ToString throws here.
      return obj.ToString();

    }

  }

}
