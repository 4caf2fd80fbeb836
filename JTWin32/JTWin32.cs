// The namespace of the JT parts' Windows helpers. The files of SeldaNex name it in their
// using-lines, but none of them uses a type of it any more (the window functions they call stand
// in SeldaNex.cWinFunctions and SeldaNex.ISYControls.WinFunctions), so it holds no type.
namespace JTWin32
{
}
