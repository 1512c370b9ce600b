/*
 * Holds a news record that is stored through SQLite-net attributes, with flags derived from its
 * numeric Type. It also has two static helpers that build a CSS <style> block for HTML article
 * markup. GetStyle and GetStylePad have the same structure: each picks hyphenation and text
 * direction, optionally adds a small square marker after the container, and fills a fixed
 * stylesheet with the given link color. They differ only in font sizes and side padding, so an
 * edit to one usually needs the same edit in the other.
 */
namespace GalneVel.Shared
{
    using System;
    using System.Globalization;
    using SQLite;

    public class News
    {
        /// <summary>
        /// Id is the table's primary key, so each stored row needs a distinct value.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }
        public string HistoryCounter { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// MaxLength sets the column size that SQLite-net declares for these strings.
        /// </summary>
        [MaxLength(500)]
        public string Title { get; set; }
        public string TitlePhoto { get; set; }
        public DateTime Date { get; set; }

        [MaxLength(1000)]
        public string Annotation { get; set; }
        [MaxLength(3000)]
        public string Text { get; set; }

        [MaxLength(200)]
        public string Source { get; set; }

        [MaxLength(3000)]
        public string Photos { get; set; }
        public string VideoUrl { get; set; }

        public int? SeasonId { get; set; }
        public int? MatchId { get; set; }

        public string Url { get; set; }

        public string Poll { get; set; }
        public int? TitlePhotoWidth { get; set; }
        public int? TitlePhotoHeight { get; set; }
        public string SourceType { get; set; }

        public string RelatedTeams { get; set; }

        public bool IsMain { get; set; }

        public int? CommentsCount { get; set; }

        /// <summary>
        /// Type code 110 appears here and in IsAutoPost, so one record can report both flags at
        /// once.
        /// </summary>
        public bool HasWebViewContent => Type == 210 || Type == 10 || Type == 110;
        public bool HasVideo => Type == 30 || Type == 140;
        public bool IsAutoPost => Type == 110 || Type == 120 || Type == 130;

        public static string GetStyle(Color color, bool withEndSquare = true, bool disableHyphens = false, bool isRtl = false)
        {
            // Both start empty so that, without the square, the {5} slot in the final format adds
            // nothing.
            string endSquareStyle = string.Empty;
            string wrap = string.Empty;
            // With hyphens disabled, both the prefixed and the standard property are set to none;
            // otherwise only the prefixed property is set to auto.
            string hyphens = disableHyphens
                ? "-webkit-hyphens: none;hyphens: none;"
                : "-webkit-hyphens:auto;";
            // No trailing semicolon here, because the container format puts one right after {0}.
            string textAlign = isRtl ? "text-align:right;direction:rtl" : "text-align:left";
            if (withEndSquare)
            {
                // Each color component is multiplied by 255 and truncated by the int cast, so 0.5
                // gives 127 and 1.0 gives 255. The 8px square takes the same rgb as the links.
                endSquareStyle = string.Format(CultureInfo.InvariantCulture, ".container:after {{display:block;content:\"\";position:absolute;bottom:25px;left:22px;height:8px;width:8px;background-color:rgb({0}, {1}, {2});}}", (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
                // A bottom padding of 40px leaves room for the square, which sits 25px above the
                // container's bottom edge.
                wrap = string.Format(CultureInfo.InvariantCulture, ".container{{font-size:16px;{0};color:#333;line-height:1.5;padding:10px 16px 40px 16px;position: relative;{1} }}", textAlign, hyphens);
            }
            else
            {
                // Without the square, the bottom padding drops to 0px.
                wrap = string.Format(CultureInfo.InvariantCulture, ".container{{font-size:16px;{0};color:#333;line-height:1.5;padding:10px 16px 0px 16px;position: relative;{1} }}", textAlign, hyphens);
            }

            // The fixed stylesheet is passed as argument {0}, not as part of the format string, so
            // its own braces need no doubling. It opens the <style> tag, which the format closes
            // after the link color, container and square rules.
            return string.Format(CultureInfo.InvariantCulture, @"{0}
                a, a:link, a:visited{{ color:rgb({1}, {2}, {3}); }}
                {4}
                {5}
                </style>
                ", @"
                <style>
                body{margin:0;padding:0;font-family:""-apple-system"",sans-serif;} 

                h2,h3 {line-height: 1.2;font-family:""-apple-system"",sans-serif-medium;font-weight:800;}
                h2{font-size:120%;}
                h3{font-size:110%;}
                p {margin:0;padding:0 0 1em 0;}                 
                ul,ol {margin:0;padding:0 0 0.5em 0} 
                li {text-align:left;margin:0 0 0.5em 1.9em;}
                ol li {list-style:decimal;}
                ul li {list-style:square;}
                sup {font-size:70%;vertical-align:0.3em;} 
                .annotation{font-size:16px;margin-bottom:1em;color:#000;line-height:1.5;font-weight:600;}
                .container img {max-width:100%;height:auto;}
                .footnote-copyright{}
                blockquote {
                    border-top: 1px solid #ccc;
                    border-bottom: 1px solid #ccc;
                    font-size: 120%;
                    line-height: 1.3;
                    color: #666;
                    margin: 0.5em 0.5em 1em;
                    padding: 0.5em 0;
                }", (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), wrap, endSquareStyle);
        }

        /// <summary>
        /// Produces the same stylesheet as GetStyle, but container and annotation text are 20px
        /// instead of 16px and the side padding is 20px instead of 16px.
        /// </summary>
        public static string GetStylePad(Color color, bool withEndSquare = true, bool disableHyphens = false, bool isRtl = false)
        {
            string endSquareStyle = string.Empty;
            string wrap = string.Empty;
            string hyphens = disableHyphens
                ? "-webkit-hyphens: none;hyphens: none;"
                : "-webkit-hyphens:auto;";
            string textAlign = isRtl ? "text-align:right;direction:rtl" : "text-align:left";
            if (withEndSquare)
            {
                // The square uses the same position, size and 0–1 to 0–255 color scaling as in
                // GetStyle.
                endSquareStyle = string.Format(CultureInfo.InvariantCulture, ".container:after {{display:block;content:\"\";position:absolute;bottom:25px;left:22px;height:8px;width:8px;background-color:rgb({0}, {1}, {2});}}", (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
                // Only the font size and the side padding differ from GetStyle. The 40px bottom
                // padding still makes room for the square.
                wrap = string.Format(CultureInfo.InvariantCulture, ".container{{font-size:20px;{0};color:#333;line-height:1.5;padding:10px 20px 40px 20px;position: relative;{1} }}", textAlign, hyphens);
            }
            else
            {
                wrap = string.Format(CultureInfo.InvariantCulture, ".container{{font-size:20px;{0};color:#333;line-height:1.5;padding:10px 20px 0px 20px;position: relative;{1} }}", textAlign, hyphens);
            }

            // Only the .annotation font size differs from the block in GetStyle. Keep the other
            // rules in step between the two methods.
            return string.Format(CultureInfo.InvariantCulture, @"{0}
                a, a:link, a:visited{{ color:rgb({1}, {2}, {3}); }}
                {4}
                {5}
                </style>
                ", @"
                <style>
                body{margin:0;padding:0;font-family:""-apple-system"",sans-serif;} 

                h2,h3 {line-height: 1.2;font-family:""-apple-system"",sans-serif-medium;font-weight:800;}
                h2{font-size:120%;}
                h3{font-size:110%;}
                p {margin:0;padding:0 0 1em 0;}                 
                ul,ol {margin:0;padding:0 0 0.5em 0} 
                li {text-align:left;margin:0 0 0.5em 1.9em;}
                ol li {list-style:decimal;}
                ul li {list-style:square;}
                sup {font-size:70%;vertical-align:0.3em;} 
                .annotation{font-size:20px;margin-bottom:1em;color:#000;line-height:1.5;font-weight:600;}
                .container img {max-width:100%;height:auto;}
                .footnote-copyright{}
                blockquote {
                    border-top: 1px solid #ccc;
                    border-bottom: 1px solid #ccc;
                    font-size: 120%;
                    line-height: 1.3;
                    color: #666;
                    margin: 0.5em 0.5em 1em;
                    padding: 0.5em 0;
                }", (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255), wrap, endSquareStyle);
        }
    }
}
