/*
 * Builds an Excel workbook from one year's resumes, which are loaded once in the constructor from
 * a database select. The caller picks columns by filling DBColumns with qualified database column
 * names. ConstructHeaders and AddResumeDataRow walk that same list with matching switch cases, so
 * each header cell lines up with the value cells beneath it. ExportDataToExcel writes a single
 * sheet to the app data directory and shows an Android toast. It returns true when it writes the
 * file and false when there are no resumes to write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Interfaces;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;

namespace ResumeManagerApp.Code.ViewModels;

public class VMResumesExportPage : BaseViewModel
{
    #region constructor

    public VMResumesExportPage(int year)
    {
        Year = year;
        // GetResumes keeps every row whose DateResume text contains the year's digits anywhere, a
        // plain substring match, so Resumes is fixed at construction and later database changes
        // are not seen.
        Resumes = GetResumes(year);
        // Starts empty; the caller must add column names before exporting, otherwise the header
        // row and every data row are written with no cells.
        DBColumns = [];
    }

    #endregion

    #region properties

    public int Year { get; set; }

    /// <summary>
    /// Set by ExportDataToExcel to the full path of the written file; it stays unset until an
    /// export with at least one resume runs.
    /// </summary>
    public string Path { get; set; }

    public List<ResumeDetails> Resumes { get; set; }

    public List<string> DBColumns { get; set; }

    #endregion

    #region methods

    /// <summary>
    /// Exports resume data to an Excel file.
    /// </summary>
    public bool ExportDataToExcel()
    {
        // With an empty resume list no file is created, Path is left unchanged and the method
        // falls through to return false.
        if (Resumes.Count > 0)
        {
            try
            {
                // The short date format follows the current culture; slashes are replaced because
                // they would act as directory separators in the file name, while other separators
                // such as dots are left as they are.
                string exportDate = DateTime.Now.ToShortDateString();
                exportDate = exportDate.Replace(@"/", "_");
                // The name is the resumes title resource, an underscore, the date and ".xlsx", so
                // exports made on the same day target the same path.
                Path = System.IO.Path.Combine(Microsoft.Maui.Storage.FileSystem.Current.AppDataDirectory, $@"{AppResource.ResumesTitle}_" + exportDate + ".xlsx");

                using SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Create(Path, SpreadsheetDocumentType.Workbook);
                // The worksheet part must exist before the Sheet entry is built, because the sheet
                // links to it through the relationship id returned by GetIdOfPart.
                WorkbookPart workbookPart = spreadsheetDocument.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet();
                Sheets sheets = workbookPart.Workbook.AppendChild(new Sheets());
                // The only sheet, so SheetId is 1; its name joins the resumes title and the
                // exported year.
                Sheet sheet = new()
                {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = 1,
                    Name = $@"{AppResource.ResumesTitle}_{Year}"
                };
                sheets.Append(sheet);

                workbookPart.Workbook.Save(); // Save the workbook before adding data

                // Rows go into this SheetData; they reach the file through the worksheet save
                // below and the disposal of the document at the end of the using scope.
                SheetData sheetData = worksheetPart.Worksheet.AppendChild(new SheetData());

                // Add headers to the worksheet
                sheetData.AppendChild(ConstructHeaders());

                // Add resume data to the worksheet
                foreach (ResumeDetails resumeDetails in Resumes)
                {
                    // One row per resume in list order, placed directly after the header row.
                    sheetData.AppendChild(AddResumeDataRow(resumeDetails));
                }

                // Without this save the appended rows would not be written into the worksheet
                // part.
                worksheetPart.Worksheet.Save(); // Save the worksheet after adding data

                // The toast appears before the document is disposed, which happens when the method
                // returns.
                MessageAndroid.LongAlert(AppResource.ResumeExportVMExportSuccess);

                return true;
            } // try
            catch (Exception)
            {
                // Errors from creating or writing the file reach the caller as exceptions rather
                // than as a false result.
                throw;
            } // catch
        } // if

        return false;
    } // ExportDataToExcel

    /// <summary>
    /// Returns list of pickers for the toolbar.
    /// </summary>
    public static List<string> AddPickerItems()
    {
        // The first entry is a selection prompt, followed by seven column labels; the contact
        // details label stands for one choice that becomes three columns in the export.
        List<string> pickerItems =
        [
            AppResource.ResumeExportStrSelect,
            AppResource.ResumeExportStrDate,
            AppResource.ResumeExportStrSubject,
            AppResource.ResumeExportStrCompany,
            AppResource.ResumeExportStrCity,
            AppResource.ResumeExportStrContactDetails,
            AppResource.ResumeExportStrSalary,
            AppResource.ResumeExportStrAppStatus,
        ];

        return pickerItems;
    } // AddPickerItems

    /// <summary>
    /// Returns a list of resume data.
    /// </summary>
    private static List<ResumeDetails> GetResumes(int year)
    {
        // If resumes are displayed by date, filters out all the resumes from the year
        return [.. DBSelect<dynamic>.SelectResumes().Where(r => r.DateResume.Contains($"{year}"))];
    }

    /// <summary>
    /// Constructs headers for the spreadsheet according to selected columns.
    /// </summary>
    private Row ConstructHeaders()
    {
        // Column names with no matching case add no cell, so unknown entries in DBColumns are
        // skipped instead of leaving a blank header.
        Row headerRow = new();

        foreach (string column in DBColumns)
        {
            // These case strings must stay identical to those in AddResumeDataRow, because cells
            // carry no cell reference and their position alone decides which header they fall
            // under.
            switch (column)
            {
                case "tbl_resumes.DateResume":
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrDate)
                    });
                    break;
                case "tbl_resumes.Title":
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrSubject)
                    });
                    break;
                case "tbl_firms.Name":
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrCompany)
                    });
                    break;
                case "tbl_firms.City":
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrCity)
                    });
                    break;
                // One selected column expands into three header cells (contact person, phone
                // number and email address), matching the three value cells written per resume.
                case "tbl_contact_persons.Salutation":
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrContactPerson)
                    });
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrPhoneNumber)
                    });
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrEMailAddress)
                    });
                    break;
                case "tbl_resumes.Salary":
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrSalary)
                    });
                    break;
                case "tbl_resumes.State_Id":
                    headerRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(AppResource.ResumeExportStrAppStatus)
                    });
                    break;
            }
        } // foreach

        return headerRow;
    } // ConstructHeaders

    /// <summary>
    /// Adds resume data to the worksheet.
    /// </summary>
    private Row AddResumeDataRow(ResumeDetails resumeDetails)
    {
        // Every cell is stored as an inline string, including salary, so the spreadsheet treats
        // all exported values as text.
        Row resumeRow = new();

        foreach (string column in DBColumns)
        {
            switch (column)
            {
                case "tbl_resumes.DateResume":
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.DateResume)
                    });
                    break;
                case "tbl_resumes.Title":
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.ResumeTitle)
                    });
                    break;
                case "tbl_firms.Name":
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.FirmName)
                    });
                    break;
                case "tbl_firms.City":
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.City)
                    });
                    break;
                // The contact name comes from GetContactPersonFullName and is followed by phone
                // and email, in the same order as the three header cells.
                case "tbl_contact_persons.Salutation":
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(ResumeDetails.GetContactPersonFullName(resumeDetails))
                    });
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.Phone)
                    });
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.EMail)
                    });
                    break;
                case "tbl_resumes.Salary":
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.Salary)
                    });
                    break;
                // The status column is filled from the ResumeState property of the resume details.
                case "tbl_resumes.State_Id":
                    resumeRow.Append(new Cell
                    {
                        DataType = CellValues.String,
                        CellValue = new CellValue(resumeDetails.ResumeState)
                    });
                    break;
            }
        } // foreach

        // The row has one cell per recognised column, or three for the contact person column, in
        // DBColumns order.
        return resumeRow;
    } // AddResumeDataRow

    #endregion
} // VMResumesExportPage
