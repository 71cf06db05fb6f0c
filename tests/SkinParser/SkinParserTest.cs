/*
 * Tests the skin parser on a copy of the test skin data. It covers reading .sdf section files,
 * overriding captions from a language .tdf, building the parser's map of all .sdf files, reading
 * typed values from a section, and locating resource packs. Each test copies the data tree into
 * its own temporary folder and deletes the copy when disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelsaTra.SkinParser;
using Xunit;

namespace Tormera.Tests.SkinParser
{
    public class SkinParserTest : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique per test instance, so tests never share or alter each
        /// other's copies.
        /// </summary>
        readonly string skin = Path.Combine(Path.GetTempPath(), "tormera-skin-" + Guid.NewGuid());
        readonly string bmp;

        public SkinParserTest()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "skin");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Keeps the path relative to the source by cutting off the source folder and its
                // separator, so the tree is rebuilt under the copy.
                string target = Path.Combine(skin, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            bmp = Path.Combine(skin, "bmp");
        }

        public void Dispose()
        {
            Directory.Delete(skin, true);
        }

        CSdf Main()
        {
            var sdf = new CSdf();
            // SetSdf returns true only when the file was read.
            Assert.True(sdf.SetSdf(Path.Combine(bmp, "main.sdf")));
            return sdf;
        }

        [Fact]
        public void SectionsAreMergedAndTheLanguageFileOverridesCaptions()
        {
            CSdf sdf = Main();
            // Section lookup ignores case, since PLAY_BUTTON and play_button reach the same
            // section. The keys come from entries merged into the one section.
            Dictionary<string, string> play = sdf.GetSection("PLAY_BUTTON");
            Assert.Equal("Play now", play["caption"]);
            Assert.Equal("play_up.png", play["bitmap_up"]);
            Assert.Equal("play_mo.png", play["bitmap_mo"]);
            Assert.Equal("-90,10", play["position"]);

            // Applying the English .tdf replaces the caption but keeps the other keys of the
            // section.
            Assert.True(sdf.ApplyTDF(Path.Combine(bmp, "main_en.tdf")));
            Assert.Equal("Start", sdf.GetSection("play_button")["caption"]);
            Assert.Equal("play_up.png", sdf.GetSection("play_button")["bitmap_up"]);
        }

        [Fact]
        public void BadLinesEmptyAndMissingSectionsAreLeftOut()
        {
            CSdf sdf = Main();
            // Bad lines are left out of the section, an empty section reads as null the same as a
            // missing one, and a missing file makes SetSdf return false.
            Assert.Equal(new[] { "caption", "caption2", "font", "size" }, sdf.GetSection("status_text").Keys.OrderBy(k => k));
            Assert.Null(sdf.GetSection("empty_section"));
            Assert.Null(sdf.GetSection("missing"));
            Assert.False(new CSdf().SetSdf(Path.Combine(bmp, "missing.sdf")));
        }

        [Theory]
        [InlineData("en", "Start")]
        [InlineData("de", "Los")]
        public void SkinParserReadsAllSdfsAndTheLanguageTdf(string language, string caption)
        {
            var parser = new CSkinParser(language, false, bmp, bmp);
            parser.RecurseAddSDF();
            parser.CheckAddTDFs();
            // m_mapSDF is private, so it is read through reflection. Its keys are the file names
            // without extension, including options from the dialogs subfolder, which RecurseAddSDF
            // reaches.
            var sdfs = (Dictionary<string, CSdf>)typeof(CSkinParser).GetField("m_mapSDF", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(parser);
            Assert.Equal(new[] { "main", "options" }, sdfs.Keys.OrderBy(k => k));
            // CheckAddTDFs picks the .tdf of the parser's language, giving "Start" for en and
            // "Los" for de.
            Assert.Equal(caption, sdfs["main"].GetSection("play_button")["caption"]);
            Assert.Equal("10,20", sdfs["options"].GetSection("ok_button")["position"]);
        }

        [Fact]
        public void MeaningBuilderGivesTypedValues()
        {
            CSdf sdf = Main();
            var play = new CMeaningBuilder(sdf.GetSection("play_button"));
            // GetXY reads a pair such as 80,24 and ignores case in the key. A non-numeric value or
            // a missing key gives null.
            Assert.Equal(new[] { 80.0, 24.0 }, new[] { play.GetXY("Size").x, play.GetXY("Size").y });
            Assert.Equal(-90, play.GetXY("position").x);
            Assert.Null(play.GetXY("caption"));
            Assert.Null(play.GetXY("missing"));
            Assert.Equal("Play now", play.GetText("CAPTION"));
            // GetInt gives null for the two-number size value. not_used reads as 0 and false here,
            // and IsNotUsed is false.
            Assert.Null(play.GetInt("size"));
            Assert.Equal(0, play.GetInt("not_used"));
            Assert.True(play.GetBoolean("multiline"));
            Assert.False(play.GetBoolean("not_used"));
            Assert.False(play.IsNotUsed());

            var status = new CMeaningBuilder(sdf.GetSection("status_text"));
            Assert.Equal(new List<string> { "Status", "ready", "now" }, status.Get3Strings("caption2"));
            // Get2Strings on the same three-part value also returns three items, so it does not
            // cut the list to two.
            Assert.Equal(3, status.Get2Strings("caption2").Count);
            // A value that does not split into the three strings gives null.
            Assert.Null(status.Get3Strings("size"));

            var options = new CSdf();
            options.SetSdf(Path.Combine(bmp, "dialogs", "options.sdf"));
            // In the options dialog the ok_button section reports IsNotUsed as true.
            Assert.True(new CMeaningBuilder(options.GetSection("ok_button")).IsNotUsed());
        }

        [Fact]
        public void ResourcesAreLocatedByPackAndFolder()
        {
            // The locator lower-cases both the pack name and the relative path, and a null pack
            // gives no locator.
            CFileLocator locator = CFileLocator.MakeFileLocator("Buttons", "Play_Up.PNG");
            Assert.Equal("buttons", locator.m_cmpName);
            Assert.Equal("play_up.png", locator.m_relativePath);
            Assert.Null(CFileLocator.MakeFileLocator(null, "x.png"));

            // Packs are found as folders under cmp, so buttons and dialogs exist and missing does
            // not.
            var resources = new CSkinResourcesManager(Path.Combine(skin, "cmp"), bmp, true);
            Assert.True(resources.CheckFrameExist("buttons"));
            Assert.True(resources.CheckFrameExist("dialogs"));
            Assert.False(resources.CheckFrameExist("missing"));
        }
    }
}
