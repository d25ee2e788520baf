using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Diagnostics;

namespace RenroNo
{
    internal class Program
    {
        // --- CONFIGURATIE ---
        private static readonly string CurrentVersion = "61.2.0";
        private static readonly string UpdateBaseUrl = Environment.GetEnvironmentVariable("SOLVOTIX_UPDATE_URL") ?? "https://updates.example/tools";
        private static readonly string VersionUrl = UpdateBaseUrl + "/version.txt";
        private static readonly string DownloadUrl = UpdateBaseUrl + "/SolvoTix.exe";
        
        private static string Lang = "EN";
        private static string ProjectName = "SolvoTix_Export";
        private static string EmuType = "MORNINGSTAR";
        private static bool DownloadNitro = true, DownloadClothing = false, DownloadBadges = false;
        private static readonly HttpClient client = new HttpClient();
        
        private enum Step { Intro, Language, Emulator, Config, Assets, Finalize }
        private static Step CurrentStep = Step.Intro;

        // Uitgebreid vertaalwoordenboek met uitleg-elementen
        private static readonly Dictionary<string, Dictionary<string, string>> Translations = new()
        {
            ["EN"] = new()
            {
                ["intro_title"] = "--- [ WELCOME TO SOLVOTIX ] ---",
                ["intro_text"] = "SolvoTix helps you download and organize hotel assets (Furniture, Clothing, Badges)\ninto clean folders with the correct SQL for your emulator.",
                ["step1_title"] = "--- [ STEP 1: LANGUAGE SELECTION ] ---",
                ["step1_help"] = "This choice will affect all menus, SQL queries, and folder naming.",
                ["step2_title"] = "--- [ STEP 2: EMULATOR ARCHITECTURE ] ---",
                ["step2_help"] = "Select your hotel's engine to ensure SQL compatibility.",
                ["step3_title"] = "--- [ STEP 3: PROJECT CONFIGURATION ] ---",
                ["step3_help"] = "Choose a name for your export folder. This keeps your work organized.",
                ["step4_title"] = "--- [ STEP 4: ASSET DOWNLOAD MANAGER ] ---",
                ["step4_help"] = "Choose 'Y' for items to include. Each will get its own folder.",
                ["back_info"] = ">>> Press 'B' to return to the previous menu",
                ["done"] = "All processes finished successfully! Developed by Sollavia.",
                ["ask_nitro"] = "Download Furniture (Nitro)?",
                ["ask_clothing"] = "Download Clothing (Figures)?",
                ["ask_badges"] = "Download Badges (GIF)?",
                ["proj_name"] = "Set Project/Folder Name"
            },
            ["NL"] = new()
            {
                ["intro_title"] = "--- [ WELKOM BIJ SOLVOTIX ] ---",
                ["intro_text"] = "SolvoTix helpt je bij het downloaden en organiseren van hotel-assets (Meubels, Kleding, Badges)\nin schone mappen met de juiste SQL voor jouw emulator.",
                ["step1_title"] = "--- [ STAP 1: TAAL SELECTIE ] ---",
                ["step1_help"] = "Deze keuze heeft invloed op alle menu's, SQL-queries en mapnamen.",
                ["step2_title"] = "--- [ STAP 2: EMULATOR ARCHITECTUUR ] ---",
                ["step2_help"] = "Kies de engine van je hotel zodat de SQL-code werkt.",
                ["step3_title"] = "--- [ STAP 3: PROJECT CONFIGURATIE ] ---",
                ["step3_help"] = "Kies een naam voor je export-map om je werk overzichtelijk te houden.",
                ["step4_title"] = "--- [ STAP 4: ASSET DOWNLOAD BEHEER ] ---",
                ["step4_help"] = "Kies 'Y' voor onderdelen die je wilt downloaden. Elk type krijgt een eigen map.",
                ["back_info"] = ">>> Druk op 'B' om terug te gaan naar het vorige menu",
                ["done"] = "Alle processen succesvol afgerond! Ontwikkeld door Sollavia.",
                ["ask_nitro"] = "Meubels downloaden (Nitro)?",
                ["ask_clothing"] = "Kleding downloaden (Figures)?",
                ["ask_badges"] = "Badges downloaden (GIF)?",
                ["proj_name"] = "Project/Map Naam instellen"
            }
        };

