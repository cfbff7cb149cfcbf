/*
 * Draws Code 93 barcodes and measures them. drawBarcode first checks the data with veryfyData and
 * builds the symbol string with prepareData: the data is upper-cased, up to two check characters
 * may follow, and start and stop markers are added. Each character is then drawn with drawSymbol
 * from a bar/space width table, with an optional human-readable line underneath. calcBarcodeWidth
 * uses the same width rules as drawSymbol without drawing, and getBarcodeRect uses it to size the
 * bounding rectangle. getCharNumber and getCheckChar convert between characters and the values 0
 * to 48 that index the table and the checksums.
 */
using System;
using System.Drawing;

namespace iBarcoder
{
    class barCode93: Barcode
    {
        /// <summary>
        /// Each row of barsWidth has this many entries, and the drawing loops read all of them.
        /// </summary>
        private const int CODE_93_BARS_SPACES_NUMBER   = 7;

        /// <summary>
        /// These values lie outside the accepted data characters, so as chars they can mark start,
        /// stop and check values 43 to 46 inside the prepared string. getCharNumber maps them to
        /// table rows 47, 48 and 43 to 46.
        /// </summary>
        private const int CODE_93_START_CODE      = 136;
        private const int CODE_93_STOP_CODE       = 138;
        private const int CODE_93_CHECK_CODE_43   = 143;
        private const int CODE_93_CHECK_CODE_44   = 144;
        private const int CODE_93_CHECK_CODE_45   = 145;
        private const int CODE_93_CHECK_CODE_46   = 146;
        /// <summary>
        /// Reducing by 47 keeps every checksum within 0 to 46, which is exactly the range
        /// getCheckChar maps.
        /// </summary>
        private const int CODE_93_CHECK_MODULUS   = 47;
        /// <summary>
        /// Rows are indexed by getCharNumber, 0 to 48. A positive entry is a bar and a negative one
        /// a space, and its magnitude divided by 2 gives the unit count k. A 0 entry adds nothing.
        /// Only the final row, for the stop marker, has a nonzero seventh entry, so it ends in one
        /// extra one-unit bar.
        /// </summary>
        int[,] barsWidth = new int[,] 
        {
                                {2,                -6,                 2,                -2,                 2,                -4,       0 },
                                {2,                -2,                 2,                -4,                 2,                -6,       0 },
                                {2,                -2,                 2,                -6,                 2,                -4,       0 },
                                {2,                -2,                 2,                -8,                 2,                -2,       0 },
                                {2,                -4,                 2,                -2,                 2,                -6,       0 },
                                {2,                -4,                 2,                -4,                 2,                -4,       0 },
                                {2,                -4,                 2,                -6,                 2,                -2,       0 },
                                {2,                -2,                 2,                -2,                 2,                -8,       0 },
                                {2,                -6,                 2,                -4,                 2,                -2,       0 },
                                {2,                -8,                 2,                -2,                 2,                -2,       0 },
                                {4,                -2,                 2,                -2,                 2,                -6,       0 },
                                {4,                -2,                 2,                -4,                 2,                -4,       0 },
                                {4,                -2,                 2,                -6,                 2,                -2,       0 },
                                {4,                -4,                 2,                -2,                 2,                -4,       0 },
                                {4,                -4,                 2,                -4,                 2,                -2,       0 },
                                {4,                -6,                 2,                -2,                 2,                -2,       0 },
                                {2,                -2,                 4,                -2,                 2,                -6,       0 },
                                {2,                -2,                 4,                -4,                 2,                -4,       0 },
                                {2,                -2,                 4,                -6,                 2,                -2,       0 },
                                {2,                -4,                 4,                -2,                 2,                -4,       0 },
                                {2,                -6,                 4,                -2,                 2,                -2,       0 },
                                {2,                -2,                 2,                -2,                 4,                -6,       0 },
                                {2,                -2,                 2,                -4,                 4,                -4,       0 },
                                {2,                -2,                 2,                -6,                 4,                -2,       0 },
                                {2,                -4,                 2,                -2,                 4,                -4,       0 },
                                {2,                -6,                 2,                -2,                 4,                -2,       0 },
                                {4,                -2,                 4,                -2,                 2,                -4,       0 },
                                {4,                -2,                 4,                -4,                 2,                -2,       0 },
                                {4,                -2,                 2,                -2,                 4,                -4,       0 },
                                {4,                -2,                 2,                -4,                 4,                -2,       0 },
                                {4,                -4,                 2,                -2,                 4,                -2,       0 },
                                {4,                -4,                 4,                -2,                 2,                -2,       0 },
                                {2,                -2,                 4,                -2,                 4,                -4,       0 },
                                {2,                -2,                 4,                -4,                 4,                -2,       0 },
                                {2,                -4,                 4,                -2,                 4,                -2,       0 },
                                {2,                -4,                 6,                -2,                 2,                -2,       0 },
                                {2,                -4,                 2,                -2,                 6,                -2,       0 },
                                {6,                -2,                 2,                -2,                 2,                -4,       0 },
                                {6,                -2,                 2,                -4,                 2,                -2,       0 },
                                {6,                -4,                 2,                -2,                 2,                -2,       0 },
                                {2,                -2,                 4,                -2,                 6,                -2,       0 },
                                {2,                -2,                 6,                -2,                 4,                -2,       0 },
                                {4,                -2,                 2,                -2,                 6,                -2,       0 },
                                {2,                -4,                 2,                -4,                 4,                -2,       0 },
                                {6,                -2,                 4,                -2,                 2,                -2,       0 },
                                {6,                -2,                 2,                -2,                 4,                -2,       0 },
                                {2,                -4,                 4,                -4,                 2,                -2,       0 },
                                {2,                -2,                 2,                -2,                 8,                -2,       0 },

                                {2,                -2,                 2,                -2,                 8,                -2,       2 },
        };
                                        
