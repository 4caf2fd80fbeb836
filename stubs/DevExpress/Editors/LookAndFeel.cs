// Stand-in for DevExpress LookAndFeel, Skins and UserSkins: look-and-feel and skin settings kept as plain values.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, Style3D = 2, Office2003, Skin }

    /// <summary>The look of a control: a skin name and style, or those of its parent/default.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UserLookAndFeel
    {
        static UserLookAndFeel defaultLookAndFeel;
        string skinName = "DevExpress Style";
        LookAndFeelStyle style = LookAndFeelStyle.Skin;

        public UserLookAndFeel() { }
        public UserLookAndFeel(object owner) { Owner = owner; }

        public static UserLookAndFeel Default { get { return defaultLookAndFeel ?? (defaultLookAndFeel = new UserLookAndFeel { UseDefaultLookAndFeel = false }); } }

        public object Owner { get; }
        public UserLookAndFeel ParentLookAndFeel { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }

        UserLookAndFeel Source { get { return UseDefaultLookAndFeel && this != Default ? (ParentLookAndFeel ?? Default) : null; } }

        public string SkinName { get { return Source?.SkinName ?? skinName; } set { skinName = value; } }
        public LookAndFeelStyle Style { get { return Source?.Style ?? style; } set { style = value; } }
    }

    /// <summary>The component that holds the application's default look and feel.</summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) : this() { container?.Add(this); }
        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }
}

namespace DevExpress.Skins
{
    public static class CommonColors
    {
        public const string DisabledControl = "DisabledControl";
        public const string Highlight = "Highlight";
        public const string Control = "Control";
        public const string ControlText = "ControlText";
        public const string Window = "Window";
        public const string WindowText = "WindowText";
    }

    public class SkinColors
    {
        /// <summary>
        /// Here the colours are fixed system colours whatever the skin, unlike DevExpress, where
        /// GetColor returns the colours the chosen skin defines.
        /// </summary>
        static readonly Dictionary<string, Color> defaults = new Dictionary<string, Color>
        {
            { CommonColors.DisabledControl, SystemColors.Control }, { CommonColors.Highlight, SystemColors.Highlight },
            { CommonColors.Control, SystemColors.Control },
            { CommonColors.ControlText, SystemColors.ControlText }, { CommonColors.Window, SystemColors.Window },
            { CommonColors.WindowText, SystemColors.WindowText },
        };
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>(defaults);

        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.Empty; }
    }

    /// <summary>A skin: its name and named colours (the system colours in the stand-in).</summary>
    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }
        public SkinColors Colors { get; } = new SkinColors();
    }

    public static class CommonSkins
    {
        static readonly Dictionary<string, Skin> skins = new Dictionary<string, Skin>();

        public static Skin GetSkin(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            string name = lookAndFeel?.SkinName ?? "";
            Skin s;
            if (!skins.TryGetValue(name, out s)) skins[name] = s = new Skin(name);
            return s;
        }
    }

    /// <summary>Registers skin assemblies and switches form skinning on (both remembered only).</summary>
    public class SkinManager
    {
        public static SkinManager Default { get; } = new SkinManager();
        /// <summary>
        /// The body is empty, so forms are not skinned; in DevExpress this call turns on skinning
        /// of the title bars and borders of its forms.
        /// </summary>
        public static void EnableFormSkins() { }
        public List<Assembly> Assemblies { get; } = new List<Assembly>();
        public void RegisterAssembly(Assembly asm) { if (asm != null && !Assemblies.Contains(asm)) Assemblies.Add(asm); }
    }
}

namespace DevExpress.UserSkins
{
    /// <summary>The additional skins; registering them is remembered only.</summary>
    public class BonusSkins
    {
        /// <summary>
        /// The body is empty and adds no skins; in DevExpress it registers the bonus skins so that
        /// their names can be used as a skin name.
        /// </summary>
        public static void Register() { }
    }
}

namespace DevExpress.Security.Resources
{
    internal class SecurityResourcesPlaceholder { }
}

namespace DevExpress.Utils.Skins
{
    internal class UtilsSkinsPlaceholder { }
}

namespace DevExpress.Utils.Editors
{
    internal class UtilsEditorsPlaceholder { }
}

namespace DevExpress.Utils.Serializing
{
    internal class SerializingPlaceholder { }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    internal class ViewInfoPlaceholder { }
}

namespace DevExpress.XtraEditors.Popup
{
    internal class PopupPlaceholder { }
}

namespace DevExpress.XtraEditors.Drawing
{
    internal class DrawingPlaceholder { }
}

namespace DevExpress.XtraEditors.Filtering
{
    internal class FilteringPlaceholder { }
}

namespace DevExpress.XtraEditors.Registrator
{
    internal class RegistratorPlaceholder { }
}

namespace DevExpress.XtraWaitForm
{
    internal class WaitFormPlaceholder { }
}

namespace DevExpress.XtraSplashScreen
{
    internal class SplashScreenPlaceholder { }
}