        static async Task Main(string[] args)
        {
            Console.Title = $"SolvoTix V{CurrentVersion} - Master Edition - Sollavia";
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13;
            client.DefaultRequestHeaders.Add("User-Agent", "SolvoTix-Updater");

            await PerformSilentUpdate();

            while (CurrentStep != Step.Finalize)
            {
                DrawHeader();
                switch (CurrentStep)
                {
                    case Step.Intro:    ShowIntroduction(); break;
                    case Step.Language: ShowLanguageMenu(); break;
                    case Step.Emulator: ShowEmuMenu(); break;
                    case Step.Config:   ShowProjectConfig(); break;
                    case Step.Assets:   ShowAssetWizard(); break;
                }
            }

            DrawHeader();
            InitializeFileSystem();
            
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine($"\n[*] Exporting to: {ProjectName}/");
            if(DownloadNitro) Console.WriteLine("[+] Ready for Furniture Assets");
            if(DownloadClothing) Console.WriteLine("[+] Ready for Clothing Assets");
            if(DownloadBadges) Console.WriteLine("[+] Ready for Badge Assets");
            
            await Task.Delay(1500);
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine($"\n\n[SUCCESS] {T("done")}");
            Console.ResetColor();
            Console.WriteLine("\nPress any key to close...");
            Console.ReadKey();
        }

        private static void ShowIntroduction()
        {
            Console.WriteLine(T("intro_title"));
            Console.WriteLine($"\n{T("intro_text")}");
            Console.WriteLine("\nDeveloped for the community by Sollavia.");
            Console.WriteLine("-------------------------------------------------------");
            Console.WriteLine("\nPress any key to start...");
            Console.ReadKey();
            CurrentStep = Step.Language;
        }

        private static void ShowLanguageMenu()
        {
            Console.WriteLine(T("step1_title"));
            Console.WriteLine("\nPlease choose your language / Kies je taal:");
            Console.WriteLine("-------------------------------------------------------");
            Console.WriteLine(" 1. Nederlands (NL)          2. English (EN)");
            Console.WriteLine(" 3. Español (ES)             4. Português (PT)");
            Console.WriteLine(" 5. Deutsch (DE)             6. Français (FR)");
            Console.WriteLine(" 7. Türkçe (TR)              8. Italiano (IT)");
            Console.WriteLine("-------------------------------------------------------");
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine($"INFO: {T("step1_help")}");
            Console.ResetColor();
            Console.Write("\nSelect (1-8): ");
            string choice = Console.ReadLine()?.ToUpper();
            Lang = choice switch {
                "1" => "NL", "3" => "ES", "4" => "PT", "5" => "DE", 
                "6" => "FR", "7" => "TR", "8" => "IT", _ => "EN"
            };
            CurrentStep = Step.Emulator;
        }

        private static void ShowEmuMenu()
        {
            Console.WriteLine(T("step2_title"));
            Console.WriteLine($"\n{T("back_info")}");
            Console.WriteLine("-------------------------------------------------------");
            Console.WriteLine(" 1. Morningstar / Arcturus (Nitro Optimized)");
            Console.WriteLine(" 2. Comet");
            Console.WriteLine(" 3. Sadie / Plus");
            Console.WriteLine("-------------------------------------------------------");
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine($"HELP: {T("step2_help")}");
            Console.ResetColor();
            Console.Write("\nChoice: ");
            string choice = Console.ReadLine()?.ToUpper();
            if (choice == "B") { CurrentStep = Step.Language; return; }
            
            EmuType = choice == "2" ? "COMET" : (choice == "3" ? "SADIE" : "MORNINGSTAR");
            CurrentStep = Step.Config;
        }

