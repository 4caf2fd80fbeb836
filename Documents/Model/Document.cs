/*
 * Holds one document row and loads a picture for it on first use, caching that picture until
 * Dispose releases it.
 */
using System;
using System.Drawing;
using Documents.Database;

namespace Documents.Model
{
    public class Document : IDisposable
    {
        private Image _Thumbnail;

        public void Dispose()
        {
            if (_Thumbnail != null)
            {
                _Thumbnail.Dispose();
                _Thumbnail = null;
            }
        }

        public string Name { get; set; }
        public string FileName { get; set; }
        public string DocumentCategory { get; set; }
        public int DocumentID { get; set; }
        public int ImageID { get; set; }
        public int Objectid { get; set; }

        public Image Thumbnail
        {
            get
            {
                // A nonzero ImageID loads the stored thumbnail; with 0, an icon chosen from
                // FileName is used. Either result is cached so later reads reuse it, and after
                // Dispose the next read loads it again.
                if (ImageID != 0)
                {
                    if (_Thumbnail == null)
                        _Thumbnail = DocumentHandler.GetImage(ImageID.ToString());
                }
                else
                {
                    if (_Thumbnail == null)
                        _Thumbnail = DocumentHandler.GetDocumentIcon(FileName);
                }
                return _Thumbnail;
            }
            set
            {
                _Thumbnail = value;
            }
        }
    }
}
