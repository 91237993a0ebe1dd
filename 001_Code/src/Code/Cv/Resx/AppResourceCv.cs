/*
 * Supplies the CV editor's localized strings from the AppResourceCv resources embedded in this
 * assembly. Each static string property asks one shared ResourceManager for the value of its own
 * key, passing the culture stored in Culture. While Culture is null, the lookup uses the current
 * thread's UI culture. The manager is built on the first read of ResourceManager and then reused,
 * so every property reads through the same instance. Because the culture field is static, setting
 * Culture changes the language of all later lookups made through this class, across the whole app.
 */
namespace ResumeManagerApp.Code.Cv.Resx {
    /// <summary>
    ///   A strongly-typed resource class of the CV editor's strings (AppResourceCv.resx).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class AppResourceCv {
        
        /// <summary>
        /// Stays null until ResourceManager is first read; after that it holds the one manager that
        /// every property below uses.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default. A null culture makes GetString use CultureInfo.CurrentUICulture, so the
        /// strings follow the device's UI language unless Culture is set.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// No member reads instance state, so callers go through the static properties and never
        /// need an instance.
        /// </summary>
        internal AppResourceCv() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Builds the manager lazily on the first read; every later read skips this branch
                // and returns the cached instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the name under which the resx is embedded in the
                    // assembly. If the file is moved or renamed without changing this string,
                    // GetString finds no resource set and throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("ResumeManagerApp.Code.Cv.Resx.AppResourceCv", typeof(AppResourceCv).Assembly);
                }
                // Every caller receives the same manager, so its internal cache of loaded resource
                // sets is shared by all lookups.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns whatever was last assigned through the setter, or null if nothing was.
                return resourceCulture;
            }
            set {
                // Affects only lookups made after the assignment; strings already read and shown
                // keep the language they were read in.
                resourceCulture = value;
            }
        }
        
        internal static string AddCVBranchButtonAdd {
            get {
                // Example: with Culture null and a UI culture of de-CH, GetString tries de-CH,
                // then de, then the neutral resources. It returns the first value found for
                // "AddCVBranchButtonAdd".
                return ResourceManager.GetString("AddCVBranchButtonAdd", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this reads the value afresh on each access rather than caching
        /// it, so a change of Culture shows up on the next read.
        /// </summary>
        internal static string AddCVBranchEntryGridEntryHintFrom {
            get {
                return ResourceManager.GetString("AddCVBranchEntryGridEntryHintFrom", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryGridEntryHintTill {
            get {
                return ResourceManager.GetString("AddCVBranchEntryGridEntryHintTill", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryInputLayoutSubTextHint {
            get {
                return ResourceManager.GetString("AddCVBranchEntryInputLayoutSubTextHint", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryInputLayoutText1HelperText {
            get {
                return ResourceManager.GetString("AddCVBranchEntryInputLayoutText1HelperText", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryInputLayoutText1Hint {
            get {
                return ResourceManager.GetString("AddCVBranchEntryInputLayoutText1Hint", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryInputLayoutText2Hint {
            get {
                return ResourceManager.GetString("AddCVBranchEntryInputLayoutText2Hint", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryInputLayoutText3 {
            get {
                return ResourceManager.GetString("AddCVBranchEntryInputLayoutText3", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryInputLayoutText3HelperText {
            get {
                return ResourceManager.GetString("AddCVBranchEntryInputLayoutText3HelperText", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryNo {
            get {
                return ResourceManager.GetString("AddCVBranchEntryNo", resourceCulture);
            }
        }
        
        internal static string AddCVBranchEntryYes {
            get {
                return ResourceManager.GetString("AddCVBranchEntryYes", resourceCulture);
            }
        }
        
        internal static string AddCVBranchInputLayout1Hint {
            get {
                return ResourceManager.GetString("AddCVBranchInputLayout1Hint", resourceCulture);
            }
        }
        
        internal static string AddCVBranchInputLayout2Hint {
            get {
                return ResourceManager.GetString("AddCVBranchInputLayout2Hint", resourceCulture);
            }
        }
        
        internal static string AddCVBranchNewBranch {
            get {
                return ResourceManager.GetString("AddCVBranchNewBranch", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each numbered picker text is a separate key, and the number is part of the key name. A
        /// further item needs both a new resx entry and a new property here.
        /// </summary>
        internal static string AddCVBranchPickerText1 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText1", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText2 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText2", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText3 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText3", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText4 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText4", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText5 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText5", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText6 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText6", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText7 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText7", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText8 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText8", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText9 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText9", resourceCulture);
            }
        }
        
        internal static string AddCVBranchPickerText10 {
            get {
                return ResourceManager.GetString("AddCVBranchPickerText10", resourceCulture);
            }
        }
        
        internal static string AddPersonalDataEntryNameHelperText {
            get {
                return ResourceManager.GetString("AddPersonalDataEntryNameHelperText", resourceCulture);
            }
        }
        
        internal static string AddPersonalDataEntryNameHint {
            get {
                return ResourceManager.GetString("AddPersonalDataEntryNameHint", resourceCulture);
            }
        }
        
        internal static string AddPersonalDataEntryValueHint {
            get {
                return ResourceManager.GetString("AddPersonalDataEntryValueHint", resourceCulture);
            }
        }
        
        internal static string AddPersonalDataPageBtnAcceptChanges {
            get {
                return ResourceManager.GetString("AddPersonalDataPageBtnAcceptChanges", resourceCulture);
            }
        }
        
        internal static string AddPersonalDataTitle {
            get {
                return ResourceManager.GetString("AddPersonalDataTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are used exactly as they stand in the resx, for example "AppShellFISettings".
        /// Lookups are case sensitive by default, so the string passed to GetString must match the
        /// resx key character for character.
        /// </summary>
        internal static string AppShellFISettings {
            get {
                return ResourceManager.GetString("AppShellFISettings", resourceCulture);
            }
        }
        
        internal static string BannerDescription {
            get {
                return ResourceManager.GetString("BannerDescription", resourceCulture);
            }
        }
        
        internal static string CVEditorMessageDeleteCVMessage {
            get {
                return ResourceManager.GetString("CVEditorMessageDeleteCVMessage", resourceCulture);
            }
        }
        
        internal static string CVEditorMessageDeleteCVTitle {
            get {
                return ResourceManager.GetString("CVEditorMessageDeleteCVTitle", resourceCulture);
            }
        }
        
        internal static string CVEditorSelectPhoto {
            get {
                return ResourceManager.GetString("CVEditorSelectPhoto", resourceCulture);
            }
        }
        
        internal static string DocumentFooterPlaceholder {
            get {
                return ResourceManager.GetString("DocumentFooterPlaceholder", resourceCulture);
            }
        }
        
        internal static string EditCVBranchEntryButtonAddEntry {
            get {
                return ResourceManager.GetString("EditCVBranchEntryButtonAddEntry", resourceCulture);
            }
        }
        
        internal static string EditCVBranchEntryButtonDelete {
            get {
                return ResourceManager.GetString("EditCVBranchEntryButtonDelete", resourceCulture);
            }
        }
        
        internal static string EditCVBranchEntryButtonEdit {
            get {
                return ResourceManager.GetString("EditCVBranchEntryButtonEdit", resourceCulture);
            }
        }
        
        internal static string PdfBackgroundContentLabel {
            get {
                return ResourceManager.GetString("PdfBackgroundContentLabel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string and the property name are the same text, but only the string reaches the
        /// resource file. Renaming the property alone keeps lookups working; changing the string
        /// without the resx entry makes them fail.
        /// </summary>
        internal static string PersonalDataAddress {
            get {
                return ResourceManager.GetString("PersonalDataAddress", resourceCulture);
            }
        }
        
        internal static string PersonalDataBirthData {
            get {
                return ResourceManager.GetString("PersonalDataBirthData", resourceCulture);
            }
        }
        
        internal static string PersonalDataBranchName {
            get {
                return ResourceManager.GetString("PersonalDataBranchName", resourceCulture);
            }
        }
        
        internal static string PersonalDataEMail {
            get {
                return ResourceManager.GetString("PersonalDataEMail", resourceCulture);
            }
        }
        
        internal static string PersonalDataName {
            get {
                return ResourceManager.GetString("PersonalDataName", resourceCulture);
            }
        }
        
        internal static string PersonalDataPhone {
            get {
                return ResourceManager.GetString("PersonalDataPhone", resourceCulture);
            }
        }
        
        internal static string SettingsPageBranchTextColor {
            get {
                return ResourceManager.GetString("SettingsPageBranchTextColor", resourceCulture);
            }
        }
        
        internal static string SettingsPageSwitchLabelSign {
            get {
                // A translation missing for the current culture does not by itself yield null,
                // because the neutral resources answer as long as they hold the key. Only a key
                // absent from every resource set on the fallback chain returns null.
                return ResourceManager.GetString("SettingsPageSwitchLabelSign", resourceCulture);
            }
        }
    }
}
