namespace LanviZo
{
    /// <summary>
    /// The images and icons of the JT parts by name (GetJTImage, GetJTIcon). They are the program's
    /// images, which WelriLix.cFDVImageRes looks up from the same image sets (JTIconIndex,
    /// JTTreeImages, ...), so this is that class under the JT parts' name.
    /// </summary>
    public class cLanviZo : WelriLix.cFDVImageRes
    {
    }
}
