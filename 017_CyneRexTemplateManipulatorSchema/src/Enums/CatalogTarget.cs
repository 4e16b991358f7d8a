namespace CyneRex.TemplateManipulator.V4
{
    /// <summary>
    /// The product a catalog entry is for: the desktop product, or the droid product with its
    /// emulator and real-phone device subtypes. The other names are the aliases the category files use.
    /// </summary>
    public enum CatalogTarget
    {
        Desktop = 0,
        ZDroid = 1,
        ZDroidEmulator = 2,
        ZDroidRealPhone = 3,

        Zennoposter = Desktop,
        Droid = ZDroid,
        Emulator = ZDroidEmulator,
        RealPhone = ZDroidRealPhone,
        DroidRealPhone = ZDroidRealPhone,
    }

    public static class CatalogTargetExtensions
    {
        /// <summary>The product of a device subtype; a product is its own root.</summary>
        public static CatalogTarget Root(this CatalogTarget target)
        {
            return target == CatalogTarget.ZDroidEmulator || target == CatalogTarget.ZDroidRealPhone
                ? CatalogTarget.ZDroid
                : target;
        }

        /// <summary>
        /// Whether an entry declared for <paramref name="declared"/> belongs to the catalog of
        /// <paramref name="requested"/>: the same target, the requested subtype's product, or
        /// (when a whole product is requested) one of its subtypes.
        /// </summary>
        public static bool Matches(this CatalogTarget declared, CatalogTarget requested)
        {
            return declared == requested || declared == requested.Root() || declared.Root() == requested;
        }
    }
}
