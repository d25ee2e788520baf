/*
 * End-to-end wizard tests. Each one types a key sequence through Wizard.Start, where x starts the
 * wizard and \r is Enter. The tests then check the created folders, release_info.txt and the
 * printed texts.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace SolvoTix.Tests
{
    public class WizardTests
    {
        [Fact]
        public void ExportCreatesChosenFoldersAndReleaseInfo()
        {
            // Y/N/Y answer furni, clothing and badges in that order, as the folder checks below
            // show; emulator choice 2 is COMET.
            var run = Wizard.Start("x2\r2\rMyHotel\rY\rN\rY\rx");

            string export = Path.Combine(run.Dir, "MyHotel");
            Assert.True(Directory.Exists(Path.Combine(export, "furni")));
            // Answering N skips the clothing folder.
            Assert.False(Directory.Exists(Path.Combine(export, "clothing")));
            Assert.True(Directory.Exists(Path.Combine(export, "badges")));
            string[] info = File.ReadAllLines(Path.Combine(export, "release_info.txt"));
            Assert.Contains("Project: MyHotel", info);
            Assert.Contains("Emulator: COMET", info);
            // The screen shows the export path with a trailing slash.
            Assert.Contains("Exporting to: MyHotel/", run.Screen);
        }

        [Theory]
        [InlineData("1", "STAP 4: ASSET DOWNLOAD BEHEER", "Alle processen succesvol afgerond!")]
        [InlineData("5", "STEP 4: ASSET DOWNLOAD MANAGER", "All processes finished successfully!")]
        public void LanguageChoiceSetsLaterTexts(string choice, string assetTitle, string success)
        {
            // Both choices run the same flow, so only the language decides which texts appear.
            var run = Wizard.Start($"x{choice}\r1\rTaal\rN\rN\rN\rx");

            Assert.Contains(assetTitle, run.Screen);
            Assert.Contains(success, run.Screen);
        }

        [Fact]
        public void BackReturnsToPreviousMenuAndEmptyNameGivesDefault()
        {
            // B bij de emulator, B als projectnaam, B bij de badges; daarna een lege projectnaam.
            var run = Wizard.Start("x2\rB\r2\r2\rB\r2\r\rY\rN\rB\r\rN\rN\rN\rx");

            // Each B shows the previous step again, so every step appears once more for each B
            // that led back to it.
            Assert.Equal(2, Regex.Matches(run.Screen, "STEP 1: LANGUAGE SELECTION").Count);
            Assert.Equal(3, Regex.Matches(run.Screen, "STEP 2: EMULATOR ARCHITECTURE").Count);
            Assert.Equal(3, Regex.Matches(run.Screen, "STEP 3: PROJECT CONFIGURATION").Count);
            // The empty project name falls back to SolvoTix_Export.
            Assert.True(File.Exists(Path.Combine(run.Dir, "SolvoTix_Export", "release_info.txt")));
        }
    }
}
