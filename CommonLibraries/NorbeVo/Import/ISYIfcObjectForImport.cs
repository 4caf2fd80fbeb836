/*
 * Wraps either a konto or a post as one node for import, exposing the same read-only properties
 * whichever one it holds. Each getter checks Konto first, so when both are set the konto wins;
 * with neither set, the getters return empty strings or zero. IfcChildren builds the tree lazily:
 * on first read it wraps the konto's child kontos and then its posts in new instances. A post node
 * has no children.
 */
using System.Collections.Generic;
using CommonLibraries.NorbeVo.IFCModel;
using System.ComponentModel.DataAnnotations;

namespace CommonLibraries.NorbeVo.Import
{
    public class ISYIFCObjectForImport
    {
        private List<ISYIFCObjectForImport> _IfcChildren;

        [Display(Order = -1, Name = "Konto")]
        public IFCKonto Konto { get; set; }
        [Display(Order = -1, Name = "Post")]
        public IFCPost Post { get; set; }
        public int IfcId
        {
            get
            {
                if (Konto != null)
                    return Konto.KontoID;
                else if (Post != null)
                    return Post.PostID;
                else
                    return 0;
            }
        }

        public string Name
        {
            get
            {
                // For a post, the name comes from Post.Data, so Data must be set whenever Post is.
                if (Konto != null)
                    return Konto.Name;
                else if (Post != null)
                    return Post.Data.Name;
                else
                    return "";
            }
        }

        public string Ifctype
        {
            get
            {
                // A konto node reports the fixed type "Konto", while a post node reports its
                // data's IFC type.
                if (Konto != null)
                    return "Konto";
                else if (Post != null)
                    return Post.Data.IFCtype;
                else
                    return "";
            }
        }

        [Display(Order = -1, Name = "Element")]
        public string Element
        {
            get
            {
                if (Konto != null)
                    return "";
                else if (Post != null)
                    return Post.Data.Element;
                else
                    return "";
            }
        }

        [Display(Order = -1, Name = "ElementName")]
        public string ElementName
        {
            get
            {
                if (Konto != null)
                    return "";
                else if (Post != null)
                    return Post.Data.ElementName;
                else
                    return "";
            }
        }

        [Display(Order = -1, Name = "NSkode")]
        public string NSkode
        {
            get
            {
                if (Konto != null)
                    return "";
                else if (Post != null)
                    return Post.Data.NSkode;
                else
                    return "";
            }
        }

        [Display(Order = -1, Name = "NSVersion")]
        public long NSVersion
        {
            get
            {
                if (Konto != null)
                    return 0;
                else if (Post != null)
                    return Post.Data.NSVersion;
                else
                    return 0;
            }
        }

        public string Text
        {
            get
            {
                if (Konto != null)
                    return "";
                else if (Post != null)
                    return Post.Data.Text;
                else
                    return "";
            }
        }

        public string IfcUnit
        {
            get
            {
                if (Konto != null)
                    return "";
                else if (Post != null)
                    return Post.Data.Unit;
                else
                    return "";
            }
        }

        public double Quantity
        {
            get
            {
                // Computed through Post.Quantity.GetQuantity on every read rather than cached.
                if (Konto != null)
                    return 0.0;
                else if (Post != null)
                    return Post.Quantity.GetQuantity();
                else
                    return 0.0;
            }
        }

        public List<ISYIFCObjectForImport> IfcChildren
        {
            get
            {
                // Built once and cached. Changes to the konto's children or posts after the first
                // read are not reflected, and neither is a Konto assigned later.
                if (_IfcChildren == null)
                {
                    _IfcChildren = new List<ISYIFCObjectForImport>();

                    if (Konto != null)
                    {
                        // Child kontos are listed before posts, each group in its source order.
                        foreach (IFCKonto child in Konto.Children)
                        {
                            _IfcChildren.Add(new ISYIFCObjectForImport() { Konto = child });
                        }
                        foreach (IFCPost childPost in Konto.Posts)
                        {
                            _IfcChildren.Add(new ISYIFCObjectForImport() { Post = childPost });
                        }
                    }
                }
                return _IfcChildren;
            }
        }
    }
}
