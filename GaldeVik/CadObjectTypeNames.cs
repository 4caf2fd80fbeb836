/*
 * String constants naming CAD object kinds; because they are const, their values are compiled into
 * the code that uses them.
 */
namespace GaldeVik
{
    public class CadObjectTypeNames
    {
        public const string Block = "BLOCK";
        public const string BlockAttrib = "BLOCK_ATTRIB";
        public const string PolylineClosed = "POLYLINE_CLOSED";
        public const string PolylineOpen = "POLYLINE_OPEN";
        public const string TextSingleLine = "TEXT_SLINE";
        public const string TextMultiLine = "TEXT_MLINE";
    }
}
