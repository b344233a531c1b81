/*
 * Edits a label printer's print ticket in a WPF window and hands the result back to the print
 * system. Initialize reads the ticket's settings by ETicket position from the feature list that a
 * PrintSchemaHelper builds over featureNames. It loads them into combo boxes, check boxes and
 * numeric text boxes, and picks a model number from the queue name for the pictures. Text-box
 * handlers check typed values, the up and down buttons step them, and the nested formatters turn
 * zero-padded integers into fixed-point text in inches or millimetres. OK writes the control
 * values back into the features, validates the ticket asynchronously, asks about conflicts, then
 * commits and completes the request; a close that happens before that cancels the request instead.
 * RawPrinterHelper wraps winspool document calls and sends a chosen firmware file to the queue as
 * one raw document.
 */
namespace Dorvefen.Printing.PSPrinterExtension
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices; 
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Microsoft.Win32;
    using System.Xml.Linq;
    using Dorvefen.Printing.PSPrinterExtension.Helpers;
    using Dorvefen.Printing.PSPrinterExtension.ImageButton;
    using Dorvefen.Printing.PSPrinterExtension.Types;
    using System.Windows.Interop;

    public partial class PrintPreferenceWindow : Window, INotifyPropertyChanged
    {
        #region Properties

        #region Members

        /// <summary>
        /// Kept from Initialize. The close, cancel and commit paths all reach the request, the
        /// parent window and the original ticket through it, so Initialize must run before any of
        /// them.
        /// </summary>
        private PrinterExtensionEventArgs printerExtensionEventArgs;
        /// <summary>
        /// The ticket the controls edit. PrintSchemaHelperSource wraps it for reading and writing
        /// options, OK copies copycount into it, and OK validates it before anything is committed.
        /// </summary>
        private IPrintSchemaTicket displayedPrintTicket;
        /// <summary>
        /// Set once the request has been cancelled or completed. PrintPreferenceWindow_Closing
        /// checks it, so a window closed after Cancel or after a commit does not cancel the request
        /// a second time.
        /// </summary>
        private bool requestCompleted;

        /// <summary>
        /// Taken from the event arguments in Initialize. Its Name selects modelno, and its bidi
        /// responses arrive in OnBidiResponseReceived.
        /// </summary>
        public IPrinterQueue PrinterQueue { get; private set; }

        /// <summary>
        /// Label text set by OnBidiResponseReceived when a status response succeeds, or by
        /// MockInkStatus when ink data comes from the embedded resource.
        /// </summary>
        public string InkStatusTitle { get; private set; }

        /// <summary>
        /// Static, so every instance in the process shares one value. Initialize sets it to 1 to 6
        /// or 11 to 15 from the queue name, and the picture code reads entry modelno minus one of
        /// each 15-entry name array, so model 11 uses entry 10.
        /// </summary>
        public static int modelno { get; set; }   //model number


        //list of strings for fearure table lookup
        private static string[] featureNames = new string[] { "PageOrientation", "PageMediaSize", "JobJCLPrintSpeed", "JobJCLSlewSpeed", "JobJCLIntensity", "JobJCLTransferType", "JobJCLGapMarkSense", "JobJCLMediaHandling", "JobJCLLabelsPerCut", "JobJCLFeedShift", "JobJCLPauseMode", "JobJCLBatchSize", "JobJCLMirror", "JobJCLInvert", "JobJCLShiftH", "JobJCLShiftV", "JobJCLUnits", "JobJCLPageCount", "JobJCLJobCtrl", "JobJCLQuick", "PageResolution" };

        //arrays of image names for the various tabs
        String[] ImageNames = { "t8n04.png", "t8n06.png", "t8n08.png", "t8n04.png", "t8n06.png", "t8n08.png", "t4m.png", "t4m.png", "t2n.png", "t2n.png","t6n04.png", "t6n06.png", "t6n04.png", "t6n06.png", "t6n04.png" };
        /// <summary>
        /// Pictures for the Media tab, read by ShowMedia at modelno minus one; like ImageNames it
        /// has one entry for each model number from 1 to 15.
        /// </summary>
        String[] MediaImageNames = { "t8000-paper.png", "t8000-paper.png", "t8000-paper.png", "t8000-paper.png", "t8000-paper.png", "t8000-paper.png", "t4m-paper.png", "t4m-paper.png", "t2n-paper.png", "t2n-paper.png",  "t6000-paper.png", "t6000-paper.png", "t6000-paper.png", "t6000-paper.png", "t6000-paper.png"  };
        /// <summary>
        /// Pictures for the Advanced tab, read by ShowAdvanced at modelno minus one.
        /// </summary>
        String[] AdvancedImageNames = { "t8000-advanced.png", "t8000-advanced.png", "t8000-advanced.png", "t8000-advanced.png", "t8000-advanced.png", "t8000-advanced.png", "t4m.png", "t4m.png", "t2n.png", "t2n.png", "t8000-advanced.png", "t8000-advanced.png", "t8000-advanced.png", "t8000-advanced.png", "t8000-advanced.png" };


        //array of image names for rotation image
        String[] RotationImageNames = {"rotation0.png", "rotation90.png", "rotation180.png", "rotation270.png", 
                                       "rotation0m.png", "rotation90m.png", "rotation180m.png", "rotation270m.png",
                                       "hf-rotation0.png", "hf-rotation90.png", "hf-rotation180.png", "hf-rotation270.png", 
                                       "hf-rotation0m.png", "hf-rotation90m.png", "hf-rotation180m.png", "hf-rotation270m.png" };
        #endregion



        /// <summary>
        /// Copied from the ticket's JobCopiesAllDocuments in Initialize and written back to the
        /// same property when OK or Verify is pressed.
        /// </summary>
        public uint copycount { get; set; }

        /// <summary>
        /// Labels per cut, kept between 1 and 254 by the text handler and the step buttons. On OK
        /// it is used directly as the option index, so 5 selects Options[5] of JobJCLLabelsPerCut,
        /// but only when MediaHandlingCombo is at index 1.
        /// </summary>
        public int nLabelsPerCut { get; set; }
        /// <summary>
        /// Paper feed shift in hundredths of an inch, from -100 to 100. OK adds 100 to reach the
        /// option index, so -100 selects option 0, 0 selects option 100 and 100 selects option 200.
        /// </summary>
        public int nPaperFeedShift { get; set; }
        /// <summary>
        /// Batch size for pausing, from 1 to 254. On OK it becomes the option index only when
        /// PauseCombo is at neither the no-pause nor the partial-pause index.
        /// </summary>
        public int nBatchSize { get; set; }
        /// <summary>
        /// Print intensity from -15 to 15. OK adds 15 to pick the option, so -15 selects option 0,
        /// 0 selects option 15 and 15 selects option 30.
        /// </summary>
        public int nIntensity { get; set; }
        public int nSFCC { get; set; }

        public int nLabelWidth { get; set; }
        public int nLabelLength { get; set; }
        public int nLabelWidthmm { get; set; }
        public int nLabelLengthmm { get; set; }
        public int nMaxLabelWidth { get; set; }
        public int nMaxLabelLength { get; set; }
        public int nMaxLabelWidthmm { get; set; }
        public int nMaxLabelLengthmm { get; set; }
        /// <summary>
        /// Horizontal shift whose unit follows UnitsCombo: hundredths of an inch at index 0, tenths
        /// of a millimetre otherwise. Initialize and combo_selected convert it whenever the shown
        /// unit changes, and OK converts a millimetre value back to hundredths of an inch before
        /// choosing an option.
        /// </summary>
        public int nxShift { get; set; }
        /// <summary>
        /// Vertical shift, kept in the same unit as nxShift and converted at the same points.
        /// </summary>
        public int nyShift { get; set; }
        /// <summary>
        /// Set true as the last step of Initialize. combo_selected ignores UnitsCombo until then,
        /// so a selection change raised while Initialize fills UnitsCombo does not convert the
        /// shifts that Initialize converts on its own.
        /// </summary>
        public bool bInitialised { get; set; }
        public int bPrnUseDefaults { get; set; }
        /// <summary>
        /// When 1, the text handlers keep their down buttons disabled and combo_selected does not
        /// enable the Labels per cut and Batch pause fields; when 0 those fields follow the media
        /// handling and pause choices.
        /// </summary>
        public int bMediaUseDefaults { get; set; }
        /// <summary>
        /// 1 when Mirror is to be shown checked. Initialize reads it from the JobJCLMirror option
        /// and then remaps it together with bHeadfirstfeed according to the page orientation.
        /// </summary>
        public int bMirror { get; set; }
        /// <summary>
        /// 1 when Headfirstfeed is to be shown checked; read from the JobJCLInvert option and
        /// remapped by orientation in Initialize.
        /// </summary>
        public int bHeadfirstfeed { get; set; }
        public int bSlashZero { get; set; }
        /// <summary>
        /// bPageStatus, bJobStatus and bEarlyJobComplete are 0 when the matching ticket option is
        /// named Default and 1 for any other option name; Initialize sets all three.
        /// </summary>
        public int bPageStatus { get; set; }
        public int bJobStatus { get; set; }
        public int bEarlyJobComplete { get; set; }
        public int bBarcodeChecksum { get; set; }
        public int bRFIDEnableTagLock { get; set; }


        /// <summary>
        /// Relative image path chosen per model in Initialize; every model number Initialize can
        /// pick has a case in that switch.
        /// </summary>
        public string PrinterImagePath { get; set; }


        /// <summary>
        /// Each read builds a new helper over the displayed ticket, so raising PropertyChanged for
        /// this name makes bindings fetch a helper built from the ticket as it is now. Code that
        /// changes several features reads Features once and reuses that list, as Initialize and OK
        /// do.
        /// </summary>
        public PrintSchemaHelper PrintSchemaHelperSource
        {
            get
            {
                return new PrintSchemaHelper(displayedPrintTicket, featureNames);
            }
        }

        /// <summary>
        /// Set only by MockInkStatus, which raises PropertyChanged for this name so bindings pick
        /// up the new helper.
        /// </summary>
        public BidiHelper BidiHelperSource { get; private set; }

        /// <summary>
        /// Raised for PrintSchemaHelperSource after Verify and after a declined conflict, and for
        /// BidiHelperSource in MockInkStatus.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        /// <summary>
        /// Only creates the window's controls. The handlers rely on fields that Initialize sets, so
        /// Initialize has to be called before the window is shown or used.
        /// </summary>
        public PrintPreferenceWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        #region Public methods
        /// <summary>
        /// Loads the ticket into the controls and prepares the window. The order matters: the event
        /// arguments are stored first, the features come from one helper, the shift text is built
        /// only after UnitsCombo has its selection, the pictures need modelno, and bInitialised is
        /// set last.
        /// </summary>
        public void Initialize(PrinterExtensionEventArgs eventArgs)
        {
            // Bindings on the window resolve against this object's public properties.
            DataContext = this;

            this.printerExtensionEventArgs = eventArgs;
            this.PrinterQueue = eventArgs.Queue;
            this.displayedPrintTicket = eventArgs.Ticket;
            // The Title is the queue name, which firmware update passes to OpenPrinter.
            this.Title = eventArgs.Queue.Name;
            // The handler is attached before the query goes out, so it is already in place for any
            // response the query produces.
            PrinterQueue.OnBidiResponseReceived += OnBidiResponseReceived;
            PrinterQueue.SendBidiQuery("\\");

            // A queue whose name matches none of the names below keeps model 1 and its pictures.
            modelno = 1;
            // Each read of PrintSchemaHelperSource builds a new helper, so taking Features once
            // keeps every Options list and SelectedOption below from the same helper. As a result,
            // each combo's SelectedItem is an item of its own ItemsSource.
            List<PrintSchemaFeatureHelper> features = this.PrintSchemaHelperSource.Features;

            // Exact, case-sensitive comparisons against eleven fixed queue names; the first six
            // give models 1 to 6 and the last five give 11 to 15. A queue renamed by the user
            // matches none of them.
            if (PrinterQueue.Name == "Dorvefen T8204 PS/PDF V4")
                modelno = 1;
            else if (PrinterQueue.Name == "Dorvefen T8206 PS/PDF V4")
                modelno = 2;
            else if (PrinterQueue.Name == "Dorvefen T8208 PS/PDF V4")
                modelno = 3;
            else if (PrinterQueue.Name == "Dorvefen T8304 PS/PDF V4")
                modelno = 4;
            else if (PrinterQueue.Name == "Dorvefen T8306 PS/PDF V4")
                modelno = 5;
            else if (PrinterQueue.Name == "Dorvefen T8308 PS/PDF V4")
                modelno = 6;
            else if (PrinterQueue.Name == "Dorvefen T6204 PS/PDF V4")
                modelno = 11;
            else if (PrinterQueue.Name == "Dorvefen T6206 PS/PDF V4")
                modelno = 12;
            else if (PrinterQueue.Name == "Dorvefen T6304 PS/PDF V4")
                modelno = 13;
            else if (PrinterQueue.Name == "Dorvefen T6306 PS/PDF V4")
                modelno = 14;
            else if (PrinterQueue.Name == "Dorvefen T6604 PS/PDF V4")
                modelno = 15;

            // The copy count is a plain ticket property rather than one of the features, so it is
            // read directly from the ticket.
            copycount = displayedPrintTicket.JobCopiesAllDocuments;
            // Numeric settings are parsed from the selected option's DisplayName, so that name has
            // to be a plain integer such as 12 or -3; Convert.ToInt32 throws FormatException for
            // anything else.
            nBatchSize = Convert.ToInt32(features.ElementAt((int)ETicket.JobJCLBatchSize).SelectedOption.DisplayName.ToString());
            nLabelsPerCut = Convert.ToInt32(features.ElementAt((int)ETicket.JobJCLLabelsPerCut).SelectedOption.DisplayName.ToString());
            nPaperFeedShift = Convert.ToInt32(features.ElementAt((int)ETicket.JobJCLFeedShift).SelectedOption.DisplayName.ToString());
            nIntensity = Convert.ToInt32(features.ElementAt((int)ETicket.JobJCLIntensity).SelectedOption.DisplayName.ToString());
            // Shifts are read as hundredths of an inch; the millimetre case is converted further
            // down, once UnitsCombo has its selection.
            nxShift = Convert.ToInt32(features.ElementAt((int)ETicket.JobJCLShiftH).SelectedOption.DisplayName.ToString());
            nyShift = Convert.ToInt32(features.ElementAt((int)ETicket.JobJCLShiftV).SelectedOption.DisplayName.ToString());
            // Only an option named _1 counts as on; any other option name gives 0.
            if(features.ElementAt((int)ETicket.JobJCLMirror).SelectedOption.Name.ToString() == "_1")
                bMirror = 1;
            else
                bMirror = 0;

            if(features.ElementAt((int)ETicket.JobJCLInvert).SelectedOption.Name.ToString() == "_1")
                bHeadfirstfeed = 1;
            else
                bHeadfirstfeed = 0;

            //Set invert based on current bMirror/bHeadFirstFeed
            switch (features.ElementAt((int)ETicket.PageOrientation).SelectedOption.Name.ToString())
            {
                // For Landscape the new Mirror is Mirror XOR Head first feed and Head first feed
                // is inverted: (1,1) gives (0,0), (0,0) gives (0,1), (1,0) gives (1,1) and (0,1)
                // gives (1,0).
                case "Landscape":
                    if ((bMirror > 0) && (bHeadfirstfeed > 0))
                    {
                        bMirror = 0;
                        bHeadfirstfeed = 0;
                    }
                    else if ((bMirror == 0) && (bHeadfirstfeed == 0))
                    {
                        bMirror = 0;
                        bHeadfirstfeed = 1;
                    }
                    else if ((bMirror == 1) && (bHeadfirstfeed == 0))
                    {
                        bMirror = 1;
                        bHeadfirstfeed = 1;
                    }
                    else if ((bMirror == 0) && (bHeadfirstfeed == 1))
                    {
                        bMirror = 1;
                        bHeadfirstfeed = 0;
                    }
                    break;
                // For every other orientation Head first feed is kept and Mirror flips only when
                // Head first feed is set: (1,1) gives (0,1), (0,1) gives (1,1), and (1,0) and
                // (0,0) stay as they are.
                default:
                    if ((bMirror > 0) && (bHeadfirstfeed > 0))
                    {
                        bMirror = 0;
                        bHeadfirstfeed = 1;
                    }
                    else if ((bMirror == 0) && (bHeadfirstfeed > 0))
                    {
                        bMirror = 1;
                        bHeadfirstfeed = 1;
                    }
                    break;
            }
            // The check boxes show the remapped values; the ticket's own options are not touched
            // here and change only when OK writes them back.
            Mirror.IsChecked = (bMirror == 1);
            Headfirstfeed.IsChecked = (bHeadfirstfeed == 1);

            // These three flags read their ETicket positions and compare only the option name, so
            // any option other than Default counts as on.
            if (features.ElementAt((int)ETicket.PrnPageCount).SelectedOption.Name.ToString() == "Default")
            {
                bPageStatus = 0;
            }
            else
            {
                bPageStatus = 1;
            }

            if (features.ElementAt((int)ETicket.PrnJobCtrl).SelectedOption.Name.ToString() == "Default")
            {
                bJobStatus = 0;
            }
            else
            {
                bJobStatus = 1;
            }

            if (features.ElementAt((int)ETicket.PrnQuick).SelectedOption.Name.ToString() == "Default")
            {
                bEarlyJobComplete = 0;
            }
            else
            {
                bEarlyJobComplete = 1;
            }


            // UnitsCombo gets its selection before the shift text is built further down, because
            // that code reads UnitsCombo.SelectedIndex to choose between inches and millimetres.
            UnitsCombo.ItemsSource = features.ElementAt((int)ETicket.JobJCLUnits).Options;
            UnitsCombo.SelectedItem = features.ElementAt((int)ETicket.JobJCLUnits).SelectedOption;

            PrintSpeedCombo.ItemsSource = features.ElementAt((int)ETicket.JobJCLPrintSpeed).Options;
            PrintSpeedCombo.SelectedItem = features.ElementAt((int)ETicket.JobJCLPrintSpeed).SelectedOption;

            SlewSpeedCombo.ItemsSource = features.ElementAt((int)ETicket.JobJCLSlewSpeed).Options;
            SlewSpeedCombo.SelectedItem = features.ElementAt((int)ETicket.JobJCLSlewSpeed).SelectedOption;

            TransferTypeCombo.ItemsSource = features.ElementAt((int)ETicket.JobJCLTransferType).Options;
            TransferTypeCombo.SelectedItem = features.ElementAt((int)ETicket.JobJCLTransferType).SelectedOption;

            MediaHandlingCombo.ItemsSource = features.ElementAt((int)ETicket.JobJCLMediaHandling).Options;
            MediaHandlingCombo.SelectedItem = features.ElementAt((int)ETicket.JobJCLMediaHandling).SelectedOption;

            GapMarkCombo.ItemsSource = features.ElementAt((int)ETicket.JobJCLGapMarkSense).Options;
            GapMarkCombo.SelectedItem = features.ElementAt((int)ETicket.JobJCLGapMarkSense).SelectedOption;

            PauseCombo.ItemsSource = features.ElementAt((int)ETicket.JobJCLPauseMode).Options;
            PauseCombo.SelectedItem = features.ElementAt((int)ETicket.JobJCLPauseMode).SelectedOption;

            // The option order of OrientationCombo matters elsewhere: SetMirrorRotationImage adds
            // its SelectedIndex to the rotation picture index, and OK treats index 1 apart from
            // the others.
            OrientationCombo.ItemsSource = features.ElementAt((int)ETicket.PageOrientation).Options;
            OrientationCombo.SelectedItem = features.ElementAt((int)ETicket.PageOrientation).SelectedOption;

            // NumberFormatter returns any argument shorter than four characters unchanged, so an
            // intensity such as -15 or 7 is shown exactly as it was read.
            String s = String.Format("{0}", nIntensity);
            Intensity.Text = String.Format(new NumberFormatter(), "{0:P}", s);

            // D4 pads to four digits before NumberFormatterinch01 inserts the point: 25 becomes
            // 0025 and then 0.25in, 100 becomes 0100 and then 1.00in, and -25 becomes -0025 and
            // then -0.25in.
            s = String.Format("{0:D4}", nPaperFeedShift);
            PaperFeedShift.Text = String.Format(new NumberFormatterinch01(), "{0:P}in", s);

            // A batch size of 0 in the ticket is shown as 1, the lowest value the text handler
            // accepts.
            if (nBatchSize == 0)
            {
                s = String.Format("{0}", 1);
            }
            else
            {
                s = String.Format("{0}", nBatchSize);
            }
            BatchPause.Text = String.Format(new NumberFormatter(), "{0:P}", s);

            // Labels per cut of 0 is likewise shown as 1.
            if (nLabelsPerCut == 0)
            {
                s = String.Format("{0}", 1);
            }
            else
            {
                s = String.Format("{0}", nLabelsPerCut);
            }
            LabelsPerCut.Text = String.Format(new NumberFormatter(), "{0:P}", s);

            // Index 1 shows the shifts in millimetres. The stored hundredths of an inch are turned
            // into tenths of a millimetre first, which OK reads back, so 50 shows as "12.7mm".
            if (UnitsCombo.SelectedIndex == 1)
            {
                nxShift = (int)inchtomm(nxShift);
                nyShift = (int)inchtomm(nyShift);
                s = String.Format("{0:D4}", nxShift);
                xShift.Text = String.Format(new NumberFormattermm(), "{0:P}mm", s);
                s = String.Format("{0:D4}", nyShift);
                yShift.Text = String.Format(new NumberFormattermm(), "{0:P}mm", s);
            }
            else
            {
                // Inch display: 50 hundredths is padded to 0050 and shown as 0.50in.
                s = String.Format("{0:D4}", nxShift);
                xShift.Text = String.Format(new NumberFormatterinch01(), "{0:P}in", s);
                s = String.Format("{0:D4}", nyShift);
                yShift.Text = String.Format(new NumberFormatterinch01(), "{0:P}in", s);
            }

            // Icon names for the window and PrintButton, one for each model number from 1 to 15,
            // read at modelno minus one.
            String[] ImageNames_rfid = { "t8204.png", "t8206.png", "t8208.png", "t8204.png", "t8206.png", "t8208.png", "btnt4m.png", "btnt4m.png", "btnt2n.png", "btnt2n.png", "t6204.png", "t6206.png", "t6204.png", "t6206.png", "t6204.png" };
            // Sets PrinterImagePath for the models Initialize can choose; models 4 to 6 share the
            // pictures of 1 to 3, 13 and 15 share model 11's, and 14 shares model 12's.
            switch (modelno) {
                case 1:
                case 4:
                    PrinterImagePath = "Images\\t8n04.png";
                    break;
                case 2:
                case 5:
                    PrinterImagePath = "Images\\t8n06.png";
                    break;
                case 3:
                case 6:
                    PrinterImagePath = "Images\\t8n08.png";
                    break;
                case 11:
                case 13:
                case 15:
                    PrinterImagePath = "Images\\t6n04.png";
                    break;
                case 12:
                case 14:
                    PrinterImagePath = "Images\\t6n06.png";
                    break;
                default:
                    break;
            }

            // A pack URI of the application form resolves the icon as a resource of the
            // application's assembly rather than as a loose file.
            Uri iconUri = new Uri("pack://application:,,,/Images/" + ImageNames_rfid[modelno - 1], UriKind.RelativeOrAbsolute);
            this.Icon = BitmapFrame.Create(iconUri);

            {
                // The logo starts with the printer tab's picture, the same one ShowPrinter loads.
                BitmapImage myBitmapImage = new BitmapImage();
                myBitmapImage.BeginInit();
                myBitmapImage.UriSource = new Uri("Images\\" + ImageNames[modelno - 1], UriKind.Relative);
                myBitmapImage.EndInit();
                logo.Source = myBitmapImage;
            }

            {
                // PrinterPic always gets the same fixed image, whatever the model.
                BitmapImage printpic = new BitmapImage();
                printpic.BeginInit();
                printpic.UriSource = new Uri("Images\\dorvefen logo.png", UriKind.Relative);
                printpic.EndInit();
                PrinterPic.Source = printpic;
            }

            // PrintButton shows the same per-model picture as the window icon.
            PrintButton.IconImageUri = "Images\\" + ImageNames_rfid[modelno - 1];

            bInitialised = true;    //Prevent Ouput selection changed unnecessary items
        }
        #endregion

        #region Event Handlers

       

        private void TextBox1_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }



        /// <summary>
        /// Shows only the printer pane and puts the model's printer picture in the logo. ImagePane
        /// was hidden just above, so the visibility test always selects the second margin, 8 on
        /// each side and 52 at the top.
        /// </summary>
        private void ShowPrinter()
        {
            PrinterPane.Visibility = Visibility.Visible;
            MediaPane.Visibility = Visibility.Hidden;
            ImagePane.Visibility = Visibility.Hidden;
            AdvancedPane.Visibility = Visibility.Hidden;

            BitmapImage myBitmapImage = new BitmapImage();
            myBitmapImage.BeginInit();
            myBitmapImage.UriSource = new Uri("Images\\" + ImageNames[modelno - 1], UriKind.Relative);
            myBitmapImage.EndInit();

            Thickness tmpthick1 = new Thickness(0, 0, 0, 0);                
            Thickness tmpthick2 = new Thickness(8, 52, 8, 0);    
            if (ImagePane.Visibility == Visibility.Visible)
                logo.Margin = tmpthick1;
            else
                logo.Margin = tmpthick2;
            logo.Height = 300;
            logo.Source = myBitmapImage;
        }

        /// <summary>
        /// Same steps as ShowPrinter, but shows the media pane and the model's picture from
        /// MediaImageNames.
        /// </summary>
        private void ShowMedia()
        {
            PrinterPane.Visibility = Visibility.Hidden;
            MediaPane.Visibility = Visibility.Visible;
            ImagePane.Visibility = Visibility.Hidden;
            AdvancedPane.Visibility = Visibility.Hidden;

            BitmapImage myBitmapImage = new BitmapImage();
            myBitmapImage.BeginInit();
            myBitmapImage.UriSource = new Uri("Images\\" + MediaImageNames[modelno - 1], UriKind.Relative);
            myBitmapImage.EndInit();

            Thickness tmpthick1 = new Thickness(0, 0, 0, 0);
            Thickness tmpthick2 = new Thickness(8, 52, 8, 0);
            if (ImagePane.Visibility == Visibility.Visible)
                logo.Margin = tmpthick1;
            else
                logo.Margin = tmpthick2;
            logo.Height = 300;
            logo.Source = myBitmapImage;
        }

        /// <summary>
        /// Shows the image pane. Because ImagePane is now visible, the logo gets the smaller top
        /// margin of 24 and a height of 320, and SetMirrorRotationImage supplies the picture.
        /// </summary>
        private void ShowImage()
        {
            PrinterPane.Visibility = Visibility.Hidden;
            MediaPane.Visibility = Visibility.Hidden;
            ImagePane.Visibility = Visibility.Visible;
            AdvancedPane.Visibility = Visibility.Hidden;
            Thickness tmpthick1 = new Thickness(8, 24, 8, 0);
            Thickness tmpthick2 = new Thickness(8, 52, 8, 0);
            if (ImagePane.Visibility == Visibility.Visible)
                logo.Margin = tmpthick1;
            else
                logo.Margin = tmpthick2;
            logo.Height = 320;
            SetMirrorRotationImage();
        }

        /// <summary>
        /// Same steps as ShowPrinter for the advanced pane, using AdvancedImageNames.
        /// </summary>
        private void ShowAdvanced()
        {
            PrinterPane.Visibility = Visibility.Hidden;
            MediaPane.Visibility = Visibility.Hidden;
            ImagePane.Visibility = Visibility.Hidden;
            AdvancedPane.Visibility = Visibility.Visible;

            BitmapImage myBitmapImage = new BitmapImage();
            myBitmapImage.BeginInit();
            myBitmapImage.UriSource = new Uri("Images\\" + AdvancedImageNames[modelno - 1], UriKind.Relative);
            myBitmapImage.EndInit();

            Thickness tmpthick1 = new Thickness(0, 0, 0, 0);
            Thickness tmpthick2 = new Thickness(8, 52, 8, 0);
            if (ImagePane.Visibility == Visibility.Visible)
                logo.Margin = tmpthick1;
            else
                logo.Margin = tmpthick2;
            logo.Height = 300;
            logo.Source = myBitmapImage;
        }

        /// <summary>
        /// Hides three panes and shows a fixed picture but leaves ImagePane as it was, so the
        /// margin test depends on whether the image pane was showing beforehand.
        /// </summary>
        private void ShowTTF()
        {
            PrinterPane.Visibility = Visibility.Hidden;
            MediaPane.Visibility = Visibility.Hidden;
            AdvancedPane.Visibility = Visibility.Hidden;

            BitmapImage myBitmapImage = new BitmapImage();
            myBitmapImage.BeginInit();
            myBitmapImage.UriSource = new Uri("Images\\ttf.png", UriKind.Relative);
            myBitmapImage.EndInit();

            Thickness tmpthick1 = new Thickness(0, 0, 0, 0);
            Thickness tmpthick2 = new Thickness(8, 52, 8, 0);
            if (ImagePane.Visibility == Visibility.Visible)
                logo.Margin = tmpthick1;
            else
                logo.Margin = tmpthick2;
            logo.Height = 300;
            logo.Source = myBitmapImage;
        }

        /// <summary>
        /// Runs on every close. Bringing the parent forward first keeps the calling application's
        /// window in front once this one is gone.
        /// </summary>
        private void PrintPreferenceWindow_Closing(object sender, EventArgs e)
        {
            // The window might be of focus and so it might appear behind the parent window. set the focus back to the parent before closing.
            WindowHelper.SetForegroundWindow(printerExtensionEventArgs.WindowParent);

            // A window closed without OK or Cancel, for example from its title bar, still has an
            // open request; cancelling here still gives the print system an answer in that case.
            if (!this.requestCompleted)
            {
                printerExtensionEventArgs.Request.Cancel(1, "The user cancelled the operation.");
                this.requestCompleted = true;
            }
        }

        

        /// <summary>
        /// Switches panes by the clicked button's Name, so each name here must match a button's
        /// Name exactly; a button with any other name does nothing.
        /// </summary>
        private void DynamicButton_Click(object sender, RoutedEventArgs e)
        {
            DynamicImageButton b = (DynamicImageButton)sender;
            switch(b.Name)
            {
                case "PrintButton":
                    ShowPrinter();
                    break;
                case "MediaButton":
                    ShowMedia();
                    break;
                case "ImageButton":
                    ShowImage();
                    break;
                case "AdvancedButton":
                    ShowAdvanced();
                    break;
                
                default:
                    break;
            }
        }

        

        /// <summary>
        /// Checks that every character is a digit, then keeps the count between 1 and 254 and sets
        /// the down button. A non-digit shows a message and puts 1 back into LabelsPerCut before
        /// the number is parsed.
        /// </summary>
        private void LabelsPerCut_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            int res, i;

            // IndexOfAny with a count of one tests only the character at position i, giving -1
            // when that character is not in pnumeric.
            for (i = 0; i < textbox.Text.Length; i++)
            {
                res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                if (res == -1)
                {
                    MessageBox.Show("Invalid entry");
                    LabelsPerCut.Text = "1";
                    break;
                }
            }

            //Check if end of string has been reached
            if (textbox.Text.Length == 0)
                return;
            
            // An out-of-range entry is replaced in the text by the nearer limit, so 0 becomes 1
            // and 300 becomes 254, while nLabelsPerCut keeps the parsed number until the text is
            // parsed again.
            nLabelsPerCut = Convert.ToInt32(LabelsPerCut.Text);
            if (nLabelsPerCut < 1)
            {
                MessageBox.Show("Entry out of range");
                LabelsPerCut.Text = "1";
            }
            else if (nLabelsPerCut > 254)
            {
                MessageBox.Show("Entry out of range");
                LabelsPerCut.Text = "254";
            }
            else
                ;
            SolidColorBrush greyBrush = new SolidColorBrush();
            greyBrush.Color = Colors.Silver;
            SolidColorBrush activeBrush = new SolidColorBrush();
            activeBrush.Color = Colors.Black;

            // The down button is greyed at 1, because IncreaseDecreaseLabelsPerCut will not go
            // below 1, and whenever media defaults are on.
            if (nLabelsPerCut < 2 || bMediaUseDefaults == 1)
            {
                labelspercutdown.IsEnabled = false;
                labelspercutdown.Foreground = greyBrush;
            }
            else
            {
                labelspercutdown.IsEnabled = true;
                labelspercutdown.Foreground = activeBrush;
            }
        }

        

        /// <summary>
        /// Steps labels per cut by one within 1 to 254 and rewrites the text. Empty text is simply
        /// set to 1 without a step.
        /// </summary>
        private void IncreaseDecreaseLabelsPerCut(bool bIncrease)
        {
            if (LabelsPerCut.Text.Length == 0)
            {
                nLabelsPerCut = 1;

                LabelsPerCut.Text = "1";
                return;
            }

            // The step starts from whatever the box shows, so a value the user typed becomes the
            // base for the increase or decrease.
            nLabelsPerCut = Convert.ToInt32(LabelsPerCut.Text);

            if(bIncrease == true)
            {
                if (nLabelsPerCut < 254)
                    nLabelsPerCut++;
                else
                    ;
            }
            else
            {
                if (nLabelsPerCut > 1)
                    nLabelsPerCut--;
                else
                    ;
            }
            // 254 has three digits, so every value in range passes the length check untouched and
            // NumberFormatter returns it unchanged.
            String s = String.Format("{0}", nLabelsPerCut);
            if (s.Length > 3)
            {
                s = s.Substring(0, 3);
            }

            String trunc = String.Format(new NumberFormatter(), "{0:P}", s);
            LabelsPerCut.Text = trunc;
        }

        /// <summary>
        /// Turns tenths of a millimetre into hundredths of an inch by dividing by 2.54. Rounding
        /// works on the magnitude and adds 0.5 before truncating, so halves round away from zero:
        /// 127 gives 50, 254 gives 100 and -127 gives -50.
        /// </summary>
        long mmtoinch(long lval1)
        {
            float fval1;
            long lroundedval;
            bool bneg = false;
            if (lval1 < 0)
            {
                bneg = true;
                lval1 = -lval1;
            }
            fval1 = lval1 / 2.54F;
            lroundedval = ((long)(fval1 + 0.5F));
            if (bneg == true)
            {
                lroundedval = -lroundedval;
            }

            return (lroundedval);

        }

        /// <summary>
        /// Turns hundredths of an inch into tenths of a millimetre by multiplying by 2.54, with the
        /// same rounding as mmtoinch: 50 gives 127, 100 gives 254, 1 gives 3 and -50 gives -127.
        /// </summary>
        long inchtomm(long lval1)
        {
            float fval1;
            long lroundedval;
            bool bneg = false;
            if (lval1 < 0)
            {
                bneg = true;
                lval1 = -lval1;
            }
            fval1 = lval1 * 2.54F;
            lroundedval = ((long)(fval1 + 0.5F));
            if (bneg == true)
            {
                lroundedval = -lroundedval;
            }

            return (lroundedval);

        }

        private void labelspercutup_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseLabelsPerCut(true);
            
        }

        private void labelspercutdown_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseLabelsPerCut(false);
        }

        /// <summary>
        /// Checks the feed shift text and parses it into hundredths of an inch. Allowed characters
        /// are digits, the point, the minus sign and the letters of in; any other character shows a
        /// message and resets the text to 0.00in.
        /// </summary>
        private void PaperFeedShift_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', 'i', 'n', '-' };
            int res, i;

            for (i = 0; i < textbox.Text.Length; i++)
            {
                res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                if (res == -1)
                {
                    MessageBox.Show("Invalid entry");
                    PaperFeedShift.Text = "0.00in";
                    return;
                }
            }

            //Check if end of string has been reached
            if (textbox.Text.Length == 0)
                return;
            
            // The number is the text before the first i. Text starting with i is left alone, and
            // text without an i that starts with a minus returns before parsing, so a partly typed
            // negative number such as -0.2 is not checked yet.
            int ipos = PaperFeedShift.Text.IndexOf("i");
            int ineg = PaperFeedShift.Text.IndexOf("-");
            String str1;
            if (ipos > 0)
            {
                str1 = String.Format("{0}", PaperFeedShift.Text.Substring(0, ipos));
            }
            else if (ipos == 0)
            {
                return;
            }
            else
            {
                if (ineg == 0)
                {
                    return;
                }
                str1 = String.Format("{0}", PaperFeedShift.Text);
            }

            // The point is removed and the fraction padded or cut to two digits: 0.25 gives 025
            // and so 25, 1.5 gives 150, and 0.255 gives 25 because only two decimals are kept.
            int ipossd = str1.IndexOf(".");
            String str2;

            if (ipossd >= 0)
            {
                if (str1.Length == ipossd + 1)
                {
                    str2 = String.Format("{0}", str1.Substring(0, ipossd));
                }
                else if (str1.Length == ipossd + 2)
                {
                    str2 = String.Format("{0}{1}0", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                }
                else
                {
                    str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 2));
                }
                nPaperFeedShift = Convert.ToInt32(str2);
            }
            else
            {
                // Without a point the digits are taken as hundredths, so 25 means 0.25in. Text
                // that does not parse becomes 200, which the range test below then rejects.
                try
                {
                    nPaperFeedShift = Convert.ToInt32(str1);
                }
                catch
                {
                    nPaperFeedShift = 200;
                }
            }


            // Values from -1.00in to 1.00in are accepted here; anything outside resets the box to
            // 0.00in.
            if (nPaperFeedShift > 100 || nPaperFeedShift < -100)
            {
                MessageBox.Show("Entry out of range");
                PaperFeedShift.Text = "0.00in";
            }
            else
                ;
            SolidColorBrush greyBrush = new SolidColorBrush();
            greyBrush.Color = Colors.Silver;
            SolidColorBrush activeBrush = new SolidColorBrush();
            activeBrush.Color = Colors.Black;

            // A value still below -100, or media defaults being on, greys out the down button.
            if (nPaperFeedShift < -100 || bMediaUseDefaults == 1)
            {
                paperfeedshiftdown.IsEnabled = false;
                paperfeedshiftdown.Foreground = greyBrush;
            }
            else
            {
                paperfeedshiftdown.IsEnabled = true;
                paperfeedshiftdown.Foreground = activeBrush;
            }
        }

        /// <summary>
        /// Steps the feed shift by one hundredth of an inch within -100 to 100 and rewrites the
        /// text. It parses the text the same way as the change handler, with a separate path for a
        /// leading minus.
        /// </summary>
        private void IncreaseDecreasePaperFeedShift(bool bIncrease)
        {
            int ipos = PaperFeedShift.Text.IndexOf("i");
            int ineg = PaperFeedShift.Text.IndexOf("-");
            String str1;
            if (ipos > 0)
            {
                str1 = String.Format("{0}", PaperFeedShift.Text.Substring(0, ipos));
            }
            else if (ipos == 0)
            {
                return;
            }
            else
            {
                str1 = String.Format("{0}", PaperFeedShift.Text);
            }

            // Empty text or a lone minus resets to 0.00in instead of stepping.
            if (str1.Length == 0 || str1 == "-")
            {
                nPaperFeedShift = 0;
                PaperFeedShift.Text = "0.00in";
                return;
            }

            int ipossd = str1.IndexOf(".");
            String str2;

            if (ipossd >= 0)
            {
                // With a leading minus only the single digit after the sign is kept as the whole
                // part: -0.25 gives -025, -0.5 gives -050 and -1.00 gives -100.
                if (ineg == 0)
                {
                    try
                    {
                        if (str1.Length == ipossd + 2)
                        {
                            str2 = String.Format("-{0}{1}0", str1.Substring(1, 1), str1.Substring(ipossd + 1, 1));
                        }
                        else
                        {
                            str2 = String.Format("-{0}{1}", str1.Substring(1, 1), str1.Substring(ipossd + 1, 2));
                        }
                    }
                    catch
                    {
                        str2 = "0";
                    }

                }
                else
                {
                    try
                    {
                        if (str1.Length == ipossd + 1)
                        {
                            str2 = String.Format("{0}", str1.Substring(0, ipossd));
                        }
                        else if (str1.Length == ipossd + 2)
                        {
                            str2 = String.Format("{0}{1}0", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                        }
                        else
                        {
                            str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 2));
                        }
                    }
                    catch (System.FormatException)
                    {
                        str2 = "0";
                    }
                }
                nPaperFeedShift = Convert.ToInt32(str2);
            }
            else
            {
                nPaperFeedShift = Convert.ToInt32(str1);
            }


            // Stepping clamps at the limits, so 100 stays 100 on an increase and -100 stays -100
            // on a decrease.
            if (bIncrease == true)
            {
                if (nPaperFeedShift < 100)
                {
                    nPaperFeedShift++;
                }
                else
                    nPaperFeedShift = 100;
            }
            else
            {
                if (nPaperFeedShift > -100)
                {
                    nPaperFeedShift--;
                }
                else
                    nPaperFeedShift = -100;
            }

            // D4 gives four digits plus any sign, so -100 becomes -0100 and 100 becomes 0100; the
            // clamp above keeps both within the lengths the truncation allows, and -0100 is then
            // shown as -1.00in.
            String s1 = String.Format("{0:D4}", nPaperFeedShift);
            if (nPaperFeedShift < 0)
            {
                if (s1.Length > 5)
                {
                    s1 = s1.Substring(0, 5);
                }
            }
            else
            {
                if (s1.Length > 4)
                {
                    s1 = s1.Substring(0, 4);
                }
            }
            String trunc = String.Format(new NumberFormatterinch01(), "{0:P}in", s1);
            PaperFeedShift.Text = trunc;

        }

        private void paperfeedshiftup_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreasePaperFeedShift(true);
        }

        private void paperfeedshiftdown_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreasePaperFeedShift(false);
        }

        /// <summary>
        /// Steps the batch size within 1 to 254 in the same way IncreaseDecreaseLabelsPerCut steps
        /// labels per cut, with empty text set to 1.
        /// </summary>
        private void IncreaseDecreaseBatchPause(bool bIncrease)
        {
            if(BatchPause.Text.Length==0)
            {
                nBatchSize = 1;

                BatchPause.Text = "1";
                return;
            }

            nBatchSize=Convert.ToInt32(BatchPause.Text);

            if(bIncrease==true)
            {
                if (nBatchSize < 254)
                    nBatchSize++;
                else
                    ;
            }
            else
            {
                if (nBatchSize > 1)
                    nBatchSize--;
                else
                    ;
            }
            String s = String.Format("{0}", nBatchSize);
            if (s.Length > 3)
            {
                s = s.Substring(0, 3);
            }

            String trunc = String.Format(new NumberFormatter(), "{0:P}", s);
            BatchPause.Text = trunc;
        }

        /// <summary>
        /// Validates the batch size like LabelsPerCut_SelectionChanged, except that a non-digit
        /// puts 0 into BatchPause before the range check runs.
        /// </summary>
        private void BatchPause_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            int res, i;

            for (i = 0; i < textbox.Text.Length; i++)
            {
                res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                if (res == -1)
                {
                    MessageBox.Show("Invalid entry");
                    BatchPause.Text = "0";
                    break;
                }
            }

            //Check if end of string has been reached
            if (textbox.Text.Length == 0)
                return;
            
            // Out-of-range entries become the nearer limit in the text: 0 becomes 1 and 999
            // becomes 254, while nBatchSize keeps the parsed number.
            nBatchSize = Convert.ToInt32(BatchPause.Text);
            if (nBatchSize < 1)
            {
                MessageBox.Show("Entry out of range");
                BatchPause.Text = "1";
            }
            else if (nBatchSize > 254)
            {
                MessageBox.Show("Entry out of range");
                BatchPause.Text = "254";
            }
            else
                ;
            SolidColorBrush greyBrush = new SolidColorBrush();
            greyBrush.Color = Colors.Silver;
            SolidColorBrush activeBrush = new SolidColorBrush();
            activeBrush.Color = Colors.Black;

            // Greyed at 1, the lowest value the decrease step allows, and whenever media defaults
            // are on.
            if (nBatchSize < 2 || bMediaUseDefaults ==1)
            {
                batchpausedown.IsEnabled = false;
                batchpausedown.Foreground = greyBrush;
            }
            else
            {
                batchpausedown.IsEnabled = true;
                batchpausedown.Foreground = activeBrush;
            }

        }

        private void batchpauseup_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseBatchPause(true);
        }

        private void batchpausedown_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseBatchPause(false);
        }

        /// <summary>
        /// Parses the horizontal shift in whichever unit UnitsCombo shows. Index 0 reads "N.NNin"
        /// into hundredths of an inch with a limit of ±100; otherwise it reads "N.Nmm" into tenths
        /// of a millimetre with a limit of ±254. Both limits equal 1 inch.
        /// </summary>
        private void xShift_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            bool bInches = false;

            // UnitsCombo index 0 means inches; any other index, including -1 when nothing is
            // selected, takes the millimetre path.
            if(UnitsCombo.SelectedIndex==0)
            {
                bInches = true;
            }

            if (bInches == true)
            {

                char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', 'i', 'n', '-' };
                int res, i;

                for (i = 0; i < textbox.Text.Length; i++)
                {
                    res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                    if (res == -1)
                    {
                        MessageBox.Show("Invalid entry");
                        xShift.Text = "0.00in";
                        return;
                    }
                }

                //Check if end of string has been reached
                if (textbox.Text.Length == 0)
                    return;
                
                // Only the part before the first i is a number; a leading i, or a leading minus
                // with no i typed yet, returns without changing nxShift.
                int ipos = xShift.Text.IndexOf("i");
                int ineg = xShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", xShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    if (ineg == 0)
                    {
                        return;
                    }
                    str1 = String.Format("{0}", xShift.Text);
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                // The inch text is parsed like the feed shift: 0.50 gives 050 and so 50
                // hundredths.
                if (ipossd >= 0)
                {
                    if (str1.Length == ipossd + 1)
                    {
                        str2 = String.Format("{0}", str1.Substring(0, ipossd));
                    }
                    else if (str1.Length == ipossd + 2)
                    {
                        str2 = String.Format("{0}{1}0", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                    }
                    else
                    {
                        str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 2));
                    }
                    nxShift = Convert.ToInt32(str2);
                }
                else
                {
                    try
                    {
                        nxShift = Convert.ToInt32(str1);
                    }
                    catch
                    {
                        // Unparsable text becomes 200, which the limit of 100 below rejects.
                        nxShift = 200;
                    }
                }


                if (nxShift > 100 || nxShift < -100)
                {
                    MessageBox.Show("Entry out of range");
                    xShift.Text = "0.00in";
                }
                else
                    ;
                SolidColorBrush greyBrush = new SolidColorBrush();
                greyBrush.Color = Colors.Silver;
                SolidColorBrush activeBrush = new SolidColorBrush();
                activeBrush.Color = Colors.Black;

                // A shift still below -100, or media defaults being on, greys out the down button.
                if (nxShift < -100 || bMediaUseDefaults == 1)
                {
                    xshiftdown.IsEnabled = false;
                    xshiftdown.Foreground = greyBrush;
                }
                else
                {
                    xshiftdown.IsEnabled = true;
                    xshiftdown.Foreground = activeBrush;
                }
            }
            else
            {

                // The millimetre path accepts digits, the point, the minus sign and m.
                char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', 'm', 'm', '-' };
                int res, i;

                for (i = 0; i < textbox.Text.Length; i++)
                {
                    res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                    if (res == -1)
                    {
                        MessageBox.Show("Invalid entry");
                        xShift.Text = "0.0mm";
                        return;
                    }
                }

                //Check if end of string has been reached
                if (textbox.Text.Length == 0)
                    return;
                
                // The number is the text before the first m, with the same early returns as the
                // inch path.
                int ipos = xShift.Text.IndexOf("m");
                int ineg = xShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", xShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    if (ineg == 0)
                    {
                        return;
                    }
                    str1 = String.Format("{0}", xShift.Text);
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                // One decimal is kept: 12.7 gives 127, and 12.75 also gives 127 because only the
                // first decimal digit is read.
                if (ipossd >= 0)
                {
                    if (str1.Length == ipossd + 1)
                    {
                        str2 = String.Format("{0}", str1.Substring(0, ipossd));
                    }
                    else if (str1.Length == ipossd + 2)
                    {
                        str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                    }
                    else
                    {
                        str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                    }
                    // A leading point keeps just its digit, so .5 gives 5 tenths, which is 0.5mm.
                    if (ipossd == 0)
                    {
                        str2 = str1.Substring(1, 1);
                    }

                    nxShift = Convert.ToInt32(str2);
                }
                else
                {
                    try
                    {
                        nxShift = Convert.ToInt32(str1);
                    }
                    catch
                    {
                        // Unparsable text becomes 800, outside the ±254 limit, so the text below
                        // resets to 0.0mm.
                        nxShift = 800;
                    }
                }


                // Values from -25.4mm to 25.4mm are accepted, the same 1 inch as the inch limit.
                if (nxShift > 254 || nxShift < -254)
                {
                    MessageBox.Show("Entry out of range");
                    xShift.Text = "0.0mm";
                }
                else
                    ;
                SolidColorBrush greyBrush = new SolidColorBrush();
                greyBrush.Color = Colors.Silver;
                SolidColorBrush activeBrush = new SolidColorBrush();
                activeBrush.Color = Colors.Black;

                if (nxShift < -254 || bMediaUseDefaults == 1)
                {
                    xshiftdown.IsEnabled = false;
                    xshiftdown.Foreground = greyBrush;
                }
                else
                {
                    xshiftdown.IsEnabled = true;
                    xshiftdown.Foreground = activeBrush;
                }

            }
        }

        /// <summary>
        /// Steps the horizontal shift by one unit of whatever UnitsCombo shows, one hundredth of an
        /// inch or one tenth of a millimetre, clamps it and rewrites the text in that unit.
        /// </summary>
        private void IncreaseDecreasexShift(bool bIncrease)
        {
            bool bInches = false;

            if(UnitsCombo.SelectedIndex==0)
            { bInches = true; }

            if (bInches == true)
            {
                int ipos = xShift.Text.IndexOf("i");
                int ineg = xShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", xShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    str1 = String.Format("{0}", xShift.Text);
                }

                // As for the feed shift, nothing to parse means a reset to zero instead of a step.
                if (str1.Length == 0 || str1 == "-")
                {
                    nxShift = 0;
                    xShift.Text = "0.00in";
                    return;
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                if (ipossd >= 0)
                {
                    // A leading minus keeps one whole digit, so -0.75 gives -075 and so -75.
                    if (ineg == 0)
                    {
                        try
                        {
                            if (str1.Length == ipossd + 2)
                            {
                                str2 = String.Format("-{0}{1}0", str1.Substring(1, 1), str1.Substring(ipossd + 1, 1));
                            }
                            else
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, 1), str1.Substring(ipossd + 1, 2));
                            }
                        }
                        catch
                        {
                            str2 = "0";
                        }

                    }
                    else
                    {
                        try
                        {
                            if (str1.Length == ipossd + 1)
                            {
                                str2 = String.Format("{0}", str1.Substring(0, ipossd));
                            }
                            else if (str1.Length == ipossd + 2)
                            {
                                str2 = String.Format("{0}{1}0", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                            }
                            else
                            {
                                str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 2));
                            }
                        }
                        catch (System.FormatException)
                        {
                            str2 = "0";
                        }
                    }
                    nxShift = Convert.ToInt32(str2);
                }
                else
                {
                    nxShift = Convert.ToInt32(str1);
                }


                if (bIncrease == true)
                {
                    if (nxShift < 100)
                    {
                        nxShift++;
                    }
                    else
                        nxShift = 100;
                }
                else
                {
                    if (nxShift > -100)
                    {
                        nxShift--;
                    }
                    else
                        nxShift = -100;
                }

                // -100 is written as -0100 and shown as -1.00in; 7 is written as 0007 and shown as
                // 0.07in.
                String s2 = String.Format("{0:D4}", nxShift);
                if (nxShift < 0)
                {
                    if (s2.Length > 5)
                    {
                        s2 = s2.Substring(0, 5);
                    }
                }
                else
                {
                    if (s2.Length > 4)
                    {
                        s2 = s2.Substring(0, 4);
                    }
                }
                String trunc2 = String.Format(new NumberFormatterinch01(), "{0:P}in", s2);
                xShift.Text = trunc2;

            }
            else
            {
                int ipos = xShift.Text.IndexOf("m");
                int ineg = xShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", xShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    str1 = String.Format("{0}", xShift.Text);
                }

                // Empty text or a lone minus resets the millimetre shift to 0.0mm instead of
                // stepping.
                if (str1.Length == 0 || str1 == "-")
                {
                    nxShift = 0;
                    xShift.Text = "0.0mm";
                    return;
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                // Millimetre text keeps one decimal, so "12.7" becomes "127". A leading minus
                // keeps the whole part too, so "-12.7" becomes "-127".
                if (ipossd >= 0)
                {
                    if (ineg == 0)
                    {
                        try
                        {
                            if (str1.Length == ipossd + 2)
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, ipossd - 1), str1.Substring(ipossd + 1, 1));
                            }
                            else if (str1.Length == ipossd + 3)
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, ipossd - 1), str1.Substring(ipossd + 1, 2));
                            }
                            else
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, ipossd - 1), str1.Substring(ipossd + 1, 1));
                            }
                        }
                        catch
                        {
                            str2 = "0";
                        }
                    }
                    else
                    {
                        try
                        {
                            // Without a minus one decimal is kept, so 12.7 gives 127, and text
                            // ending in a point gives the whole part alone.
                            if (str1.Length == ipossd + 1)
                            {
                                str2 = String.Format("{0}", str1.Substring(0, ipossd));
                            }
                            else
                            {
                                str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                            }
                        }
                        catch (System.FormatException)
                        {
                            str2 = "0";
                        }
                    }
                    nxShift = Convert.ToInt32(str2);
                }
                else
                {
                    nxShift = Convert.ToInt32(str1);
                }


                // The millimetre limits are ±254 tenths, the same inch as the ±100 hundredths of
                // the inch path.
                if (bIncrease == true)
                {
                    if (nxShift < 254)
                    {
                        nxShift++;
                    }
                    else
                        nxShift = 254;
                }
                else
                {
                    if (nxShift > -254)
                    {
                        nxShift--;
                    }
                    else
                        nxShift = -254;
                }

                // 254 is written as 0254 and shown by NumberFormattermm as 25.4mm; -5 is written
                // as -0005 and shown as -0.5mm.
                String s2 = String.Format("{0:D4}", nxShift);
                if (nxShift < 0)
                {
                    if (s2.Length > 5)
                    {
                        s2 = s2.Substring(0, 5);
                    }
                }
                else
                {
                    if (s2.Length > 4)
                    {
                        s2 = s2.Substring(0, 4);
                    }
                }
                String trunc2 = String.Format(new NumberFormattermm(), "{0:P}mm", s2);
                xShift.Text = trunc2;

            }
        }

        private void xshiftup_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreasexShift(true);
        }

        private void xshiftdown_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreasexShift(false);
        }

        /// <summary>
        /// Same steps as IncreaseDecreasexShift, applied to the vertical shift box and nyShift.
        /// </summary>
        private void IncreaseDecreaseyShift(bool bIncrease)
        {
            bool bInches = false;

            if (UnitsCombo.SelectedIndex == 0)
            { bInches = true; }

            if (bInches == true)
            {
                int ipos = yShift.Text.IndexOf("i");
                int ineg = yShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", yShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    str1 = String.Format("{0}", yShift.Text);
                }

                if (str1.Length == 0 || str1 == "-")
                {
                    nyShift = 0;
                    yShift.Text = "0.00in";
                    return;
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                if (ipossd >= 0)
                {
                    if (ineg == 0)
                    {
                        try
                        {
                            if (str1.Length == ipossd + 2)
                            {
                                str2 = String.Format("-{0}{1}0", str1.Substring(1, 1), str1.Substring(ipossd + 1, 1));
                            }
                            else
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, 1), str1.Substring(ipossd + 1, 2));
                            }
                        }
                        catch
                        {
                            str2 = "0";
                        }

                    }
                    else
                    {
                        try
                        {
                            if (str1.Length == ipossd + 1)
                            {
                                str2 = String.Format("{0}", str1.Substring(0, ipossd));
                            }
                            else if (str1.Length == ipossd + 2)
                            {
                                str2 = String.Format("{0}{1}0", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                            }
                            else
                            {
                                str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 2));
                            }
                        }
                        catch (System.FormatException)
                        {
                            str2 = "0";
                        }
                    }
                    nyShift = Convert.ToInt32(str2);
                }
                else
                {
                    nyShift = Convert.ToInt32(str1);
                }


                if (bIncrease == true)
                {
                    if (nyShift < 100)
                    {
                        nyShift++;
                    }
                    else
                        nyShift = 100;
                }
                else
                {
                    if (nyShift > -100)
                    {
                        nyShift--;
                    }
                    else
                        nyShift = -100;
                }

                String s2 = String.Format("{0:D4}", nyShift);
                if (nyShift < 0)
                {
                    if (s2.Length > 5)
                    {
                        s2 = s2.Substring(0, 5);
                    }
                }
                else
                {
                    if (s2.Length > 4)
                    {
                        s2 = s2.Substring(0, 4);
                    }
                }
                String trunc2 = String.Format(new NumberFormatterinch01(), "{0:P}in", s2);
                yShift.Text = trunc2;

            }
            else
            {
                int ipos = yShift.Text.IndexOf("m");
                int ineg = yShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", yShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    str1 = String.Format("{0}", yShift.Text);
                }

                if (str1.Length == 0 || str1 == "-")
                {
                    nyShift = 0;
                    yShift.Text = "0.0mm";
                    return;
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                if (ipossd >= 0)
                {
                    if (ineg == 0)
                    {
                        try
                        {
                            if (str1.Length == ipossd + 2)
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, ipossd - 1), str1.Substring(ipossd + 1, 1));
                            }
                            else if (str1.Length == ipossd + 3)
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, ipossd - 1), str1.Substring(ipossd + 1, 2));
                            }
                            else
                            {
                                str2 = String.Format("-{0}{1}", str1.Substring(1, ipossd - 1), str1.Substring(ipossd + 1, 1));
                            }
                        }
                        catch
                        {
                            str2 = "0";
                        }
                    }
                    else
                    {
                        try
                        {
                            if (str1.Length == ipossd + 1)
                            {
                                str2 = String.Format("{0}", str1.Substring(0, ipossd));
                            }
                            else
                            {
                                str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                            }
                        }
                        catch (System.FormatException)
                        {
                            str2 = "0";
                        }
                    }
                    nyShift = Convert.ToInt32(str2);
                }
                else
                {
                    nyShift = Convert.ToInt32(str1);
                }


                if (bIncrease == true)
                {
                    if (nyShift < 254)
                    {
                        nyShift++;
                    }
                    else
                        nyShift = 254;
                }
                else
                {
                    if (nyShift > -254)
                    {
                        nyShift--;
                    }
                    else
                        nyShift = -254;
                }

                String s2 = String.Format("{0:D4}", nyShift);
                if (nyShift < 0)
                {
                    if (s2.Length > 5)
                    {
                        s2 = s2.Substring(0, 5);
                    }
                }
                else
                {
                    if (s2.Length > 4)
                    {
                        s2 = s2.Substring(0, 4);
                    }
                }
                String trunc2 = String.Format(new NumberFormattermm(), "{0:P}mm", s2);
                yShift.Text = trunc2;

            }
        }

        /// <summary>
        /// Same checks as xShift_SelectionChanged, applied to the vertical shift box: ±100
        /// hundredths of an inch, or ±254 tenths of a millimetre when UnitsCombo is not at index 0.
        /// </summary>
        private void yShift_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            bool bInches = false;

            if (UnitsCombo.SelectedIndex == 0)
            {
                bInches = true;
            }

            if (bInches == true)
            {

                char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', 'i', 'n', '-' };
                int res, i;

                for (i = 0; i < textbox.Text.Length; i++)
                {
                    res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                    if (res == -1)
                    {
                        MessageBox.Show("Invalid entry");
                        yShift.Text = "0.00in";
                        return;
                    }
                }

                //Check if end of string has been reached
                if (textbox.Text.Length == 0)
                    return;
               

                int ipos = yShift.Text.IndexOf("i");
                int ineg = yShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", yShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    if (ineg == 0)
                    {
                        return;
                    }
                    str1 = String.Format("{0}", yShift.Text);
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                if (ipossd >= 0)
                {
                    if (str1.Length == ipossd + 1)
                    {
                        str2 = String.Format("{0}", str1.Substring(0, ipossd));
                    }
                    else if (str1.Length == ipossd + 2)
                    {
                        str2 = String.Format("{0}{1}0", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                    }
                    else
                    {
                        str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 2));
                    }
                    nyShift = Convert.ToInt32(str2);
                }
                else
                {
                    try
                    {
                        nyShift = Convert.ToInt32(str1);
                    }
                    catch
                    {
                        nyShift = 200;
                    }
                }


                if (nyShift > 100 || nyShift < -100)
                {
                    MessageBox.Show("Entry out of range");
                    yShift.Text = "0.00in";
                }
                else
                    ;
                SolidColorBrush greyBrush = new SolidColorBrush();
                greyBrush.Color = Colors.Silver;
                SolidColorBrush activeBrush = new SolidColorBrush();
                activeBrush.Color = Colors.Black;

                if (nyShift < -100 || bMediaUseDefaults == 1)
                {
                    yshiftdown.IsEnabled = false;
                    yshiftdown.Foreground = greyBrush;
                }
                else
                {
                    yshiftdown.IsEnabled = true;
                    yshiftdown.Foreground = activeBrush;
                }
            }
            else
            {

                char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '.', 'm', 'm', '-' };
                int res, i;

                for (i = 0; i < textbox.Text.Length; i++)
                {
                    res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                    if (res == -1)
                    {
                        MessageBox.Show("Invalid entry");
                        yShift.Text = "0.0mm";
                        return;
                    }
                }

                //Check if end of string has been reached
                if (textbox.Text.Length == 0)
                    return;
                
                int ipos = yShift.Text.IndexOf("m");
                int ineg = yShift.Text.IndexOf("-");
                String str1;
                if (ipos > 0)
                {
                    str1 = String.Format("{0}", yShift.Text.Substring(0, ipos));
                }
                else if (ipos == 0)
                {
                    return;
                }
                else
                {
                    if (ineg == 0)
                    {
                        return;
                    }
                    str1 = String.Format("{0}", yShift.Text);
                }

                int ipossd = str1.IndexOf(".");
                String str2;

                if (ipossd >= 0)
                {
                    if (str1.Length == ipossd + 1)
                    {
                        str2 = String.Format("{0}", str1.Substring(0, ipossd));
                    }
                    else if (str1.Length == ipossd + 2)
                    {
                        str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                    }
                    else
                    {
                        str2 = String.Format("{0}{1}", str1.Substring(0, ipossd), str1.Substring(ipossd + 1, 1));
                    }
                    if (ipossd == 0)
                    {
                        str2 = str1.Substring(1, 1);
                    }

                    nyShift = Convert.ToInt32(str2);
                }
                else
                {
                    try
                    {
                        nyShift = Convert.ToInt32(str1);
                    }
                    catch
                    {
                        nyShift = 800;
                    }
                }


                if (nyShift > 254 || nyShift < -254)
                {
                    MessageBox.Show("Entry out of range");
                    yShift.Text = "0.0mm";
                }
                else
                    ;
                SolidColorBrush greyBrush = new SolidColorBrush();
                greyBrush.Color = Colors.Silver;
                SolidColorBrush activeBrush = new SolidColorBrush();
                activeBrush.Color = Colors.Black;

                if (nyShift < -254 || bMediaUseDefaults == 1)
                {
                    yshiftdown.IsEnabled = false;
                    yshiftdown.Foreground = greyBrush;
                }
                else
                {
                    yshiftdown.IsEnabled = true;
                    yshiftdown.Foreground = activeBrush;
                }

            }
        }

        private void yshiftup_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseyShift(true);
        }

        private void yshiftdown_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseyShift(false);
        }

        /// <summary>
        /// Picks one of the 16 rotation pictures: add 8 when Head first feed is unchecked, add 4
        /// when Mirror is checked, then add the orientation index. Checked Head first feed, checked
        /// Mirror and orientation 1 give 0 + 4 + 1 = 5, the rotation90m picture.
        /// </summary>
        private void SetMirrorRotationImage() {
            int rotationIndex = 0;
            if (Headfirstfeed.IsChecked == false)
                rotationIndex = 8;
            if (Mirror.IsChecked == true)
                rotationIndex += 4;
            // OrientationCombo must have a selection from 0 to 3 for the sum to stay inside its
            // group of four entries.
            rotationIndex += OrientationCombo.SelectedIndex;
            BitmapImage myBitmapImage = new BitmapImage();
            myBitmapImage.BeginInit();
            myBitmapImage.UriSource = new Uri("Images\\" + RotationImageNames[rotationIndex], UriKind.Relative);
            myBitmapImage.EndInit();
            logo.Source = myBitmapImage;
        }

        /// <summary>
        /// Greys out and disables the print speed, slew speed and intensity controls when bDisable
        /// is true, and enables them in black otherwise.
        /// </summary>
        private void EnableDisablePrintItems(bool bDisable)
        {
            SolidColorBrush greyBrush = new SolidColorBrush();
            greyBrush.Color = Colors.Silver;
            SolidColorBrush activeBrush = new SolidColorBrush();
            activeBrush.Color = Colors.Black;

            if(bDisable == true)
            {
                PrintSpeedText.IsEnabled = false;
                PrintSpeedText.Foreground = greyBrush;
                PrintSpeedCombo.IsEnabled = false;
                PrintSpeedCombo.Foreground = greyBrush;
                SlewSpeedText.IsEnabled = false;
                SlewSpeedText.Foreground = greyBrush;
                SlewSpeedCombo.IsEnabled = false;
                SlewSpeedCombo.Foreground = greyBrush;
                IntensityText.IsEnabled = false;
                IntensityText.Foreground = greyBrush;
                Intensity.IsEnabled = false;
                Intensity.Foreground = greyBrush;
                intensityup.IsEnabled = false;
                intensityup.Foreground = greyBrush;
                intensitydown.IsEnabled = false;
                intensitydown.Foreground = greyBrush;
            }
            else
            {
                PrintSpeedText.IsEnabled = true;
                PrintSpeedText.Foreground = activeBrush;
                PrintSpeedCombo.IsEnabled = true;
                PrintSpeedCombo.Foreground = activeBrush;
                SlewSpeedText.IsEnabled = true;
                SlewSpeedText.Foreground = activeBrush;
                SlewSpeedCombo.IsEnabled = true;
                SlewSpeedCombo.Foreground = activeBrush;
                IntensityText.IsEnabled = true;
                IntensityText.Foreground = activeBrush;
                Intensity.IsEnabled = true;
                Intensity.Foreground = activeBrush;
                intensityup.IsEnabled = true;
                intensityup.Foreground = activeBrush;
                intensitydown.IsEnabled = true;
                intensitydown.Foreground = activeBrush;
            }
        }

        /// <summary>
        /// Disables every media control when bDisable is true. Otherwise it enables them all, then
        /// disables again what the current choices do not use: Labels per cut unless
        /// MediaHandlingCombo is at index 1, and Batch pause unless PauseCombo is at index 2.
        /// </summary>
        private void EnableDisableMediaItems(bool bDisable)
        {
            SolidColorBrush greyBrush = new SolidColorBrush();
            greyBrush.Color = Colors.Silver;

            SolidColorBrush activeBrush = new SolidColorBrush();
            activeBrush.Color = Colors.Black;

            if (bDisable == true)
            {
                TransferTypeText.IsEnabled = false;
                TransferTypeText.Foreground = greyBrush;
                TransferTypeCombo.IsEnabled = false;
                TransferTypeCombo.Foreground = greyBrush;
                GapMarkSensingText.IsEnabled = false;
                GapMarkSensingText.Foreground = greyBrush;
                GapMarkCombo.IsEnabled = false;
                GapMarkCombo.Foreground = greyBrush;
                MediaHandlingText.IsEnabled = false;
                MediaHandlingText.Foreground = greyBrush;
                MediaHandlingCombo.IsEnabled = false;
                MediaHandlingCombo.Foreground = greyBrush;
                LabelsPerCutText.IsEnabled = false;
                LabelsPerCutText.Foreground = greyBrush;
                LabelsPerCut.IsEnabled = false;
                LabelsPerCut.Foreground = greyBrush;
                labelspercutup.IsEnabled = false;
                labelspercutup.Foreground = greyBrush;
                labelspercutdown.IsEnabled = false;
                labelspercutdown.Foreground = greyBrush;
                PaperFeedShiftText.IsEnabled = false;
                PaperFeedShiftText.Foreground = greyBrush;
                PaperFeedShift.IsEnabled = false;
                PaperFeedShift.Foreground = greyBrush;
                paperfeedshiftup.IsEnabled = false;
                paperfeedshiftup.Foreground = greyBrush;
                paperfeedshiftdown.IsEnabled = false;
                paperfeedshiftdown.Foreground = greyBrush;
                PauseText.IsEnabled = false;
                PauseText.Foreground = greyBrush;
                PauseCombo.IsEnabled = false;
                PauseCombo.Foreground = greyBrush;
                BatchPauseText.IsEnabled = false;
                BatchPauseText.Foreground = greyBrush;
                BatchPause.IsEnabled = false;
                BatchPause.Foreground = greyBrush;
                batchpauseup.IsEnabled = false;
                batchpauseup.Foreground = greyBrush;
                batchpausedown.IsEnabled = false;
                batchpausedown.Foreground = greyBrush;
            }
            else
            {
                TransferTypeText.IsEnabled = true;
                TransferTypeText.Foreground = activeBrush;
                TransferTypeCombo.IsEnabled = true;
                TransferTypeCombo.Foreground = activeBrush;
                GapMarkSensingText.IsEnabled = true;
                GapMarkSensingText.Foreground = activeBrush;
                GapMarkCombo.IsEnabled = true;
                GapMarkCombo.Foreground = activeBrush;
                MediaHandlingText.IsEnabled = true;
                MediaHandlingText.Foreground = activeBrush;
                MediaHandlingCombo.IsEnabled = true;
                MediaHandlingCombo.Foreground = activeBrush;
                LabelsPerCutText.IsEnabled = true;
                LabelsPerCutText.Foreground = activeBrush;
                LabelsPerCut.IsEnabled = true;
                LabelsPerCut.Foreground = activeBrush;
                labelspercutup.IsEnabled = true;
                labelspercutup.Foreground = activeBrush;

                // The down button is enabled only above 1, the lower limit of the step.
                if (nLabelsPerCut > 1)
                {
                    labelspercutdown.IsEnabled = true;
                    labelspercutdown.Foreground = activeBrush;
                }
                PaperFeedShiftText.IsEnabled = true;
                PaperFeedShiftText.Foreground = activeBrush;
                PaperFeedShift.IsEnabled = true;
                PaperFeedShift.Foreground = activeBrush;
                paperfeedshiftup.IsEnabled = true;
                paperfeedshiftup.Foreground = activeBrush;
                paperfeedshiftdown.IsEnabled = true;
                paperfeedshiftdown.Foreground = activeBrush;
                PauseText.IsEnabled = true;
                PauseText.Foreground = activeBrush;
                PauseCombo.IsEnabled = true;
                PauseCombo.Foreground = activeBrush;
                BatchPauseText.IsEnabled = true;
                BatchPauseText.Foreground = activeBrush;
                BatchPause.IsEnabled = true;
                BatchPause.Foreground = activeBrush;
                batchpauseup.IsEnabled = true;
                batchpauseup.Foreground = activeBrush;
                batchpausedown.IsEnabled = true;
                batchpausedown.Foreground = activeBrush;
                // Applies the same index rules as combo_selected, so turning defaults off does not
                // leave enabled the fields the current choices have no use for.
                int index = MediaHandlingCombo.SelectedIndex;
                if (index != 1)
                {
                    LabelsPerCutText.IsEnabled = false;
                    LabelsPerCutText.Foreground = greyBrush;
                    LabelsPerCut.IsEnabled = false;
                    LabelsPerCut.Foreground = greyBrush;
                    labelspercutup.IsEnabled = false;
                    labelspercutup.Foreground = greyBrush;
                    labelspercutdown.IsEnabled = false;
                    labelspercutdown.Foreground = greyBrush;
                }
                else
                {
                    if (bMediaUseDefaults == 0)
                    {
                        LabelsPerCutText.IsEnabled = true;
                        LabelsPerCutText.Foreground = activeBrush;
                        LabelsPerCut.IsEnabled = true;
                        LabelsPerCut.Foreground = activeBrush;
                        labelspercutup.IsEnabled = true;
                        labelspercutup.Foreground = activeBrush;
                        if (nLabelsPerCut > 1)
                        {
                            labelspercutdown.IsEnabled = true;
                            labelspercutdown.Foreground = activeBrush;
                        }
                    }
                }

                index = PauseCombo.SelectedIndex;
                // Batch pause applies only to pause mode index 2.
                if (index != 2)
                {
                    BatchPauseText.IsEnabled = false;
                    BatchPauseText.Foreground = greyBrush;
                    BatchPause.IsEnabled = false;
                    BatchPause.Foreground = greyBrush;
                    batchpauseup.IsEnabled = false;
                    batchpauseup.Foreground = greyBrush;
                    batchpausedown.IsEnabled = false;
                    batchpausedown.Foreground = greyBrush;

                }
                else
                {
                    BatchPauseText.IsEnabled = true;
                    BatchPauseText.Foreground = activeBrush;
                    BatchPause.IsEnabled = true;
                    BatchPause.Foreground = activeBrush;
                    batchpauseup.IsEnabled = true;
                    batchpauseup.Foreground = activeBrush;
                    batchpausedown.IsEnabled = true;
                    batchpausedown.Foreground = activeBrush;
                }
            }
        }

        /// <summary>
        /// Routes check box clicks by Name: Mirror and Headfirstfeed redraw the rotation picture,
        /// and the two defaults boxes disable or enable their group of controls.
        /// </summary>
        private void Checkbox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = (CheckBox)sender;
            switch(checkbox.Name)
            {
                case "Mirror":
                    SetMirrorRotationImage();
                    break;
                case "Headfirstfeed":
                    SetMirrorRotationImage();
                    break;
                case "PrintUseDefaults":
                    if (checkbox.IsChecked == true)
                    {
                        EnableDisablePrintItems(true);
                    }
                    else
                    {
                        EnableDisablePrintItems(false);
                    }
                    break;
                case "MediaUseDefaults":
                    if (checkbox.IsChecked == true)
                    {
                        EnableDisableMediaItems(true);
                    }
                    else
                    {
                        EnableDisableMediaItems(false);
                    }

                    break;
                default:
                    break;
            }
        
        }

        /// <summary>
        /// Handles a selection in one of the combos by Name; combos not listed here are ignored.
        /// </summary>
        private void combo_selected(object sender, RoutedEventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            SolidColorBrush greyBrush = new SolidColorBrush();
            greyBrush.Color = Colors.Silver;

            SolidColorBrush activeBrush = new SolidColorBrush();
            activeBrush.Color = Colors.Black;

            String trunc;

            switch (cb.Name)
            {
                case "UnitsCombo":
                    if (bInitialised == false)
                        return;
                    
                    if (UnitsCombo.SelectedIndex == 1)
                    {
                        // nxShift and nyShift are turned into the other unit along with the text,
                        // so OK reads them in the unit shown. For example, 50 (0.50in) becomes
                        // inchtomm 127, D4 "0127", shown as "12.7mm". Switching back, 127 becomes
                        // mmtoinch 50, shown as "0.50in".
                        nxShift = (int)inchtomm(nxShift);
                        nyShift = (int)inchtomm(nyShift);
                        trunc = String.Format("{0:D4}", nxShift);
                        xShift.Text = String.Format(new NumberFormattermm(), "{0:P}mm", trunc);

                        trunc = String.Format("{0:D4}", nyShift);
                        yShift.Text = String.Format(new NumberFormattermm(), "{0:P}mm", trunc);
                    }
                    else
                    {
                        nxShift = (int)mmtoinch(nxShift);
                        nyShift = (int)mmtoinch(nyShift);
                        trunc = String.Format("{0:D4}", nxShift);
                        xShift.Text = String.Format(new NumberFormatterinch01(), "{0:P}in", trunc);
                        trunc = String.Format("{0:D4}", nyShift);
                        yShift.Text = String.Format(new NumberFormatterinch01(), "{0:P}in", trunc);
                    }
                    break;
                case "OrientationCombo":
                    // The logo shows the rotation picture only while the image pane is visible, so
                    // the other panes keep their own picture.
                    if ( ImagePane.Visibility == Visibility.Hidden )
                        break;

                    SetMirrorRotationImage();
                    break;
                // Media handling index 1 uses labels per cut; any other index greys out that
                // group. With media defaults on, index 1 leaves the group as it is.
                case "MediaHandlingCombo":
                    int index = cb.SelectedIndex;
                    if(index != 1)
                    {
                        LabelsPerCutText.IsEnabled = false;
                        LabelsPerCutText.Foreground = greyBrush;
                        LabelsPerCut.IsEnabled = false;
                        LabelsPerCut.Foreground = greyBrush;
                        labelspercutup.IsEnabled = false;
                        labelspercutup.Foreground = greyBrush;
                        labelspercutdown.IsEnabled = false;
                        labelspercutdown.Foreground = greyBrush;
                    }
                    else
                    {
                        if (bMediaUseDefaults == 0)
                        {
                            LabelsPerCutText.IsEnabled = true;
                            LabelsPerCutText.Foreground = activeBrush;
                            LabelsPerCut.IsEnabled = true;
                            LabelsPerCut.Foreground = activeBrush;
                            labelspercutup.IsEnabled = true;
                            labelspercutup.Foreground = activeBrush;
                            // The down button is enabled only when there is room to go below 1.
                            if (nLabelsPerCut > 1)
                            {
                                labelspercutdown.IsEnabled = true;
                                labelspercutdown.Foreground = activeBrush;
                            }
                        }
                        else
                            ;
                    }
                    break;
                // Pause mode index 2 uses the batch size; any other index greys out Batch pause.
                // With media defaults on, index 2 leaves the group as it is.
                case "PauseCombo":
                    index = cb.SelectedIndex;
                    if (index != 2)
                    {
                        BatchPauseText.IsEnabled = false;
                        BatchPauseText.Foreground = greyBrush;
                        BatchPause.IsEnabled = false;
                        BatchPause.Foreground = greyBrush;
                        batchpauseup.IsEnabled = false;
                        batchpauseup.Foreground = greyBrush;
                        batchpausedown.IsEnabled = false;
                        batchpausedown.Foreground = greyBrush;

                    }
                    else
                    {
                        if (bMediaUseDefaults == 0)
                        {
                            BatchPauseText.IsEnabled = true;
                            BatchPauseText.Foreground = activeBrush;
                            BatchPause.IsEnabled = true;
                            BatchPause.Foreground = activeBrush;
                            batchpauseup.IsEnabled = true;
                            batchpauseup.Foreground = activeBrush;
                            batchpausedown.IsEnabled = true;
                            batchpausedown.Foreground = activeBrush;
                        }
                        else
                            ;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Routes clicks of the plain buttons by Name; any other name does nothing.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            switch (button.Name)
            {
                case "FirmwareUpdate":
                    // The dialog offers .prg files only; ShowDialog returns true only when the
                    // user picks a file, and nothing is sent otherwise.
                    OpenFileDialog OpenFileDlg = new OpenFileDialog();
                    OpenFileDlg.FileName = "";
                    OpenFileDlg.DefaultExt = ".prg";
                    OpenFileDlg.Filter = "Firmware file (.prg)|*.prg";

                    // Open document
                    Nullable<bool> result = OpenFileDlg.ShowDialog();
                    if (result == true)
                    {
                        string fileName = OpenFileDlg.FileName;
                        // The whole file is sent to the queue named by Title as one raw document.
                        RawPrinterHelper.SendFWtoPrinter(Title, fileName);
                    }


                    break;
                case "CancelButton":
                    {
                        // Cancels the request and closes; the request flag keeps Closing from
                        // cancelling a second time.
                        this.CancelRequestAndCloseWindow();
                        break;
                    }
                case "AboutButton":
                    {
                        // The About dialog binds to this window's properties and blocks until it
                        // is closed.
                        AboutWindow aboutWindow = new AboutWindow();
                        aboutWindow.DataContext = this;
                        aboutWindow.ShowDialog();
                        break;
                    }
                case "OkButton":
                case "VerifyButton":
                    {
                        // OK stays disabled from here on; only a declined conflict in
                        // HandleTicketConstraints enables it again.
                        if (button.Name == "OkButton")
                            OkButton.IsEnabled = false;

                        // A new helper over the same ticket, read once so that every write below
                        // goes through one list.
                        List<PrintSchemaFeatureHelper> features = this.PrintSchemaHelperSource.Features;

                        // A combo's SelectedIndex can index the feature's Options because
                        // Initialize gave each combo that feature's Options list as its items, so
                        // the positions line up.
                        features.ElementAt((int)ETicket.PageOrientation).SelectedOption = features.ElementAt((int)ETicket.PageOrientation).Options[OrientationCombo.SelectedIndex];
                        features.ElementAt((int)ETicket.JobJCLTransferType).SelectedOption = features.ElementAt((int)ETicket.JobJCLTransferType).Options[TransferTypeCombo.SelectedIndex];
                        features.ElementAt((int)ETicket.JobJCLMediaHandling).SelectedOption = features.ElementAt((int)ETicket.JobJCLMediaHandling).Options[MediaHandlingCombo.SelectedIndex];

                        // Labels per cut matters only for media handling index 1; every other mode
                        // stores option 0.
                        if (MediaHandlingCombo.SelectedIndex == 1)
                        {
                            features.ElementAt((int)ETicket.JobJCLLabelsPerCut).SelectedOption = features.ElementAt((int)ETicket.JobJCLLabelsPerCut).Options[this.nLabelsPerCut];
                        }
                        else
                        {
                            features.ElementAt((int)ETicket.JobJCLLabelsPerCut).SelectedOption = features.ElementAt((int)ETicket.JobJCLLabelsPerCut).Options[0];
                        }

                        // -25 hundredths of an inch selects Options[75].
                        features.ElementAt((int)ETicket.JobJCLFeedShift).SelectedOption = features.ElementAt((int)ETicket.JobJCLFeedShift).Options[this.nPaperFeedShift + 100];
                        features.ElementAt((int)ETicket.JobJCLPauseMode).SelectedOption = features.ElementAt((int)ETicket.JobJCLPauseMode).Options[PauseCombo.SelectedIndex];
                        // The no-pause mode stores batch option 0 and partial pause stores option
                        // 1; every other mode stores nBatchSize as the index, so 10 selects
                        // Options[10].
                        if (PauseCombo.SelectedIndex == (int)Pause.PrnPauseNone)
                        {
                            features.ElementAt((int)ETicket.JobJCLBatchSize).SelectedOption = features.ElementAt((int)ETicket.JobJCLBatchSize).Options[0];
                        }
                        else if (PauseCombo.SelectedIndex == (int)Pause.PrnPausePartial)
                        {
                            features.ElementAt((int)ETicket.JobJCLBatchSize).SelectedOption = features.ElementAt((int)ETicket.JobJCLBatchSize).Options[1];
                        }
                        else
                        {
                            features.ElementAt((int)ETicket.JobJCLBatchSize).SelectedOption = features.ElementAt((int)ETicket.JobJCLBatchSize).Options[this.nBatchSize];
                        }

                        features.ElementAt((int)ETicket.JobJCLPrintSpeed).SelectedOption = features.ElementAt((int)ETicket.JobJCLPrintSpeed).Options[PrintSpeedCombo.SelectedIndex];
                        features.ElementAt((int)ETicket.JobJCLSlewSpeed).SelectedOption = features.ElementAt((int)ETicket.JobJCLSlewSpeed).Options[SlewSpeedCombo.SelectedIndex];
                        features.ElementAt((int)ETicket.JobJCLGapMarkSense).SelectedOption = features.ElementAt((int)ETicket.JobJCLGapMarkSense).Options[GapMarkCombo.SelectedIndex];
                        // An intensity of -3 selects Options[12].
                        features.ElementAt((int)ETicket.JobJCLIntensity).SelectedOption = features.ElementAt((int)ETicket.JobJCLIntensity).Options[this.nIntensity + 15];
                        // The shift options are indexed in hundredths of an inch. A millimetre
                        // value is converted back first: 127 tenths gives 50 and selects
                        // Options[150].
                        if (UnitsCombo.SelectedIndex == 0)
                        {
                            features.ElementAt((int)ETicket.JobJCLShiftH).SelectedOption = features.ElementAt((int)ETicket.JobJCLShiftH).Options[this.nxShift + 100];
                            features.ElementAt((int)ETicket.JobJCLShiftV).SelectedOption = features.ElementAt((int)ETicket.JobJCLShiftV).Options[this.nyShift + 100];
                        }
                        else
                        {
                            features.ElementAt((int)ETicket.JobJCLShiftH).SelectedOption = features.ElementAt((int)ETicket.JobJCLShiftH).Options[(int)mmtoinch(nxShift) + 100];
                            features.ElementAt((int)ETicket.JobJCLShiftV).SelectedOption = features.ElementAt((int)ETicket.JobJCLShiftV).Options[(int)mmtoinch(nyShift) + 100];
                        }

                        // Set feature-dorvefenprintticket:JobJCLMirror and feature-dorvefenprintticket:JobJCLInvert according to mirror and headFirstFeed checkbox.
                        int rotation = 0;

                        // Orientation index 1 maps to 270 with head-first feed and 90 without;
                        // every other orientation maps to 0 with head-first feed and 180 without.
                        if (OrientationCombo.SelectedIndex == 1)
                        {
                            if (Headfirstfeed.IsChecked == true)
                                rotation = 270;
                            else
                                rotation = 90;
                        }
                        else
                        {
                            if (Headfirstfeed.IsChecked == true)
                                rotation = 0;
                            else
                                rotation = 180;
                        }

                        // rotation already carries the Head First Feed state, so each Invert
                        // ternary below only ever takes one side. For orientation index 1, Invert
                        // is option 0 with head-first feed and option 1 without; for other
                        // orientations it is the reverse. A checked Mirror selects option 0 at 90
                        // and 0, and option 1 at 180 and 270.
                        switch (rotation)
                        {
                            case 90:
                                features.ElementAt((int)ETicket.JobJCLMirror).SelectedOption = Mirror.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLMirror).Options[0] : features.ElementAt((int)ETicket.JobJCLMirror).Options[1];
                                features.ElementAt((int)ETicket.JobJCLInvert).SelectedOption = Headfirstfeed.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLInvert).Options[0] : features.ElementAt((int)ETicket.JobJCLInvert).Options[1];
                                break;
                            case 180:
                                features.ElementAt((int)ETicket.JobJCLMirror).SelectedOption = Mirror.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLMirror).Options[1]:features.ElementAt((int)ETicket.JobJCLMirror).Options[0];
                                features.ElementAt((int)ETicket.JobJCLInvert).SelectedOption = Headfirstfeed.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLInvert).Options[1]:features.ElementAt((int)ETicket.JobJCLInvert).Options[0];
                                break;
                            case 270:
                                features.ElementAt((int)ETicket.JobJCLMirror).SelectedOption = Mirror.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLMirror).Options[1]:features.ElementAt((int)ETicket.JobJCLMirror).Options[0];
                                features.ElementAt((int)ETicket.JobJCLInvert).SelectedOption = Headfirstfeed.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLInvert).Options[0]:features.ElementAt((int)ETicket.JobJCLInvert).Options[1];
                                break;
                            default:
                                features.ElementAt((int)ETicket.JobJCLMirror).SelectedOption = Mirror.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLMirror).Options[0]:features.ElementAt((int)ETicket.JobJCLMirror).Options[1];
                                features.ElementAt((int)ETicket.JobJCLInvert).SelectedOption = Headfirstfeed.IsChecked == true ? features.ElementAt((int)ETicket.JobJCLInvert).Options[1]:features.ElementAt((int)ETicket.JobJCLInvert).Options[0];
                                break;
                        }

                        // Units is stored by index, so the next Initialize knows whether to show
                        // the shifts in millimetres.
                        features.ElementAt((int)ETicket.JobJCLUnits).SelectedOption = features.ElementAt((int)ETicket.JobJCLUnits).Options[UnitsCombo.SelectedIndex];


                        // The copy count goes back to the ticket property it was read from.
                        displayedPrintTicket.JobCopiesAllDocuments = copycount;

                        // Verify only makes the bindings read a new helper over the ticket; it
                        // neither validates, commits nor closes the window.
                        if (button.Name == "VerifyButton")
                        {
                            if (PropertyChanged != null)
                            {
                                PropertyChanged(this, new PropertyChangedEventArgs("PrintSchemaHelperSource"));
                            }
                        }
                        else 
                        {
                            // OK validates the edited ticket; the modal dialog runs the operation
                            // and raises Completed, which reaches PrintTicketValidateCompleted.
                            IPrintSchemaAsyncOperation validateOperation = displayedPrintTicket.ValidateAsync();
                            ValidationModalDialog.Completed += PrintTicketValidateCompleted;
                            ValidationModalDialog.StartAsyncOperation(validateOperation);
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// BeginInvoke queues Close on the window's dispatcher and returns at once, so it can be
        /// called from a callback that is not running on the UI thread.
        /// </summary>
        private void CloseWindow()
        {
            // Invoke close on the UI thread.
            this.Dispatcher.BeginInvoke((Action)(() => this.Close()));
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Only a zero HResult counts as a successful response; on success just the title text
        /// changes.
        /// </summary>
        private void OnBidiResponseReceived(object sender, PrinterQueueEventArgs e)
        {
            // ignore messages for get printer status didn't succeed
            if (e.StatusHResult != 0)
                return;

            // now that bidi data is available, set bidi related fields
            InkStatusTitle = "Ink status (Live data)";
        }

        /// <summary>
        /// Loads ink data from a resource embedded in the executing assembly and publishes it
        /// through BidiHelperSource. The manifest name has to match the embedded resource exactly.
        /// </summary>
        private void MockInkStatus()
        {
            // this implementation mocks bidi data only for demo purpose.
            // in a real world scenario you would obtain bidi data from the printer's bidi channel
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            Stream mockStream = thisExe.GetManifestResourceStream("PrinterExtensionSample.bidi_Ink_mock.xml");
            StreamReader mockReader = new StreamReader(mockStream);
            string mockBidiData = mockReader.ReadToEnd();
            // BidiHelper is built from the whole resource text read in one pass.
            BidiHelperSource = new BidiHelper(mockBidiData);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("BidiHelperSource"));
            }
            InkStatusTitle = "Ink status (Mocked data)";
        }

        /// <summary>
        /// The request flag is set before the close is queued, so when Closing runs later it finds
        /// the request already answered.
        /// </summary>
        private void CancelRequestAndCloseWindow()
        {
            this.printerExtensionEventArgs.Request.Cancel(1, "User cancelled the operation");
            this.requestCompleted = true;
            this.CloseWindow();
        }

        
        // Validate the given print ticket, handle the returned message box if any and call Commit to write the print ticket.
        private void PrintTicketValidateCompleted(object sender, PrintSchemaAsyncOperationEventArgs e)
        {
            // Only this status goes straight to commit; any other status goes to the conflict
            // prompt. Both steps run through Dispatcher.Invoke, so they execute on the window's UI
            // thread, which the message box in HandleTicketConstraints needs.
            if (e.StatusHResult == 0x00040001)
            {
                this.Dispatcher.Invoke(() => CommitPrintTicketAsync(e.Ticket));
            }
            else
            {
                // validation is done. check if there are any errors.               
                this.Dispatcher.Invoke(() => HandleTicketConstraints(e.Ticket));
            }
        }

        // Initialize the message box if the print ticket has changed and call Commit on the same.
        private void HandleTicketConstraints(IPrintSchemaTicket validatedTicket)
        {
            // Prompt text and caption come from a resource string class.
            string message = TaltaFen.Strings.SelectionConflictsFound;
            string caption = TaltaFen.Strings.SelectionConflictsTitle;
            // Yes commits the ticket as validation returned it. No and Cancel both keep the window
            // open, enable OK again and make the bindings read PrintSchemaHelperSource again.
            var result = MessageBox.Show(this, message, caption, MessageBoxButton.YesNoCancel);

            if (result == MessageBoxResult.Yes)
            {
                this.CommitPrintTicketAsync(validatedTicket);
            }
            else
            {
                // user selected cancel. reset the displayed print ticket data with comitted print ticket data.
                OkButton.IsEnabled = true;
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("PrintSchemaHelperSource"));
                }
            }
        }

        // Commit the honored print ticket.
        private void CommitPrintTicketAsync(IPrintSchemaTicket validatedTicket)
        {
            // Commits through the ticket the request arrived with, handing it the validated
            // ticket; Completed then calls PrintTicketCommitCompleted.
            IPrintSchemaAsyncOperation commitTicketOperation = printerExtensionEventArgs.Ticket.CommitAsync(validatedTicket);
            commitTicketOperation.Completed += PrintTicketCommitCompleted;
            // The handler is attached before Start, so a completion that happens quickly is not
            // missed.
            commitTicketOperation.Start();
        }

        // Update the print ticket stream and complete the request.
        private void PrintTicketCommitCompleted(object sender, PrintSchemaAsyncOperationEventArgs e)
        {
            // ticket is committed and saved. the operation is now complete..
            this.CompleteRequestAndCloseWindow();
        }

        /// <summary>
        /// Completes the request on the UI thread, marks it answered so Closing will not cancel it,
        /// then queues the close.
        /// </summary>
        private void CompleteRequestAndCloseWindow()
        {
            this.Dispatcher.Invoke(() => printerExtensionEventArgs.Request.Complete());

            this.requestCompleted = true;
            this.CloseWindow();
        }

        /// <summary>
        /// Sample method which loads the document's print ticket stream, makes modifications and writes them back.
        /// </summary>
        private void ModifyPrintTicketXml()
        {
            // The whole ticket is read into memory and the read stream is closed before the write
            // stream is opened.
            XElement printTicket = null;

            // Load the client-provided input print ticket.
            using (Stream inputStream = this.displayedPrintTicket.GetReadStream())
            {
                printTicket = XElement.Load(inputStream);
            }

            // Modify/process the print ticket, e.g. change paper size (this sample simply writes it back).
            // Alternatively, the print ticket can serialized in a different way such as using XmlSerializer to some custom .net object.

            // Write print ticket back to output stream.
            using (Stream outputStream = this.displayedPrintTicket.GetWriteStream())
            {
                // Save writes the element, changed or not, back into the ticket's write stream.
                printTicket.Save(outputStream);
            }
        }
        #endregion
        #endregion
        
        /// <summary>
        /// Empty text or a lone minus shows "1" without stepping. Otherwise intensity moves by one
        /// within -15..15, and at most three characters such as "-15" are written, so
        /// NumberFormatter returns them unchanged.
        /// </summary>
        private void IncreaseDecreaseIntensity(bool bIncrease)
        {
            if (Intensity.Text.Length == 0 || Intensity.Text == "-")
            {
                nIntensity = 0;

                Intensity.Text = "1";
                return;
            }


            // The step starts from the number in the box, so a value the user typed is the base
            // for the change.
            nIntensity = Convert.ToInt32(Intensity.Text);
            if (bIncrease == true)
            {
                if (nIntensity < 15)
                    nIntensity++;
                else
                    ;
            }
            else
            {
                if (nIntensity > -15)
                    nIntensity--;
                else
                    ;
            }
            String s = String.Format("{0}", nIntensity);
            if (s.Length > 3)
            {
                s = s.Substring(0, 3);
            }

            String trunc = String.Format(new NumberFormatter(), "{0:P}", s);
            Intensity.Text = trunc;
        }

        /// <summary>
        /// Accepts digits and '-' and keeps intensity in -15..15, replacing an out-of-range entry
        /// with the nearer limit. A lone '-' is left alone so a negative value can be typed.
        /// </summary>
        private void Intensity_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            char[] pnumeric = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-' };
            int res, i;


            // Each character is checked on its own, so a minus sign is accepted in any position.
            for (i = 0; i < textbox.Text.Length; i++)
            {
                res = textbox.Text.IndexOfAny(pnumeric, i, 1);
                if (res == -1)
                {
                    MessageBox.Show("Invalid entry");
                    Intensity.Text = "1";
                    break;
                }
            }
            if (textbox.Text.Length == 0 || textbox.Text == "-")
                return;

            // nIntensity keeps the typed number even when the text is replaced by a limit, so -20
            // stays in nIntensity while the box shows -15.
            nIntensity = Convert.ToInt32(Intensity.Text);
            if (nIntensity < -15)
            {
                MessageBox.Show("Entry out of range");
                Intensity.Text = "-15";
            }
            else if (nIntensity > 15)
            {
                MessageBox.Show("Entry out of range");
                Intensity.Text = "15";
            }
            else
                ;
            SolidColorBrush greyBrush = new SolidColorBrush();
            greyBrush.Color = Colors.Silver;
            SolidColorBrush activeBrush = new SolidColorBrush();
            activeBrush.Color = Colors.Black;

            // The down button is greyed only for a typed value below -15 or with media defaults
            // on; at -15 it stays enabled and a decrease leaves -15 unchanged.
            if (nIntensity < -15 || bMediaUseDefaults == 1)
            {
                intensitydown.IsEnabled = false;
                intensitydown.Foreground = greyBrush;
            }
            else
            {
                intensitydown.IsEnabled = true;
                intensitydown.Foreground = activeBrush;
            }
        }

        private void intensityup_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseIntensity(true);
        }

        private void intensitydown_Click(object sender, RoutedEventArgs e)
        {
            IncreaseDecreaseIntensity(false);
        }

        /// <summary>
        /// Puts a point before the last character of a four-character argument after dropping up to
        /// two leading zeros: 1234 gives 123.4, 0123 gives 12.3 and 0005 gives 0.5. Shorter
        /// arguments, such as every in-range count and intensity, come back as they are.
        /// </summary>
        public class NumberFormatter : IFormatProvider, ICustomFormatter
        {
            /// <summary>
            /// String.Format asks the provider for an ICustomFormatter and then calls Format on it;
            /// returning this for that request is what makes the custom formatting run.
            /// </summary>
            public object GetFormat(Type formatType)
            {
                if (formatType == typeof(ICustomFormatter))
                    return this;
                else
                    return null;
            }

            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                // Only calls that pass this same instance as the provider are handled; any other
                // call gets null.
                if (!this.Equals(formatProvider))
                    return null;

                if (string.IsNullOrEmpty(format))
                    format = "G";

                string argString = arg.ToString();
                int inputlen = argString.Length;
                int leadingzeros = 0;

                if (argString.Length < 4)
                    return argString;

                // The third zero check leaves the count at two, so at least one digit stays before
                // the point: 0005 drops two zeros, not three.
                if ((argString[0] == '0'))
                {
                    leadingzeros++;
                    if ((argString[1] == '0'))
                    {
                        leadingzeros++;
                        if ((argString[2] == '0'))
                            leadingzeros = 2; //0.04 becomes 0004, but 1.04 becomes 1004.
                    }
                }

                // P is the only specifier; any other throws FormatException, though short
                // arguments have already returned before this point.
                format = format.ToUpper();
                switch (format)
                {
                    case "P":
                        return (argString.Substring(leadingzeros, argString.Length - leadingzeros - 1) + "." + argString.Substring(3, 1));
                    default:
                        throw new FormatException(string.Format("The '{0}' format specifier is not supported.", format));
                }
            }
        }

        /// <summary>
        /// For arguments of four or more characters this works exactly like NumberFormatter, so
        /// 0123 gives 12.3. Shorter arguments go through PadLeft with a width of five minus their
        /// length, so 5 becomes 0005 and 25 becomes 025.
        /// </summary>
        public class NumberFormatterinch : IFormatProvider, ICustomFormatter
        {
            public object GetFormat(Type formatType)
            {
                if (formatType == typeof(ICustomFormatter))
                    return this;
                else
                    return null;
            }

            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                if (!this.Equals(formatProvider))
                    return null;

                if (string.IsNullOrEmpty(format))
                    format = "G";

                string argString = arg.ToString();
                int initlen = 5 - argString.Length;
                int leadingzeros = 0;
                int inputlen = argString.Length;
                if (argString.Length < 4)
                    return argString = argString.PadLeft(initlen, '0');

                if ((argString[0] == '0'))
                {
                    leadingzeros++;
                    if ((argString[1] == '0'))
                    {
                        leadingzeros++;
                        if ((argString[2] == '0'))
                            leadingzeros = 2; //0.04 becomes 0004, but 1.04 becomes 1004.
                    }
                }


                format = format.ToUpper();
                switch (format)
                {
                    case "P":
                        return (argString.Substring(leadingzeros, argString.Length - leadingzeros - 1) + "." + argString.Substring(3, 1));
                    default:
                        throw new FormatException(string.Format("The '{0}' format specifier is not supported.", format));
                }
            }
        }

        /// <summary>
        /// Formats a D4-padded count of tenths of a millimetre with one decimal. For example,
        /// "0127" gives "12.7", "0254" gives "25.4", "0005" gives "0.5" and "-0127" gives "-12.7".
        /// </summary>
        public class NumberFormattermm : IFormatProvider, ICustomFormatter
        {
            public object GetFormat(Type formatType)
            {
                if (formatType == typeof(ICustomFormatter))
                    return this;
                else
                    return null;
            }

            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                int hasnegsign = 0;
                if (!this.Equals(formatProvider))
                    return null;

                if (string.IsNullOrEmpty(format))
                    format = "G";

                string argString = arg.ToString();
                int initlen = 5 - argString.Length;
                int leadingzeros = 0;
                int argStrLen = argString.Length;
                // The D4 strings this window passes always have at least four characters, so
                // callers here never reach the padding branch.
                if (argString.Length < 4)
                    return argString = argString.PadLeft(initlen, '0');
                // A leading minus shifts every index below by one.
                if (argString[0] == '-')
                    hasnegsign = 1;
                // After any sign, up to two leading zeros are dropped so one digit stays before
                // the point: "0005" and "-0005" drop two, "0127" and "-0127" drop one.
                if ((argString[hasnegsign] == '0'))
                {
                    leadingzeros++;
                    if ((argString[1 + hasnegsign] == '0'))
                    {
                        leadingzeros++;
                    }
                }

                format = format.ToUpper();
                switch (format)
                {
                    case "P":
                        // The negative branch skips the sign and any dropped zeros, then takes the
                        // tenths digit at index 4: -0254 gives -25.4.
                        if (hasnegsign == 0)
                            return (argString.Substring(leadingzeros, argString.Length - leadingzeros - 1) + "." + argString.Substring(3, 1));
                        else
                            return ("-" + argString.Substring(leadingzeros + hasnegsign, argString.Length - leadingzeros - hasnegsign - 1) + "." + argString.Substring(3 + hasnegsign, 1));
                    default:
                        throw new FormatException(string.Format("The '{0}' format specifier is not supported.", format));
                }
            }
        }

        /// <summary>
        /// Formats a D4-padded count of hundredths of an inch with two decimals: after any sign one
        /// leading zero is dropped and a point goes before the last two digits. 0025 gives 0.25,
        /// 0100 gives 1.00 and -0050 gives -0.50.
        /// </summary>
        public class NumberFormatterinch01 : IFormatProvider, ICustomFormatter
        {
            public object GetFormat(Type formatType)
            {
                if (formatType == typeof(ICustomFormatter))
                    return this;
                else
                    return null;
            }

            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                int hasnegsign = 0;
                if (!this.Equals(formatProvider))
                    return null;

                if (string.IsNullOrEmpty(format))
                    format = "G";

                string argString = arg.ToString();
                int initlen = 5 - argString.Length;
                int leadingzeros = 0;
                int inputlen = argString.Length;
                if (argString.Length < 4)
                    return argString = argString.PadLeft(initlen, '0');
                if (argString[0] == '-')
                    hasnegsign = 1;
                // Only one zero is dropped, so 0005 keeps a 0 before the point and gives 0.05.
                if ((argString[hasnegsign] == '0'))
                {
                    leadingzeros++;
                }

                format = format.ToUpper();
                switch (format)
                {
                    case "P":
                        if (hasnegsign == 0)
                            return (argString.Substring(leadingzeros + hasnegsign, argString.Length - leadingzeros - 2 - hasnegsign) + "." + argString.Substring(2 + hasnegsign, 2));
                        else
                            return ("-" + argString.Substring(leadingzeros + hasnegsign, argString.Length - leadingzeros - 2 - hasnegsign) + "." + argString.Substring(2 + hasnegsign, 2));
                    default:
                        throw new FormatException(string.Format("The '{0}' format specifier is not supported.", format));
                }
            }
        }

        /// <summary>
        /// Sends raw bytes to a print queue through winspool's document calls, and declares the
        /// form functions alongside. The firmware button reaches it through SendFWtoPrinter.
        /// </summary>
        public class RawPrinterHelper
        {
            // Structure and API declarions:
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
            public class DOCINFOA
            {
                /// <summary>
                /// DOCINFOA is a class with sequential layout, so StartDocPrinter receives a
                /// pointer to its three ANSI strings in the order of the level 1 document info;
                /// pDocName is the name the spooler lists for the job.
                /// </summary>
                [MarshalAs(UnmanagedType.LPStr)]
                public string pDocName;

                [MarshalAs(UnmanagedType.LPStr)]
                public string pOutputFile;

                [MarshalAs(UnmanagedType.LPStr)]
                public string pDataType;
            }
            #region Win32 Declarations


            /// <summary>
            /// ANSI OpenPrinter; on success hPrinter is the handle every call below takes, and
            /// ClosePrinter has to release it.
            /// </summary>
            [DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
            public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, ref PRINTER_DEFAULTS pd);



            [DllImport("winspool.Drv", EntryPoint = "ClosePrinter", SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
            public static extern bool ClosePrinter(IntPtr hPrinter);

            /// <summary>
            /// Level 1 means di is read as DOCINFOA.
            /// </summary>
            [DllImport("winspool.Drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
            public static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

            [DllImport("winspool.Drv", EntryPoint = "EndDocPrinter", SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
            public static extern bool EndDocPrinter(IntPtr hPrinter);

            [DllImport("winspool.Drv", EntryPoint = "StartPagePrinter", SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
            public static extern bool StartPagePrinter(IntPtr hPrinter);

            [DllImport("winspool.Drv", EntryPoint = "EndPagePrinter", SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
            public static extern bool EndPagePrinter(IntPtr hPrinter);

            /// <summary>
            /// dwCount is the number of bytes to write; dwWritten reports how many the spooler
            /// took.
            /// </summary>
            [DllImport("winspool.Drv", EntryPoint = "WritePrinter", SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
            public static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

            #endregion

            #region Functions

            // SendBytesToPrinter()
            // When the function is given a printer name and an unmanaged array
            // of bytes, the function sends those bytes to the print queue.
            // Returns true on success, false on failure.
            public static bool SendBytesToPrinter(string szPrinterName, IntPtr pBytes, Int32 dwCount)
            {
                // Opens the queue, starts a document and a page, writes all the bytes, then ends
                // and closes in reverse order. Each end or close runs only when its start
                // succeeded, and the result is true only when WritePrinter reports success.
                Int32 dwError = 0, dwWritten = 0;
                IntPtr hPrinter = IntPtr.Zero;
                DOCINFOA di = new DOCINFOA();
                bool bSuccess = false; // Assume failure unless you specifically succeed.

                di.pDocName = "Firmware download";
                // The data type tells the spooler how to handle the bytes of this document.
                di.pDataType = "XPS_PASS";

                PRINTER_DEFAULTS pd = new PRINTER_DEFAULTS();
                pd.pDatatype = IntPtr.Zero;
                pd.pDevMode = IntPtr.Zero;
                // Only use access is requested, and the null data type and device mode pointers
                // leave the queue's own defaults in place.
                pd.DesiredAccess = OpenPrinterAccessCodes.PRINTER_ACCESS_USE;

                // Normalize applies Unicode normalization form C to the queue name before it is
                // marshalled as ANSI.
                if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, ref pd))
                {

                    // Start a document.
                    if (StartDocPrinter(hPrinter, 1, di))
                    {
                        // Start a page.
                        if (StartPagePrinter(hPrinter))
                        {
                            // Write your bytes.
                            bSuccess = WritePrinter(hPrinter, pBytes, dwCount, out dwWritten);
                            EndPagePrinter(hPrinter);
                        }
                        EndDocPrinter(hPrinter);
                    }
                    ClosePrinter(hPrinter);
                }
                // If you did not succeed, GetLastError may give more information
                // about why not.
                if (bSuccess == false)
                {
                    // GetLastWin32Error is read right after the calls, since SetLastError = true
                    // on the imports keeps their error code available for it.
                    dwError = Marshal.GetLastWin32Error();
                }
                return bSuccess;
            }

            /// <summary>
            /// Reads the whole file into memory, copies it into a CoTaskMem block because
            /// WritePrinter takes a raw pointer, sends it with SendBytesToPrinter and frees the
            /// block afterwards.
            /// </summary>
            public static bool SendFileToPrinter(string szPrinterName, string szFileName)
            {
                // Open the file.
                FileStream fs = new FileStream(szFileName, FileMode.Open, FileAccess.Read);
                // Create a BinaryReader on the file.
                BinaryReader br = new BinaryReader(fs);

                Byte[] bytes = new Byte[fs.Length];
                bool bSuccess = false;
                // Unmanaged pointer.
                IntPtr pUnmanagedBytes = IntPtr.Zero;
                int nLength = Convert.ToInt32(fs.Length);
                // Read contents of the file into the array.
                bytes = br.ReadBytes(nLength);
                // Allocate some unmanaged memory for those bytes.
                pUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
                // Copy the managed byte array into the unmanaged array.
                Marshal.Copy(bytes, 0, pUnmanagedBytes, nLength);
                // Send the unmanaged bytes to the printer.
                bSuccess = SendBytesToPrinter(szPrinterName, pUnmanagedBytes, nLength);
                // Free the unmanaged memory that you allocated earlier.
                Marshal.FreeCoTaskMem(pUnmanagedBytes);
                fs.Close();
                return bSuccess;
            }
            /// <summary>
            /// Same flow as SendFileToPrinter; Button_Click calls it with the window Title as the
            /// queue name.
            /// </summary>
            public static bool SendFWtoPrinter(string szPrinterName, string szFileName)
            {
                // Open the file.
                FileStream fs = new FileStream(szFileName, FileMode.Open, FileAccess.Read);

                // Create a BinaryReader on the file.
                BinaryReader br = new BinaryReader(fs);

                Byte[] bytes = new Byte[fs.Length];
                bool success = false;
                // Unmanaged pointer.
                IntPtr ptrUnmanagedBytes = IntPtr.Zero;
                int nLength = Convert.ToInt32(fs.Length);
                // Read contents of the file into the array.
                bytes = br.ReadBytes(nLength);
                //Order is important //this must be placed after you've call ReadBytes.
                ptrUnmanagedBytes = Marshal.AllocCoTaskMem(nLength);
                // Copy the managed byte array into the unmanaged array.(it needs to located after ReadBytes not before)
                Marshal.Copy(bytes, 0, ptrUnmanagedBytes, nLength);
                // Send the unmanaged bytes to the printer.
                success = SendBytesToPrinter(szPrinterName, ptrUnmanagedBytes, nLength);
                // Free the unmanaged memory that you allocated earlier.
                Marshal.FreeCoTaskMem(ptrUnmanagedBytes);
                fs.Close();
                return success;
            }
            // When the function is given a string and a printer name,
            // the function sends the string to the printer as raw bytes.

            public static bool SendStringToPrinter(string szPrinterName, string szString)
            {
                // Converts the string into an ANSI copy in CoTaskMem, sends it with dwCount set to
                // the string's length, then frees the copy.
                IntPtr pBytes;
                Int32 dwCount;
                // How many characters are in the string?
                dwCount = szString.Length;
                // Assume that the printer is expecting ANSI text, and then convert
                // the string to ANSI text.
                pBytes = Marshal.StringToCoTaskMemAnsi(szString);
                // Send the converted ANSI string to the printer.
                SendBytesToPrinter(szPrinterName, pBytes, dwCount);
                Marshal.FreeCoTaskMem(pBytes);
                return true;
            }
            #endregion

            // We need this structure to open up the printer and check permissions.
            //
            public struct PRINTER_DEFAULTS
            {
                /// <summary>
                /// Passed by reference to OpenPrinter; null pointers for data type and device mode
                /// leave the queue's defaults.
                /// </summary>
                public IntPtr pDatatype;
                public IntPtr pDevMode;
                public int DesiredAccess;
            }

            public struct OpenPrinterAccessCodes
            {
                //FROM winspool.h
                //#define PRINTER_ACCESS_ADMINISTER 0x00000004
                //#define PRINTER_ACCESS_USE        0x00000008
                //#define PRINTER_ALL_ACCESS  (STANDARD_RIGHTS_REQUIRED | PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE)


                //#define SERVER_ACCESS_ADMINISTER    0x00000001  
                //#define SERVER_ACCESS_ENUMERATE     0x00000002  
                //#define SERVER_ALL_ACCESS           (STANDARD_RIGHTS_REQUIRED | SERVER_ACCESS_ADMINISTER | SERVER_ACCESS_ENUMERATE)
                // access permissions come from winnt.h
                public const int DELETE = (0x00010000);
                public const int READ_CONTROL = (0x00020000);
                public const int WRITE_DAC = (0x00040000);
                public const int WRITE_OWNER = (0x00080000);

                public const int SERVER_ACCESS_ADMINISTER = (0x00000001);
                public const int SERVER_ACCESS_ENUMERATE = (0x00000002);
                public const int PRINTER_ACCESS_ADMINISTER = (0x00000004);
                public const int PRINTER_ACCESS_USE = (0x00000008);
                public const int STANDARD_RIGHTS_REQUIRED = (0x000F0000);
                /// <summary>
                /// 0xF0000 | 0x4 | 0x8 gives 0xF000C.
                /// </summary>
                public const int PRINTER_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE);
                /// <summary>
                /// 0xF0000 | 0x1 | 0x2 gives 0xF0003.
                /// </summary>
                public const int SERVER_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SERVER_ACCESS_ADMINISTER | SERVER_ACCESS_ENUMERATE);



                // constants
                public const int MAX_PORTNAME_LEN = 64;
                public const int MAX_NETWORKNAME_LEN = 49;
                public const int MAX_SNMP_COMMUNITY_STR_LEN = 33;
                public const int MAX_QUEUENAME_LEN = 33;
                public const int MAX_IPADDR_STR_LEN = 16;

                // errors
                public const int ERROR_INSUFFICIENT_BUFFER = 122;
                public const int ERROR_INVALID_FLAGS = 1004;
            }


            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            public struct structRect
            {
                public int left;
                public int top;
                public int right;
                public int bottom;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            public struct structSize
            {
                public int width;
                public int height;
            }

            [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
            public struct FormInfo1
            {
                /// <summary>
                /// Explicit offsets place Flags at 0, the name pointer at 4, the two ints of Size
                /// at 8 and the four ints of ImageableArea at 16.
                /// </summary>
                [FieldOffset(0), MarshalAs(UnmanagedType.I4)]
                public uint Flags;
                [FieldOffset(4), MarshalAs(UnmanagedType.LPWStr)]
                public string pName;
                [FieldOffset(8)]
                public structSize Size;
                [FieldOffset(16)]
                public structRect ImageableArea;
            }


            /// <summary>
            /// The form calls take a handle from OpenPrinter; SetForm and AddForm pass FormInfo1 by
            /// reference together with the level given.
            /// </summary>
            [DllImport("winspool.Drv", EntryPoint = "SetFormA", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
            extern internal static bool SetForm(IntPtr phPrinter, string paperName, [MarshalAs(UnmanagedType.I4)] int level, ref FormInfo1 form);

            [DllImport("winspool.Drv", EntryPoint = "DeleteForm", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            extern internal static bool DeleteForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.LPTStr)]string pName);

            [DllImport("winspool.Drv", EntryPoint = "AddFormW", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            extern public static bool AddForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.I4)] int level, ref FormInfo1 form);

            /// <summary>
            /// GetForm writes into a caller buffer passed as a reference to its first byte, cbBuf
            /// bytes long; pcbNeeded receives the size the form needs.
            /// </summary>
            [DllImport("winspool.drv", EntryPoint = "GetFormA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            extern public static int GetForm(IntPtr hPrinter, string pFormName, int Level, ref byte pForm, int cbBuf, ref int pcbNeeded);
        }
    }
}