        /// <summary>
        /// Returns false and draws nothing when the data holds a character outside the accepted
        /// set. Otherwise it draws the text and then every symbol, from start to stop.
        /// </summary>
        public override bool drawBarcode( Graphics g )
        {
            bool stat = false;
            if ( ( stat = veryfyData() ) == true )
            {
                String data = prepareData();
                MacPoint   pos = mBarcode.pt;

                // When text is on, drawSymbol shortens each bar by the font height, leaving room
                // for this line below the bars.
                if(mBarcode.text)
                {
                    drawText(g, data);
                }
                for (int i=0; i<data.Length; i++)
                {
                    // drawSymbol returns the point just past the symbol it drew, so symbols are
                    // laid end to end from mBarcode.pt.
                    pos =  drawSymbol( g, pos, data[i]);
                }
            }
            return stat;
        }

        protected override string getBarMark()
        {
            return "Code93";
        }


        /// <summary>
        /// Example: "ab" with CheckSymb becomes "AB", then "ABV" and "ABV-", and the start and stop
        /// markers then surround it. The string passed to drawing therefore has 2 or 4 more
        /// characters than the data.
        /// </summary>
        String prepareData() 
        {
          
            String outdata = "";
            for(int i = 0; i<mBarcode.data.Length; i++)
            {
                if(mBarcode.data[i]>='a' && mBarcode.data[i]<='z')
                {
                    outdata = outdata + (char)(mBarcode.data[i] + 'A' -'a');
                }
                else
                {
                    outdata = outdata + mBarcode.data[i];
                }
            }

            if( mBarcode.CheckSymb ) 
            {
                // The second check character is computed over the string that already includes the
                // first, with the weight cycle of 15 instead of 20.
                outdata = outdata + getCheckChar( outdata, 20 );
                outdata = outdata + getCheckChar( outdata, 15 );
            }

            // The start and stop markers go on only after the checks, so the checksums never cover
            // them.
            outdata = outdata.Insert( 0, ((char) CODE_93_START_CODE).ToString() );
            outdata = outdata + (char) CODE_93_STOP_CODE;
            

            return outdata;
        }

        /// <summary>
        /// Weights run 1, 2, ... up to inModulus from the rightmost character, then start again at
        /// 1. Example with modulus 20 and "AB": B(11)*1 + A(10)*2 = 31, and 31 % 47 = 31.
        /// </summary>
        int calcCheckSum( String indata, int inModulus ) 
        {
            int checksum = 0;
            int  position = 0;
            int iWeight = 1;
          
            for(int i = indata.Length - 1; i >= 0; i-- ) 
            {
              position = getCharNumber( indata[i] );
    
                checksum += 
                    ( position * iWeight );
    
              // Setting the weight to 0 here, followed by the increment, turns the weight back to
              // 1 after it reaches inModulus.
              if( iWeight == inModulus ) 
              {
                  iWeight = 0;
              }
              iWeight++;
            }
            checksum = (  checksum % CODE_93_CHECK_MODULUS );
            return checksum;
        }

