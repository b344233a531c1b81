namespace Dorvefen.Printing.PSPrinterExtension.Types
{
    /// <summary>
    /// Pause modes by their PauseCombo index; index 2 is the batch mode.
    /// </summary>
    public enum Pause
    {
        PrnPauseNone = 0,
        PrnPausePartial = 1
    }
}
