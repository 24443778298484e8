/*
 * Reads a watchlist CSV for one of three app types (license plates, OCR codes, container codes)
 * and checks it row by row. The accepted rows become a Base64 UTF-8 CSV body returned through ref
 * parameters, while per-row errors are collected and dialogs are shown for file-level failures.
 * StandardizedLineData splits each raw line on commas outside double quotes. RemoveQuotes strips
 * surrounding quotes before length checks, and MakeStandardCityName normalizes container city
 * names before lookup. For export, ExportCSVFile first gets only the column header through
 * GetCSVColumnHeader, which GetColumnName localizes, and then requests the data body; both
 * requests use either the proxy message list or a direct API call, depending on the network mode.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DraroDex.Plugins.OSS.Common.Utitlity;
using Microsoft.VisualBasic.FileIO;
using DraroDex.Plugins.OSS.Domain.Response.LicensePlateResponse;
using DraroDex.Plugins.OSS.Domain.Request.LicensePlateRequest;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using System.Text;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.ViewModels;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Reflection;
using DraroDex.Plugins.OSS.Models.ContainerMap;
using DraroDex.Plugins.OSS.Views;
using System.Windows;
using DraroDex.Plugins.OSS.Properties;


namespace DraroDex.Plugins.OSS.Common.CSVHelper
{
    /// <summary>
    /// Every member is static and the only fields are constants, so calls share no state between
    /// imports or exports.
    /// </summary>
    public static class CSVHelper
    {
        #region Constants

        /// <summary>
        /// App-type keys compared against the appType argument. In ReadCSVmportFile a value
        /// matching none of them passes the row-count checks and then does nothing more; in the
        /// export methods any value other than LPR or OCR decodes the container field.
        /// </summary>
        private const string LPR = "lpr";
        private const string OCR = "genesis";
        private const string CONTAINER = "container";
        /// <summary>
        /// Raw header lines for each app type; GetColumnName needs an exact match on one of these
        /// to return localized titles instead.
        /// </summary>
        private const string OCR_COLUMN_HEADER = "ocr_code";
        private const string CONTAINER_COLUMN_HEADER = "container_code,size_code,country,owner_city,owner_company";
        private const string LPR_COLUMN_HEADER = "license_plate_number,country,issuing_entity,owner_first_name,owner_last_name";
        /// <summary>
        /// Sent as GetCSVFile by GetCSVColumnHeader, whose decoded reply is then treated as the
        /// header line.
        /// </summary>
        private const string COLUMN_ONLY = "column-only";

        #endregion

        #region CONTAINER_ID

        /// <summary>
        /// Field positions within a container row after splitting, in the order of
        /// CONTAINER_COLUMN_HEADER.
        /// </summary>
        private const int Code = 0;
        private const int Size = 1;
        private const int Country = 2;
        private const int City = 3;
        private const int Company = 4;

        #endregion

        #region "LPR"
        /// <summary>
        /// Field positions within a license plate row; positions 0 to 4 follow LPR_COLUMN_HEADER
        /// and are checked in both the 5- and 9-column layouts.
        /// </summary>
        private const int CSV_LicensePlateNumber = 0;
        private const int CSV_Country = 1;
        private const int CSV_State = 2;
        private const int CSV_FirstName = 3;
        private const int CSV_LastName = 4;

        /// <summary>
        /// Read only for 9-column files; the values at positions 6 and 7 are written as first and
        /// last name in the imported output.
        /// </summary>
        private const int CSV_VI_FirstName = 6;
        private const int CSV_VI_LastName = 7;
        #endregion

        /// <summary>
        /// File names for exported data; CSV_ERROR_FILE_NAME is a composite-format template whose
        /// {0} is filled by string.Format.
        /// </summary>
        public const string CSV_OCR_EXPORT_FILE_NAME = "ocr_info.csv";
        public const string CSV_CONTAINER_EXPORT_FILE_NAME = "container_info.csv";
        public const string CSV_LPR_EXPORT_FILE_NAME = "license_plate_info.csv";
        public const string CSV_ERROR_FILE_NAME = "data_error_{0}";

        /// <summary>
        /// Splits one line on commas that lie outside double-quoted sections and keeps the quotes
        /// inside the fields. The lookahead accepts a comma only if an even number of quote
        /// characters follows it up to the end of the line, which is true when the comma is not
        /// between a pair of quotes. Each accepted comma becomes a newline and the string is split
        /// on newlines; for example, ABC,"Ho Chi Minh, VN",x yields ABC, "Ho Chi Minh, VN" with its
        /// quotes, and x. An empty line yields one empty field.
        /// </summary>
        public static string[] StandardizedLineData(string line)
        {
            string pattern = "," + "(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)";
            Regex regex = new Regex(pattern);
            var matches = regex.Match(line);
            string input = Regex.Replace(line, pattern, "\n");
            return input.Split(new char[] { '\n' });
        }

        /// <summary>
        /// Fills the ref outputs from csvFile for appType. errors gets one CSVErrorDetail per
        /// failed check, itemCount the number of data rows, itemErrCount the number of rows with at
        /// least one error, isFileHasError true on a file-level failure, and base64CSV the accepted
        /// rows without a header. If the file does not exist, the method returns with every ref
        /// argument untouched.
        /// </summary>
        public static void ReadCSVmportFile(string appType, string csvFile, ref List<CSVErrorDetail> errors, ref string base64CSV, ref int itemErrCount, ref int itemCount, ref bool isFileHasError)
        {
            if (!File.Exists(csvFile)) return;
            var sb = new StringBuilder();
            var data = new List<string[]>();
            
            // The parser is only used to read raw lines; ReadLine returns each line as plain text,
            // so the field splitting is done by StandardizedLineData.
            using (TextFieldParser parser = new TextFieldParser(csvFile))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");
                while (!parser.EndOfData)
                {
                    string[] parts = StandardizedLineData(parser.ReadLine());
                    data.Add(parts);
                }
            }

            // The first line is the header, so 1001 lines allow up to 1000 data rows. A larger
            // file is rejected before itemCount is set or any row is checked, and this dialog is
            // shown on the calling thread.
            if (data.Count > 1001)
            {
                ShowImportMessage(Properties.Resources.Over1000ItemsMessage, string.Empty, false);
                isFileHasError = true;
                return;
            }
            // itemCount is set before the empty check, so a file holding only a header reports 0.
            itemCount = data.Count - 1;
            if (data.Count <= 1)
            {
                ShowImportMessage(Properties.Resources.NoDataImportMessage, Properties.Resources.LicensePlateTitle, true);
                isFileHasError = true;
                return;
            }


            var headerData = data[0];
            int rowIndex = 1;
            int numberOfColumn = headerData.Length;
            CSVErrorDetail itemError = null;
            if (appType == LPR)
            {
                // License plate files have either 5 columns (plate, country, state, first name,
                // last name) or 9 columns, from which only the plate and the names at positions 6
                // and 7 are output.
                if (headerData.Length != 5 && headerData.Length != 9)
                {
                    ShowImportMessage(Properties.Resources.DataInputFileInvalid, Properties.Resources.LicensePlateTitle, true);
                    isFileHasError = true;
                    return;
                }

                // Reset for each row, so itemErrCount grows by one for a failing row however many
                // of its fields fail.
                var error = false;

                //check error
                if(numberOfColumn == 9)
                {
                    // For 9 columns, the plate must be non-empty and at most 32 characters after
                    // quote removal, and fields 3 and 4 may have at most 256 characters each.
                    foreach (var item in data)
                    {
                        error = false;
                        // The header at rowIndex 1 is skipped but still counted.
                        if (rowIndex > 1)
                        {
                            // The two plate checks exclude each other, so a row gets at most one
                            // plate error; the two name checks run on their own.
                            if (string.IsNullOrEmpty(item[CSV_LicensePlateNumber]))
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.LicensePlateTitle,
                                    ErrorDetail = Properties.Resources.DataColumEmty
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            else if (RemoveQuotes(item[CSV_LicensePlateNumber]).Length > 32)
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.LicensePlateTitle,
                                    ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 32)
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            if (RemoveQuotes(item[CSV_FirstName]).Length > 256)
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.FirstName,
                                    ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 256)
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            if (RemoveQuotes(item[CSV_LastName]).Length > 256)
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.LastName,
                                    ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 256)
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            // A row is appended only while the shared errors list is still empty.
                            // Once any row fails, that row and every later row are left out of
                            // base64CSV, although their checks still run and are still reported; a
                            // list passed in non-empty suppresses all output.
                            if (errors.Count == 0)
                            {
                                // Country and state are written as empty fields and the names come
                                // from positions 6 and 7, giving the 5-field shape of
                                // LPR_COLUMN_HEADER; for example, P1,a,b,c,d,e,Ann,Lee,f becomes
                                // P1,,,Ann,Lee.
                                var itemImported = item[CSV_LicensePlateNumber] + "," + string.Empty + "," + string.Empty + "," + item[CSV_VI_FirstName] + "," + item[CSV_VI_LastName];
                                sb.AppendLine(itemImported);
                            }
                        }
                        if (error) itemErrCount++;
                        rowIndex++;
                    }
                    var test = sb.ToString();
                    // AppendLine ends each row with Environment.NewLine. The text is encoded as
                    // UTF-8 without a byte-order mark and then Base64-encoded; an empty builder
                    // yields an empty string.
                    byte[] bin = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                    base64CSV = System.Convert.ToBase64String(bin);
                }

                if(numberOfColumn == 5)
                {
                    // For 5 columns, the plate and name checks are the same as in the 9-column
                    // branch, and country and state are normalized before output.
                    foreach (var item in data)
                    {
                        error = false;
                        if (rowIndex > 1)
                        {
                            if (string.IsNullOrEmpty(item[CSV_LicensePlateNumber]))
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.LicensePlateTitle,
                                    ErrorDetail = Properties.Resources.DataColumEmty
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            else if (RemoveQuotes(item[CSV_LicensePlateNumber]).Length > 32)
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.LicensePlateTitle,
                                    ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 32)
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            if (RemoveQuotes(item[CSV_FirstName]).Length > 256)
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.FirstName,
                                    ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 256)
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            if (RemoveQuotes(item[CSV_LastName]).Length > 256)
                            {
                                itemError = new CSVErrorDetail
                                {
                                    CSVFileName = Path.GetFileName(csvFile),
                                    LineNumber = rowIndex,
                                    ColumnName = Properties.Resources.LastName,
                                    ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 256)
                                };
                                errors.Add(itemError);
                                error = true;
                            }
                            if (errors.Count == 0)
                            {
                                // Normalization edits the row array in place. An empty country
                                // clears the state. A country not found case-insensitively by
                                // ValueText in AIPluginViewModel.Countries clears both fields. A
                                // state not found by DisplayText among Utilities.GetStates for
                                // that country clears only the state, so a known country with an
                                // unknown state is written with an empty state.
                                if (string.IsNullOrEmpty(item[CSV_Country]))
                                {
                                    item[CSV_State] = string.Empty;
                                }
                                else if (AIPluginViewModel.Countries.Where(x => x.ValueText.ToLower() == item[CSV_Country].ToLower()).Count() <= 0)
                                {
                                    item[CSV_Country] = string.Empty;
                                    item[CSV_State] = string.Empty;
                                }
                                else if (Utilities.GetStates(item[CSV_Country]).Where(x => x.DisplayText.ToLower() == item[CSV_State].ToLower()).Count() <= 0)
                                {
                                    item[CSV_State] = string.Empty;
                                }
                                // Fields are written as they were split, so quoted values keep
                                // their quotes and the line still splits into five fields.
                                string itemImported = item[CSV_LicensePlateNumber] + "," + item[CSV_Country] + "," + item[CSV_State] + "," + item[CSV_FirstName] + "," + item[CSV_LastName];
                                sb.AppendLine(itemImported);
                            }
                        }
                        if (error) itemErrCount++;
                        rowIndex++;
                    }
                    // GetBytes on this encoding adds no byte-order mark, so the bytes are the same
                    // as those from Encoding.UTF8.GetBytes in the other branches.
                    System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                    var it1 = encoding.GetPreamble();
                    var test = sb.ToString();
                    byte[] bin = encoding.GetBytes(sb.ToString());
                    base64CSV = System.Convert.ToBase64String(bin);
                }
            }

            if(appType == OCR)
            {
                // OCR files must have exactly one column, so a header with a comma outside quotes
                // fails here.
                if (headerData.Length != 1)
                {
                    ShowImportMessage(Properties.Resources.DataInputFileInvalid, Properties.Resources.LicensePlateTitle, true);
                    isFileHasError = true;
                    return;
                }

                foreach (var item in data)
                {
                    if (rowIndex > 1)
                    {
                        // The code must be non-empty and at most 32 characters after quote
                        // removal. The checks exclude each other, so itemErrCount rises at most
                        // once per row.
                        if (string.IsNullOrEmpty(item[0]))
                        {
                            itemError = new CSVErrorDetail
                            {
                                CSVFileName = Path.GetFileName(csvFile),
                                LineNumber = rowIndex,
                                ColumnName = Properties.Resources.OCRCodeTitle,
                                ErrorDetail = Properties.Resources.DataColumEmty
                            };
                            errors.Add(itemError);
                            itemErrCount++;
                        }
                        else if (RemoveQuotes(item[0]).Length > 32)
                        {
                            itemError = new CSVErrorDetail
                            {
                                CSVFileName = Path.GetFileName(csvFile),
                                LineNumber = rowIndex,
                                ColumnName = Properties.Resources.OCRCodeTitle,
                                ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 32)
                            };
                            errors.Add(itemError);
                            itemErrCount++;
                        }
                        // The shared-list rule holds here too: after the first error, no further
                        // codes are appended.
                        if (errors.Count == 0)
                            sb.AppendLine(item[0]);
                    }
                    rowIndex++;
                }
                var test = sb.ToString();
                byte[] bin = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                base64CSV = System.Convert.ToBase64String(bin);
            }

            if(appType == CONTAINER)
            {
                // Container files need exactly the five columns of CONTAINER_COLUMN_HEADER.
                if(headerData.Length != 5)
                {
                    ShowImportMessage(Properties.Resources.DataInputFileInvalid, Properties.Resources.LicensePlateTitle, true);
                    isFileHasError = true;
                    return;
                }
                // Company, City split , problem
                bool updateCity = false;
                // These values carry a quoted city or company that contains a comma from the
                // checks to the output line; they are reset at the end of every loop pass,
                // including the header pass.
                string revisedCity = string.Empty;
                bool updateCompany = false;
                string revisedCompany = string.Empty;
                string needToSetCity = string.Empty;
                string needToSetCompany = string.Empty;
                bool error = false;
                foreach (var item in data)
                {
                    error = false;
                    if (rowIndex > 1)
                    {
                        // The container code is required and may have at most 11 characters after
                        // quote removal.
                        if (string.IsNullOrEmpty(item[Code])) 
                        {
                            itemError = new CSVErrorDetail
                            {
                                CSVFileName = Path.GetFileName(csvFile),
                                LineNumber = rowIndex,
                                ColumnName = Properties.Resources.ContainerCodeTitle,
                                ErrorDetail = Properties.Resources.DataColumEmty
                            };
                            errors.Add(itemError);
                            error = true;
                        }
                        else if (RemoveQuotes(item[Code]).Length > 11)
                        {
                            itemError = new CSVErrorDetail
                            {
                                CSVFileName = Path.GetFileName(csvFile),
                                LineNumber = rowIndex,
                                ColumnName = Properties.Resources.ContainerCodeTitle,
                                ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 11)
                            };
                            errors.Add(itemError);
                            error = true;
                        }

                        // The size code is optional, but if present it may have at most 4
                        // characters after quote removal.
                        if (!string.IsNullOrEmpty(item[Size]) && RemoveQuotes(item[Size]).Length > 4)
                        {
                            itemError = new CSVErrorDetail
                            {
                                CSVFileName = Path.GetFileName(csvFile),
                                LineNumber = rowIndex,
                                ColumnName = Properties.Resources.ConainerSizeCodeTitle,
                                ErrorDetail = string.Format(Properties.Resources.DataColumnExceeds, 4)
                            };
                            errors.Add(itemError);
                            error = true;
                        }

                        // A country not found case-insensitively by ValueText in
                        // ContainerMapHelper.Countries is blanked instead of being reported as an
                        // error.
                        if(!string.IsNullOrEmpty(item[Country]) && ContainerMapHelper.Countries.Where(x => x.ValueText.ToLower().Trim() == item[Country].ToLower()).Count() <= 0)
                        {
                            item[Country] = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(item[City]))
                        {
                            // The city is normalized before the lookup, and the normalized value
                            // is also what gets written. A comma can only remain in a field that
                            // was quoted, so the quotes are replaced by spaces and trimmed to get
                            // the name to look up: a quoted "ho chi minh, vn" becomes "Ho Chi
                            // Minh, Vn" and revisedCity becomes Ho Chi Minh, Vn.
                            item[City] = MakeStandardCityName(item[City]);
                            if (item[City].Trim().Contains(","))
                            {
                                updateCity = true;
                                revisedCity = item[City].Trim().Replace('"', ' ').Trim();
                            }
                            else
                            {
                                revisedCity = item[City].Trim();
                            }

                            // A city not found by DisplayText in ContainerMapHelper.Cities is
                            // blanked, again without adding an error.
                            if (ContainerMapHelper.Cities.Where(x => x.DisplayText.ToLower().Trim() == revisedCity.ToLower()).Count() <= 0)
                            {
                                item[City] = string.Empty;
                            }
                        }

                        // Company names get the same comma and lookup handling as cities, but they
                        // are not normalized.
                        if (!string.IsNullOrEmpty(item[Company]) )
                        {
                            if (item[Company].Trim().Contains(","))
                            {
                                updateCompany = true;
                                revisedCompany = item[Company].Trim().Replace('"', ' ').Trim();
                            }
                            else
                            {
                                revisedCompany = item[Company].Trim();
                            }                            

                            if (ContainerMapHelper.Companies.Where(x => x.DisplayText.ToLower().Trim() == revisedCompany.ToLower()).Count() <= 0)
                            {
                                item[Company] = string.Empty;
                            }
                        }
                        // Counted before the output step, once per failed row.
                        if (error) itemErrCount++;
                        // As for the other types, output stops at the first row that produced an
                        // error.
                        if (errors.Count == 0)
                        {
                            needToSetCity = item[City];
                            needToSetCompany = item[Company];
                            // Values that contained a comma are quoted again so the output line
                            // still splits into five fields; for example, city Ho Chi Minh, Vn is
                            // written as "Ho Chi Minh, Vn". Size, country, city and company are
                            // trimmed, while the code is written as read.
                            if (updateCity) needToSetCity = "\"" + revisedCity + "\"";
                            if (updateCompany) needToSetCompany = "\"" + revisedCompany + "\"";

                            var itemImported = item[Code] + "," + item[Size].Trim() + "," + item[Country].Trim() + "," + needToSetCity.Trim() + "," + needToSetCompany.Trim();
                            sb.AppendLine(itemImported);
                        }
                    }
                    // Reset so that a quoted value from one row is never carried into the next.
                    updateCity = false;
                    revisedCity = string.Empty;
                    updateCompany = false;
                    revisedCompany = string.Empty;
                    needToSetCity = string.Empty;
                    needToSetCompany = string.Empty;
                    rowIndex++;
                }
                var test = sb.ToString();
                byte[] bin = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                base64CSV = System.Convert.ToBase64String(bin);
            }

        }

        /// <summary>
        /// Shows a message of the CSV import, on the UI thread's dispatcher when onUIThread is
        /// true.
        /// </summary>
        private static void ShowImportMessage(string message, string title, bool onUIThread)
        {
            if (onUIThread)
            {
                // Dispatcher.Invoke runs the modal dialog on the UI thread and blocks the calling
                // thread until the user closes it.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var dialog = new MessageBoxView(message, title, Constants.MessageLayoutType.OKLayout);
                    dialog.ShowDialog();
                }));
            }
            else
            {
                // Here the dialog is created on the calling thread, which must be able to own a
                // WPF window, that is, an STA thread.
                var dialog = new MessageBoxView(message, title, Constants.MessageLayoutType.OKLayout);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Maps a raw header line from the server to localized column titles joined by commas; for
        /// example, OCR_COLUMN_HEADER gives the OCRCodeTitle resource. The match is exact and
        /// case-sensitive, so any other text, including a header followed by a line break, is
        /// returned unchanged.
        /// </summary>
        public static string GetColumnName(string columnHeader)
        {
            switch (columnHeader)
            {
                case OCR_COLUMN_HEADER:
                    return Properties.Resources.OCRCodeTitle;
                case CONTAINER_COLUMN_HEADER:
                    return string.Format("{0},{1},{2},{3},{4}",
                    Properties.Resources.ContainerCodeTitle,
                    Properties.Resources.ConainerSizeCodeTitle,
                    Properties.Resources.ContainerOwnerCountryTitle,
                    Properties.Resources.ContainerOwnerCityTitle,
                    Properties.Resources.ContainerOwnerCompanyTitle);
                case LPR_COLUMN_HEADER:
                    return string.Format("{0},{1},{2},{3},{4}",
                    Properties.Resources.LicensePlateTitle,
                    Properties.Resources.LPRCountryTitle,
                    Properties.Resources.StateLabel,
                    Properties.Resources.FirstName,
                    Properties.Resources.LastName);
                default:
                    return columnHeader;
            }
        }
        /// <summary>
        /// Asks the server named by AIServerSelectedItem for the header row of appType and returns
        /// it localized through GetColumnName. If no response arrives or an exception is thrown,
        /// the result is an empty string.
        /// </summary>
        public static string GetCSVColumnHeader(string appType, string AIServerSelectedItem)
        {
            string result = string.Empty;
            GetLicensePlateResponse response = null;
            var request = new GetLicensePlateRequest
            {
                AppType = appType,
                GetCSVFile = COLUMN_ONLY
            };
            try
            {
                Guid messageId = Guid.NewGuid();
                // In proxy mode the request is wrapped in a message that is added to
                // DraroDexFactory.DraroDexMessage, sent, and waited on with a limit of 30. The
                // reply is then looked up again by MessageId. Otherwise RequestApi calls the
                // server directly.
                if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                {
                    iAGMessage message = new iAGMessage
                    {
                        MessageId = messageId,
                        ApiName = "ExportCSVWatchlistFile",
                        Request = request,
                        ServerName = AIServerSelectedItem
                    };
                    DraroDexFactory.DraroDexMessage.Add(message);
                    DraroDexFactory.SendRequestTo3rdServerCB(message);
                    Utilities.WaitForReceiveRespone(message, 30);
                    iAGMessage saveMessage = Utilities.GetProgressingMessage(messageId);
                    // The message is removed from the shared list only when a reply has been
                    // found.
                    if (saveMessage != null && saveMessage.Response != null)
                    {
                        response = JsonConvert.DeserializeObject<GetLicensePlateResponse>(saveMessage.Response.ToString());
                        DraroDexFactory.DraroDexMessage.Remove(message);
                    }
                }
                else
                {
                    response = RequestApi.GetInstance().ExportCSVWatchlistFile(request, AIServerSelectedItem);
                }
                if (response != null && response.ResultBody != null)
                {
                    byte[] bin = null;
                    // The Base64 field that is read depends on appType: LPR uses
                    // LicensePlateCSVFile, OCR uses OCRCSVFile, and any other value uses
                    // ContainerCSVFile.
                    if (appType == LPR)
                    {
                        bin = Convert.FromBase64String(response.ResultBody.LicensePlateCSVFile);
                    }
                    else if (appType == OCR)
                    {
                        bin = Convert.FromBase64String(response.ResultBody.OCRCSVFile);
                    }
                    else
                    {
                        bin = Convert.FromBase64String(response.ResultBody.ContainerCSVFile);
                    }
                    System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding(false);
                    // result starts empty, so the += simply assigns the localized header.
                    result += GetColumnName(utf8.GetString(bin));

                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // Runs after every call, whether it succeeded, found no response or threw.
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }
            return result;
        }

        /// <summary>
        /// Builds a full CSV export: the localized header line from a separate GetCSVColumnHeader
        /// round trip, a newline, and then the decoded data body for itemRequest.AppType. The
        /// request object is sent as given, in the same proxy or direct way as the header request.
        /// </summary>
        public static string ExportCSVFile(GetLicensePlateRequest itemRequest, string AIServerSelectedItem)
        {
            GetLicensePlateResponse response = null;
            // The header is fetched before the data request; if that fetch fails, result starts
            // with only a newline.
            var result = GetCSVColumnHeader(itemRequest.AppType, AIServerSelectedItem) + Environment.NewLine;
            try
            {
                Guid messageId = Guid.NewGuid();
                if (Utilities.GetNetworkCommunicationMode() == (int)Constants.NetworkCommunicationMode.Proxy)
                {
                    iAGMessage message = new iAGMessage
                    {
                        MessageId = messageId,
                        ApiName = "ExportCSVWatchlistFile",
                        Request = itemRequest,
                        ServerName = AIServerSelectedItem
                    };
                    DraroDexFactory.DraroDexMessage.Add(message);
                    DraroDexFactory.SendRequestTo3rdServerCB(message);
                    Utilities.WaitForReceiveRespone(message, 30);
                    iAGMessage saveMessage = Utilities.GetProgressingMessage(messageId);
                    if (saveMessage != null && saveMessage.Response != null)
                    {
                        response = JsonConvert.DeserializeObject<GetLicensePlateResponse>(saveMessage.Response.ToString());
                        DraroDexFactory.DraroDexMessage.Remove(message);
                    }
                }
                else
                {
                    response = RequestApi.GetInstance().ExportCSVWatchlistFile(itemRequest, AIServerSelectedItem);
                }
                if (response != null && response.ResultBody != null)
                {
                    byte[] bin = null;
                    if (itemRequest.AppType == LPR) 
                    {
                        bin = Convert.FromBase64String(response.ResultBody.LicensePlateCSVFile);             
                    }
                    else if (itemRequest.AppType == OCR)
                    {
                        bin = Convert.FromBase64String(response.ResultBody.OCRCSVFile);                        
                    }
                    else 
                    {
                        bin = Convert.FromBase64String(response.ResultBody.ContainerCSVFile);                        
                    }
                    System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding(false);
                    result += utf8.GetString(bin);
                }
                else
                {
                    // Without a response the header is dropped as well and callers get an empty
                    // string. An exception is only logged, so result still holds the header line.
                    result = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                Utilities.SetProcessWorkingSetSize(Utilities.GetCurrentProcess(), -1, -1);
            }
            return result;
        }


        /// <summary>
        /// Capitalizes the first letter of each space-separated word, lowers the rest and joins the
        /// words with single spaces, so "new   YORK" becomes New York. Hongkong and Hong-Kong, in
        /// any case, become Hong Kong. If the name contains a comma, the first word keeps its first
        /// character and capitalizes the second, which fits a value that starts with a quote: a
        /// quoted "ho chi minh, vn" becomes "Ho Chi Minh, Vn".
        /// </summary>
        public static string MakeStandardCityName(string cityName)
        {
            string result = string.Empty;
            cityName = cityName.Trim();
            string[] words = cityName.Split(' ');
            

            if (cityName.ToLower().Equals("hongkong") || cityName.ToLower().Equals("hong-kong"))
            {
                result = "Hong Kong";
            }
            else
            {
                for (int i = 0; i < words.Length; i++)
                {
                    if (!string.IsNullOrEmpty(words[i].Trim()))
                    {
                        string ch = words[i].Substring(0, 1);
                        string ch2 = string.Empty;
                        // ch3 holds the part of the word after its first character and is lowered;
                        // for a one-letter word it is empty.
                        string ch3 = words[i].Substring(1);
                        if (cityName.Contains(",") && i == 0)
                        {
                            ch = words[i].Substring(0, 1);
                            ch2 = words[i].Substring(1, 1);
                            ch3 = words[i].Substring(2);
                            words[i] = ch + ch2.ToUpper() + ch3.ToLower();
                        }
                        else
                        {
                            words[i] = ch.ToUpper() + ch3.ToLower();
                        }
                        result = result + words[i] + " ";
                    }
                }
            }
            return result.Trim();
        }

        /// <summary>
        /// Strips every leading and trailing double quote and keeps inner ones, so ""ABC" becomes
        /// ABC and "A"B" becomes A"B. Null or empty input is returned unchanged. The import uses it
        /// before length checks so that the quotes around a field do not count.
        /// </summary>
        public static string RemoveQuotes(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }
            string result = input;

            while (result.StartsWith("\""))
            {
                result = result.Substring(1);
            }

            while (result.EndsWith("\""))
            {
                result = result.Substring(0, result.Length - 1);
            }

            return result;
        }
    }
}
