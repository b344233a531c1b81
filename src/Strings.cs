namespace Dorvefen.Printing.PSPrinterExtension.TaltaFen
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The strings of Strings.resx, for the current UI culture. Written by hand rather than
    /// generated at build, because the markup compiler's first pass compiles the window code
    /// before resources are generated.
    /// </summary>
    internal static class Strings
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Dorvefen.Printing.PSPrinterExtension.Strings", typeof(Strings).Assembly);

        internal static string SelectionConflictsFound
        {
            get { return resourceManager.GetString("SelectionConflictsFound", CultureInfo.CurrentUICulture); }
        }

        internal static string SelectionConflictsTitle
        {
            get { return resourceManager.GetString("SelectionConflictsTitle", CultureInfo.CurrentUICulture); }
        }
    }
}
