/*
 * Opens one image through GDI+, from a file path or a memory stream, and turns its EXIF property
 * items into display strings. Each getter fetches one tag by its numeric id, decodes the raw bytes
 * as a number, a ratio or ASCII text, and sometimes maps known codes to words. Every getter
 * catches any exception and returns "", so a failed load or a missing tag never reaches the
 * caller. The object holds the open image from construction until Dispose, and the getters can be
 * called in any order and repeatedly in between.
 */
namespace LanviVan
{
    using System;
    using System.IO;
    using System.Text;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Security.Cryptography;
    using JTUserMessage;

    /// <summary>
    /// Reads EXIF properties from one GDI+ image and returns each as display text. Every getter
    /// returns "" when the tag is absent or cannot be read, so callers cannot tell a missing tag
    /// from a failed read.
    /// </summary>
    public class cMetadataReader
    {
        /// <summary>
        /// Text decoder for ASCII-typed tags. It is created only after the image loads, so it stays
        /// null whenever the image is null.
        /// </summary>
        private ASCIIEncoding ascii;
        /// <summary>
        /// The loaded image that every getter reads. It stays null if either constructor fails, and
        /// only Dispose releases it.
        /// </summary>
        private Image image;
        private DateTimeFormatInfo m_dateTimeFormat = new DateTimeFormatInfo();

        /// <summary>
        /// If loading fails, the message is shown and image stays null. Every getter then throws
        /// inside its try and returns "", so the object is still usable but empty.
        /// </summary>
        public cMetadataReader(string file)
        {

            try
            {
                // Image.FromFile keeps the file locked until Dispose is called.
                image = Image.FromFile(file);
                // Created after the load so that a throwing load leaves both fields unset
                // together.
                ascii = new ASCIIEncoding();
            }
            catch (Exception ex)
            {
                // The failure is reported here and not rethrown, so construction itself never
                // fails.
                cUserMessage.ShowMessage(ex.Message);
            }


        }
        /// <summary>
        /// Loads from an in-memory copy of the image instead of a path, with the same error
        /// handling as the file constructor.
        /// </summary>
        public cMetadataReader(MemoryStream ms)
        {

            try
            {
                // GDI+ may read from the stream for as long as the image lives, so the caller must
                // not close ms before calling Dispose.
                image = Image.FromStream(ms);
                ascii = new ASCIIEncoding();
            }
            catch (Exception ex)
            {
                // The failure is reported and swallowed here as in the file constructor, leaving
                // image null.
                cUserMessage.ShowMessage(ex.Message);
            }


        }

