namespace ResumeManagerApp.Code.Cv.Code.Services
{
    /// <summary>
    /// Saves generated files to the user's documents and shows them
    /// </summary>
    public static class SaveService
    {
        /// <summary>
        /// Saves the stream's content in the documents folder
        /// </summary>
        /// <param name="resultFilePath">Path of the saved file</param>
        /// <param name="fileName">File name</param>
        /// <param name="stream">File content</param>
        public static void Save(out string resultFilePath, string fileName, MemoryStream stream)
        {
            resultFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), fileName);
            File.WriteAllBytes(resultFilePath, stream.ToArray());
        }

        /// <summary>
        /// Opens the file in the app that shows its content type
        /// </summary>
        /// <param name="filePath">File path</param>
        /// <param name="contentType">Content type, e.g. application/pdf</param>
        public static void View(string filePath, string contentType)
        {
            _ = Launcher.OpenAsync(new OpenFileRequest { Title = contentType, File = new ReadOnlyFile(filePath) });
        }
    }
}
