/*
 * Looks up pictures and icons by name in resource sets embedded in the executing assembly. A
 * caller asks GetJTImage or GetJTIcon for a name, and IconIndexFromName turns that name into a key
 * string. The key picks which resource manager is asked and, for the fallback set, is also the
 * resource name requested. GetImage turns a returned Icon into a Bitmap, while GetIcon casts what
 * it gets as is. The managers sit in static fields but only the instance constructor assigns them,
 * so an instance must be built once before any static lookup. The same name yields two key shapes:
 * one ending in "1" for images and one without it for icons.
 */
using System.Resources;
using System.Reflection;
using System;

namespace WelriLix
{
    /// <summary>
    /// Holds no state of its own: every lookup is static and reads the shared managers that the
    /// constructor writes. Creating an instance is therefore only a way to prepare those statics.
    /// The instance itself is not used by any member shown here.
    /// </summary>
    public class cFDVImageRes
    {
        /// <summary>
        /// Read only by GetImage, for the "_JTImage1" key, where the image name is passed unchanged
        /// as the resource name.
        /// </summary>
        static ResourceManager jtimages;
        /// <summary>
        /// Serves names that start with "tekok". Both lookup methods ask this manager for the full
        /// name, prefix included, so "tekokFolder" is requested as "tekokFolder".
        /// </summary>
        static ResourceManager jttreeimages;
        /// <summary>
        /// Serves every name that the long comparison chain maps to "JTToolbarImages", such as
        /// "Bold", "SaveLarge" or "PDFSmall". Lookups pass the name unchanged, so the resource
        /// inside this set must carry exactly that name.
        /// </summary>
        static ResourceManager jttoolbarimages;
        /// <summary>
        /// Fallback set. It receives any key that is not one of the named group keys. For these
        /// lookups the generated key itself is the resource name, for example "_650" or "_6501" for
        /// "New", or the bare "_" or "_1" produced for a name the chain doesn't know.
        /// </summary>
        static ResourceManager jticonindeximages;
        /// <summary>
        /// Serves names that start with "isye". The four-character prefix is stripped before the
        /// lookup, and GetImage then adds a leading underscore while GetIcon does not, so
        /// "isyeLogo" is requested as "_Logo" and "Logo" respectively.
        /// </summary>
        static ResourceManager isyeiconindeximages;

