// Resource ids as aapt assigns them to the files under Resources/ (Debian's aapt, with the
// framework's resources from android-framework-res).
namespace RadioModel.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int icon = 0x7f020000;
        }

        public partial class Id
        {
            public const int sliding_tabs = 0x7f050000;
            public const int toolbar = 0x7f050001;
        }

        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }

        public partial class Style
        {
            public const int MainTheme = 0x7f040000;
        }
    }
}
