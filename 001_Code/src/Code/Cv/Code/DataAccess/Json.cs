/*
 * Stores the CV app's data as indented JSON files in the app data directory, using
 * Newtonsoft.Json: a photo file name, personal data entries, CV lines and user settings. Readers
 * open their file with OpenOrCreate, so a missing file becomes an empty one, and an empty file
 * yields null, or default settings for UserSettings. Writers serialize the whole object and
 * replace the file's contents. SaveData builds the lists by walking the child controls of a
 * StackLayout. The branch-moving methods regroup stored CV lines into header-led branches with
 * GetBranches, swap two neighbours and write the flattened list back through SaveCvData.
 */
using Android.Util;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using ResumeManagerApp.Code.Cv.Code.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ResumeManagerApp.Code.Cv.Code.DataAccess
{
    /// <summary>
    /// Static-only helper; every path below is rebuilt from FileSystem.Current.AppDataDirectory on
    /// each access, so the four files share one directory.
    /// </summary>
    public class Json
    {
        public static string FilePathFoto { get => Path.Combine(FileSystem.Current.AppDataDirectory, "CV_Foto.json"); }
        public static string FilePathCVPersonal { get => Path.Combine(FileSystem.Current.AppDataDirectory, "CV_Personal.json"); }
        public static string FilePathCVData { get => Path.Combine(FileSystem.Current.AppDataDirectory, "CV_Data.json"); }
        public static string FileUserSetings { get => Path.Combine(FileSystem.Current.AppDataDirectory, "UserSettings.json"); }

        /// <summary>
        /// JSON shape of the photo file: a single FileName value, read by GetFotoFileDirectory and
        /// written by SetFotoFileDirectory.
        /// </summary>
        public class FotoFile
        {
            public string FileName { get; set; }
        }

        /// <summary>
        /// Selects which half of SaveData runs and which file it writes: personal entries or CV
        /// lines.
        /// </summary>
        public enum CV
        {
            PersonalData,
            CVData
        }

        /// <summary>
        /// branchIndex is 1-based; the branch at that position swaps with the one before it, so the
        /// first branch cannot move up.
        /// </summary>
        public static void MoveBranchUp(int branchIndex)
        {
            Log.WriteLine(LogPriority.Info, "Json.MoveBranchUp()", "Moving CV branch upwards...");

            // OpenOrCreate makes a missing file an empty one, which the length check below then
            // treats as nothing to move.
            using (FileStream fileStream = File.Open(FilePathCVData, FileMode.OpenOrCreate))
            {
                FileInfo fileInfo = new FileInfo(FilePathCVData);

                if (fileInfo.Length > 0)
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        List<List<CVData>> branches = GetBranches(JsonConvert.DeserializeObject<List<CVData>>(sr.ReadToEnd()));
                        // Example: with three branches, branchIndex 3 swaps list slots 2 and 1,
                        // putting the third branch second; branchIndex 1 or 4 changes nothing.
                        if (branchIndex > 1 && branchIndex <= branches.Count)
                        {
                            (branches[branchIndex - 2], branches[branchIndex - 1]) = (branches[branchIndex - 1], branches[branchIndex - 2]);
                            // Flattening the branches in their new order rebuilds the full line
                            // list, so headers and their entries stay together when the file is
                            // rewritten.
                            SaveCvData([.. branches.SelectMany(b => b)]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// branchIndex is 1-based; the branch at that position swaps with the one after it, so the
        /// last branch cannot move down.
        /// </summary>
        public static void MoveBranchDown(int branchIndex)
        {
            Log.WriteLine(LogPriority.Info, "Json.MoveBranchUp()", "Moving CV branch upwards...");

            using (FileStream fileStream = File.Open(FilePathCVData, FileMode.OpenOrCreate))
            {
                FileInfo fileInfo = new FileInfo(FilePathCVData);

                if (fileInfo.Length > 0)
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        List<List<CVData>> branches = GetBranches(JsonConvert.DeserializeObject<List<CVData>>(sr.ReadToEnd()));
                        // Example: with three branches, branchIndex 2 swaps list slots 1 and 2,
                        // putting the second branch third; branchIndex 3 is rejected because no
                        // branch follows it.
                        if (branchIndex >= 1 && branchIndex < branches.Count)
                        {
                            (branches[branchIndex - 1], branches[branchIndex]) = (branches[branchIndex], branches[branchIndex - 1]);
                            SaveCvData([.. branches.SelectMany(b => b)]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the CV lines into branches: each a header line (with a branch name) and the entries below it
        /// </summary>
        /// <param name="cvData">CV lines</param>
        /// <returns>The branches in their order</returns>
        private static List<List<CVData>> GetBranches(List<CVData> cvData)
        {
            List<List<CVData>> branches = [];
            foreach (CVData data in cvData)
            {
                // A line with a non-empty branch name opens a new group; lines before the first
                // header still form a group of their own. Example: [H1, a, b, H2, c] gives [[H1,
                // a, b], [H2, c]], while [a, H1] gives [[a], [H1]].
                if (!string.IsNullOrEmpty(data.BranchName?.Name) || branches.Count == 0)
                {
                    branches.Add([]);
                }

                // Each line, header or not, goes into the most recently opened group, so the
                // original line order is kept inside every group.
                branches[^1].Add(data);
            }

            return branches;
        }

        /// <summary>
        /// Removes the photo, personal and CV data files if present; the user settings file is left
        /// in place.
        /// </summary>
        public static void DeleteCVFiles()
        {
            if (File.Exists(FilePathFoto))
            {
                File.Delete(FilePathFoto);
            }

            if (File.Exists(FilePathCVPersonal))
            {
                File.Delete(FilePathCVPersonal);
            }

            if (File.Exists(FilePathCVData))
            {
                File.Delete(FilePathCVData);
            }

            Log.WriteLine(LogPriority.Info, "Json.DeleteCVFiles()", "Delete all CV restore files files.");
        }

        /// <summary>
        /// Returns the stored FileName, or null when the photo file is empty or was just created by
        /// OpenOrCreate.
        /// </summary>
        public static string GetFotoFileDirectory()
        {
            using (FileStream fileStream = File.Open(FilePathFoto, FileMode.OpenOrCreate))
            {
                FileInfo fileInfo = new FileInfo(FilePathFoto);
                FotoFile fotoFile = null;

                if (fileInfo.Length > 0)
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        fotoFile = JsonConvert.DeserializeObject<FotoFile>(sr.ReadToEnd());
                    }
                }
                else
                {
                    return null;
                }

                return fotoFile.FileName;
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file, so the new JSON fully replaces the old
        /// contents.
        /// </summary>
        public static void SetFotoFileDirectory(FotoFile fotoFile)
        {
            var json = JsonConvert.SerializeObject(fotoFile, Newtonsoft.Json.Formatting.Indented);

            using (FileStream fileStream = File.Open(FilePathFoto, FileMode.Create))
            using (StreamWriter sw = new StreamWriter(fileStream))
            {
                sw.Write(json);
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the file has no content, so callers must check for
        /// null before using the result.
        /// </summary>
        public static List<PersonalData> GetCVPersonalContent()
        {
            Log.WriteLine(LogPriority.Info, "Json.GetCVPersonalContent()", "Getting CV personal data...");

            List<PersonalData> data = new List<PersonalData>();

            using (FileStream fileStream = File.Open(FilePathCVPersonal, FileMode.OpenOrCreate))
            {
                FileInfo fileInfo = new FileInfo(FilePathCVPersonal);

                // FileInfo is read after the open, so a file that OpenOrCreate has just created
                // reports length 0.
                if (fileInfo.Length > 0)
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        data = JsonConvert.DeserializeObject<List<PersonalData>>(sr.ReadToEnd());
                    }
                }
                else
                {
                    return null;
                }

                return data;
            }
        }

        /// <summary>
        /// Same read pattern as GetCVPersonalContent: null on an empty file, otherwise the
        /// deserialized list of CV lines.
        /// </summary>
        public static List<CVData> GetCVDataContent()
        {
            Log.WriteLine(LogPriority.Info, "Json.GetCVDataContent()", "Getting CV data content...");

            List<CVData> data = new List<CVData>();

            using (FileStream fileStream = File.Open(FilePathCVData, FileMode.OpenOrCreate))
            {
                FileInfo fileInfo = new FileInfo(FilePathCVData);

                if (fileInfo.Length > 0)
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        data = JsonConvert.DeserializeObject<List<CVData>>(sr.ReadToEnd());
                    }
                }
                else
                {
                    return null;
                }

                return data;
            }
        }

        /// <summary>
        /// Collects only the header lines' branch names, in file order. It returns null both when
        /// the file is empty and when it holds an empty JSON list.
        /// </summary>
        public static List<CVBranchName> GetCVBranches()
        {
            Log.WriteLine(LogPriority.Info, "Json.GetCVBranches()", "Getting CV branches...");

            List<CVBranchName> cvBranches = new List<CVBranchName>();
            List<CVData> data = GetCVDataContent();

            if (data != null)
            {
                if (data.Count == 0)
                {
                    return null;
                }

                foreach (var d in data)
                {
                    // Lines with a blank or whitespace-only branch name are entries, not headers,
                    // and are skipped here.
                    if (!string.IsNullOrWhiteSpace(d.BranchName.Name))
                    {
                        cvBranches.Add(d.BranchName);
                    }
                }

                return cvBranches;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads displayed values back out of the layout and saves them to the file chosen by cv. A
        /// null view saves nothing, but the log line still runs.
        /// </summary>
        public static void SaveData(StackLayout view, CV cv)
        {
            if (view != null)
            {
                string json = "";

                if (cv == CV.PersonalData)
                {
                    List<PersonalData> data = new List<PersonalData>();

                    foreach (var child in view.Children)
                    {
                        // Only StackLayout rows whose first child is a Label are read; the name
                        // comes from that label's first formatted span and the text from the
                        // second child's Text.
                        if (child.GetType() == typeof(StackLayout))
                        {
                            if ((child as StackLayout).Children[0].GetType() == typeof(Label))
                            {
                                data.Add(new PersonalData
                                {
                                    Name = ((child as StackLayout).Children[0] as Label).FormattedText.Spans[0].Text,
                                    Text = ((child as StackLayout).Children[1] as Label).Text
                                });
                            }
                        }
                    }

                    json = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                    // An existing file is deleted and then recreated with CreateNew, so the new
                    // JSON never mixes with leftover bytes from a longer previous version.
                    if (!File.Exists(FilePathCVPersonal))
                    {
                        File.WriteAllText(FilePathCVPersonal, json);
                    }
                    else
                    {
                        File.Delete(FilePathCVPersonal);

                        using (FileStream fs = File.Open(FilePathCVPersonal, FileMode.CreateNew))
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.Write(json);
                        }
                    }
                }

                if (cv == CV.CVData)
                {
                    List<CVData> data = new List<CVData>();

                    foreach (var child in view.Children)
                    {
                        CVData cvData = new CVData();

                        // Labels become header lines and Grids become entries. A
                        // HorizontalStackLayout passes this filter but matches neither case below,
                        // so it adds no line.
                        if (child.GetType() != typeof(Label) && child.GetType() != typeof(Grid) &&
                            child.GetType() != typeof(HorizontalStackLayout))
                        {
                            continue;
                        }

                        if (child.GetType() == typeof(Label))
                        {
                            Label label = (Label)child;
                            // A header line carries only the branch name, taken from the label's
                            // first formatted span; its other fields keep their defaults.
                            cvData.BranchName.Name = label.FormattedText.Spans[0].Text;
                            data.Add(cvData);
                        }

                        if (child.GetType() == typeof(Grid))
                        {
                            Grid grid = (Grid)child;

                            // Grids with fewer than four children hold a name/text pair: the name
                            // comes from the first child's first span and the text from the second
                            // child.
                            if (grid.Children.Count < 4)
                            {
                                cvData.Name = (grid.Children[0] as Label).FormattedText.Spans[0].Text;
                                cvData.Text = (grid.Children[1] as Label).Text;
                            }

                            // Grids with four or more children map by position: 0 Date, 1 Name, 2
                            // Text, 3 SubText1, 4 SubText2; children past index 4 are ignored.
                            if (grid.Children.Count >= 4)
                            {
                                int i = 0;
                                foreach (var g in grid.Children)
                                {
                                    // The counter i picks the field, and each case reads
                                    // grid.Children[i] directly, so the order of the grid's
                                    // children decides which field is filled.
                                    switch (i)
                                    {
                                        case 0:
                                            cvData.Date = (grid.Children[0] as Label).FormattedText.Spans[0].Text;
                                            break;
                                        case 1:
                                            cvData.Name = (grid.Children[1] as Label).Text;
                                            break;
                                        case 2:
                                            cvData.Text = (grid.Children[2] as Label).Text;
                                            break;
                                        case 3:
                                            cvData.SubText1 = (grid.Children[3] as Label).Text;
                                            break;
                                        case 4:
                                            cvData.SubText2 = (grid.Children[4] as Label).Text;
                                            break;
                                        default:
                                            break;
                                    }

                                    i++;
                                }
                            }

                            // Both kinds of grid are added here, after their fields are filled, so
                            // each entry keeps its position among the headers.
                            data.Add(cvData);
                        }
                    }

                    json = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                    // Same replace-by-delete-and-CreateNew write as for personal data, applied to
                    // the CV data file.
                    if (!File.Exists(FilePathCVData))
                    {
                        File.WriteAllText(FilePathCVData, json);
                    }
                    else
                    {
                        File.Delete(FilePathCVData);

                        using (FileStream fs = File.Open(FilePathCVData, FileMode.CreateNew))
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            sw.Write(json);
                        }
                    }
                }
            }

            Log.WriteLine(LogPriority.Info, "Json.SaveData()", "Saved CV data.");
        }

        /// <summary>
        /// Writes a ready-made list to the personal data file without reading any controls;
        /// existing contents are fully replaced.
        /// </summary>
        public static void SavePersonalData(List<PersonalData> data)
        {
            string json = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

            if (!File.Exists(FilePathCVPersonal))
            {
                File.WriteAllText(FilePathCVPersonal, json);
            }
            else
            {
                File.Delete(FilePathCVPersonal);

                using (FileStream fs = File.Open(FilePathCVPersonal, FileMode.CreateNew))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.Write(json);
                }
            }

            Log.WriteLine(LogPriority.Info, "Json.SavePersonalData(...)", "Saved personal data.");
        }

        /// <summary>
        /// Used by the branch-moving methods to write back the reordered lines. Unlike the other
        /// save methods it writes no log line.
        /// </summary>
        public static void SaveCvData(List<CVData> data)
        {
            string json = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

            if (!File.Exists(FilePathCVData))
            {
                File.WriteAllText(FilePathCVData, json);
            }
            else
            {
                File.Delete(FilePathCVData);

                using (FileStream fs = File.Open(FilePathCVData, FileMode.CreateNew))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    sw.Write(json);
                }
            }
        }

        /// <summary>
        /// Unlike the CV readers, this returns a fresh default UserSettings rather than null when
        /// the settings file is empty or was just created.
        /// </summary>
        public static UserSettings GetUserSettings()
        {
            Log.WriteLine(LogPriority.Info, "Json.GetUserSettings()", "Getting user settings...");

            UserSettings userSettings = new UserSettings();

            using (FileStream fileStream = File.Open(FileUserSetings, FileMode.OpenOrCreate))
            {
                FileInfo fileInfo = new FileInfo(FileUserSetings);

                if (fileInfo.Length > 0)
                {
                    using (StreamReader sr = new StreamReader(fileStream))
                    {
                        userSettings = JsonConvert.DeserializeObject<UserSettings>(sr.ReadToEnd());
                    }
                }

                return userSettings;
            }
        }

        /// <summary>
        /// A null argument leaves the file untouched, though the "Saved" log line still runs.
        /// </summary>
        public static void SaveUserSettings(UserSettings data)
        {
            if (data != null)
            {
                string json = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);

                if (!File.Exists(FileUserSetings))
                {
                    File.WriteAllText(FileUserSetings, json);
                }
                else
                {
                    // FileMode.Truncate empties the existing file before writing, which has the
                    // same effect as the delete-and-recreate used for the CV files.
                    using (FileStream fs = File.Open(FileUserSetings, FileMode.Truncate))
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(json);
                    }
                }
            }

            Log.WriteLine(LogPriority.Info, "Json.SaveUserSettings()", "Saved user settings.");
        }
    }
}
