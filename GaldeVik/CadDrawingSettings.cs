using System.Collections.Generic;

namespace GaldeVik
{
  /// <summary>
  /// A named set of view settings. The list is null until it is assigned.
  /// </summary>
  public class CadDrawingSettings
  {
    /// <summary>
    /// Henter eller angir visningsoppsettsnavnet.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Henter eller angir tekststørrelsen for skissen som tegnes på kartet.
    /// </summary>
    public int FontSize { get; set; }

    /// <summary>
    /// Henter eller angir kameraposisjonen i skissen som vises.
    /// </summary>
    public CadViewSettings CadViewSettings { get; set; }

    /// <summary>
    /// Henter eller angir en samling med innstillinger for hver av skissens
    /// illustrasjoner (laget) som vil vises separat. Hver illustrasjon til-
    /// svarer med andre ord en eller flere eksisterende lag i skissen.
    /// </summary>
    public List<CadIllustrationSettings> CadIllustrationList { get; set; }

    /// <summary>
    /// Returnerer en tekstrepresentasjon av gjeldende forekomst.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // List controls show the name. When the name is empty, the type name is shown instead.
      if (string.IsNullOrEmpty(this.Name)) return base.ToString();
      return this.Name;
    }
  }
}
