using System;

namespace GaldeVik
{
  /// <summary>
  /// One output row. Which properties are filled depends on the constructor used, and the nullable
  /// ones stay null where they do not apply.
  /// </summary>
  public class CadEntityInfo
  {
    /// <summary>
    /// Leaves every property null.
    /// </summary>
    public CadEntityInfo()
    { }

    /// <summary>
    /// Oppretter en ny forekomst av klassen for et flatobjekt.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="area"></param>
    /// <param name="perimeter"></param>
    public CadEntityInfo(string handle, double area, double perimeter, int sequence, double x, double y, double unit)
    {
      this.CadHandle = handle;
      // The type is always POLYLINE_CLOSED whatever the source entity, and Length holds the
      // perimeter.
      this.CadObjectType = "POLYLINE_CLOSED";
      this.Area = area;
      this.Length = perimeter;
      this.SequenceNo = sequence;
      this.X = x;
      this.Y = y;
      this.DrawingUnit = unit;
    }

    /// <summary>
    /// Oppretter en ny forekomst av klassen for en linje.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="length"></param>
    public CadEntityInfo(string handle, double length, int sequence, double x, double y, double unit)
    {
      this.CadHandle = handle;
      // Area stays null for open shapes.
      this.CadObjectType = "POLYLINE_OPEN";
      this.Length = length;
      this.SequenceNo = sequence;
      this.X = x;
      this.Y = y;
      this.DrawingUnit = unit;
    }

    /// <summary>
    /// Oppretter en ny forekomst av klassen som representerer en multilinje, dvs. en tekst med flere linjer.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="text"></param>
    public CadEntityInfo(string handle, int sequence, string text, double x, double y, double unit)
    {
      this.CadHandle = handle;
      // One instance per text line, and SequenceNo gives the line's place in the text.
      this.CadObjectType = "TEXT_MLINE";
      this.SequenceNo = sequence;
      this.Text = text;
      this.X = x;
      this.Y = y;
      this.DrawingUnit = unit;
    }

    /// <summary>
    /// Oppretter en ny forekomst av klassen som representerer en singleline-tekst.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="text"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="unit"></param>
    public CadEntityInfo(string handle, string objectType, string text, double x, double y, double unit)
    {
      this.CadHandle = handle;
      // The type is given by the caller: TEXT_SLINE or BLOCK in the analyzer. SequenceNo stays
      // null.
      this.CadObjectType = objectType;
      this.Text = text;
      this.X = x;
      this.Y = y;
      this.DrawingUnit = unit;
    }

    /// <summary>
    /// Oppretter en ny forekomst av klassen som representerer et attributt i en blokk.
    /// </summary>
    /// <param name="handle"></param>
    /// <param name="sequence"></param>
    /// <param name="attribute"></param>
    /// <param name="text"></param>
    public CadEntityInfo(string handle, int sequence, string attribute, string text)
    {
      this.CadHandle = handle;
      // No coordinates or drawing unit are set, so X, Y and DrawingUnit stay null.
      this.CadObjectType = "BLOCK_ATTRIB";
      this.SequenceNo = sequence;
      this.Attribute = attribute;
      this.Text = text;
    }

    /// <summary>
    /// Henter eller angir den objektklassifiseringstypen som denne informasjonen refererer til.
    /// </summary>
    public string CadObjectType { get; set; }

    /// <summary>
    /// Henter eller angir det CAD-internt genererte handle og som kan brukes som nøkkel
    /// for å se opp entiteten i en tegning.
    /// </summary>
    public string CadHandle { get; set; }

    /// <summary>
    /// Henter eller angir nøkkelverdien i det gamle formatet som brukes mot enkelte databasemodeller.
    /// </summary>
    public CadEntityKey LegacyKey { get; set; }

    /// <summary>
    /// Henter eller angir tekstresultatet for dette objektet i tegningen.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// Henter eller angir arealet av en flate.
    /// </summary>
    public double? Area { get; set; }

    /// <summary>
    /// Henter eller angir lengden av en linje.
    /// </summary>
    public double? Length { get; set; }

    /// <summary>
    /// Henter eller angir lag hvor dette objektet befinner seg iblant flere lag.
    /// </summary>
    public string Layer { get; set; }

    /// <summary>
    /// Angir i hvilket nummer, sekvensielt, noden er i en linje-fla-kjede.
    /// </summary>
    public int? SequenceNo { get; set; }

    /// <summary>
    /// Hvis node eller objektet har attributter som skal med, angis deres navn.
    /// </summary>
    public string Attribute { get; set; }
    
    /// <summary>
    /// Koordinatenes X-verdi
    /// </summary>
    public double? X { get; set; }

    /// <summary>
    /// Koordinatenes Y-verdi.
    /// </summary>
    public double? Y { get; set; }

    /// <summary>
    /// Henter eller angir navnet på tegningen objektet befinner seg i.
    /// </summary>
    public string DrawingName { get; set; }

    /// <summary>
    /// Henter kotefaktoren for koordinatene som er specifisert i tegningen.
    /// </summary>
    public double? DrawingUnit { get; set; }

    /// <summary>
    /// Returnerer en tekstrepresentasjon av gjeldende forekomst.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Null values print as empty. LegacyKey prints through its own ToString.
      return string.Format("CadEntityInfo: {{ Drawing: {0}, CadHandle: {1}, Type: {2}, Layer: {3}, Seq.No: {4}, Area: {5}, Length: {6}, LegacyKey: {7}, X: {8}, Y: {9}, Unit: {10}, Attribute: {11}, Text: {12} }}", this.DrawingName, this.CadHandle, this.CadObjectType, this.Layer, this.SequenceNo, this.Area, this.Length, this.LegacyKey, this.X, this.Y, this.DrawingUnit, this.Attribute, this.Text);
    }
  }
}