        /// <summary>
        /// Builds a key from an underscore, then a group tag or a numeric-looking code, then a "1"
        /// when s_imagetype is exactly "Image". The tests form one if/else chain, checked from top
        /// to bottom, and the first branch that matches decides the result. Exact-name tests use
        /// ==, which is ordinal and case-sensitive, so "bold" does not match "Bold". Names with
        /// letters such as "ø" or "å" must also arrive in the same Unicode form. Several names
        /// share a code and so fetch the same resource, for example "Plan" and "PlanAndEdit", or
        /// "Utført" and "Utfort".
        /// </summary>
        static String IconIndexFromName(string s_iconname, string s_imagetype)
        {
            // The empty default is also what the final else assigns. A name no branch recognises
            // therefore becomes "_" for icons and "_1" for images. That key then goes to the
            // fallback manager as a resource name.
            String s_typeindex = "";
            // The two prefix tests come before every exact-name test, so any name starting with
            // "isye" or "tekok" is routed by its prefix alone. For example, "isyeLogo" becomes
            // "ISYEResources", while "isyJT" does not match, because its fourth character is 'J'.
            // StartsWith(string) compares using the current culture. A null name throws
            // NullReferenceException here, before any other test runs.
            if (s_iconname.StartsWith("isye"))
                s_typeindex = "ISYEResources";
            else if (s_iconname.StartsWith("tekok"))
                s_typeindex = "JTTreeImages";
            else if (s_iconname == "Bold")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Italic")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "TextColor")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Save16x16")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Export16x16")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "User")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Users")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CodesLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CodesSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "document")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "document_add_small")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "GearCloseSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "GearCloseLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "GearSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "GearLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentLinkNew")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentLinkNewSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MoveUp")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Price")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Report")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Cut")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Paste")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Wrench")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WrenchCloseLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WrenchLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WrenchCloseSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WrenchSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "chart")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "home")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Help")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "SaveLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "SearchLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DeleteLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "HomeLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "HelpLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "PrintLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AppIcon1")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "LinkSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "JT7About")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJT")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJTIcon1")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJTIcon2")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJTIcon3")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJTIcon4")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJTIcon5")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJTIcon6")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DravoRia")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ISY_Eiendom")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "PhotoSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "PropSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "PropLarge")
                s_typeindex = "JTToolbarImages";

            else if (s_iconname == "DeleteSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "SaveSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "SearchSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "PrintSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "HelpSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "HomeSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "RefreshSmall")
                s_typeindex = "JTToolbarImages";

            else if (s_iconname == "RefreshLarge")
                s_typeindex = "JTToolbarImages";

            else if (s_iconname == "SendEMailSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "GenJobPlanSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "GenJobPlanLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "LockSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "LinkLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CancelLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CancelSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AlertSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ExportSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ExportLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "isyJTSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "fenriVio_rgb")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ISY_Eiendom_rgb_40pxH")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "fenriVioSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ViewRevLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "PhysicalDocument")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MSProject")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ExcelSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ExcelLarge")
                s_typeindex = "JTToolbarImages";

            else if (s_iconname == "AdminSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AdminSmallYang")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AvvikSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "OrderSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "OrderSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "VoucherSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "BooksSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DefectSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CompSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Tilstand")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "TilstandRed")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "JSParkert")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "StoreSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MaterialSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "SharePointSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "FavSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "HourSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "RCMSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "RCMBrownSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "RCMRedSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "mapSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "RettighetSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "folder_out")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "Tilstand")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "TilstandRed")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "GroupLarge" || s_iconname == "GroupSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ShoppingCartLarge" || s_iconname == "ShoppingCartSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "TrashLarge" || s_iconname == "TrashSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AntibioticHueLarge" || s_iconname == "AntibioticHueSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ArchiveLarge" || s_iconname == "ArchiveSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "NegotiationLarge" || s_iconname == "NegotiationSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MatchHeightLarge" || s_iconname == "MatchHeightSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MatchHeightRemoveLarge" || s_iconname == "MatchHeightRemoveSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MatchHeightLevelLarge" || s_iconname == "MatchHeightLevelSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AllotmentLarge" || s_iconname == "AllotmentSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MyPageConfigLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "MyPageConfigSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseConfigLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseConfigSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseInfoLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseInfoSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseRunLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseRunSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseScriptLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DatabaseRunScriptSmall")
                s_typeindex = "JTToolbarImages";

            else if (s_iconname == "NewLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "NewSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CalendarLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CalendarSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CalendarLevelLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CalendarLevelSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WizardLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WizardMedium")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WizardSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "WorldSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ProceduralTextureSmall")
                s_typeindex = "JTToolbarImages";

            else if (s_iconname == "lightbulb_on")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "LegoPieceSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AntibioticSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AntibioticLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "TreeSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AutodromeLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "AutodromeSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CoinLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "CoinSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ConciliationLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ConciliationSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ConciliationReloadLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ConciliationReloadSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentsOkLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentsNextLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentsAddLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentsNextSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentsAddSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ZoomLarge")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "ZoomSmall")
                s_typeindex = "JTToolbarImages";
            else if (s_iconname == "DocumentsOkSmall")
                s_typeindex = "JTToolbarImages";
            else
                if (s_iconname == "InternetExplorer")
                    s_typeindex = "JTToolbarImages";
                else
                    if (s_iconname == "MarketPlaceLarge")
                        s_typeindex = "JTToolbarImages";
                    else
                        if (s_iconname == "MarketPlaceSmall")
                            s_typeindex = "JTToolbarImages";
                        else
                            if (s_iconname == "MarketPlaceLevelLarge")
                                s_typeindex = "JTToolbarImages";
                            else
                                if (s_iconname == "MarketPlaceLevelSmall")
                                    s_typeindex = "JTToolbarImages";
                                else
                                    if (s_iconname == "MuseumLarge")
                                        s_typeindex = "JTToolbarImages";
                                    else
                                        if (s_iconname == "MuseumSmall")
                                            s_typeindex = "JTToolbarImages";
                                        else
                                            if (s_iconname == "CubeLarge")
                                                s_typeindex = "JTToolbarImages";
                                            else
                                                if (s_iconname == "ISY_Eiendom_256")
                                                    s_typeindex = "JTToolbarImages";
                                                else
                                                    if (s_iconname == "ISY_DravoRia_256")
                                                        s_typeindex = "JTToolbarImages";

                                                    else
                                                        if (s_iconname == "CubeSmall")
                                                            s_typeindex = "JTToolbarImages";
                                                        else
                                                            if (s_iconname == "PlaneLarge")
                                                                s_typeindex = "JTToolbarImages";
                                                            else
                                                                if (s_iconname == "PlaneSmall")
                                                                    s_typeindex = "JTToolbarImages";
                                                                else
                                                                    if (s_iconname == "ScaleLarge")
                                                                        s_typeindex = "JTToolbarImages";
                                                                    else
                                                                        if (s_iconname == "ScaleSmall")
                                                                            s_typeindex = "JTToolbarImages";
                                                                        else
                                                                            if (s_iconname == "SquareLarge")
                                                                                s_typeindex = "JTToolbarImages";
                                                                            else
                                                                                if (s_iconname == "SquareSmall")
                                                                                    s_typeindex = "JTToolbarImages";
                                                                                else
                                                                                    if (s_iconname == "gantt_chartLarge")
                                                                                        s_typeindex = "JTToolbarImages";
                                                                                    else
                                                                                        if (s_iconname == "gantt_chartSmall")
                                                                                            s_typeindex = "JTToolbarImages";
                                                                                        else
                                                                                            if (s_iconname == "okLarge")
                                                                                                s_typeindex = "JTToolbarImages";
                                                                                            else
                                                                                                if (s_iconname == "okSmall")
                                                                                                    s_typeindex = "JTToolbarImages";
                                                                                                else
                                                                                                    if (s_iconname == "backLarge")
                                                                                                        s_typeindex = "JTToolbarImages";
                                                                                                    else
                                                                                                        if (s_iconname == "backSmall")
                                                                                                            s_typeindex = "JTToolbarImages";
                                                                                                        else
                                                                                                            if (s_iconname == "corelLarge")
                                                                                                                s_typeindex = "JTToolbarImages";
                                                                                                            else
                                                                                                                if (s_iconname == "corelSmall")
                                                                                                                    s_typeindex = "JTToolbarImages";
                                                                                                                else
                                                                                                                    if (s_iconname == "HorizontalLineLarge")
                                                                                                                        s_typeindex = "JTToolbarImages";
                                                                                                                    else
                                                                                                                        if (s_iconname == "HorizontalLineSmall")
                                                                                                                            s_typeindex = "JTToolbarImages";



                                                                                                                        else
                                                                                                                            if (s_iconname == "WordDocumentNewSmall")
                                                                                                                                s_typeindex = "JTToolbarImages";
                                                                                                                            else
                                                                                                                                if (s_iconname == "WordDocumentNewLarge")
                                                                                                                                    s_typeindex = "JTToolbarImages";
                                                                                                                                else
                                                                                                                                    if (s_iconname == "ExcelDocumentNewSmall")
                                                                                                                                        s_typeindex = "JTToolbarImages";
                                                                                                                                    else
                                                                                                                                        if (s_iconname == "ExcelDocumentNewLarge")
                                                                                                                                            s_typeindex = "JTToolbarImages";
                                                                                                                                        else
                                                                                                                                            if (s_iconname == "PowerPointDocumentNewSmall")
                                                                                                                                                s_typeindex = "JTToolbarImages";
                                                                                                                                            else
                                                                                                                                                if (s_iconname == "PowerPointDocumentNewLarge")
                                                                                                                                                    s_typeindex = "JTToolbarImages";
                                                                                                                                                else
                                                                                                                                                    if (s_iconname == "PDFSmall")
                                                                                                                                                        s_typeindex = "JTToolbarImages";
                                                                                                                                                    else
                                                                                                                                                        if (s_iconname == "PDFLarge")
                                                                                                                                                            s_typeindex = "JTToolbarImages";



                                                                                                                                                        else
                                                                                                                                                            if (s_iconname == "DocumentSmall")
                                                                                                                                                                s_typeindex = "JTToolbarImages";
                                                                                                                                                            else
                                                                                                                                                                if (s_iconname == "DocumentLarge")
                                                                                                                                                                    s_typeindex = "JTToolbarImages";


                                                                                                                                                                else if (s_iconname == "image_mappingLarge")
                                                                                                                                                                    s_typeindex = "JTToolbarImages";
                                                                                                                                                                else if (s_iconname == "image_mappingSmall")
                                                                                                                                                                    s_typeindex = "JTToolbarImages";

            else if (s_iconname == "JT7ImageSmall") s_typeindex = "500";
            else if (s_iconname == "JT7Logo") s_typeindex = "501";
            else if (s_iconname == "NOISLogo") s_typeindex = "502";
            else if (s_iconname == "JTImageDBSmall") s_typeindex = "503";
            else if (s_iconname == "JTImageDBBig") s_typeindex = "504";
            else
                if (s_iconname == "YellowF_big") s_typeindex = "510";
                else
                    if (s_iconname == "ImageF_big") s_typeindex = "511";
                    else
                        if (s_iconname == "ImageSerieF_big") s_typeindex = "512";
                        else
                            if (s_iconname == "BlueF_big") s_typeindex = "515";
                            else
                                if (s_iconname == "YellowF") s_typeindex = "550";
                                else
                                    if (s_iconname == "BlueF") s_typeindex = "551";
                                    else
                                        if (s_iconname == "CyanF") s_typeindex = "552";
                                        else
                                            if (s_iconname == "GreenF") s_typeindex = "553";
                                            else
                                                if (s_iconname == "OrangeF") s_typeindex = "554";
                                                else
                                                    if (s_iconname == "BrownF") s_typeindex = "555";
                                                    else
                                                        if (s_iconname == "RedF") s_typeindex = "556";
                                                        else
                                                            if (s_iconname == "PinkF") s_typeindex = "557";
                                                            else
                                                                if (s_iconname == "GrayF") s_typeindex = "558";


                                                                else
                                                                    if (s_iconname == "YellowFO") s_typeindex = "600";
                                                                    else
                                                                        if (s_iconname == "BlueFO") s_typeindex = "601";
                                                                        else
                                                                            if (s_iconname == "CyanFO") s_typeindex = "602";
                                                                            else
                                                                                if (s_iconname == "GreenFO") s_typeindex = "603";
                                                                                else
                                                                                    if (s_iconname == "OrangeFO") s_typeindex = "604";
                                                                                    else
                                                                                        if (s_iconname == "BrownFO") s_typeindex = "605";
                                                                                        else
                                                                                            if (s_iconname == "RedFO") s_typeindex = "606";
                                                                                            else
                                                                                                if (s_iconname == "PinkFO") s_typeindex = "607";
                                                                                                else
                                                                                                    if (s_iconname == "GrayFO") s_typeindex = "608";


                                                                                                    else
                                                                                                        if (s_iconname == "New") s_typeindex = "650";
                                                                                                        else
                                                                                                            if (s_iconname == "Delete") s_typeindex = "651";
                                                                                                            else
                                                                                                                if (s_iconname == "Save") s_typeindex = "652";
                                                                                                                else
                                                                                                                    if (s_iconname == "Copy") s_typeindex = "653";
                                                                                                                    else
                                                                                                                        if (s_iconname == "Search") s_typeindex = "654";
                                                                                                                        else
                                                                                                                            if (s_iconname == "First") s_typeindex = "655";
                                                                                                                            else
                                                                                                                                if (s_iconname == "Previous") s_typeindex = "656";
                                                                                                                                else
                                                                                                                                    if (s_iconname == "Next") s_typeindex = "657";
                                                                                                                                    else
                                                                                                                                        if (s_iconname == "Last") s_typeindex = "658";
                                                                                                                                        else
                                                                                                                                            if (s_iconname == "SortUp") s_typeindex = "659";
                                                                                                                                            else
                                                                                                                                                if (s_iconname == "SortDown") s_typeindex = "660";
                                                                                                                                                else
                                                                                                                                                    if (s_iconname == "RotateRight") s_typeindex = "661";
                                                                                                                                                    else
                                                                                                                                                        if (s_iconname == "RotateLeft") s_typeindex = "662";
                                                                                                                                                        else
                                                                                                                                                            if (s_iconname == "FullScreen") s_typeindex = "663";
                                                                                                                                                            else
                                                                                                                                                                if (s_iconname == "ZoomIn") s_typeindex = "664";
                                                                                                                                                                else
                                                                                                                                                                    if (s_iconname == "ZoomOut") s_typeindex = "665";
                                                                                                                                                                    else
                                                                                                                                                                        if (s_iconname == "LOV") s_typeindex = "666";
                                                                                                                                                                        else
                                                                                                                                                                            if (s_iconname == "Plan") s_typeindex = "667";
                                                                                                                                                                            else
                                                                                                                                                                                if (s_iconname == "PlanAndEdit") s_typeindex = "667";
                                                                                                                                                                                else
                                                                                                                                                                                    if (s_iconname == "Order") s_typeindex = "668";
                                                                                                                                                                                    else
                                                                                                                                                                                        if (s_iconname == "Postpone") s_typeindex = "669";
                                                                                                                                                                                        else
                                                                                                                                                                                            if (s_iconname == "Print") s_typeindex = "670";
                                                                                                                                                                                            else
                                                                                                                                                                                                if (s_iconname == "Help") s_typeindex = "671";
                                                                                                                                                                                                else
                                                                                                                                                                                                    if (s_iconname == "Utført") s_typeindex = "672";
                                                                                                                                                                                                    else
                                                                                                                                                                                                        if (s_iconname == "Utfort") s_typeindex = "672";
                                                                                                                                                                                                        else
                                                                                                                                                                                                            if (s_iconname == "ExecutedButNeedsFollowUp") s_typeindex = "672f";
                                                                                                                                                                                                            else
                                                                                                                                                                                                                if (s_iconname == "NotExecutedButNeedsFollowUp") s_typeindex = "672fnotexe";
                                                                                                                                                                                                                else
                                                                                                                                                                                                                    if (s_iconname == "Pågående") s_typeindex = "673";
                                                                                                                                                                                                                    else
                                                                                                                                                                                                                        if (s_iconname == "Forfalt") s_typeindex = "674";
                                                                                                                                                                                                                        else
                                                                                                                                                                                                                            if (s_iconname == "Planlagt") s_typeindex = "675";
                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                if (s_iconname == "IkkeUtf") s_typeindex = "676";
                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                    if (s_iconname == "Ordre") s_typeindex = "677";
                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                        if (s_iconname == "ExecuteAndEdit") s_typeindex = "678";
                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                            if (s_iconname == "Execute") s_typeindex = "678";
                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                if (s_iconname == "EMail") s_typeindex = "679";
                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                    if (s_iconname == "WebVisning") s_typeindex = "680";
                                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                                        if (s_iconname == "Kalender") s_typeindex = "681";
                                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                                            if (s_iconname == "DBAccess") s_typeindex = "682";
                                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                                if (s_iconname == "JTImageDBSmallForm") s_typeindex = "683";
                                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                                    if (s_iconname == "CalenderSmall") s_typeindex = "684";
                                                                                                                                                                                                                                                                    else if (s_iconname == "JobPlanSmall") s_typeindex = "685";

                                                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                                                        if (s_iconname == "JPEGFile") s_typeindex = "750";
                                                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                                                            if (s_iconname == "WordDocument") s_typeindex = "751";
                                                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                                                if (s_iconname == "ExcelDocument") s_typeindex = "752";
                                                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                                                    if (s_iconname == "PowerPoint") s_typeindex = "753";
                                                                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                                                                        if (s_iconname == "WebSite") s_typeindex = "754";
                                                                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                                                                            if (s_iconname == "PDFDocument") s_typeindex = "755";
                                                                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                                                                if (s_iconname == "Document") s_typeindex = "756";




                                                                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                                                                    s_typeindex = "";

            // Only the exact string "Image" adds the suffix. GetImage passes "Image" and GetIcon
            // passes "Icon", so each name has an image key and an icon key. For example, "Bold"
            // gives "JTToolbarImages" and then "JTToolbarImages1" for images. "New" gives "650",
            // then "6501". "ExecutedButNeedsFollowUp" gives "672f", then "672f1".
            if (s_imagetype == "Image")
                s_typeindex = s_typeindex + "1";

            // The leading underscore is part of every key, so the dispatch tests in GetImage and
            // GetIcon compare against forms like "_JTToolbarImages1" and "_ISYEResources". For
            // numeric codes, the whole string with its underscore is what the fallback set is
            // asked for. For example, "Save" gives "_6521" as an image and "_652" as an icon.
            return "_" + s_typeindex;

        }

        /// <summary>
        /// Only the constructor sets this to true, after all four managers are assigned, so true
        /// means at least one construction has finished. The setter is public, so outside code can
        /// change the flag without creating any managers; the lookups don't read the flag.
        /// </summary>
        static public bool IsInitialized { get; set; }

        /// <summary>
        /// Its only work is to fill the static managers. Each new instance replaces the four
        /// managers with fresh ones for the same base names, and the static lookups use whichever
        /// were assigned last. Until one instance has been built, those fields are null, and a
        /// lookup reaching GetObject throws NullReferenceException.
        /// </summary>
        public cFDVImageRes()
        {
            // The base name is the embedded resource's full name, minus its ".resources"
            // extension, inside the executing assembly. ResourceManager reads nothing at
            // construction. A missing or misnamed resource set only shows up on the first
            // GetObject call, as MissingManifestResourceException.
            jttreeimages = new System.Resources.ResourceManager("FDVImageRes.JTTreeImages", Assembly.GetExecutingAssembly());
            // Same pattern for the toolbar set, which serves most of the exact names in the
            // comparison chain.
            jttoolbarimages = new System.Resources.ResourceManager("FDVImageRes.JTToolbarImages", Assembly.GetExecutingAssembly());
            // The fallback set, whose entries are keyed by the generated strings rather than by
            // icon names.
            jticonindeximages = new System.Resources.ResourceManager("FDVImageRes.JTIconIndex", Assembly.GetExecutingAssembly());
            // The set for "isye" names, whose entries are keyed by the name with the prefix
            // removed.
            isyeiconindeximages = new System.Resources.ResourceManager("FDVImageRes.ISYEResources", Assembly.GetExecutingAssembly());
            // Assigned last, so if any manager construction above throws, this call does not raise
            // the flag.
            IsInitialized = true;
        }
        /// <summary>
        /// Returns an Image for a name, or null when the chosen resource set has no entry of that
        /// name. It asks for the "Image" key form, picks a manager from the key and fetches the
        /// object. An Icon is returned as a new Bitmap, and anything else is cast to Image. A null
        /// name, or a call before an instance has been constructed, ends in NullReferenceException.
        /// </summary>
        static System.Drawing.Image GetImage(string s_imagename)
        {
            // Passing "Image" makes every key end in "1", which is why the comparisons below test
            // "_JTTreeImages1" and the like rather than the bare group keys.
            string sTypeIndex = IconIndexFromName(s_imagename, "Image");
            // Starts as null, so a lookup that returns nothing leads straight to the null result
            // at the end.
            object o = null;
            // The group keys are checked first. Any other key, including every numeric code and
            // the "_1" made for unknown names, falls to the final else and is used as a resource
            // name in the fallback set.
            if (sTypeIndex == "_JTImage1")
            {
                // Uses the name as passed, not the key.
                o = jtimages.GetObject(s_imagename);
            }
            else if (sTypeIndex == "_JTTreeImages1")
            {
                // Names that start with "tekok" are requested under their full name, prefix
                // included.
                o = jttreeimages.GetObject(s_imagename);
            }
            else if (sTypeIndex == "_JTToolbarImages1")
            {
                // Toolbar names are requested unchanged, so "SaveLarge" is fetched as "SaveLarge"
                // from the toolbar set.
                o = jttoolbarimages.GetObject(s_imagename);
            }
            else if (sTypeIndex == "_ISYEResources1")
            {
                // The name is known to start with "isye", so it has at least four characters and
                // Substring(4) cannot fail. It drops the prefix and adds an underscore, so
                // "isyeLogo" is fetched as "_Logo" and "isye" alone as "_".
                o = isyeiconindeximages.GetObject("_" + s_imagename.Substring(4));
            }
            else
            {
                // Here the key is the resource name. For example, "Copy" gives "_6531", "JPEGFile"
                // gives "_7501", and an unknown name gives "_1", which all share whatever entry
                // the set holds under "_1".
                o = jticonindeximages.GetObject(sTypeIndex);
            }
            // ResourceManager.GetObject returns null when the resource set exists but has no entry
            // of that name, which ends in the null result below.
            if (o != null)
            {
                // Filled by one of the two branches below. Every path either assigns it or throws,
                // so the value returned is never this initial null.
                System.Drawing.Image image = null;
                // Tests the text of the type's full name rather than the type itself.
                // "System.Drawing.Icon" contains "Icon" and "System.Drawing.Bitmap" does not. Any
                // other type whose name contains "Icon" would also take this branch, and the Icon
                // cast would then throw InvalidCastException.
                if (o.GetType().ToString().Contains("Icon"))
                {
                    // An icon does not have the method "Save"..., so it must be converted...
                    image = ((System.Drawing.Icon)o).ToBitmap();


                }
                else
                {
                    // The cast is tried first. If o is not an Image, the InvalidCastException is
                    // caught and the object is retried as an Icon. If it is neither type, the
                    // second cast throws InvalidCastException, and that error leaves GetImage
                    // uncaught.
                    try
                    {
                        // A reference cast, so the caller receives the same object the resource
                        // manager returned.
                        image = ((System.Drawing.Image)o);
                    }
                    catch
                    {
                        // The bare catch swallows any exception from the first cast before trying
                        // the Icon conversion. Icon.ToBitmap creates a new Bitmap, so the caller
                        // gets a fresh object here.
                        image = ((System.Drawing.Icon)o).ToBitmap();
                    }
                }
                // Either the cast object or a Bitmap made from an Icon.
                return image;


            }
            else
            {
                // A name missing from the chosen set reaches the caller as null rather than an
                // exception, so callers must check before use.
                return null;
            }
        }
        /// <summary>
        /// Returns an Icon for a name, using the icon key form without the trailing "1". Unlike
        /// GetImage, it neither checks types nor converts. A stored Bitmap makes the cast throw
        /// InvalidCastException, while a missing entry returns null, since casting null to a
        /// reference type gives null. A null name, or a call before an instance has been
        /// constructed, ends in NullReferenceException.
        /// </summary>
        static System.Drawing.Icon GetIcon(string s_imagename)
        {
            // "Icon" is not "Image", so no "1" is added: "Bold" gives "_JTToolbarImages" and
            // "Delete" gives "_651".
            string sTypeIndex = IconIndexFromName(s_imagename, "Icon");
            // Only three group keys are checked here. Every other key, including every numeric
            // code and the "_" made for unknown names, goes to the fallback set.
            if (sTypeIndex == "_JTTreeImages")
            {
                // Direct cast of whatever the tree set holds under the full name, prefix included.
                return (System.Drawing.Icon)jttreeimages.GetObject(s_imagename);
            }
            else if (sTypeIndex == "_JTToolbarImages")
            {
                // Direct cast of the toolbar entry stored under the unchanged name.
                return (System.Drawing.Icon)jttoolbarimages.GetObject(s_imagename);
            }
            else
                if (sTypeIndex == "_ISYEResources")
                {
                    // Drops the four-character "isye" prefix and asks for the rest without an
                    // underscore, so "isyeLogo" is fetched as "Logo". Because the name starts with
                    // "isye", Substring(4) cannot fail.
                    return (System.Drawing.Icon)isyeiconindeximages.GetObject(s_imagename.Substring(4));
                }

                else
                {
                    // The icon key is itself the resource name: "Save" gives "_652", "PDFDocument"
                    // gives "_755", and an unknown name gives "_".
                    return (System.Drawing.Icon)jticonindeximages.GetObject(sTypeIndex);
                }

        }

        /// <summary>
        /// Public entry point for images. It only delegates, so it shares GetImage's rules:
        /// construct an instance first, pass a non-null name, and expect null when the entry is
        /// missing.
        /// </summary>
        static public System.Drawing.Image GetJTImage(string s_imagename)
        {
            return GetImage(s_imagename);
        }
        /// <summary>
        /// Public entry point for icons. It delegates to GetIcon and keeps its direct-cast
        /// behaviour, so an entry stored as a Bitmap throws InvalidCastException instead of being
        /// converted.
        /// </summary>
        static public System.Drawing.Icon GetJTIcon(string s_imagename)
        {
            return GetIcon(s_imagename);
        }




    }
}