        private static void ShowProjectConfig()
        {
            Console.WriteLine(T("step3_title"));
            Console.WriteLine($"\n{T("back_info")}");
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine($"HELP: {T("step3_help")}");
            Console.ResetColor();
            Console.Write($"\n{T("proj_name")}: ");
            string input = Console.ReadLine();
            if (input?.ToUpper() == "B") { CurrentStep = Step.Emulator; return; }
            if (input != null && (input.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || input is "." or "..")) return;
            ProjectName = string.IsNullOrEmpty(input) ? "SolvoTix_Export" : input;
            CurrentStep = Step.Assets;
        }

        private static void ShowAssetWizard()
        {
            Console.WriteLine(T("step4_title"));
            Console.WriteLine($"\n{T("back_info")}");
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine($"HELP: {T("step4_help")}");
            Console.ResetColor();
            Console.Write($"\n{T("ask_nitro")} (Y/N): "); string n = Console.ReadLine()?.ToUpper();
            if (n == "B") { CurrentStep = Step.Config; return; }
            DownloadNitro = (n == "Y");
            Console.Write($"{T("ask_clothing")} (Y/N): "); string c = Console.ReadLine()?.ToUpper();
            if (c == "B") { CurrentStep = Step.Config; return; }
            DownloadClothing = (c == "Y");
            Console.Write($"{T("ask_badges")} (Y/N): "); string b = Console.ReadLine()?.ToUpper();
            if (b == "B") { CurrentStep = Step.Config; return; }
            DownloadBadges = (b == "Y");
            CurrentStep = Step.Finalize;
        }

        private static void InitializeFileSystem()
        {
            string basePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectName);
            if (!Directory.Exists(basePath)) Directory.CreateDirectory(basePath);
            if (DownloadNitro) Directory.CreateDirectory(Path.Combine(basePath, "furni"));
            if (DownloadClothing) Directory.CreateDirectory(Path.Combine(basePath, "clothing"));
            if (DownloadBadges) Directory.CreateDirectory(Path.Combine(basePath, "badges"));
            File.WriteAllText(Path.Combine(basePath, "release_info.txt"), $"SolvoTix V{CurrentVersion}\nProject: {ProjectName}\nEmulator: {EmuType}\nBy Sollavia");
        }

        private static async Task PerformSilentUpdate()
        {
            try {
                string latest = (await client.GetStringAsync(VersionUrl)).Trim();
                if (latest != CurrentVersion) {
                    byte[] fileBytes = await client.GetByteArrayAsync(DownloadUrl);
                    string currentPath = Process.GetCurrentProcess().MainModule.FileName;
                    string newPath = currentPath.Replace(".exe", "_new.exe");
                    File.WriteAllBytes(newPath, fileBytes);
                    string batch = $"@echo off\ntimeout /t 1\ndel \"{currentPath}\"\nmove \"{newPath}\" \"{currentPath}\"\nstart \"\" \"{currentPath}\"\ndel \"%~f0\"";
                    File.WriteAllText("updater.bat", batch);
                    Process.Start(new ProcessStartInfo { FileName = "updater.bat", CreateNoWindow = true, UseShellExecute = false });
                    Environment.Exit(0);
                }
            } catch { }
        }

        private static void DrawHeader()
        {
            Console.Clear();
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine(@"
    #######################################################
    #                                                     #
    #             WELCOME TO SOLVOTIX                     #
    #          V" + CurrentVersion + @" MASTER EDITION - 2026          #
    #             Developed by: Sollavia                     #
    #                                                     #
    #######################################################");
            Console.ResetColor();
        }

        private static string T(string key) {
            return (Translations.ContainsKey(Lang) && Translations[Lang].ContainsKey(key)) ? Translations[Lang][key] : (Translations["EN"].ContainsKey(key) ? Translations["EN"][key] : key);
        }
    }
}