        /// <summary>
        /// Reverses getCharNumber for checksums 0 to 46. Values 0 to 42 give printable characters,
        /// for example 31 gives 'A' + 21 = 'V' and 36 gives '-', while 43 to 46 give the marker
        /// chars.
        /// </summary>
        char getCheckChar( String indata, int inModulus ) 
        {
            int checksum = 0;
            char check = ' ';

            checksum = calcCheckSum(
                indata,
                inModulus
                );

            if(checksum >= 0 && checksum <= 9)
            {
                check = (char)( '0' + checksum );
            }
            if( checksum >= 10 && checksum <= 35)
            {
                check = (char)( 'A' + checksum - 10 );
            }

            if(checksum == 36) 
            {
                check = '-';
            }
            if(checksum == 37) 
            {
                check = '.';
            }
            if(checksum == 38) 
            {
                check = ' ';
            }
            if(checksum == 39) 
            {
                check = '$';
            }
            if(checksum == 40) 
            {
                check = '/';
            }
            if(checksum == 41) 
            {
                check = '+';
            }
            if(checksum == 42) 
            {
                check = '%';
            }
            if(checksum == 43) 
            {
                check = (char)CODE_93_CHECK_CODE_43;
            }
            if(checksum == 44) 
            {
                check = (char)CODE_93_CHECK_CODE_44;
            }
            if(checksum == 45) 
            {
                check = (char)CODE_93_CHECK_CODE_45;
            }
            if(checksum == 46) 
            {
                check = (char)CODE_93_CHECK_CODE_46;
            }
            return check;
        }

        /// <summary>
        /// Example with barW 3 and spaceW 1: hb = 2 and lb = 1, so a k = 2 bar is 2*2+1 = 5 wide
        /// and a k = 2 space is 2*2-1 = 3. Every k = 1 element uses barW or spaceW directly.
        /// Returns the advanced start point.
        /// </summary>
        public MacPoint drawSymbol(Graphics g, MacPoint spt, char inChar) 
        {
            int position = 0,k = 1;
            double h = mBarcode.barH;
            double width;
                
            double hb = (mBarcode.barW + mBarcode.spaceW) /2;
            double lb = (mBarcode.barW - mBarcode.spaceW) /2;

            if (mBarcode.text)
            {
                // Bars end one font height short so the human-readable text drawn by drawText fits
                // below them.
                h -= mfont.GetHeight(g);
            }

            position = getCharNumber(inChar);

            for (int i=0 ;i<CODE_93_BARS_SPACES_NUMBER; i++)
            {
                k = Abs(barsWidth[position, i] /2);
                // The trailing 0 entry of a row is no element and takes no width.
                if(k==0)
                    continue;
            
                if(k==1)
                {
                    width = mBarcode.barW;
                }
                else
                {
                    width = (k * hb) + lb; 
                }
                // Only bars are painted; a space just moves the x position on by its width.
                if (barsWidth[position, i] > 0)
                {
                    using (SolidBrush brush = new SolidBrush( mcolor ))
                        g.FillRectangle( brush, (float)spt.x, (float)spt.y, (float)width,(float)h );
                }
                else 
                {
                    width = (Abs( barsWidth[position, i]) /2) * mBarcode.spaceW;
                    if(k==1)
                    {
                        width = mBarcode.spaceW;
                    }
                    else
                    {
                        width = ((k * hb) - lb); 
                    }
                }
                spt.x += width;
            }
        
            return spt;
        }

        /// <summary>
        /// Spreads the readable characters evenly across the whole barcode width: each one is
        /// centred in a slot of total width divided by the number of data characters.
        /// </summary>
        public void drawText(Graphics g,String data) 
        {
            MacPoint copy = mBarcode.pt; 
            double tw = calcBarcodeWidth(data);
            // The 2 or 4 non-data characters are start and stop, plus two checks when CheckSymb is
            // set; they get no text.
            int extra = mBarcode.CheckSymb ? 4 : 2;

            double sw = tw/(data.Length-extra);
            // The text sits in the bottom font-height band of the bar area, which drawSymbol
            // leaves free of bars.
            copy.y = mBarcode.pt.y + mBarcode.barH - (float)mfont.GetHeight(g);

            // Starting at 1 skips the start marker; the loop stops before the check characters and
            // the stop marker.
            for (int i = 1;i<data.Length-extra+1;i++)
            {
                drawCentred(g, data[i]+"", copy.x, sw, copy.y);
                copy.x += sw;
            }

        }

