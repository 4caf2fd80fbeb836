using System;

namespace GaldeVik
{
  /// <summary>
  /// Oppretter en ny nøkkel for å identifisere et CAD-objekt.
  /// </summary>
  public sealed class CadEntityKey
  {
    /// <summary>
    /// Oppretter en ny forekomst av klassen ved å angi kun handle-verdien.
    /// </summary>
    /// <param name="handle"></param>
    public CadEntityKey(string handle)
    {
      this.Handle = handle;
    }

    /// <summary>
    /// Oppretter en ny forekomst av klassen ved å angi handle- og fileId-verdiene.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="fileid"></param>
    public CadEntityKey(string handle, string fileid)
    {
      this.Handle = handle;
      this.FileId = fileid;
    }

    /// <summary>
    /// Oppretter en ny forekomst av klassen ved å angi handle- og applikasjonsnavn og nøkkelverdi.
    /// </summary>
    /// <param name="hand">Handle</param>
    /// <param name="file">FileId</param>
    /// <param name="appName">Anvendt applikasjon.</param>
    /// <param name="key">Nøkkelverdi.</param>
    public CadEntityKey(string hand, string file, string appName, string key)
    {
      this.Handle = hand;
      this.FileId = file;
      this.ApplicationName = appName;
      this.Key = key;
    }

    /// <summary>
    /// Henter eller angir applikasjonsnavnet der hvor denne applikasjonen eller CAD-programmet
    /// har lagret referansedataene for aktuelt CAD-objekt.
    /// </summary>
    public string ApplicationName { get; set; }

    /// <summary>
    /// Henter eller angir verdien på nøkkelen til hvilket CAD-objekt som skal behandles.
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    /// Henter eller angir den interne referanseverdien brukt av CAD-systemet til å identifisere CAD-objekter.
    /// </summary>
    public string Handle { get; set; }

    /// <summary>
    /// Henter eller angir filidentifikasjonen til den CAD-tegningen hvor CAD-objektet referert til i denne instansen finnes.
    /// </summary>
    public string FileId { get; set; }

    /// <summary>
    /// Returnerer en tekstrepresentasjon av forekomsten.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // GetHashCode is built from this text, so changing the format changes every hash.
      return string.Format("CadEntityKey: {{ Handle: {0}, ApplicationName: {1}, Key: {2} }}", this.Handle, this.ApplicationName, this.Key);
    }

    /// <summary>
    /// Oppretter en hash-verdi, og denne er her som en strengrepresentasjonen.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      // The hash covers Handle, ApplicationName and Key but not FileId. It stays consistent with
      // Equals only while its fields are a subset of the fields Equals compares.
      return this.ToString().GetHashCode();
    }

    /// <summary>
    /// All four fields are compared by string equality, and two nulls count as equal.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj is CadEntityKey)
      {
        CadEntityKey key2 = (CadEntityKey)obj;
        return this.ApplicationName == key2.ApplicationName && this.Key == key2.Key && this.Handle == key2.Handle && this.FileId == key2.FileId;
      }

      // Any other type, or null, compares unequal.
      return base.Equals(obj);
    }
  }
}
