/*
 * Draws a barcode as a rectangle shape on a DrawArea, prints it, and can export it to image files,
 * with a Sequence that can change the barcode data from one label or file to the next. Every
 * constructor goes through init, which copies or creates the TBarcode, builds the Sequence from
 * its data and fills a property bag. The bag's GetValue and SetValue handlers map named grid
 * entries onto fields of the barcode and sequence, and some of these handlers rebuild the entry
 * list. Draw, Print and exportBarcode each build a renderer from the barcode, size the shape's
 * rectangle from the measured barcode, and render it. Print and exportBarcode swap in the sequence
 * data for an index and restore the original data afterwards. Export settings and both objects are
 * saved to a SerializationInfo and loaded back under keys that end in the order number.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;

using iBarcoder;
using Flobbster.Windows.Forms;
#endregion

namespace DrawTools
{
    /// <summary>
    /// A barcode shape whose size comes from the rendered barcode and not from the user: the Width
    /// and Height setters ignore what they are given, and Draw and Print reset the rectangle's size
    /// every time.
    /// </summary>
    public class DrawBarcode : DrawRectangle
    {	
    // variables
        private TBarcode mBarcode;
        /// <summary>
        /// Produces the per-label data. init builds it from the barcode's data, and Clone and
        /// LoadFromStream replace it.
        /// </summary>
        private Sequence mSequence;
        /// <summary>
        /// Dots per inch for exportBarcode. It serves both as the pixels per inch of barcode size
        /// and as the bitmap's stored resolution.
        /// </summary>
        private int mExportResolution;
        /// <summary>
        /// Together with mExportEndIndex this forms an inclusive, 1-based range of sequence indexes
        /// that exportSequenceBarcodes passes to getNextCode.
        /// </summary>
        private int mExportStartIndex;
        private int mExportEndIndex;


    // properties
        public TBarcode barcode
        {
            get { return mBarcode; }
            set { mBarcode = value;}
        }
        public Sequence sequence
        {
            get { return mSequence; }
            set { mSequence = value; }
        }
        public int resolution
        {
            get { return mExportResolution; }
            set 
            {
                // Values below 72 are dropped and the old value is kept. For example, 50 leaves
                // 300 in place and 72 is accepted. There is no upper limit.
                if ( value >= 72)
                    mExportResolution = value;
            }
        }
        public int startindex
        {
            get { return mExportStartIndex; }
            set
            {
                // Zero and negative values are ignored and the previous index is kept. In
                // text-file mode the index is capped at the file's entry count. For example, with
                // 50 entries a value of 80 is stored as 50; with no entries yet it is ignored. The
                // cap applies only at the moment of setting; changing the mode later does not
                // re-clamp.
                if ( value > 0 )
                {
                    // mSequence must already exist at this point. init creates it before the grid
                    // can call here, and Clone assigns the sequence before the indexes so the cap
                    // uses the copy's text file.
                    if (mSequence.mode == counterMode.textfileData )
                    {
                        if (value <= mSequence.textFile.count )
                            mExportStartIndex = value;
                        else if (mSequence.textFile.count > 0)
                            mExportStartIndex = mSequence.textFile.count;
                    }
                    else
                        mExportStartIndex = value;
                }
            }
        }
        public int endindex
        {
            get { return mExportEndIndex; }
            set 
            { 
                // Follows the same rules as startindex. Nothing orders the two indexes: if start
                // ends up above end, the export loop runs zero times.
                if ( value > 0 )
                {
                    if (mSequence.mode == counterMode.textfileData )
                    {
                        if (value <= mSequence.textFile.count )
                            mExportEndIndex = value;
                        else if (mSequence.textFile.count > 0)
                            mExportEndIndex = mSequence.textFile.count;
                    }
                    else
                        mExportEndIndex = value;
                }
            }
        }
    // constructors
        public DrawBarcode()
            :base()
        {
            // With no barcode given, init creates a default TBarcode and a sequence from its data.
            init(null);
        }
        public DrawBarcode(TBarcode tbarcode)
            :base()
        {
            // The argument goes through TBarcode's copy constructor in init and is not stored
            // itself.
            init(tbarcode);
        }
        public DrawBarcode(DrawArea da, int x, int y, int width, int height )
            :base(da, x,y,width,height)
        {
            // Places the shape on the given canvas at the given rectangle, then sets up the same
            // defaults as the other constructors.
            init(null);
        }
    // helper methods
        private void init( TBarcode tbarcode )
        {
            PenWidth = 0;
            mExportResolution = 300; //print quality 300 by default
            // A start and end of 1 make a freshly enabled export write a single file, index 1.
            mExportStartIndex = 1;
            mExportEndIndex = 1;
            if (tbarcode != null )
            {
                mBarcode = new TBarcode(tbarcode);
            }
            else
            {
                mBarcode = new TBarcode();
            }
            // The sequence takes the barcode data as it is now. Later changes to Data reach the
            // counter only through the grid's Data handler while the sequence is enabled, or when
            // Enabled is switched on.
            mSequence = new Sequence( mBarcode.data );
            mProperties.Properties.Clear();
            addProperties();
        }
        // add properties
        private void addProperties()
        {
            // The list is cleared first, so every call rebuilds it from scratch and repeated
            // refreshes never add an entry twice. The order of the four calls sets the order in
            // which entries are added.
            mProperties.Properties.Clear();
            addObjectProperties();
            addBarcodeProperties();
            addExportProperties();
            addCounterProperties();
        }
        // object's properties
        private void addObjectProperties()
        {
            // The category name starts with a carriage return, so in an alphabetical category
            // order it comes before the letter-initial categories used below.
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Angle", typeof(double), "\rObject Settings", "Angle", Angle));
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Color", typeof(Color), "\rObject Settings", "Object Foreground (border) Color", Color));
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("BackColor", typeof(Color), "\rObject Settings", "Object Background (fill) Color", bgColor));
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("PenWidth", typeof(int), "\rObject Settings", "Border Pen Width", PenWidth));
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("TextColor", typeof(Color), "\rObject Settings", "Object Text Color", txt_color));
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("TextFont", typeof(Font), "\rObject Settings", "Object Text Font", txt_font));
            // The rectangle entry gets its own editor and converter types. Its starting value is
            // taken from GetRect and turned into a RectangleF.
            mProperties.Properties.Add(new PropertySpec("Rectangle",
                                         typeof(RectangleF), "\rObject Settings",
                                         "Object Rectangle", new RectangleF(GetRect.X, GetRect.Y, GetRect.Width, (float)GetRect.Height),
                                         typeof(PointFTypeEditor),
                                         typeof(RectFTypeConverter)));
        }
        // exports settings
        private void addExportProperties()
        {
            // The value passed to each spec is only its starting value. Whenever the grid reads an
            // entry, bag1_GetValue supplies the current value.
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("ExportResolution", typeof(int), "Export Settings", "Export resolution value", mExportResolution));
            // The start and end entries are listed only while the sequence is enabled.
            // updateExportProperties adds or removes them when Enabled is toggled in the grid.
            if (mSequence.enabled)
            {
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("ExportStartIndex", typeof(int), "Export Settings", "Export Start Index", mExportStartIndex));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("ExportEndIndex", typeof(int), "Export Settings", "Export End Index", mExportEndIndex));
            }
        }
        // barcodes properties
        private void addBarcodeProperties()
        {
            // Data is editable only for types whose enum value is above 5, and for postnet.
            // addCounterProperties uses the same test.
            if ((int)mBarcode.type > 5
                || mBarcode.type == BarcodeType.postnet)
            {
                // adding data string text field
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Data", typeof(string),"Barcode Settings", "Barcode Data String", mBarcode.data));
            }
            // modifying type
            mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Type", typeof(BarcodeType), "Barcode Settings", "Barcode Type", mBarcode.type));
            // properties that available for Linear Barcodes
            if ((int)mBarcode.type > 5
                && mBarcode.type != BarcodeType.JapanesePostnet )
            {
                // The value given here is the raw spaceW, while the grid shows the scaled value
                // that bag1_GetValue computes for BarWidth.
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("BarWidth", typeof(double), "Barcode Settings", "Bar Width in horizontal ruler measurement units", mBarcode.barW));
                // This starting value is the raw barW - spaceW. The grid handler converts the same
                // difference into ruler units.
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("BarWidthAdjust", typeof(double), "Barcode Settings", "Bar Width Adjust in horizontal ruler measurement units", (mBarcode.barW - mBarcode.spaceW)));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("BarHeight", typeof(double), "Barcode Settings", "Bar Height in vertival ruler measurement units", mBarcode.barH));
                // CharacterGap is added only for code39, in the middle of the list, so it sits
                // between BarHeight and BarcodeText.
                if ( mBarcode.type == BarcodeType.code39 )
                {
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("CharacterGap", typeof(double), "Barcode Settings", "Gap between Code39 bar symbols counted in bar width", mBarcode.chargap));
                }
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("BarcodeText", typeof(bool), "Barcode Settings", "Add/Remove Human Readable Text under Barcode", mBarcode.text));
                if (mBarcode.type == BarcodeType.UPC_A || mBarcode.type == BarcodeType.UPC_E )
                {
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("StartCharacter", typeof(bool), "Barcode Settings", "Print Human Readable Start Character", mBarcode.sSymbol));
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("EndCharacter", typeof(bool), "Barcode Settings", "Print Human Readable End Character", mBarcode.eSymbol));
                }
                // CheckSymbol appears only for the eight types listed. Any other type that passes
                // the outer test gets no check-symbol entry.
                if (mBarcode.type == BarcodeType.interleaved || mBarcode.type == BarcodeType.code39 
                    || mBarcode.type == BarcodeType.code128 || mBarcode.type == BarcodeType.codabar
                    || mBarcode.type == BarcodeType.ITF_14 || mBarcode.type == BarcodeType.code11
                    || mBarcode.type == BarcodeType.code93 || mBarcode.type == BarcodeType.MSI)
                {
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("CheckSymbol", typeof(bool), "Barcode Settings", "Print Barcode Check Symbol", mBarcode.CheckSymb));
                }
                if (mBarcode.type == BarcodeType.code39)
                {
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Start/EndCharacters", typeof(bool), "Barcode Settings", "Print Human Readable Start/End Code39 Characters", mBarcode.code39se));
                }
                if (mBarcode.type == BarcodeType.interleaved)
                {
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Bearers", typeof(bool), "Barcode Settings", "Print Horizontal Bearers", mBarcode.bearers));
                }
                // Format is shared by ISBN and ISSN. Prefix is added for ISBN only.
                if (mBarcode.type == BarcodeType.ISBN || mBarcode.type == BarcodeType.ISSN )
                {
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Format", typeof(eformat), "Barcode Settings", "ISBN string format", mBarcode.isbnFormat));
                    if (mBarcode.type == BarcodeType.ISBN )
                    {
                        mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Prefix", typeof(eprefix), "Barcode Settings", "ISBN Prefix", mBarcode.attachment));

                    }
                }
            }
            // properties available for NonLinear barcodes
            else
            {
                // This branch covers types with enum value 5 or below, plus JapanesePostnet. Among
                // these, only horbars gets an entry here, and it uses the same BarHeight handlers
                // as the other types.
                if (mBarcode.type == BarcodeType.horbars)
                {
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("BarHeight", typeof(double), "Barcode Settings", "Bar Height in inches", mBarcode.barH));
                }
            }
            
        }
        private void addCounterProperties()
        {
            // The serialization entries follow the same type test as Data. addExportProperties,
            // however, checks only mSequence.enabled, so the export indexes can be listed for a
            // type that has no Enabled entry.
            if ((int)mBarcode.type > 5
                || mBarcode.type == BarcodeType.postnet)
            {
                // serialization
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Enabled", typeof(bool), "Serialization", "enables/disables sequential changes of the barcode data being printed", mSequence.enabled));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("Mode", typeof(counterMode), "Serialization", "specifies whether the barcode data is calculated, or taken from the specified text file", mSequence.mode));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("CounterPreamble", typeof(string), "Serialization", "the unchanged portion of the barcode data that preceeds ", mSequence.counter.preamble));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("CounterStartNumber", typeof(string), "Serialization", "the portion of the barcode data that is incremented while printing", mSequence.counter.startNumber));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("CounterPostamble", typeof(string), "Serialization", "the unchanged portion of the barcode data that goes after staring number", mSequence.counter.postamble));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("CounterIncrement", typeof(int), "Serialization", "the increment value added to the starting number", mSequence.counter.increment));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("CounterSameValue", typeof(int), "Serialization", "repeats the same barcode data on printing", mSequence.counter.sameValue));
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("TextFileOffset", typeof(int), "Serialization", "The start index of the barcode data string taken from the text delimited file", mSequence.textFile.start));
                // The last two arguments attach FileNameEditor and StringConverter, so the grid
                // edits the path through a file-open dialog.
                mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("TextFilePath", typeof(string), "Serialization", "The path of the file used for getting the sequential barcode data strings from", mSequence.textFile.path, typeof(System.Windows.Forms.Design.FileNameEditor), typeof(StringConverter)));
            }
        }
        /// <summary>
        /// A public entry point to rebuild the grid list. The Type handler and Clone call it after
        /// the barcode or sequence changes.
        /// </summary>
        public void refreshProperties()
        {
            addProperties();
        }

        /// <summary>
        /// inEnabled is the new value, and it is compared with mSequence.enabled before that field
        /// is updated. Going from true to false removes the export index entries, going from false
        /// to true adds them, and no change does nothing.
        /// </summary>
        public bool updateExportProperties( bool inEnabled)
        {
            // retval is never changed, so the caller's grid refresh depends only on drawArea being
            // set.
            bool retval = true;

            if (mSequence.enabled && !inEnabled)
            {
                // The Contains checks make a removal harmless if an entry is already missing.
                if (mProperties.Properties.Contains("ExportStartIndex"))
                {
                    mProperties.Properties.Remove("ExportStartIndex");
                }
                if (mProperties.Properties.Contains("ExportEndIndex"))
                {
                    mProperties.Properties.Remove("ExportEndIndex");
                }
            }
            else if (!mSequence.enabled)
            {
                if (inEnabled)
                {
                    // Nothing is checked before adding. This relies on addExportProperties leaving
                    // these entries out while the sequence is disabled.
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("ExportStartIndex", typeof(int), "Export Settings", "Export Start Index", mExportStartIndex));
                    mProperties.Properties.Add(new Flobbster.Windows.Forms.PropertySpec("ExportEndIndex", typeof(int), "Export Settings", "Export End Index", mExportEndIndex));
                }
            }

            return retval;
        }
        /// <summary>
        /// The base handler runs first for every name. Names that have no case here fall through to
        /// default and keep whatever value the base set.
        /// </summary>
        protected override void bag1_GetValue(object sender, Flobbster.Windows.Forms.PropertySpecEventArgs e)
        {
            base.bag1_GetValue(sender, e);

            switch (e.Property.Name)
            {
                // export settings
                case "ExportResolution":
                    {
                        e.Value = mExportResolution;
                        break;
                    }
                case "ExportStartIndex":
                    {
                        e.Value = mExportStartIndex;
                        break;
                    }
                case "ExportEndIndex":
                    {
                        e.Value = mExportEndIndex;
                        break;
                    }
                // barcode settings
                case "Data":
                    {
                        e.Value = mBarcode.data;
                        break;
                    }
                case "Type":
                    {
                        e.Value = mBarcode.type;
                        break;
                    }
                case "BarWidth":
                    {
                        // spaceW is multiplied by the vertical screen resolution, passed through
                        // Y2Scale into ruler units, and rounded to 3 decimals. The BarWidth setter
                        // undoes each step in reverse.
                        e.Value = Math.Round ( Y2Scale(mBarcode.spaceW * DrawArea.mscreenRes.Y) , 3);
                        break;
                    }
                case "BarWidthAdjust":
                    {
                        // Shows how much wider a bar is than a space, converted the same way as
                        // BarWidth.
                        e.Value = Math.Round(Y2Scale((mBarcode.barW - mBarcode.spaceW) * DrawArea.mscreenRes.Y), 3);
                        break;
                    }
                case "BarHeight":
                    {
                        // Converted like BarWidth but not rounded, so the grid can show more than
                        // 3 decimals.
                        e.Value = Y2Scale(mBarcode.barH * DrawArea.mscreenRes.Y);
                        break;
                    }
                case "CharacterGap":
                    {
                        // CharacterGap is shown raw, counted in bar widths as its description
                        // says, with no ruler conversion.
                        e.Value = mBarcode.chargap;
                        break;
                    }
                case "BarcodeText":
                    {
                        e.Value = mBarcode.text;
                        break;
                    }
                case "StartCharacter":
                    {
                        e.Value = mBarcode.sSymbol;
                        break;
                    }
                case "EndCharacter":
                    {
                        e.Value = mBarcode.eSymbol;
                        break;
                    }
                case "Start/EndCharacters":
                    {
                        e.Value = mBarcode.code39se;
                        break;
                    }
                case "CheckCharacter":
                    {
                        e.Value = mBarcode.printChChar;
                        break;
                    }
                case "CheckSymbol":
                    {
                        e.Value = mBarcode.CheckSymb;
                        break;
                    }
                case "Bearers":
                    {
                        e.Value = mBarcode.bearers;
                        break;
                    }
                case "Prefix":
                    {
                        e.Value = mBarcode.attachment;
                        break;
                    }
                case "Format":
                    {
                        e.Value = mBarcode.isbnFormat;
                        break;
                    }
                // counters
                case "Enabled":
                    {
                        // The values below come from the sequence and its counter and text-file
                        // parts, not from the barcode.
                        e.Value = mSequence.enabled;
                        break;
                    }
                case "Mode":
                    {
                        e.Value = mSequence.mode;
                        break;
                    }
                case "CounterPreamble":
                    {
                        e.Value = mSequence.counter.preamble;
                        break;
                    }
                case "CounterStartNumber":
                    {
                        e.Value = mSequence.counter.startNumber;
                        break;
                    }
                case "CounterPostamble":
                    {
                        e.Value = mSequence.counter.postamble;
                        break;
                    }
                case "CounterIncrement":
                    {
                        e.Value = mSequence.counter.increment;
                        break;
                    }
                case "CounterSameValue":
                    {
                        e.Value = mSequence.counter.sameValue;
                        break;
                    }
                case "TextFileOffset":
                    {
                        e.Value = mSequence.textFile.start;
                        break;
                    }
                case "TextFilePath":
                    {
                        e.Value = mSequence.textFile.path;
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// The base handler runs first. Each cast assumes the grid passes a value of the type
        /// declared in the matching PropertySpec.
        /// </summary>
        protected override void bag1_SetValue(object sender, Flobbster.Windows.Forms.PropertySpecEventArgs e)
        {
            base.bag1_SetValue(sender, e);

            switch (e.Property.Name)
            {
                // export settings
                case "ExportResolution":
                    {
                        // Goes through the resolution setter, so a value below 72 is quietly
                        // ignored.
                        resolution = (int) e.Value;
                        break;
                    }
                case "ExportStartIndex":
                    {
                        // Goes through the startindex setter, which drops values of zero or less
                        // and applies the text-file cap.
                        startindex = (int)e.Value;
                        break;
                    }
                case "ExportEndIndex":
                    {
                        endindex = (int)e.Value;
                        break;
                    }
                //Barcode properties
                case "Data":
                    {
                        // The counter's copy of the data is updated only while the sequence is
                        // enabled. If it is disabled, switching Enabled on copies the data later.
                        mBarcode.data = (string)e.Value;
                        if ( mSequence.enabled )
                            mSequence.counter.data = mBarcode.data;
                        break;
                    }
                case "Type":
                    {
                        // The entry list depends on the type, so it is rebuilt. The grid is then
                        // redrawn to show the new set. Without a canvas the list is rebuilt but
                        // nothing redraws the grid.
                        mBarcode.type = (BarcodeType)e.Value;
                        refreshProperties();
                        if (drawArea != null)
                            drawArea.PropertyGrid.Refresh();
                        break;
                    }
                case "BarWidth":
                    {
                        // tmp keeps the spaceW - barW difference so that it stays the same. For
                        // example, with spaceW 0.02 and barW 0.018, tmp is 0.002; a new spaceW of
                        // 0.03 gives barW 0.028.
                        double tmp = mBarcode.spaceW - mBarcode.barW;
                        mBarcode.spaceW = Y2UnScale( (double) e.Value  / DrawArea.mscreenRes.Y);
                        mBarcode.barW = (mBarcode.spaceW - tmp);
                        break;
                    }
                case "BarWidthAdjust":
                    {
                        // The bar width is derived as the space width plus the entered
                        // adjustment, converted the same way, as the getter shows barW - spaceW.
                        mBarcode.barW = mBarcode.spaceW + Y2UnScale((double)e.Value / DrawArea.mscreenRes.Y);
                        break;
                    }
                case "BarHeight":
                    {
                        // Undoes the getter's conversion: divide by the vertical screen
                        // resolution, then apply Y2UnScale.
                        mBarcode.barH = Y2UnScale((double) e.Value / DrawArea.mscreenRes.Y);
                        break;
                    }
                case "CharacterGap":
                    {
                        // Stored exactly as entered, with no unit conversion.
                        mBarcode.chargap = (double)e.Value;
                        break;
                    }
                case "BarcodeText":
                    {
                        mBarcode.text = (bool)e.Value;
                        break;
                    }
                case "StartCharacter":
                    {
                        mBarcode.sSymbol = (bool)e.Value;
                        break;
                    }
                case "EndCharacter":
                    {
                        mBarcode.eSymbol = (bool)e.Value;
                        break;
                    }
                case "Start/EndCharacters":
                    {
                        mBarcode.code39se = (bool)e.Value;
                        break;
                    }
                case "CheckCharacter":
                    {
                        mBarcode.printChChar = (bool)e.Value;
                        break;
                    }
                case "CheckSymbol":
                    {
                        mBarcode.CheckSymb = (bool)e.Value;
                        break;
                    }
                case "Bearers":
                    {
                        mBarcode.bearers =(bool) e.Value;
                        break;
                    }
                case "Prefix":
                    {
                        mBarcode.attachment = (eprefix) e.Value;
                        break;
                    }
                case "Format":
                    {
                        mBarcode.isbnFormat = (eformat) e.Value;
                        break;
                    }
                //counters and sequences
                case "Enabled":
                    {
                        // This must run before mSequence.enabled is assigned, because
                        // updateExportProperties compares the old state with the new one. Run
                        // afterwards, both would be equal and the entries would never change.
                        if (updateExportProperties((bool)e.Value) && drawArea != null)
                            drawArea.PropertyGrid.Refresh();
                        mSequence.enabled = (bool)e.Value;

                        if (mSequence.enabled )
                        {
                            // The counter starts from the data as it is now, as Print re-syncs it
                            // after every label.
                            mSequence.counter.data = mBarcode.data;
                            // In text-file mode with an empty file, the startindex setter ignores
                            // this 1. The same happens to a file count of 0 given to endindex, so
                            // both keep their old values.
                            startindex = 1;
                            // Without a canvas there is no sheet to count, so the end index
                            // stays.
                            if (mSequence.mode == counterMode.counter)
                            {
                                // For a sheet of 3 labels across and 10 down, the end index
                                // becomes 30.
                                if (drawArea != null)
                                    endindex = drawArea.label.across * drawArea.label.down;
                            }
                            else
                                endindex = mSequence.textFile.count;
                        }
                        break;
                    }
                case "Mode":
                    {
                        // Changing the mode does not re-clamp or recompute the indexes. Toggling
                        // Enabled or setting TextFilePath does.
                        mSequence.mode = (counterMode) e.Value;
                        break;
                    }
                case "CounterPreamble":
                    {
                        mSequence.counter.preamble = (string)e.Value;
                        break;
                    }
                case "CounterStartNumber":
                    {
                        mSequence.counter.startNumber = (string)e.Value;
                        break;
                    }
                case "CounterPostamble":
                    {
                        mSequence.counter.postamble = (string)e.Value;
                        break;
                    }
                case "CounterIncrement":
                    {
                        mSequence.counter.increment = (int)e.Value;
                        break;
                    }
                case "CounterSameValue":
                    {
                        // Values of zero or less are ignored, so the counter keeps its previous
                        // repeat count.
                        if ( (int)e.Value > 0 )
                            mSequence.counter.sameValue = (int)e.Value;
                        break;
                    }
                case "TextFileOffset":
                    {
                        // No check is made here. Any int, including a negative one, is stored as
                        // the offset.
                        mSequence.textFile.start = (int)e.Value;
                        break;
                    }
                case "TextFilePath":
                    {
                        mSequence.textFile.path = (string)e.Value;
                        // countData's result goes through the endindex setter, so zero or less is
                        // ignored. In text-file mode the result is also capped at textFile.count.
                        // In counter mode it is stored without the cap.
                        endindex = mSequence.countData();
                        break;
                    }

                default:
                    break;
            }
        }
        [Browsable(false)]
        public override object Clone()
        {
            // The constructor copies the barcode and builds a sequence. Both are then replaced
            // further down by another copy of the barcode and by sequence.copy().
            DrawBarcode o = new DrawBarcode( mBarcode );
            o.drawarea = this.drawarea;
            o.GetRect = GetRect;
            o.Color = Color;
            o.bgColor = bgColor;
            o.TextColor = TextColor;
            o.TextFont = TextFont;
            o.PenWidth = PenWidth;
            o.image = image;
            o.imScale = imScale;
            o.fill = fill;
            o.Angle = Angle;
            o.barcode = new TBarcode(barcode);
            // The sequence is assigned before startindex and endindex, so their setters check the
            // copy's mode and file count.
            o.sequence = sequence.copy();
            // These go through the setters, so the copy keeps a value only if it passes the same
            // checks as user input.
            o.resolution = resolution;
            o.startindex = startindex;
            o.endindex = endindex;
            // Rebuilt last so the copy's grid entries match its own type and enabled state.
            o.refreshProperties();
            return o;
        }
        
        // properties
        [Browsable(false)]
        [Category(" Object")]
        public override float Width
        {
            // Width is computed from the rectangle. The empty setter means assignments are
            // dropped, because Draw and Print set the size from the barcode.
            get
            {
                Rectangle r = GetRect;
                return r.Right - GetRect.Left;
            }
            set
            {
            }
        }
        [Browsable(false)]
        [Category(" Object")]
        public override float Height
        {
            get
            {
                Rectangle r = GetRect;
                return r.Bottom - GetRect.Top;
            }
            set
            {
            }
        }
        /// <summary>
        /// These plain properties write straight to the barcode or sequence. Unlike the grid
        /// handlers, setting Data here does not update the counter, and setting Type does not
        /// rebuild the property list.
        /// </summary>
        [DisplayName("data")]
        [DefaultValue("12345678901")]
        [Category("Barcode Settings")]
        [Description("Barcode Data String")]
        public string Data
        {
            get
            {
                return mBarcode.data;
            }
            set
            {
                mBarcode.data = value;
            }
        }
        [Category("Barcode Settings")]
        [Description("Barcode Type")]
        public BarcodeType Type
        {
            get
            {
                return mBarcode.type;
            }
            set
            {
                mBarcode.type = value;
            }
        }
        [DisplayName("Bar Height")]
        [Category("Barcode Settings")]
        public double BarHeight
        {
            get
            {
                return mBarcode.barH;
            }
            set
            {
                mBarcode.barH = value;
            }
        }
        [DisplayName("Bar Width")]
        [Category("Barcode Settings")]
        public double BarWidth
        {
            // Returns the raw spaceW, without the screen-resolution and Y2Scale conversion the
            // grid's BarWidth entry uses.
            get
            {
                return mBarcode.spaceW;
            }
            set
            {
                mBarcode.spaceW = value;
            }
        }
        [DisplayName("Bar Width Adjust")]
        [Category("Barcode Settings")]
        public double BarWidthAdjust
        {
            get
            {
                // This is spaceW - barW, the reverse sign of the grid's BarWidthAdjust. A value of
                // 0.002 here means bars are 0.002 narrower than spaces.
                return mBarcode.spaceW - mBarcode.barW;
            }
            set
            {
                // Keeps spaceW and sets barW below it. For example, spaceW 0.02 and value 0.002
                // give barW 0.018.
                mBarcode.barW = mBarcode.spaceW - value;
            }
        }
        [DisplayName("Character Gap")]
        [Category("Barcode Settings")]
        public double CharacterGap
        {
            get
            {
                return mBarcode.chargap;
            }
            set
            {
                mBarcode.chargap = value;
            }
        }
        [DisplayName("Show Text")]
        [Category("Barcode Settings")]
        public bool BarcodeText
        {
            get
            {
                return mBarcode.text;
            }
            set
            {
                mBarcode.text = value;
            }
        }
        [DisplayName("Show Start Symbol")]
        [DefaultValue(true)]
        [Category("Barcode Settings")]
        public bool StartCharacter
        {
            get
            {
                return mBarcode.sSymbol;
            }
            set
            {
                mBarcode.sSymbol = value;
            }
        }
        [DisplayName("Show End Symbol")]
        [DefaultValue(true)]
        [Category("Barcode Settings")]
        public bool EndCharacter
        {
            get
            {
                return mBarcode.eSymbol;
            }
            set
            {
                mBarcode.eSymbol = value;
            }
        }
        [DisplayName("Show Check Character")]
        [DefaultValue(true)]
        [Category("Barcode Settings")]
        public bool CheckCharacter
        {
            get
            {
                return mBarcode.printChChar;
            }
            set
            {
                mBarcode.printChChar = value;
            }
        }
        [DisplayName("Show Check Symbol")]
        [DefaultValue(true)]
        [Category("Barcode Settings")]
        public bool CheckSymbol
        {
            get
            {
                return mBarcode.CheckSymb;
            }
            set
            {
                mBarcode.CheckSymb = value;
            }
        }
        [DisplayName("Draw Bearers")]
        [DefaultValue(true)]
        [Category("Barcode Settings")]
        public bool Bearers
        {
            get
            {
                return mBarcode.bearers;
            }
            set
            {
                mBarcode.bearers = value;
            }
        }
        [DisplayName("Attachment")]
        [Description("ISBN/ISSN code attachemnt")]
        [Category("Barcode Settings")]
        public eprefix Prefix
        {
            get
            {
                return mBarcode.attachment;
            }
            set
            {
                mBarcode.attachment = value;
            }
        }
        [Description("ISBN/ISSN uppern string  format")]
        [Category("Barcode Settings")]
        [DisplayName("Format")]
        public eformat Format
        {
            get
            {
                return mBarcode.isbnFormat;
            }
            set
            {
                mBarcode.isbnFormat = value;
            }
        }
        [Category("Serialization")]
        [Description("Serailzation Enable/Disable")]
        public bool Enabled
        {
            get
            {
                // Setting Enabled here does not add or remove the export index entries and does
                // not reset the indexes, unlike the grid's Enabled handler.
                return mSequence.enabled;
            }
            set
            {
                mSequence.enabled = value;
            }
        }
        [Description("Mode of Serailzation")]
        [Category("Serialization")]
        public counterMode Mode
        {
            get
            {
                return mSequence.mode;
            }
            set
            {
                mSequence.mode = value;
            }
        }
        [DisplayName("Counter Preamble")]
        [Category("Serialization")]
        public string CounterPreamble
        {
            get
            {
                return mSequence.counter.preamble;
            }
            set
            {
                mSequence.counter.preamble = value;
            }
        }
        [DisplayName("Counter Start Number")]
        [Category("Serialization")]
        public string CounterStartNumber
        {
            get
            {
                return mSequence.counter.startNumber;
            }
            set
            {
                mSequence.counter.startNumber = value;
            }
        }
        [DisplayName("Counter Postamble")]
        [Category("Serialization")]
        public string CounterPostamble
        {
            get
            {
                return mSequence.counter.postamble;
            }
            set
            {
                mSequence.counter.postamble = value;
            }
        }
        [DisplayName("Counter Increment")]
        [Category("Serialization")]
        public int CounterIncrement
        {
            get
            {
                return mSequence.counter.increment;
            }
            set
            {
                mSequence.counter.increment = value;
            }
        }
        [DisplayName("Counter Use Same")]
        [Category("Serialization")]
        public int CounterSameValue
        {
            get
            {
                return mSequence.counter.sameValue;
            }
            // Any value is accepted here. The grid handler ignores values below 1.
            set
            {
                mSequence.counter.sameValue = value;
            }
        }
        [DisplayName("Text File Offset")]
        [Category("Serialization")]
        public int TextFileOffset
        {
            get
            {
                return mSequence.textFile.start;
            }
            set
            {
                mSequence.textFile.start = value;
            }
        }
        [DisplayName("Text File Path")]
        [Category("Serialization")]
        [System.ComponentModel.Editor(typeof(System.Windows.Forms.Design.FileNameEditor),
        typeof(System.Drawing.Design.UITypeEditor))]
        public string TextFilePath
        {
            get
            {
                return mSequence.textFile.path;
            }
            set
            {
                mSequence.textFile.path = value;
            }
        }
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        [Category(" Object")]
        [Description("Color of Barcode")]
        public override Color TextColor
        {
            get
            {
                return txt_color;
            }
            set
            {
                txt_color = value;
            }
        }
        [Category(" Object")]
        [Browsable(false)]
        [Description("Font of Text")]
        public override Font TextFont
        {
            get
            {
                return txt_font;
            }
            set
            {
                txt_font = value;
            }
        }
        [Browsable(false)]
        public override System.Drawing.StringFormat TextFormat
        {
            get
            {
                return base.TextFormat;
            }
            set
            {
                base.TextFormat = value;
            }
        }
        [Browsable(false)]
        public override System.Drawing.StringAlignment VerticalAlignment
        {
            get
            {
                return base.VerticalAlignment;
            }
            set
            {
                base.VerticalAlignment = value;
            }
        }
        [Browsable(false)]
        public override System.Drawing.StringAlignment HorizontalAlignment
        {
            get
            {
                return base.HorizontalAlignment;
            }
            set
            {
                base.HorizontalAlignment = value;
            }
        }
        public override bool CanText()
        {
            // Returns false, so the shape reports that it does not take text.
            return false;
        }
        // methods
        public override void DrawTracker(Graphics g)
        {
            if (Selected)
            {
            }
        }
        /// <summary>
        /// Renders on screen. Smoothing and any other changes to g are made between Save and
        /// Restore, so they do not leak to shapes drawn later.
        /// </summary>
        public override void Draw(Graphics g)
        {
            // ---- saving current graphics state
            GraphicsState gState;
            gState = g.Save();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // A renderer is built from the current barcode on every draw, with the shape's text
            // colour and font.
            Barcode PDFBarcodeClone = Barcode.createBarcode(mBarcode);
            PDFBarcodeClone.setColor(TextColor);
            PDFBarcodeClone.setFont(TextFont);
            MacRect rPos = PDFBarcodeClone.getBarcodeRect(g);
            //scale            
            Rectangle r = GetRect;
            // The measured size is multiplied by the device DPI, so rPos is in inches. For
            // example, 1.5 inches wide at 96 DPI gives 144 pixels. The result is truncated to an
            // int.
            r.Width =  (int)(rPos.width * g.DpiX);
            r.Height = (int)(rPos.height * g.DpiY);
            GetRect = r;

            // Runs after the resize, so the base class draws using the barcode's size.
            base.Draw(g);

            // Sets the barcode position in inches by dividing the rectangle's pixel position by
            // the device DPI.
            mBarcode.setPoint(
                (double) r.X / g.DpiX,
                (double) r.Y / g.DpiY);

                // Rotation is passed to the renderer here. Print applies its rotation through
                // transforms on g instead.
                PDFBarcodeClone.draw(g, Angle);
            g.Restore(gState);
        }
        /// <summary>
        /// Prints one label, where inIndex picks the sequence entry. The size uses the stored
        /// screen resolution and not g's DPI, so the rectangle stays in screen pixels whatever the
        /// printer resolution.
        /// </summary>
        public override void Print(Graphics g, int inIndex)
        {
                Barcode PDFBarcodeClone = Barcode.createBarcode(mBarcode);
                PDFBarcodeClone.setColor(TextColor);
                PDFBarcodeClone.setFont(TextFont);

                MacRect rPos = PDFBarcodeClone.getBarcodeRect(g);
                
                Rectangle r = GetRect;
                // For example, 2 inches wide at a screen resolution of 96 gives a rectangle 192
                // pixels wide.
                r.Width = (int)(rPos.width * DrawArea.mscreenRes.X);
                r.Height = (int)(rPos.height * DrawArea.mscreenRes.Y);
                GetRect = r;
                base.Print(g, inIndex);
                // ---- saving current graphics state
                GraphicsState gState;
                gState = g.Save();
                //rotation

            //center rotation around point from the GUI screen
                if (Angle != 0d)
                {
                    // translation to the center of image
                    g.TranslateTransform((float)(GetRect.X / DrawArea.mscreenRes.X + rPos.width / 2),
                     (float)(GetRect.Y / DrawArea.mscreenRes.Y + rPos.height / 2));

                    // rotation on angle
                    g.RotateTransform((float)(-Angle));

                    // translation back to the start point from the center
                    g.TranslateTransform(-(float)(GetRect.X / DrawArea.mscreenRes.X + rPos.width / 2),
                            -(float)(GetRect.Y / DrawArea.mscreenRes.Y + rPos.height / 2));
                }
                // The point is set after the transforms, in inches. Because the transforms rotate
                // about the centre, the barcode stays in place.
                mBarcode.setPoint(GetRect.X / DrawArea.mscreenRes.X, GetRect.Y / DrawArea.mscreenRes.Y);
                

                g.SmoothingMode = SmoothingMode.AntiAlias;
                string tmpdata;
                string newdata;
                // The original data is saved here. It is put back right after printing so the
                // sequence data never stays in the barcode.
                tmpdata = mBarcode.data;
                if (mSequence.enabled)
                {
                    //changing data string in the draw area
                    //the data is generated by the corresponding marching method
                    //such as: incrementing and fixed values; text file strings
                    newdata = mSequence.getNextCode(inIndex);

                    // When the sequence returns null or an empty string, nothing is printed for
                    // that index.
                    if (newdata != null && newdata != "")
                    {
                        mBarcode.data = newdata;
                        PDFBarcodeClone.print(g);
                        mBarcode.data = tmpdata;
                        //the code is used in incrementing method only
                        mSequence.counter.data = mBarcode.data;
                    }
                }
                else
                    PDFBarcodeClone.print(g);
                // ---- restoring graphics settings
                g.Restore(gState);
        }

        /// <summary>
        /// When enabled, writes one file for each index from startindex to endindex inclusive. For
        /// example, with 1 to 3 and "code.png" the files are code1.png, code2.png and code3.png.
        /// When disabled, writes name itself using index 0.
        /// </summary>
        public void exportSequenceBarcodes( string name , string format )
        {
            if (mSequence.enabled)
            {
                //for sequential case saving the image with number
                // starting from the given index value,printing in succession
                for (int i = startindex; i <= endindex; i++)
                    exportBarcode(name, format, i);
            }
            else
                exportBarcode(name, format , 0 );
        }
        /// <summary>
        /// Writes the barcode, with the sequence data for index as Print takes it, to an image of
        /// its own size at the export resolution. Index 0 writes name itself; any other index goes
        /// before the extension, so "code.png" with index 3 gives "code3.png".
        /// </summary>
        public void exportBarcode(string name, string format, int index)
        {
            string tmpdata = mBarcode.data;
            // With index 0, or while the sequence is disabled, the current data is exported
            // unchanged.
            if (mSequence.enabled && index > 0)
            {
                string newdata = mSequence.getNextCode(index);
                // As in Print, an index without data gives nothing.
                if (newdata == null || newdata == "")
                    return;
                mBarcode.data = newdata;
            }
            Barcode PDFBarcodeClone = Barcode.createBarcode(mBarcode);
            PDFBarcodeClone.setColor(TextColor);
            PDFBarcodeClone.setFont(TextFont);

            MacRect rPos;
            // Measures the barcode on a 1x1 bitmap set to the export resolution, so the size
            // reflects the export DPI and not the screen's.
            using (Bitmap probe = new Bitmap(1, 1))
            {
                probe.SetResolution(mExportResolution, mExportResolution);
                using (Graphics pg = Graphics.FromImage(probe))
                    rPos = PDFBarcodeClone.getBarcodeRect(pg);
            }
            // Size in inches times DPI, rounded up. For example, 1.25 inches at 300 gives 375
            // pixels, and 1.251 inches gives 375.3, rounded up to 376.
            Bitmap bmp = new Bitmap((int)Math.Ceiling(rPos.width * mExportResolution), (int)Math.Ceiling(rPos.height * mExportResolution));
            bmp.SetResolution(mExportResolution, mExportResolution);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // A white background, inch page units and a point of (0,0) place the barcode at
                // the bitmap's top-left corner. The point stays at (0,0) until the next Draw or
                // Print sets it again.
                g.Clear(Color.White);
                g.PageUnit = GraphicsUnit.Inch;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                mBarcode.setPoint(0, 0);
                PDFBarcodeClone.print(g);
            }
            // Restores the data that was saved before any sequence entry was swapped in.
            mBarcode.data = tmpdata;

            // Index 0 keeps the given name. Any other index is placed in front of the extension.
            if (index != 0)
                name = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(name),
                    System.IO.Path.GetFileNameWithoutExtension(name) + index + System.IO.Path.GetExtension(name));
            // "png", "bmp", "jpeg", "gif" and "tiff" are the names of ImageFormat's properties.
            System.Drawing.Imaging.ImageFormat imageFormat = (System.Drawing.Imaging.ImageFormat)typeof(System.Drawing.Imaging.ImageFormat)
                .GetProperty(format, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.IgnoreCase)
                .GetValue(null, null);
            bmp.Save(name, imageFormat);
            bmp.Dispose();
        }
        // serialization
        public override void SaveToStream(SerializationInfo info, int orderNumber)
        {
            // Each key is a name followed by the order number, formatted with the invariant
            // culture. For example, order 3 gives "ExportStart3". The base class writes first, and
            // LoadFromStream reads in the same order.
            base.SaveToStream(info, orderNumber);
            info.AddValue(String.Format(CultureInfo.InvariantCulture,"{0}{1}", "ExportResolution", orderNumber), mExportResolution);
            info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "ExportStart", orderNumber), mExportStartIndex);
            info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "ExportEnd", orderNumber), mExportEndIndex);
            info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "Barcode", orderNumber), mBarcode, typeof(TBarcode));
            info.AddValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "Sequence", orderNumber), mSequence, typeof(Sequence));
        }
        public override void LoadFromStream(SerializationInfo info , int orderNumber)
        {
            base.LoadFromStream(info, orderNumber);
            // The fields are assigned directly, so loaded values skip the minimum of 72 and the
            // index checks that the setters apply.
            mExportResolution = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "ExportResolution", orderNumber));
            mExportStartIndex = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "ExportStart", orderNumber));
            mExportEndIndex = info.GetInt32(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "ExportEnd", orderNumber));
            mBarcode = (TBarcode) info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "Barcode", orderNumber), typeof(TBarcode));
            mSequence = (Sequence) info.GetValue(String.Format(CultureInfo.InvariantCulture, "{0}{1}", "Sequence", orderNumber), typeof(Sequence));
            // The grid lists the entries of the loaded type.
            addProperties();
        }
    }
}
