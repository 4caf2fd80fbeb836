/*
 * Lays out a title block from top to bottom on a Graphics the caller supplies: Height measures
 * exactly the strings and fonts that Render draws, so the block Render paints ends at y plus
 * Height. Both fonts are created in the constructor and released by Dispose, so Height and Render
 * work only before Dispose, and the Graphics itself is never disposed here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GaldeVik
{
    /// <summary>
    /// Draws the drawing's title block on a printed page: the title in bold, then one line
    /// "name: value" per title property. Height is the block's height in the units of the
    /// graphics, so the caller can leave that much room above the drawing.
    /// </summary>
    public class TitleRenderer : IDisposable
    {
        private readonly string _title;
        private readonly List<KeyValuePair<string, string>> _properties;
        private readonly Graphics _graphics;
        private readonly Font _titleFont;
        private readonly Font _propertyFont;

        public TitleRenderer(string title, IEnumerable<KeyValuePair<string, string>> properties, Graphics graphics)
        {
            _title = title ?? string.Empty;
            // The sequence is copied once, so a lazy query is enumerated a single time and Height
            // and Render see the same lines; null gives no property lines.
            _properties = properties == null ? new List<KeyValuePair<string, string>>() : new List<KeyValuePair<string, string>>(properties);
            _graphics = graphics;
            _titleFont = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
            _propertyFont = new Font(FontFamily.GenericSansSerif, 9f);
        }

        public float Height
        {
            get
            {
                // An empty title adds no height, matching Render, which skips it; for example a
                // title 22 units high and two property lines of 14 units each give 50.
                float height = _title.Length > 0 ? _graphics.MeasureString(_title, _titleFont).Height : 0f;
                foreach (KeyValuePair<string, string> property in _properties)
                {
                    height += _graphics.MeasureString(PropertyLine(property), _propertyFont).Height;
                }
                return height;
            }
        }

        public void Render(int x, int y)
        {
            // top advances by each measured line height, in the same order in which Height sums
            // them.
            float top = y;
            if (_title.Length > 0)
            {
                _graphics.DrawString(_title, _titleFont, Brushes.Black, x, top);
                top += _graphics.MeasureString(_title, _titleFont).Height;
            }
            foreach (KeyValuePair<string, string> property in _properties)
            {
                string line = PropertyLine(property);
                _graphics.DrawString(line, _propertyFont, Brushes.Black, x, top);
                top += _graphics.MeasureString(line, _propertyFont).Height;
            }
        }

        private static string PropertyLine(KeyValuePair<string, string> property)
        {
            // A null Value joins as empty text, giving a line such as "Room: ".
            return property.Key + ": " + property.Value;
        }

        public void Dispose()
        {
            _titleFont.Dispose();
            _propertyFont.Dispose();
        }
    }
}