        /// <summary>
        /// Letters are accepted in either case because prepareData upper-cases them. Empty data
        /// passes, since no character can fail.
        /// </summary>
        bool veryfyData() 
        {
            for(int i=0;i<mBarcode.data.Length;i++)
            {
                char ch = mBarcode.data[i];
                if (ch >= 'a' && ch <= 'z')
                {
                    ch = (char) (ch+'A'-'a');
                }
                bool ret = ( 
                            (ch >= '0' && ch <= '9') ||
                            (ch >= 'A' && ch <= 'Z') ||
                            (ch == '-' || ch == '.' || ch == ' ' || ch == '$' || ch == '/' || ch == '+' || ch == '%' ) 
                        );
                if (!ret) 
                {
                    return ret;
                }
            }
            return true;
        }

        /// <summary>
        /// A character outside the mapped set returns 0, the same as '0'. The branches do not
        /// overlap, so at most one assignment applies.
        /// </summary>
        int getCharNumber(char ch) 
        {
            int ret=0;

            if(ch >= '0' && ch <= '9')
            {
                ret = ch - '0';
            }
            if(ch >= 'A' && ch <= 'Z')
            {
                ret = 10 + ch - 'A';
            }
            if(ch == '-')
            {
                ret = 36;
            }
            if(ch == '.')
            {
                ret = 37;
            }
            if(ch == ' ')
            {
                ret = 38;
            }
            if(ch == '$')
            {
                ret = 39;
            }
            if(ch == '/')
            {
                ret = 40;
            }
            if(ch == '+')
            {
                ret = 41;
            }
            if(ch == '%')
            {
                ret = 42;
            }
            if(ch == CODE_93_CHECK_CODE_43)
            {
                ret = 43;
            }
            if(ch == CODE_93_CHECK_CODE_44)
            {
                ret = 44;
            }
            if(ch == CODE_93_CHECK_CODE_45)
            {
                ret = 45;
            }
            if(ch == CODE_93_CHECK_CODE_46)
            {
                ret = 46;
            }
            // Rows 47 and 48, the last two of barsWidth, belong to the start and stop markers.
            if(ch == CODE_93_START_CODE)
            {
                ret = 47;
            }
            if(ch == CODE_93_STOP_CODE)
            {
                ret = 48;
            }
            return ret;
        }

        /// <summary>
        /// Adds the width of every element by the same rules as drawSymbol, so the measured width
        /// matches the drawn one for the same string.
        /// </summary>
        double calcBarcodeWidth(String inData) 
        {
            int position=0,k=1;
            double dim=0;
            double hb = (mBarcode.barW + mBarcode.spaceW) /2;
            double lb = (mBarcode.barW - mBarcode.spaceW) /2;
            
            for (int i = 0; i<inData.Length;i++)
            {
                position = getCharNumber(inData[i]);
                for (int j=0; j<CODE_93_BARS_SPACES_NUMBER;j++)
                {
                    k = Abs(barsWidth[position, j]/2);
                    if(k==0)
                        continue;
                    if(k==1)
                    {
                        dim += (barsWidth[position, j] > 0) ? mBarcode.barW : mBarcode.spaceW; 
                    }
                    else
                    {
                        dim += (barsWidth[position, j] > 0) ? ((k * hb) + lb): ((k * hb) - lb);
                    }
                    
                }
            }
            return dim;
        }

       /// <summary>
       /// With valid data the width comes from the fully prepared string, including checks and
       /// markers. Otherwise it comes from incorrectDataWidth.
       /// </summary>
       public override MacRect getBarcodeRect(Graphics g)
       {
          
            MacRect rc = new MacRect();
            double height = mBarcode.barH;
            double width = 0.0;
            int count = mBarcode.data.Length;

            if (veryfyData()) 
            {
                width = calcBarcodeWidth(prepareData());
            } 
            else 
            {
                // The graphics state is saved and restored so that switching to inch units for
                // measuring leaves the caller's page unit and scale unchanged.
                System.Drawing.Drawing2D.GraphicsState gs = g.Save();
                g.PageUnit = GraphicsUnit.Inch;
                g.PageScale = 1f;
                String data = "Code93 Incorrect Data";
                width = incorrectDataWidth(g);
                g.Restore(gs);
            }

            rc.setRect( -0.05, -0.05, height + gBarRectMargin, width + gBarRectMargin );

            return rc;
        }

        private int Abs( int inValue )
        {
            if( inValue < 0 )
            {
                return -inValue;
            }

            return inValue;
        }



    }
}
