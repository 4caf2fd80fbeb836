namespace GaldeVik
{
  /// <summary>
  /// One illustration shown on its own, matching one or more layers of the drawing.
  /// </summary>
  public class CadIllustrationSettings
  {
    /// <summary>
    /// Henter eller angir illustrasjonens navn.
    /// </summary>
    public string CadIllustrationID { get; set; }

    /// <summary>
    /// Henter eller angir grafiske og geografiske innstillinger for tegnforklaringen.
    /// </summary>
    public CadLegendSettings CadLegendSettings { get; set; }
  }
}
