namespace LanviZo {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal class JTIconIndex {
            
            private static global::System.Resources.ResourceManager resourceMan;
            
            private static global::System.Globalization.CultureInfo resourceCulture;
            internal JTIconIndex() { }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager {
                get {
                    if (object.ReferenceEquals(resourceMan, null)) {
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LanviZo.JTIconIndex", typeof(global::LanviZo.JTIconIndex).Assembly);
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo Culture {
                get {
                    return resourceCulture;
                }
                set {
                    resourceCulture = value;
                }
            }
            
            internal static global::System.Drawing.Icon _500 {
                get {
                    object obj = ResourceManager.GetObject("_500", resourceCulture);
                    return ((global::System.Drawing.Icon)(obj));
                }
            }

            internal static System.Drawing.Bitmap _5001 {
                get {
                    object obj = ResourceManager.GetObject("_5001", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5011 {
                get {
                    object obj = ResourceManager.GetObject("_5011", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5021 {
                get {
                    object obj = ResourceManager.GetObject("_5021", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _503 {
                get {
                    object obj = ResourceManager.GetObject("_503", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5031 {
                get {
                    object obj = ResourceManager.GetObject("_5031", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _504 {
                get {
                    object obj = ResourceManager.GetObject("_504", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5041 {
                get {
                    object obj = ResourceManager.GetObject("_5041", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5101 {
                get {
                    object obj = ResourceManager.GetObject("_5101", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5111 {
                get {
                    object obj = ResourceManager.GetObject("_5111", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5121 {
                get {
                    object obj = ResourceManager.GetObject("_5121", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5151 {
                get {
                    object obj = ResourceManager.GetObject("_5151", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _550 {
                get {
                    object obj = ResourceManager.GetObject("_550", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5501 {
                get {
                    object obj = ResourceManager.GetObject("_5501", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _551 {
                get {
                    object obj = ResourceManager.GetObject("_551", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5511 {
                get {
                    object obj = ResourceManager.GetObject("_5511", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _552 {
                get {
                    object obj = ResourceManager.GetObject("_552", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5521 {
                get {
                    object obj = ResourceManager.GetObject("_5521", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _553 {
                get {
                    object obj = ResourceManager.GetObject("_553", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5531 {
                get {
                    object obj = ResourceManager.GetObject("_5531", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _554 {
                get {
                    object obj = ResourceManager.GetObject("_554", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5541 {
                get {
                    object obj = ResourceManager.GetObject("_5541", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _555 {
                get {
                    object obj = ResourceManager.GetObject("_555", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5551 {
                get {
                    object obj = ResourceManager.GetObject("_5551", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _556 {
                get {
                    object obj = ResourceManager.GetObject("_556", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5561 {
                get {
                    object obj = ResourceManager.GetObject("_5561", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _557 {
                get {
                    object obj = ResourceManager.GetObject("_557", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5571 {
                get {
                    object obj = ResourceManager.GetObject("_5571", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _558 {
                get {
                    object obj = ResourceManager.GetObject("_558", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _5581 {
                get {
                    object obj = ResourceManager.GetObject("_5581", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _600 {
                get {
                    object obj = ResourceManager.GetObject("_600", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6001 {
                get {
                    object obj = ResourceManager.GetObject("_6001", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _601 {
                get {
                    object obj = ResourceManager.GetObject("_601", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6011 {
                get {
                    object obj = ResourceManager.GetObject("_6011", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _602 {
                get {
                    object obj = ResourceManager.GetObject("_602", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6021 {
                get {
                    object obj = ResourceManager.GetObject("_6021", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _603 {
                get {
                    object obj = ResourceManager.GetObject("_603", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6031 {
                get {
                    object obj = ResourceManager.GetObject("_6031", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _604 {
                get {
                    object obj = ResourceManager.GetObject("_604", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6041 {
                get {
                    object obj = ResourceManager.GetObject("_6041", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _605 {
                get {
                    object obj = ResourceManager.GetObject("_605", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6051 {
                get {
                    object obj = ResourceManager.GetObject("_6051", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _606 {
                get {
                    object obj = ResourceManager.GetObject("_606", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6061 {
                get {
                    object obj = ResourceManager.GetObject("_6061", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _607 {
                get {
                    object obj = ResourceManager.GetObject("_607", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6071 {
                get {
                    object obj = ResourceManager.GetObject("_6071", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _608 {
                get {
                    object obj = ResourceManager.GetObject("_608", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6081 {
                get {
                    object obj = ResourceManager.GetObject("_6081", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _650 {
                get {
                    object obj = ResourceManager.GetObject("_650", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6501 {
                get {
                    object obj = ResourceManager.GetObject("_6501", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _651 {
                get {
                    object obj = ResourceManager.GetObject("_651", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6511 {
                get {
                    object obj = ResourceManager.GetObject("_6511", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _652 {
                get {
                    object obj = ResourceManager.GetObject("_652", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6521 {
                get {
                    object obj = ResourceManager.GetObject("_6521", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _653 {
                get {
                    object obj = ResourceManager.GetObject("_653", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6531 {
                get {
                    object obj = ResourceManager.GetObject("_6531", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _654 {
                get {
                    object obj = ResourceManager.GetObject("_654", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6541 {
                get {
                    object obj = ResourceManager.GetObject("_6541", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _655 {
                get {
                    object obj = ResourceManager.GetObject("_655", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6551 {
                get {
                    object obj = ResourceManager.GetObject("_6551", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _656 {
                get {
                    object obj = ResourceManager.GetObject("_656", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6561 {
                get {
                    object obj = ResourceManager.GetObject("_6561", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _657 {
                get {
                    object obj = ResourceManager.GetObject("_657", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6571 {
                get {
                    object obj = ResourceManager.GetObject("_6571", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _658 {
                get {
                    object obj = ResourceManager.GetObject("_658", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6581 {
                get {
                    object obj = ResourceManager.GetObject("_6581", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _659 {
                get {
                    object obj = ResourceManager.GetObject("_659", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6591 {
                get {
                    object obj = ResourceManager.GetObject("_6591", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _660 {
                get {
                    object obj = ResourceManager.GetObject("_660", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6601 {
                get {
                    object obj = ResourceManager.GetObject("_6601", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _661 {
                get {
                    object obj = ResourceManager.GetObject("_661", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6611 {
                get {
                    object obj = ResourceManager.GetObject("_6611", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _662 {
                get {
                    object obj = ResourceManager.GetObject("_662", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6621 {
                get {
                    object obj = ResourceManager.GetObject("_6621", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _663 {
                get {
                    object obj = ResourceManager.GetObject("_663", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6631 {
                get {
                    object obj = ResourceManager.GetObject("_6631", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _664 {
                get {
                    object obj = ResourceManager.GetObject("_664", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6641 {
                get {
                    object obj = ResourceManager.GetObject("_6641", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _665 {
                get {
                    object obj = ResourceManager.GetObject("_665", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6651 {
                get {
                    object obj = ResourceManager.GetObject("_6651", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _666 {
                get {
                    object obj = ResourceManager.GetObject("_666", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6661 {
                get {
                    object obj = ResourceManager.GetObject("_6661", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _667 {
                get {
                    object obj = ResourceManager.GetObject("_667", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6671 {
                get {
                    object obj = ResourceManager.GetObject("_6671", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _668 {
                get {
                    object obj = ResourceManager.GetObject("_668", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6681 {
                get {
                    object obj = ResourceManager.GetObject("_6681", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _669 {
                get {
                    object obj = ResourceManager.GetObject("_669", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6691 {
                get {
                    object obj = ResourceManager.GetObject("_6691", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _670 {
                get {
                    object obj = ResourceManager.GetObject("_670", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6701 {
                get {
                    object obj = ResourceManager.GetObject("_6701", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _671 {
                get {
                    object obj = ResourceManager.GetObject("_671", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6711 {
                get {
                    object obj = ResourceManager.GetObject("_6711", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _672 {
                get {
                    object obj = ResourceManager.GetObject("_672", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6721 {
                get {
                    object obj = ResourceManager.GetObject("_6721", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _673 {
                get {
                    object obj = ResourceManager.GetObject("_673", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6731 {
                get {
                    object obj = ResourceManager.GetObject("_6731", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _674 {
                get {
                    object obj = ResourceManager.GetObject("_674", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6741 {
                get {
                    object obj = ResourceManager.GetObject("_6741", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _675 {
                get {
                    object obj = ResourceManager.GetObject("_675", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6751 {
                get {
                    object obj = ResourceManager.GetObject("_6751", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _675p {
                get {
                    object obj = ResourceManager.GetObject("_675p", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _676 {
                get {
                    object obj = ResourceManager.GetObject("_676", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6761 {
                get {
                    object obj = ResourceManager.GetObject("_6761", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _677 {
                get {
                    object obj = ResourceManager.GetObject("_677", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6771 {
                get {
                    object obj = ResourceManager.GetObject("_6771", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _678 {
                get {
                    object obj = ResourceManager.GetObject("_678", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6781 {
                get {
                    object obj = ResourceManager.GetObject("_6781", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _679 {
                get {
                    object obj = ResourceManager.GetObject("_679", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6791 {
                get {
                    object obj = ResourceManager.GetObject("_6791", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _680 {
                get {
                    object obj = ResourceManager.GetObject("_680", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6801 {
                get {
                    object obj = ResourceManager.GetObject("_6801", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _681 {
                get {
                    object obj = ResourceManager.GetObject("_681", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6811 {
                get {
                    object obj = ResourceManager.GetObject("_6811", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _682 {
                get {
                    object obj = ResourceManager.GetObject("_682", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6821 {
                get {
                    object obj = ResourceManager.GetObject("_6821", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _683 {
                get {
                    object obj = ResourceManager.GetObject("_683", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6831 {
                get {
                    object obj = ResourceManager.GetObject("_6831", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _684 {
                get {
                    object obj = ResourceManager.GetObject("_684", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _6841 {
                get {
                    object obj = ResourceManager.GetObject("_6841", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Icon _685 {
                get {
                    object obj = ResourceManager.GetObject("_685", resourceCulture);
                    return ((System.Drawing.Icon)(obj));
                }
            }

            internal static System.Drawing.Bitmap _6851 {
                get {
                    object obj = ResourceManager.GetObject("_6851", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _7501 {
                get {
                    object obj = ResourceManager.GetObject("_7501", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _7511 {
                get {
                    object obj = ResourceManager.GetObject("_7511", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _7521 {
                get {
                    object obj = ResourceManager.GetObject("_7521", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _7531 {
                get {
                    object obj = ResourceManager.GetObject("_7531", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _7541 {
                get {
                    object obj = ResourceManager.GetObject("_7541", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _7551 {
                get {
                    object obj = ResourceManager.GetObject("_7551", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
            
            internal static System.Drawing.Bitmap _7561 {
                get {
                    object obj = ResourceManager.GetObject("_7561", resourceCulture);
                    return ((System.Drawing.Bitmap)(obj));
                }
            }
        }
}
