/*
 * Keeps the full list of label sheet formats as labelData values. On construction it parses the
 * built-in AveryA4 and AveryUS resource tables and then Custom.txt from the current directory,
 * each line being one tab-separated format. addFormat, editFormat and deleteFormat change the list
 * and then rewrite Custom.txt with only the entries in the "Custom Formats" category.
 * makeCategories groups the list by category or by type, and getLabelDataByName finds a format by
 * its code.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;

namespace iBarcoder
{
    internal class labelArray : ArrayList
    {
        /// <summary>
        /// Built-in entries come first and custom ones last, so indices given to editFormat and
        /// deleteFormat count across both.
        /// </summary>
        public labelArray()
        {
            readFiles();
            readFile("Custom.txt");
        }

        /// <summary>
        /// A missing file is skipped without error.
        /// </summary>
        void readFile(string inName)
        {
            string outName = Directory.GetCurrentDirectory() + @"\" + inName;
            if (File.Exists(outName))
            {
                FileStream sr = new FileStream(outName, FileMode.Open);
                string str = DrawTools.Properties.Resources.AveryA4;
                StreamReader file = new StreamReader(sr);
                while ((str = file.ReadLine()) != null)
                {
                    Add(parseString(str));
                }
                file.Close();
                sr.Close();
            }
        }

        void readFiles()
        {
            string str;
            string newStr = DrawTools.Properties.Resources.AveryA4;
            StringReader sr = new StringReader(newStr);
            while ((str = sr.ReadLine()) != null)
            {
                Add(parseString(str));
            }
            newStr = DrawTools.Properties.Resources.AveryUS;
            sr = new StringReader(newStr);
            while ((str = sr.ReadLine()) != null)
            {
                Add(parseString(str));
            }
        }

        /// <summary>
        /// Expects at least 13 tab-separated columns in this order: code, category, description,
        /// type, height, width, radius, across, down, margin y, margin x, pitch x, pitch y. A short
        /// line makes an index throw at the first missing column after the four text fields, except
        /// column 6, whose access sits inside its try.
        /// </summary>
        labelData parseString(string inStr)
        {
            labelData ld = new labelData();
            string[] data = inStr.Split('\t');
            ld.code = data[0];
            ld.category = data[1];
            ld.description = data[2];
            ld.type = data[3];
            // An empty or unparseable number leaves its field at 0, because the exception is
            // swallowed.
            if (! isNull(data[4]))
            {
                try { //4
                    ld.height = (float)Convert.ToDouble(data[4], CultureInfo.InvariantCulture.NumberFormat);
                }
                catch
                {
                }
            }
            if (! isNull(data[5]))
            {
                try { //5
                    ld.width = (float)Convert.ToDouble(data[5], CultureInfo.InvariantCulture.NumberFormat);
                }
                catch
                {
                }
            }
            try
            {
                if (! isNull(data[6]))
                {
                    ld.radius = (float)Convert.ToDouble(data[6], CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            catch (Exception) { //6
            }
            if (! isNull(data[7]))
            {
                try { //7 
                    // Convert.ToInt32 is called without a format provider, so the counts are
                    // parsed with the current culture, unlike the invariant-culture floats.
                    ld.across = Convert.ToInt32(data[7]);
                }
                catch
                {
                }
            }
            if (! isNull(data[8]))
            {
                try { //8
                    ld.down = Convert.ToInt32(data[8]);
                }
                catch
                {
                }
            }
            if (! isNull(data[9]))
            {
                try {
                    // Margin y comes before margin x in the columns; formatToString writes them in
                    // the same order so saved lines read back unchanged.
                    ld.margin.y = Convert.ToDouble(data[9], CultureInfo.InvariantCulture.NumberFormat);
                }
                catch
                {
                }
            }
            if (! isNull(data[10]))
            {
                try {
                    ld.margin.x = Convert.ToDouble(data[10], CultureInfo.InvariantCulture.NumberFormat);
                }
                catch
                {
                }
            }
            if (! isNull(data[11]))
            {
                try {
                    ld.pitch.x = Convert.ToDouble(data[11], CultureInfo.InvariantCulture.NumberFormat);
                }
                catch
                {
                }
            }
            if (! isNull(data[12]))
            {
                try {
                    ld.pitch.y = Convert.ToDouble(data[12], CultureInfo.InvariantCulture.NumberFormat);
                }
                catch
                {
                }
            }
            return ld;
        }

        /// <summary>
        /// Each of these edits rewrites Custom.txt immediately.
        /// </summary>
        public void addFormat(labelData inLd)
        {
            Add(inLd);
            saveCustomFormats();
        }

        public void editFormat(int index, labelData inLd)
        {
            this[index] = inLd;
            saveCustomFormats();
        }

        public void deleteFormat(int index)
        {
            this.RemoveAt(index);
            saveCustomFormats();
        }

        /// <summary>
        /// Deletes and recreates the file on every call, so the file always holds exactly the
        /// custom entries now in the list.
        /// </summary>
        public void saveCustomFormats()
        {
            string outName = Directory.GetCurrentDirectory() + @"\" + "Custom.txt";
            if (File.Exists(outName))
            {
                File.Delete(outName);
            }

            string outStr = "";

            foreach (labelData data in this)
            {
                // Only this category is written, so built-in formats are never duplicated into the
                // custom file.
                if (data.category == "Custom Formats")
                {
                    outStr += formatToString(data);
                    outStr += "\r\n";
                }
            }

            // The length is kept at least 1 because File.Create rejects a buffer size of zero when
            // no custom formats exist.
            FileStream sw = File.Create(outName, Math.Max(outStr.Length, 1));

            StreamWriter ss = new StreamWriter(sw);
            ss.Write(outStr);
            ss.Close();
            sw.Close();
        }

        /// <summary>
        /// Every field, the last included, is followed by a tab. A saved line therefore splits into
        /// 14 parts, and parseString ignores the extra empty one.
        /// </summary>
        public string formatToString(labelData inLd)
        {
            string outString = inLd.code + "\t";//1
            outString += inLd.category + "\t";//2
            outString += inLd.description + "\t";//3
            outString += inLd.type + "\t";//4

            outString += inLd.height.ToString(CultureInfo.InvariantCulture.NumberFormat) + "\t";//5
            outString += inLd.width.ToString(CultureInfo.InvariantCulture.NumberFormat) + "\t";//6
            outString += inLd.radius.ToString(CultureInfo.InvariantCulture.NumberFormat) + "\t";//7

            outString += inLd.across.ToString() + "\t";//8
            outString += inLd.down.ToString() + "\t";//9
            outString += inLd.margin.y.ToString(CultureInfo.InvariantCulture.NumberFormat) + "\t";//10
            outString += inLd.margin.x.ToString(CultureInfo.InvariantCulture.NumberFormat) + "\t";//11
            outString += inLd.pitch.x.ToString(CultureInfo.InvariantCulture.NumberFormat) + "\t";//12
            outString += inLd.pitch.y.ToString(CultureInfo.InvariantCulture.NumberFormat) + "\t";//13

            return outString;
        }

        public enum eviewBy
        {
            Category = 1,
            Type = 2
        };

        /// <summary>
        /// Groups in order of first appearance. Each label goes into the first group whose name
        /// matches its category or type, and a new group is made when none matches. Example:
        /// categories A, B, A give groups A (two labels) and B (one).
        /// </summary>
        public ArrayList makeCategories(eviewBy inMode)
        {
            bool found = false;
            labelData ld;
            tCategory cat;
            ArrayList categories = new ArrayList();
            for (int i = 0; i < this.Count; i++)
            {
                ld = (labelData)this[i];
                found = false;

                string cname = (inMode == eviewBy.Category ? ld.category : ld.type);

                for (int j = 0; j < categories.Count; j++)
                {
                    cat = (tCategory)(categories[j]);

                    // string.Equals makes the match case-sensitive and ordinal.
                    if (cat.name.Equals(cname))
                    {
                        cat.labels.Add(ld);
                        // tCategory is a struct, so cat is a copy, and it is stored back into the
                        // list.
                        categories[j] = cat;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    tCategory ncat = new tCategory();
                    ncat.name = cname;
                    ncat.labels = new ArrayList();
                    ncat.labels.Add(ld);
                    categories.Add(ncat);
                }
            }
            return categories;
        }

        bool isNull(string inString)
        {
            return (inString == "" || inString == null);
        }

        /// <summary>
        /// Returns the first entry whose code matches exactly. For a null or empty name, or no
        /// match, it returns new labelData(), whose strings are null.
        /// </summary>
        public labelData getLabelDataByName(string instring)
        {
            labelData r = new labelData();
            if (!isNull(instring))
            {
                foreach (labelData ld in this)
                {
                    if (ld.code.Equals(instring))
                    {
                        r = ld;
                        break;
                    }
                }
            }
            return r;
        }
    }
}