        /// <summary>
        /// Shows the pattern most getters share: fetch one tag, decode its first value, and return
        /// it as text. Worked example: bytes 0x80 0x02 at the start of the value give 640, returned
        /// as "640".
        /// </summary>
        public string GetImageWidth()
        {
            PropertyItem size;
            string result;
            try
            {
                // GetPropertyItem throws when the image has no such tag, and a null image throws
                // here as well. Both land in the catch below.
                size = image.GetPropertyItem(0x0100);
                // Reads only the first two bytes as a signed little-endian short. A LONG width
                // above 32767 therefore shows as a negative number.
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                // Reached for a missing tag, a null image, or a value too short to decode.
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Same decoding as the width getter, applied to the height tag.
        /// </summary>
        public string GetImageHeight()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x0101);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// This tag can hold one value per colour channel, but only the first is read, so 8,8,8 is
        /// returned as "8".
        /// </summary>
        public string GetBitsPerSample()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x0102);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Returns the compression code as a bare number, without mapping it to a name.
        /// </summary>
        public string GetCompression()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x0103);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// The bytes are decoded by the ASCIIEncoding created in the constructor. Any byte above
        /// 127 comes out as '?'.
        /// </summary>
        public string GetMake()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x010F);
                // The ASCII value includes its trailing NUL, so the text can end in a '\0'
                // character that is not visible.
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Decoded the same way as the make, including any trailing NUL.
        /// </summary>
        public string GetModel()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x0110);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }


        /// <summary>
        /// Works by comparing the decimal text of the first short instead of the number itself.
        /// </summary>
        public string GetOrientation()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x0112);
                string orientation = BitConverter.ToInt16(size.Value, 0).ToString();
                // Only the values 1, 6 and 8 get words. Other orientations, such as mirrored or
                // 180 degrees, come back as the raw number.
                if (orientation == "1")
                {
                    result = "Correct";
                }
                else if (orientation == "6")
                {
                    result = "Requires Rotation to the Right";
                }
                else if (orientation == "8")
                {
                    result = "Requires Rotation to the Left";
                }
                else
                {
                    // Unmapped values fall through unchanged, so the caller still sees something
                    // for them.
                    result = orientation;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// ASCII text, returned as stored, including any trailing NUL.
        /// </summary>
        public string GetSoftware()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x0131);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Returns the stored text unparsed, in the EXIF form "YYYY:MM:DD HH:MM:SS" plus any
        /// trailing NUL.
        /// </summary>
        public string GetDateTime()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x0132);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// ASCII text, returned as stored, including any trailing NUL.
        /// </summary>
        public string GetArtist()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x013B);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        public string GetCopyright()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x8298);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        public string GetExposureTime()
        {
            PropertyItem size;
            string result;
            try
            {
                // The tag holds a rational: a numerator in bytes 0-3 and a denominator in bytes
                // 4-7. Only the low 16 bits of each are read, so values above 32767 wrap.
                size = image.GetPropertyItem(0x829A);
                // Numerator text, from the first four bytes of the rational.
                string val1 = BitConverter.ToInt16(size.Value, 0).ToString();
                // Denominator text, read from offset 4, where the second half of the rational
                // starts.
                string val2 = BitConverter.ToInt16(size.Value, 4).ToString();
                // One trailing zero is removed from both parts, for example 10/2500 becomes 1/250.
                // A denominator of 10 becomes 1, so the numerator is shown alone, for example
                // 10/10 becomes "1".
                if (val1.EndsWith("0") && val2.EndsWith("0"))
                {
                    val1 = val1.Substring(0, val1.Length - 1);
                    val2 = val2.Substring(0, val2.Length - 1);
                }
                // A denominator that is "1" after the trim shows the numerator alone, so 2/1 gives
                // "2" and 30/10 gives "3".
                if (val2 == "1")
                {
                    result = val1;
                }
                else
                {
                    // Otherwise the fraction is kept, so 1/250 stays "1/250".
                    result = val1 + "/" + val2;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Builds an f-number string from the numerator's digits alone. Worked examples: 28 gives
        /// "2.8", 40 gives "4.0" and then "4", and 220 gives "22".
        /// </summary>
        public string GetFNumber()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x829D);
                // Only the low 16 bits of the numerator are read and the denominator is ignored.
                // This means the output is only right when the denominator is 10.
                string val1 = BitConverter.ToInt16(size.Value, 0).ToString();
                // A three-digit numerator is cut to two digits, for example 110 becomes "11".
                bool cut = val1.Length == 3;
                // The flag was computed on the line above because after this cut the length is 2,
                // and a cut value could no longer be told apart from a plain two-digit one.
                if (val1.Length == 3)
                    val1 = val1.Substring(0, 2);

                // Other values get a decimal point before their last digit, for example 28 becomes
                // "2.8". The values 22 and 32, and any value cut from three digits, are left alone,
                // so 110 stays "11" rather than "1.1".
                if (val1 != "22" && val1 != "32" && !cut)
                    val1 = val1.Substring(0, val1.Length - 1) + "." + val1.Substring(val1.Length - 1, 1);


                // Removes a whole-number suffix, for example "4.0" becomes "4".
                val1 = val1.Replace(".0", "");
                // Result traces: 56 becomes "5.6", 80 becomes "8.0" and then "8", and 32 stays
                // "32".
                result = val1;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Maps the EXIF exposure program codes 0 to 8 to words by comparing decimal text.
        /// </summary>
        public string GetExposureProgram()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x8822);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                if (width == "0")
                {
                    result = "Not Defined";
                }
                else if (width == "1")
                {
                    result = "Manual";
                }
                else if (width == "2")
                {
                    result = "Program";
                }
                else if (width == "3")
                {
                    result = "Aperature Priority";
                }
                else if (width == "4")
                {
                    result = "Shutter Priority";
                }
                else if (width == "5")
                {
                    result = "Creative Program";
                }
                else if (width == "6")
                {
                    result = "Action Program";
                }
                else if (width == "7")
                {
                    result = "Portait Mode";
                }
                else if (width == "8")
                {
                    result = "Landscape Mode";
                }
                else
                {
                    // Codes above 8 are returned as the raw number.
                    result = width;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// ASCII text, returned as stored.
        /// </summary>
        public string GetSpectralSensitivity()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x8824);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Only the first value is read when the tag lists several ISO speeds, so 200 gives "200".
        /// </summary>
        public string GetISO()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x8827);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Unlike the other text tags, this one is four bytes of digits decoded as ASCII.
        /// </summary>
        public string GetExifVersion()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x9000);
                string width = ascii.GetString(size.Value);
                // The version holds four ASCII digits, such as "0220". A dot is inserted after the
                // first two ("02.20") and a leading zero is then dropped, giving "2.20".
                width = width.Substring(0, 2) + "." + width.Substring(2, width.Length - 2);
                // Only one leading zero is dropped, so "0230" gives "2.30". A value shorter than
                // two characters makes the Substring call above throw and returns "".
                if (width.StartsWith("0"))
                    width = width.Substring(1, width.Length - 1);

                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        public string GetDateTimeOriginal()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x9003);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        public string GetDateTimeDigitized()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x9004);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// The numerator is read as a signed short, so negative biases keep their sign.
        /// </summary>
        public string GetExposureBiasValue()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x9204);
                // Divides the numerator by the denominator. For example, -1/2 gives "-0.5" and 2/2
                // gives "+1". The decimal separator follows the current culture.
                float width = BitConverter.ToInt16(size.Value, 0) / (float)BitConverter.ToInt32(size.Value, 4);
                // Uses the float's default formatting, so -1/3 gives "-0.3333333" before the sign
                // step.
                string outwidth = width.ToString();
                // A "+" is added so that zero and positive biases look like "+0" and "+1".
                if (!outwidth.StartsWith("-"))
                    outwidth = "+" + outwidth;
                // A value with no minus sign always gains "+", including zero.
                result = outwidth;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Returns the numerator's low 16 bits only, so 150/100 shows as "150" with no unit and no
        /// division.
        /// </summary>
        public string GetSubjectDistance()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x9206);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Maps codes 1 to 6 to names. Every other code, mapped or not, becomes "Unknown" instead
        /// of the raw number.
        /// </summary>
        public string GetMeteringMode()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x9207);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                // A value of 0 or 255 is not listed here and falls through to "Unknown".
                if (width == "1")
                {
                    result = "Average Metering";
                }
                else if (width == "2")
                {
                    result = "Center Weighted Average Metering";
                }
                else if (width == "3")
                {
                    result = "Spot Metering";
                }
                else if (width == "4")
                {
                    result = "MultiSpot Metering";
                }
                else if (width == "5")
                {
                    result = "Matrix Metering";
                }
                else if (width == "6")
                {
                    result = "Partial Metering";
                }
                else
                {
                    // Unlike most mapped getters here, the raw value is not returned for an
                    // unlisted code.
                    result = "Unknown";
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// The early returns inside the try replace the shared result variable used by the other
        /// getters.
        /// </summary>
        public string GetFlash()
        {
            try
            {
                PropertyItem size = image.GetPropertyItem(0x9209);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                // Only the exact values 0 and 1 are mapped. Any other flash bit combination, such
                // as fired with red-eye reduction, returns "" just like a missing tag.
                if (width == "0")
                    return "No Flash";
                else if (width == "1")
                    return "Flash";

            }
            catch (Exception)
            {
            }
            // Reached both after an exception and when the value is neither 0 nor 1.
            return "";

        }

        /// <summary>
        /// Unlike most getters, this one reads both halves of the rational as full unsigned 32-bit
        /// values and divides them as doubles. For example, 185/10 gives "18.5" and 50/1 gives
        /// "50", using the current culture's decimal separator.
        /// </summary>
        public string GetFocalLength()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x920A);
                string width = (BitConverter.ToUInt32(size.Value, 0) / (double)BitConverter.ToUInt32(size.Value, 4)).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// The tag holds two to four shorts describing a point or area. Only the first, the X
        /// coordinate, is returned.
        /// </summary>
        public string GetSubjectArea()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0x9214);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Only the first of the two stored coordinates is read, so just the X position is
        /// returned.
        /// </summary>
        public string GetSubjectLocation()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA214);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Maps codes 0 to 3, where 3 is labelled "Reserved" instead of being passed through.
        /// </summary>
        public string GetExposureMode()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA402);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                if (width == "0")
                {
                    result = "Auto Exposure";
                }
                else if (width == "1")
                {
                    result = "Manual Exposure";
                }
                else if (width == "2")
                {
                    result = "Auto Bracket";
                }
                else if (width == "3")
                {
                    result = "Reserved";
                }
                else
                {
                    // Larger codes are returned as the raw number.
                    result = width;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Uses the same early-return shape as the flash getter.
        /// </summary>
        public string GetWhiteBalance()
        {
            try
            {
                PropertyItem size = image.GetPropertyItem(0xA403);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                // Only 0 and 1 are defined, and any other value returns "".
                if (width == "0")
                    return "Auto";

                else if (width == "1")
                    return "Manual";

            }
            catch (Exception)
            {
            }
            // Reached after an exception or for any value other than 0 and 1.
            return "";


        }

        /// <summary>
        /// The check compares the decimal text of the numerator, so only an exact 0 takes the first
        /// branch.
        /// </summary>
        public string GetDigitalZoomRatio()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA404);
                // Ignores the rational's denominator, so 0 means no zoom was used. Any other value
                // shows only the raw numerator.
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                if (width == "0")
                {
                    result = "No Digital Zoom Used";
                }
                else
                {
                    // For example, a stored 200/100 returns "200".
                    result = width;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// A single short returned as is, so 28 gives "28". A stored 0 comes back as "0".
        /// </summary>
        public string GetFocalLengthIn35mmFilm()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA405);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Maps 0 to 2, and returns other values as the raw number.
        /// </summary>
        public string GetContrast()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA408);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                if (width == "0")
                {
                    result = "Normal";
                }
                else if (width == "1")
                {
                    result = "Soft";
                }
                else if (width == "2")
                {
                    result = "Hard";
                }
                else
                {
                    result = width;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Uses the same mapping shape as contrast, but with Low and High for 1 and 2.
        /// </summary>
        public string GetSaturation()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA409);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                if (width == "0")
                {
                    result = "Normal";
                }
                else if (width == "1")
                {
                    result = "Low";
                }
                else if (width == "2")
                {
                    result = "High";
                }
                else
                {
                    result = width;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Uses the same codes and labels as contrast, and returns other values raw.
        /// </summary>
        public string GetSharpness()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA40A);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                if (width == "0")
                {
                    result = "Normal";
                }
                else if (width == "1")
                {
                    result = "Soft";
                }
                else if (width == "2")
                {
                    result = "Hard";
                }
                else
                {
                    result = width;
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Returns the range code as a number, without mapping it to a name.
        /// </summary>
        public string GetSubjectDistanceRange()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA40C);
                string width = BitConverter.ToInt16(size.Value, 0).ToString();
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// ASCII text, returned as stored, including any trailing NUL.
        /// </summary>
        public string GetImageUniqueID()
        {
            PropertyItem size;
            string result;
            try
            {
                size = image.GetPropertyItem(0xA420);
                string width = ascii.GetString(size.Value);
                result = width;
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Releases the image and, for the file constructor, the file lock. This class does not
        /// implement IDisposable, so callers must call this method explicitly.
        /// </summary>
        public void Dispose()
        {
            // The check covers a failed constructor, where image was never assigned.
            if (image != null)
                image.Dispose();
        }


    }
}
