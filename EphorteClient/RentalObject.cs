/*
 * Rental object whose three values SendDocument copies onto a Leieobjekt.
 */
namespace EphorteClient
{
    public class RentalObject
    {
        public string KommNum { get; set; }
        public string GNum { get; set; }
        public string BNum { get; set; }
    }
}
