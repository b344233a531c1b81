namespace Dorvefen.Printing.PSPrinterExtension.Types
{
    /// <summary>
    /// The position of each feature name in PrintPreferenceWindow's featureNames list, which is
    /// also its index in PrintSchemaHelper.Features.
    /// </summary>
    public enum ETicket
    {
        PageOrientation = 0,
        JobJCLPrintSpeed = 2,
        JobJCLSlewSpeed = 3,
        JobJCLIntensity = 4,
        JobJCLTransferType = 5,
        JobJCLGapMarkSense = 6,
        JobJCLMediaHandling = 7,
        JobJCLLabelsPerCut = 8,
        JobJCLFeedShift = 9,
        JobJCLPauseMode = 10,
        JobJCLBatchSize = 11,
        JobJCLMirror = 12,
        JobJCLInvert = 13,
        JobJCLShiftH = 14,
        JobJCLShiftV = 15,
        JobJCLUnits = 16,
        PrnPageCount = 17,   //JobJCLPageCount
        PrnJobCtrl = 18,     //JobJCLJobCtrl
        PrnQuick = 19        //JobJCLQuick
    }
}
