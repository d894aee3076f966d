namespace Vallavex.Mobile.Droid
{
    /// <summary>
    /// Ids of the resources under Resources/.
    /// </summary>
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f0b0000;
            public const int Toolbar = 0x7f0b0001;
        }
    }
}
