// Stand-in for the commercial DevExpress WinForms suite (DevExpress.LookAndFeel): the skin settings a control
// takes from its own look and feel or, while UseDefaultLookAndFeel is on, from UserLookAndFeel.Default.
using System;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel(null);

        readonly UserLookAndFeel _parent;
        string _skinName = "DevExpress Style";
        LookAndFeelStyle _style = LookAndFeelStyle.Skin;
        bool _useDefault = true;

        public UserLookAndFeel(object owner) { Owner = owner; _parent = owner == null ? null : Default; }
        public object Owner { get; }
        public bool UseDefaultLookAndFeel { get => _parent != null && _useDefault; set => _useDefault = value; }
        public string SkinName
        {
            get => UseDefaultLookAndFeel ? _parent.SkinName : _skinName;
            set { _skinName = value; _useDefault = false; }
        }
        public LookAndFeelStyle Style
        {
            get => UseDefaultLookAndFeel ? _parent.Style : _style;
            set { _style = value; _useDefault = false; }
        }

    }
}
