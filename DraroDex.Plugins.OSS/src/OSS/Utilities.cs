/*
 * Static helpers shared across the plugin. They read and write settings in the Windows registry
 * and in XML files, convert images between Base64, GDI+ bitmaps and WPF bitmap sources, walk the
 * WPF visual tree and show owned modal dialogs, import CSV watchlist files, convert times and
 * speed units, and map codes to localized resource strings. Registry access depends on the static
 * config source, which VIGetRegistryValue switches to the current-user hive on every call; when a
 * value is missing there, it falls back to a copy from the machine hive. Settings getters re-read
 * DraroDexPluginSetting.xml from the current directory on each call and fall back to built-in
 * defaults. Requests to the third-party server go through the shared
 * DraroDexFactory.DraroDexMessage list: a message is added and sent, then polled until another
 * thread stores its Response by id, then deserialized from JSON and removed.
 */
using Microsoft.VisualBasic.FileIO;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DraroDex.Plugins.OSS.Common.Logs;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Domain.Request.Common;
using DraroDex.Plugins.OSS.Domain.Response.Common;
using DraroDex.Plugins.OSS.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using DraroDex.Plugins.OSS.ViewModels;
using DraroDex.Plugins.OSS.Views;
using DraroDex.Plugins.OSS.Views.UserControls;
using Microsoft.Win32;
using Microsoft.Xaml.Behaviors;
using Newtonsoft.Json.Linq;
using MessageBox = System.Windows.MessageBox;
using Rectangle = System.Drawing.Rectangle;
using MessageBoxButton = System.Windows.MessageBoxButton;
using System.Reflection.Emit;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Diagnostics;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Border = System.Windows.Controls.Border;
using Window = System.Windows.Window;
using Screen = System.Windows.Forms.Screen;
using ListBox = System.Windows.Controls.ListBox;
using TextBox = System.Windows.Controls.TextBox;
using Cursors = System.Windows.Forms.Cursors;
using Application = System.Windows.Application;
using Point = System.Windows.Point;
using System.Xml.Linq;
using static DraroDex.Plugins.OSS.Common.Constants;
using Stream = System.IO.Stream;
using System.Windows.Documents;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS
{
    /// <summary>
    /// General functions
    /// </summary>   
    public static class Utilities
    {
        #region WindowAPI
        /// <summary>
        /// Subkey path, relative to the hive that GetRegistryLocation picks, under which registry
        /// settings are read and written. SetConfigMode replaces it for either registry mode, and
        /// the registry helpers pass the current value back in, so it changes only when a caller
        /// supplies a new path.
        /// </summary>
        public static string PluginRegistryKey { get; set; } = "Software\\garsaVik\\DraroDex Plugin\\";
        /// <summary>
        /// Current configuration source. It starts as XMLConfig, which GetRegistryLocation maps to
        /// the local machine hive like every non-user mode, until a registry helper switches it to
        /// UserRegistry.
        /// </summary>
        private static Constants.ConfigSource defaultConfigSource = Constants.ConfigSource.XMLConfig;

        public static bool IsFirstTimeOpenApp { get; set; } = false;

        public static string WatchListName { get; set; } = string.Empty;

        public static string CurrentTagUpper { get; set; } = string.Empty;

        public static string CurrentTagLower { get; set; } = string.Empty;

        public static string CurrentTag { get; set; } = string.Empty;

        public static string CurrentTagBag { get; set; } = string.Empty;

        public static string CurrentTagShoes { get; set; } = string.Empty;

        public static int CurrentWatchlistTabIndex { get; set; } = 0;

        public static string OCRDisplayNameOld = string.Empty;

        /// <summary>
        /// Fallback file name, placed in the user's temp folder, that SaveDetectTempFile and
        /// SaveFileDetectFaceTemp use when the caller passes no name.
        /// </summary>
        private static readonly string _BitmapTempFile = "tmp.bmp";

        public static bool HasInternalServerError = false;

        public static bool IsResetColor { get; set; }

        public static Constants.PluginWorkspaceType PluginWorkspaceType { get; set; }

        /// <summary>
        /// Get information while playing back camera
        /// </summary>
        public static bool IsShowMapInfo { get; set; } = false;

        /// <summary>
        /// Win32 import that sets the minimum and maximum working-set sizes of a process; by the
        /// documented API, passing -1 for both asks the system to trim that process's working set
        /// as far as it can.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "SetProcessWorkingSetSize", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetProcessWorkingSetSize(IntPtr pProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

        /// <summary>
        /// Win32 import returning a pseudo-handle for the calling process, usable as the first
        /// argument of SetProcessWorkingSetSize; such a handle needs no closing.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetCurrentProcess", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// Set the configuration source
        /// </summary>
        /// <param name="cMode"></param>
        /// <param name="strParam1"></param>
        /// <param name="strParam2"></param>
        public static void SetConfigMode(Constants.ConfigSource cMode, string strParam1, string strParam2)
        {
            // The mode is stored first so that GetRegistryLocation picks the hive from it. Only
            // the two registry modes take strParam1 as the new PluginRegistryKey; every other mode
            // leaves the key path as it was, and strParam2 is not read.
            defaultConfigSource = cMode;
            switch (cMode)
            {
                case Constants.ConfigSource.MachineRegistry:
                case Constants.ConfigSource.UserRegistry:
                    PluginRegistryKey = strParam1;
                    break;
            }
        }

        /// <summary>
        /// Maps the current config source to a registry hive: UserRegistry gives HKEY_CURRENT_USER,
        /// and every other value, XMLConfig and MachineRegistry included, gives HKEY_LOCAL_MACHINE.
        /// </summary>
        private static RegistryHive GetRegistryLocation()
        {
            if (defaultConfigSource == ConfigSource.UserRegistry)
            {
                return RegistryHive.CurrentUser;
            }

            return RegistryHive.LocalMachine;
        }

        /// <summary>
        /// Writes one named value under PluginRegistryKey and returns true only when it was
        /// written. A null value writes nothing and returns false, and any registry exception is
        /// logged and also yields false. The registry type follows the CLR value, so an int is
        /// stored as a DWORD and a string as a string value.
        /// </summary>
        public static bool VISetRegistryValue(string valueName, object value, string registryKeyName = "")
        {
            try
            {
                // An empty key name first switches the source to the current user's hive, so
                // default writes land in HKEY_CURRENT_USER. CopyRegistryKeyToCurrentUser passes a
                // non-empty name, which leaves the mode already set by its caller.
                if (string.IsNullOrEmpty(registryKeyName))
                {
                    SetConfigMode(Constants.ConfigSource.UserRegistry, PluginRegistryKey, null);
                }
                // The 32-bit registry view is used for both reading and writing, so 32-bit and
                // 64-bit builds of the host address the same values.
                var regLocalMachine =
                    RegistryKey.OpenBaseKey(GetRegistryLocation(), RegistryView.Registry32);
                // CreateSubKey opens the key if it exists and creates it otherwise, returning it
                // writable, so the first write on a fresh machine also creates the path.
                regLocalMachine = regLocalMachine.CreateSubKey(PluginRegistryKey);
                if (value != null)
                {
                    regLocalMachine.SetValue(valueName, value);

                    return true;
                }

            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads a named value as a trimmed string, returning an empty string when it is missing or
        /// an error occurs. It switches the source to the current user's hive first, so after any
        /// read GetRegistryLocation returns HKEY_CURRENT_USER.
        /// </summary>
        public static string VIGetRegistryValue(string valueName)
        {
            var result = string.Empty;
            try
            {
                SetConfigMode(Constants.ConfigSource.UserRegistry, PluginRegistryKey, null);

                var regLocalMachine =
                    RegistryKey.OpenBaseKey(GetRegistryLocation(), RegistryView.Registry32);
                // OpenSubKey returns null when the key does not exist yet, which sends a first-run
                // user to the machine-hive fallback below.
                regLocalMachine = regLocalMachine.OpenSubKey(PluginRegistryKey);
                object value = null;
                // A missing key and a missing value are handled the same way: the value is looked
                // up in the machine hive and copied into the user's hive.
                if (regLocalMachine != null && regLocalMachine.GetValue(valueName) != null)
                {
                    value = regLocalMachine.GetValue(valueName);
                }
                else if (defaultConfigSource == ConfigSource.UserRegistry)
                {   //Doesn't exist user registry(DraroDex - Plugin will be open first time)
                    //Get value from machine registry and write into current user's registry
                    CopyRegistryKeyToCurrentUser(PluginRegistryKey, valueName, ref value, false);
                }

                if (value != null)
                {
                    // Every registry type comes back through ToString, so a DWORD 10 is returned
                    // as "10" and callers parse it again.
                    result = value.ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Copies a single value from the machine hive into the current user's hive and also hands
        /// it back through value, so VIGetRegistryValue can return it in the same call. When the
        /// machine key is absent, value keeps what was passed in; when reading or writing throws,
        /// value is reset to null and the error is logged.
        /// </summary>
        private static void CopyRegistryKeyToCurrentUser(string registryKeyName, string valueName, ref object value, bool isBinary)
        {
            // The value named UseXML is never copied, so reading it from a user hive that lacks it
            // returns an empty result.
            if (valueName == "UseXML")
            {
                return;
            }
            try
            {
                // Reads from HKEY_LOCAL_MACHINE in the 32-bit view, whatever the current config
                // source is.
                var regLocalMachine =
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                regLocalMachine = regLocalMachine.OpenSubKey(registryKeyName);
                if (regLocalMachine != null)
                {
                    value = regLocalMachine.GetValue(valueName);
                    // isBinary selects the writer. String and numeric values go through
                    // VISetRegistryValue; binary values must be byte arrays for the cast in the
                    // other branch to succeed.
                    if (!isBinary)
                    {
                        VISetRegistryValue(valueName, value, registryKeyName);
                    }
                    else
                    {
                        VISetRegistryBinValue(registryKeyName, valueName, ((byte[])value));
                    }

                }
            }
            catch (Exception ex)
            {
                // Clearing value makes a failed copy reach VIGetRegistryValue as a missing value
                // rather than a half-read one.
                value = null;
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Writes a byte array as a binary value under registryKeyName, in the hive chosen by the
        /// current config source, creating the key when needed. Null data writes nothing and
        /// returns false; exceptions are logged and return false.
        /// </summary>
        public static bool VISetRegistryBinValue(string registryKeyName, string valueName, byte[] value)
        {
            try
            {
                var regLocalMachine =
                    RegistryKey.OpenBaseKey(GetRegistryLocation(), RegistryView.Registry32);
                regLocalMachine = regLocalMachine.CreateSubKey(registryKeyName);
                if (value != null)
                {
                    regLocalMachine.SetValue(valueName, value);

                    return true;
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return false;
        }
        #endregion

        #region CustomFunction

        /// <summary>
        /// Check valid for Base64String
        /// </summary>
        /// <param name="base64String">Base64String</param>
        /// <returns>bool</returns>
        public static bool ValidBase64String(string base64String)
        {
            //Check empty
            if (string.IsNullOrEmpty(base64String) || (base64String.Length % 4 != 0)
               || base64String.Contains(" ") || base64String.Contains("\t") || base64String.Contains("\r") || base64String.Contains("\n"))
            {
                // Cheap structural checks run before any decoding. Null or empty input, a length
                // not divisible by four, and any space, tab, carriage return or line feed all
                // reject the string, so a 6-character string is refused without decoding.
                return false;
            }

            try
            {
                // A trial decode catches illegal characters and misplaced padding that the length
                // check cannot see. The decoded bytes are discarded, and a failure is logged
                // before false is returned.
                Convert.FromBase64String(base64String);
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            return false;
        }


        /// <summary>
        /// Conver string to double
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double ConvertToDouble(string obj)
        {
            // Returns 0 when the text is null, empty or not a number, because TryParse sets its
            // out value to 0 on failure.
            var result = 0.0;

            try
            {
                // TryParse uses the current culture, so the meaning of ',' and '.' in the text
                // follows the user's regional settings.
                double.TryParse(obj, out result);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Conver string to int
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static int ConvertToInt(string obj)
        {
            // Returns 0 for null, empty, non-numeric or out-of-range text; a decimal such as
            // "12.0" also fails the integer parse and gives 0.
            var result = 0;

            try
            {
                int.TryParse(obj, out result);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }


        /// <summary>
        /// Get Default Date Format in the current thread's culture.
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultDateFormat()
        {
            var currentInfo = CultureInfo.CurrentCulture.DateTimeFormat;
            // Joins the culture's short date and long time patterns, for example "M/d/yyyy h:mm:ss
            // tt" under en-US. The result is interned, so repeated calls share one string
            // instance.
            return string.Intern(currentInfo.ShortDatePattern + " " + currentInfo.LongTimePattern);
        }

        /// <summary>
        /// Write Logs
        /// </summary>
        /// <param name="exMessage"></param>
        /// <param name="method"></param>
        public static void WriteLogException(this string exMessage, string method)
        {
            // Builds one log entry and passes it to WriteLogFile.LogError: a separator line, the
            // local timestamp on its own line, then the message followed by the method name. It is
            // declared as an extension on string, so ex.Message.WriteLogException(name) also
            // works.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("====================================================================");
            stringBuilder.AppendLine($"{DateTime.Now}");
            // No line break is added after the message, so the method name follows it on the same
            // line unless the message ends with one.
            stringBuilder.Append(exMessage);
            stringBuilder.Append($"Method name: [{method}]");
            WriteLogFile.LogError(stringBuilder.ToString());
        }

        /// <summary>
        /// Write Logs
        /// </summary>
        /// <param name="exMessage"></param>
        /// <param name="method"></param>
        /// <param name="filePath">Name of the source file.</param>
        /// <param name="line">ExLine of Code Error</param>
        public static void WriteLogException(string exMessage, string method, string filePath, string line)
        {
            // Same entry layout as the two-argument overload, with the source file path and line
            // added after the message; each field is bracketed and followed by a space.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("====================================================================");
            stringBuilder.AppendLine($"{DateTime.Now}");
            stringBuilder.Append(exMessage);
            stringBuilder.Append($"File path  : [{filePath}] ");
            stringBuilder.Append($"Method name: [{method}] ");
            stringBuilder.Append($"Line error : [{line}] ");
            WriteLogFile.LogError(stringBuilder.ToString());
        }

        /// <summary>
        /// Write Logs
        /// </summary>
        /// <param name="exMessage"></param>
        /// <param name="method"></param>
        /// <param name="line">ExLine of Code Error</param>
        public static void WriteLogException(string exMessage, string method, string line)
        {
            // Same entry layout, adding the method name and the line text but no file path.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("====================================================================");
            stringBuilder.AppendLine($"{DateTime.Now}");
            stringBuilder.Append(exMessage);
            stringBuilder.Append($"Method name: [{method}] ");
            stringBuilder.Append($"Line error : [{line}] ");
            WriteLogFile.LogError(stringBuilder.ToString());
        }

        /// <summary>
        /// Copy Object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object DeepCopy(object obj)
        {
            try
            {
                // Null input returns null, so callers can copy optional values without checking
                // first.
                if (obj is null)
                {
                    return null;
                }

                var type = obj.GetType();

                // Value types and strings are returned as they are: a boxed value type is already
                // a separate copy and a string cannot change. Only other reference types go
                // through CopyObject.
                return type.IsValueType || type == typeof(string) ? obj : CopyObject(obj);
            }
            catch (Exception ex)
            {
                // Any failure, such as a type without a public parameterless constructor, is
                // logged with its full stack and turns into a null result.
                WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
            return null;

        }

        /// <summary>
        /// Copy Object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static object CopyObject(object obj)
        {
            // Creates an empty instance of the same runtime type, so the type needs a public
            // parameterless constructor; the public properties are then filled one by one.
            var target = Activator.CreateInstance(obj.GetType());
            foreach (var pi in obj.GetType().GetProperties())
            {
                // Only properties with a setter are copied. Read-only properties keep whatever the
                // constructor gave them, and this applies to list properties too, because the list
                // check runs only after this test.
                if (pi.CanWrite)
                {
                    // Non-list properties are assigned directly. A nested object is therefore
                    // shared between source and copy rather than cloned, while strings and value
                    // types behave as independent values.
                    if (pi.PropertyType.GetInterface("IList") == null)
                        pi.SetValue(target, pi.GetValue(obj));
                    else
                    {
                        // List properties are not replaced. Each item is passed through DeepCopy
                        // and appended into the list that the target's constructor created, so a
                        // target whose constructor leaves the list null gets no items.
                        var tlist = (IList)pi.GetValue(target);
                        var olist = (IList)pi.GetValue(obj);
                        if (tlist != null && olist != null)
                        {
                            foreach (var item in olist)
                            {
                                tlist.Add(Utilities.DeepCopy(item));
                            }
                        }
                    }
                }
            }
            return target;
        }

        /// <summary>
        /// Convert first char to upper
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string FirstCharToUpper(string input)
        {
            // Null and empty input throw argument exceptions. Otherwise only the first character
            // is upper-cased with the current culture and the rest is kept, so "abc" becomes "Abc"
            // and "aBC" becomes "ABC".
            switch (input)
            {
                case null: throw new ArgumentNullException(nameof(input));
                case "": throw new ArgumentException($"{nameof(input)} cannot be empty", nameof(input));
                default: return input.First().ToString().ToUpper() + input.Substring(1);
            }
        }

        /// <summary>
        /// ConvertStringToSystemTypeEnum
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static SystemType ConvertStringToSystemTypeEnum(string input)
        {
            // The input is matched case-insensitively against each enum member's name, so "NONE"
            // and "none" both match None; a null input throws from ToLower.
            string lowerCaseInput = input.ToLower();

            foreach (SystemType enumValue in Enum.GetValues(typeof(SystemType)))
            {
                if (enumValue.ToString().ToLower() == lowerCaseInput)
                {
                    return enumValue;
                }
            }

            // Text that matches no member name yields SystemType.None instead of an error.
            return SystemType.None;
        }
        /// <summary>
        /// Get Current Screen From An Window
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static Screen GetScreenFrom(this Window window)
        {
            // WindowInteropHelper exposes the Win32 handle of the WPF window, and
            // Screen.FromHandle returns the monitor that holds the largest part of that window.
            var windowInteropHelper = new WindowInteropHelper(window);
            return Screen.FromHandle(windowInteropHelper.Handle);
        }

        /// <summary>
        /// GetAbsolutePlacement
        /// </summary>
        /// <param name="element"></param>
        /// <param name="relativeToScreen"></param>
        /// <returns></returns>
        public static Rect GetAbsolutePlacement(this FrameworkElement element, bool relativeToScreen = false)
        {
            // PointToScreen returns the element's top-left corner in physical screen pixels and
            // requires the element to be connected to a presentation source.
            var absolutePos = element.PointToScreen(new Point(0, 0));
            var dpiScale = VisualTreeHelper.GetDpi(element);

            // With relativeToScreen, the screen pixels are divided by the element's DPI scale to
            // give device-independent units: at 150% scaling, an element at pixel (300, 200) gives
            // (200, 133.33). Width and height are always ActualWidth and ActualHeight.
            if (relativeToScreen)
            {
                return new Rect((absolutePos.X / dpiScale.DpiScaleX), (absolutePos.Y / dpiScale.DpiScaleY), element.ActualWidth, element.ActualHeight);
            }
            // Otherwise the position is made relative to the main window's top-left corner by
            // subtracting the two points in raw screen pixels, without DPI scaling.
            var posMW = Application.Current.MainWindow.PointToScreen(new Point(0, 0));
            absolutePos = new Point(absolutePos.X - posMW.X, absolutePos.Y - posMW.Y);
            return (new Rect(absolutePos.X, absolutePos.Y, element.ActualWidth, element.ActualHeight));

        }

        /// <summary>
        /// Get start date by time range
        /// </summary>
        /// <param name="timeRange">Past 24 hour,the past week,the past month</param>
        /// <returns></returns>
        public static DateTime GetStartDateByTimeRange(string timeRange)
        {
            // Past 24 hours is the default, so a range string that matches none of the localized
            // resource texts behaves like Past24Hours. The comparison is against Resources values,
            // so callers must pass the text in the current resource culture.
            var startTime = DateTime.Now.AddDays(-1);
            if (timeRange == Resources.Past24Hours)
            {
                startTime = DateTime.Now.AddDays(-1);
            }
            else if (timeRange == Resources.PastWeek)
            {
                startTime = DateTime.Now.AddDays(-7);
            }
            else if (timeRange == Resources.PastMonth)
            {
                // The past month is a fixed 31 days back from now, not a calendar month.
                startTime = DateTime.Now.AddDays(-31);
            }

            return startTime;
        }

        /// <summary>
        /// Get 3 step similarity
        /// </summary>
        /// <param name="similarity"></param>
        /// <returns></returns>
        public static string Get3StepSimilarityText(double similarity)
        {
            var result = "middle";
            // The similarity is compared exactly, so only 0, 1 and 2 map to low, middle and high;
            // any other value, such as 1.5 or -1, gives middle.
            switch (similarity)
            {
                case 0:
                    result = "low";
                    break;
                case 1:
                    result = "middle";
                    break;
                case 2:
                    result = "high";
                    break;
                default:
                    result = "middle";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Get yes/no from checkbox value
        /// </summary>
        /// <param name="isChecked"></param>
        /// <returns></returns>
        public static string GetYesNoText(bool isChecked)
        {
            // Returns the lower-case keys yes and no, which GetTranslationWord can turn into
            // localized text.
            return isChecked ? "yes" : "no";
        }

        /// <summary>
        /// Convert Base64String to an Bitmap.
        /// </summary>
        /// <param name="base64String"></param>
        /// <returns></returns>
        public static Bitmap Base64StringToBitmap(string base64String)
        {
            // FromBase64String throws a FormatException for invalid input, and Image.FromStream
            // throws for bytes that are not an image; callers need to catch both.
            var byteArray = Convert.FromBase64String(base64String);

            // GDI+ reads from the stream for the Bitmap's whole life, so it is left open.
            var memoryStream = new System.IO.MemoryStream(byteArray);
            memoryStream.Position = 0;
            // The cast expects a raster image; bytes that decode to a metafile fail the cast.
            var returnImage = (Bitmap)System.Drawing.Image.FromStream(memoryStream);

            return returnImage;
        }

        /// <summary>
        /// WriteBase64ImgToFile
        /// </summary>
        /// <param name="imgBase64"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string WriteBase64ImgToFile(string imgBase64, string fileName)
        {
            try
            {
                // The target folder comes from the settings file and is created if missing, so the
                // returned path is always inside TemproraryFileDirectory.
                var filePath = Path.Combine(GetTemproraryFileDirectory(), fileName);

                // The decoded image is copied into a new Bitmap and always written in BMP format,
                // whatever fileName's extension. The full path is returned, or an empty string
                // after a logged failure.
                using (var bitmap = new Bitmap(Base64StringToBitmap(imgBase64)))
                {
                    bitmap.Save(filePath, System.Drawing.Imaging.ImageFormat.Bmp);

                    bitmap.Dispose();

                    return filePath;
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return string.Empty;
        }

        /// <summary>
        /// Number of images or thumbnail extracted
        /// </summary>
        /// <returns></returns>
        public static int GetMaxImageExport()
        {
            // Registry-backed limit defaulting to 10. A non-empty stored value is parsed, a
            // missing one is seeded with the default, and a value that does not parse is logged
            // and the default is returned.
            var result = 10;
            try
            {
                var configMaxImageExport = VIGetRegistryValue("MaxImageExport");
                if (!string.IsNullOrEmpty(configMaxImageExport))
                {
                    result = int.Parse(configMaxImageExport);
                }
                else
                {
                    // The default is written as an int and so stored as a DWORD.
                    // GetMaxDegreeOfParallelThread and GetMaxResultSearchConfig write theirs as
                    // strings; VIGetRegistryValue reads both kinds back as text.
                    VISetRegistryValue("MaxImageExport", result);
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Save Image From Detect Face in Event monitor
        /// </summary>
        /// <param name="datetimeItem"></param>
        /// <param name="imgSource"></param>
        public static void SaveImage(DateTime datetimeItem, BitmapSource imgSource)
        {
            try
            {
                // The suggested file name is the item time formatted as yyyyMMdd_HH_mm_ss plus
                // .bmp, and ValidateNames makes the dialog reject invalid names.
                var saveFileDialog = new Microsoft.Win32.SaveFileDialog
                {
                    FileName = $"{datetimeItem.ToString("yyyyMMdd_HH_mm_ss")}{".bmp"}",
                    DefaultExt = "bmp",
                    ValidateNames = true,
                    Filter = @"Bitmap Image (.bmp)|*.bmp|Gif Image (.gif)|*.gif |JPEG Image (.jpeg)|*.jpeg |Png Image (.png)|*.png"
                };

                // ShowDialog returns a nullable bool. Only an explicit true from the user
                // confirming leads to a save; cancelling or closing the dialog does nothing.
                var result = saveFileDialog.ShowDialog();
                if (result == true)
                {
                    // Save document
                    var filePath = saveFileDialog.FileName;

                    // The image is always PNG-encoded, whichever filter or extension the user
                    // chose, and FileMode.Create overwrites an existing file.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(imgSource));
                    using (var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                    {
                        encoder.Save(fileStream);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Save an image thumbnail to the given file
        /// </summary>
        /// <param name="datetimeItem"></param>
        /// <param name="imgSource"></param>
        /// <param name="imageFileName"></param>
        public static void SaveImageThumbnail(DateTime datetimeItem, BitmapSource imgSource, string imageFileName)
        {
            try
            {
                // Encodes the source as a single-frame PNG into imageFileName, replacing any
                // existing file; errors are logged without being rethrown.
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(imgSource));
                using (var fileStream = new System.IO.FileStream(imageFileName, System.IO.FileMode.Create))
                {
                    encoder.Save(fileStream);
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        public static DateTime ConvertLocalTimeToServerTime(DateTime dateConvert)
        {
            // Without server OS information the time is returned unchanged, so the conversion has
            // no effect until that information has been loaded.
            if (AIPluginViewModel.OSInfo == null)
            {
                return dateConvert;
            }

            // ToUniversalTime treats Local and Unspecified kinds as local time and leaves Utc
            // kinds as they are; the UTC value then gets the same server offset as in
            // ConvertUTCTimeToServerTime.
            dateConvert = dateConvert.ToUniversalTime();

            return ConvertUTCTimeToServerTime(dateConvert);
        }

        public static DateTime ConvertUTCTimeToServerTime(DateTime dateConvert)
        {
            // Same guard as above: without OSInfo the time comes back unchanged.
            if (AIPluginViewModel.OSInfo == null)
            {
                return dateConvert;
            }

            // The UTC input is converted to local time only to test whether the local zone is in
            // daylight saving at that moment. When it is, one hour is added to the UTC value
            // itself.
            var datetime = TimeZoneInfo.ConvertTimeFromUtc(dateConvert, TimeZoneInfo.Local);

            if (TimeZoneInfo.Local.IsDaylightSavingTime(datetime))
            {
                dateConvert = dateConvert.AddHours(1);
            }

            // The server offset is read as whole minutes from OSInfo.TimeZone, and text that does
            // not parse gives 0. For example, 12:00 UTC with TimeZone "60" gives 13:00 without
            // local daylight saving and 14:00 with it.
            _ = int.TryParse(AIPluginViewModel.OSInfo.TimeZone, out var timeZone);
            dateConvert = dateConvert.AddMinutes(timeZone);
            return dateConvert;
        }

        public static DateTime ConvertServerTimeToUTCTime(DateTime dateConvert)
        {
            if (AIPluginViewModel.OSInfo == null)
            {
                return dateConvert;
            }

            // Inverse of ConvertUTCTimeToServerTime. The daylight-saving test again uses the local
            // zone, here applied to the input as if it were UTC, and removes one hour when it is
            // in effect.
            var dateTime = TimeZoneInfo.ConvertTimeFromUtc(dateConvert, TimeZoneInfo.Local);
            if (TimeZoneInfo.Local.IsDaylightSavingTime(dateTime))
            {
                dateConvert = dateConvert.AddHours(-1);
            }

            _ = int.TryParse(AIPluginViewModel.OSInfo.TimeZone, out var timeZone);
            // The server offset in minutes is subtracted, so 13:00 with TimeZone "60" and no
            // daylight saving returns 12:00.
            return dateConvert.AddMinutes(-1 * timeZone);
        }

        /// <summary>
        /// Number of Results displayed per search Window
        /// </summary>
        /// <returns></returns>
        public static int GetSeparateFaceMatchingConfig()
        {
            // Registry-backed page size with a floor of 50: a stored "30" returns 50 and "80"
            // returns 80. A missing or non-numeric value sends the code to the else branch, which
            // writes the current result to the registry.
            var result = 50;

            var seperateConfig = VIGetRegistryValue("SeparateFaceMatchingConfig");

            if (!string.IsNullOrEmpty(seperateConfig) && int.TryParse(seperateConfig, out result))
            {
                result = int.Parse(seperateConfig) < 50 ? 50 : int.Parse(seperateConfig);
            }
            else
            {
                VISetRegistryValue("SeparateFaceMatchingConfig", result);
            }

            return result;
        }

        /// <summary>
        /// Maximum degree of parallelism for worker threads
        /// </summary>
        /// <returns></returns>
        public static int GetMaxDegreeOfParallelThread()
        {
            // Registry-backed setting defaulting to 20. A missing value is seeded as the string
            // "20", and a value that is not an integer is logged and the default returned.
            var result = 20;
            try
            {
                var maxDegreeOfParallelThread = VIGetRegistryValue("MaxDegreeOfParallelism");
                if (!string.IsNullOrEmpty(maxDegreeOfParallelThread))
                {
                    result = int.Parse(maxDegreeOfParallelThread);
                }
                else
                {
                    VISetRegistryValue("MaxDegreeOfParallelism", result.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Number of Result to retrieve
        /// </summary>
        /// <returns></returns>
        public static int GetMaxResultSearchConfig()
        {
            // Registry-backed setting defaulting to 1000. It is seeded as a string when missing
            // and falls back to the default, with a logged error, when the stored text does not
            // parse.
            var result = 1000;
            try
            {
                var maxResultConfig = VIGetRegistryValue("MaxSearchResult");
                if (!string.IsNullOrEmpty(maxResultConfig))
                {
                    result = int.Parse(maxResultConfig);
                }
                else
                {
                    VISetRegistryValue("MaxSearchResult", result.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Open a website with the default browser using the specified URL.
        /// </summary>
        /// <param name="url"></param>
        public static void LaunchWebBrowser(string url)
        {
            try
            {
                // Process.Start with a URL relies on the shell to open it in the default browser;
                // a failure to start is logged, not rethrown.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Find visual parent
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="child"></param>
        /// <param name="parentName"></param>
        /// <returns></returns>
        public static T FindVisualParent<T>(DependencyObject child, string parentName = null) where T : DependencyObject
        {
            // Walks up one level at a time. The child itself is never tested, and reaching the
            // root of the visual tree returns null.
            var parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null)
            {
                return null;
            }

            var parent = parentObject as T;

            var isCheckName = false;

            if (!string.IsNullOrEmpty(parentName))
            {
                isCheckName = true;
            }

            var parentFramework = parent as FrameworkElement;

            // An ancestor is accepted only when it is a T and, if parentName is given, a
            // FrameworkElement whose Name matches exactly, case included. Otherwise the search
            // recurses from that ancestor, whatever its type.
            if (parent == null || (isCheckName && (parentFramework == null || !parentFramework.Name.Equals(parentName))))
            {
                return FindVisualParent<T>(parentObject, parentName);
            }
            return parent;

        }

        /// <summary>
        /// Check Window Already Opened
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static bool IsWindowActivated<T>() where T : Window, new()
        {
            try
            {
                // Returns true when any open window of the application is of type T, whether or
                // not it is active or visible; an error while enumerating windows is logged and
                // gives false.
                if (Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w is T) is not null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }
            return false;
        }

        /// <summary>
        /// Find first visual child
        /// </summary>
        /// <typeparam name="childItem"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static childItem FindVisualChild<childItem>(this DependencyObject obj) where childItem : DependencyObject
        {
            // Depth-first search that tests each child before descending into it, so the first
            // match in pre-order is returned. The element passed in is never tested itself, and
            // null means no match.
            for (var i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);

                if (child is childItem item)
                {
                    return item;
                }

                var childOfChildren = FindVisualChild<childItem>(child);

                if (childOfChildren != null)
                    return childOfChildren;
            }
            return null;

        }

        /// <summary>
        /// GeneratePeopleWatchlistName
        /// </summary>
        /// <param name="nameIndex"></param>
        /// <param name="numberCount"></param>
        /// <returns></returns>
        public static string GeneratePeopleWatchlistName(int nameIndex, int numberCount)
        {
            // Builds the localized prefix, a space, and the one-based index padded to two digits;
            // a positive numberCount is appended after an underscore. nameIndex 0 with numberCount
            // 0 gives "<prefix> 01", and nameIndex 4 with numberCount 2 gives "<prefix> 05_2";
            // indexes past 98 use more digits.
            var random = Resources.SuspiciousPeopleWatchlistName + " " + (nameIndex + 1).ToString().PadLeft(2, '0');
            if (numberCount > 0)
            {
                random = string.Format("{0}_{1}", random, numberCount);
            }
            return random;
        }

        /// <summary>
        /// Crop Face in to An Image 
        /// </summary>
        /// <param name="imageBase64"></param>
        /// <param name="xCoordinate"></param>
        /// <param name="yCoordinate"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static string CropFaceImage(string imageBase64, string xCoordinate, string yCoordinate, string width, string height)
        {
            try
            {
                // The image and the four coordinate strings are all parsed here. A bad Base64
                // string or a non-integer coordinate throws, is logged, and yields null.
                var imageCrop = Base64StringToBitmap(imageBase64);
                var parsedXCoordinate = int.Parse(xCoordinate);
                var parsedYCoordinate = int.Parse(yCoordinate);
                var parsedWidth = int.Parse(width);
                var parsedHeight = int.Parse(height);
                // The crop itself and its output format are left to BaseViewModel.CropImage, whose
                // string result is returned unchanged.
                return Domain.Models.BaseViewModel.CropImage(imageCrop, parsedXCoordinate, parsedYCoordinate, parsedWidth, parsedHeight);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);

            }
            return null;
        }
        /// <summary>
        /// Get max number search result
        /// </summary>
        /// <returns></returns>
        public static int GetMaxSearhResult()
        {
            // Reads the whole settings XML again on every call. GetDraroDexPluginSetting has
            // already clamped the value to 0–5000, with 5000 as the default.
            return GetDraroDexPluginSetting().MaxSearhResult;
        }

        /// <summary>
        /// Create the folder if it does not exist
        /// </summary>
        /// <param name="path"></param>        
        public static void CreateFolderIfMissing(string path)
        {
            // Directory.CreateDirectory also creates any missing parent folders, and the Exists
            // check makes this a no-op for folders that are already there.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }        

        /// <summary>
        /// Get Log file directory from setting file
        /// </summary>
        /// <returns></returns>
        public static string GetLogFileDirectory()
        {
            // Returns the log folder from the settings and creates it if needed, so callers can
            // write into the returned path at once; environment variables in it are already
            // expanded.
            var draroDexSettingModel = GetDraroDexPluginSetting();

            CreateFolderIfMissing(draroDexSettingModel.LogFileDirectory);

            return draroDexSettingModel.LogFileDirectory;
        }

        /// <summary>
        /// Get log type level configuration
        /// </summary>
        /// <returns></returns>
        public static int GetLogTypeLevelConfig()
        {
            // Returns the log level, which the settings reader keeps between 1 and 4 and defaults
            // to 2.
            return GetDraroDexPluginSetting().LogTypeConfig;
        }

        /// <summary>
        /// Get Temprorary File Directory from setting file
        /// </summary>
        /// <returns></returns>
        public static string GetTemproraryFileDirectory()
        {
            // Returns the temporary-file folder from the settings after creating it;
            // WriteBase64ImgToFile and the free-text-search agreement file both use it.
            var draroDexSettingModel = GetDraroDexPluginSetting();

            CreateFolderIfMissing(draroDexSettingModel.TemproraryFileDirectory);

            return draroDexSettingModel.TemproraryFileDirectory;
        }

        /// <summary>
        /// Get Attributes Config Directory from setting file
        /// </summary>
        /// <returns></returns>
        public static string GetAttributesConfigDirectory()
        {
            // Returns the folder that holds DraroDexAttributeSetting.xml, created if missing;
            // ReadAttbWithXMLFile and SaveAttributeSettingToXMLFile build their path from it.
            var draroDexSettingModel = GetDraroDexPluginSetting();

            CreateFolderIfMissing(draroDexSettingModel.AttributesConfigDirectory);

            return draroDexSettingModel.AttributesConfigDirectory;
        }

        /// <summary>
        /// Upload Photo
        /// </summary>
        /// <returns></returns>
        public static bool GetEnableUploadphoto()
        {
            var draroDexSettingModel = GetDraroDexPluginSetting();

            // Only the value 1 enables photo upload; 0 and any other number give false, and the
            // settings reader already maps out-of-range numbers to 0.
            if (draroDexSettingModel.EnableUploadphoto == 0)
            {
                return false;
            }
            else if (draroDexSettingModel.EnableUploadphoto == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get value from DraroDex Plugin setting file
        /// </summary>
        /// <returns></returns>
        public static DraroDexPluginSetting GetDraroDexPluginSetting()
        {
            // Defaults used when the settings file is missing, unreadable or lacks an element.
            // Each element read below overwrites its field, and paths are expanded so
            // environment-variable references resolve to real folders.
            var draroDexSetting = new DraroDexPluginSetting
            {
                LogFileDirectory = ExpandEnvironmentVariables("C:\\ProgramData\\garsaVik\\garsaVik DraroDex\\Logs"),
                AttributesConfigDirectory = ExpandEnvironmentVariables("C:\\ProgramData\\garsaVik\\garsaVik DraroDex"),
                LogTypeConfig = 2,
                MaxSearhResult = 5000,
                TemproraryFileDirectory = ExpandEnvironmentVariables("C:\\ProgramData\\garsaVik\\garsaVik DraroDex"),
                PlaybackDisplay = 0,
                UsePlaybacktimeConfig = true,
                UserAttributesConfig = true,
                EnableUploadphoto = 0,
                NetworkCommunicationMode = (int)NetworkCommunicationModeValue.IPv4,
            };
            try
            {
                // The file is looked up in the process's current working directory, not next to
                // the assembly, so its location depends on how the host process was started.
                var strPath = $"{Environment.CurrentDirectory}\\DraroDexPluginSetting.xml";
                if (!File.Exists(strPath))
                {
                    return draroDexSetting;
                }

                // A null XmlResolver stops the loader from fetching external resources such as
                // DTDs or entities that the file references.
                var xmlReadme = new XmlDocument { XmlResolver = null };
                xmlReadme.Load(strPath);
                // The XPath is absolute, so the root element must be named
                // DraroDexPluginSetting, and the loop runs at most once.
                if (xmlReadme.DocumentElement != null && xmlReadme.DocumentElement.SelectNodes("/DraroDexPluginSetting") is { } nodeList && 0 < nodeList.Count)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        // SelectSingleNode returns null for a missing element, and reading
                        // InnerText from it throws. The exception ends the whole read in the catch
                        // below, so fields after the first missing mandatory element keep their
                        // defaults while earlier ones keep what was read.
                        var logFileDirectory = node.SelectSingleNode("LogFileDirectory")
                            .InnerText;
                        if (!string.IsNullOrEmpty(logFileDirectory))
                        {
                            draroDexSetting.LogFileDirectory = ExpandEnvironmentVariables(logFileDirectory);
                        }
                        // An empty level resets to 2, and a number outside 1 to 4 is also forced
                        // to 2, so "7" gives 2 and "3" gives 3; non-numeric text leaves the
                        // default of 2.
                        var logLevel = node.SelectSingleNode("LogTypeConfig").InnerText;

                        if (string.IsNullOrEmpty(logLevel))
                        {
                            draroDexSetting.LogTypeConfig = 2;
                        }
                        else
                        {
                            if (int.TryParse(logLevel, out var value))
                            {
                                if (OutSide(value, 1, 4))
                                    value = 2;
                                draroDexSetting.LogTypeConfig = value;
                            }
                        }

                        // An empty value gives 5000, and a number outside 0 to 5000 is replaced by
                        // 5000, so "-1" and "9000" both give 5000; non-numeric text keeps the 5000
                        // default.
                        var maxSearhResult = node.SelectSingleNode("MaxSearhResult").InnerText;

                        if (string.IsNullOrEmpty(maxSearhResult))
                        {
                            draroDexSetting.MaxSearhResult = 5000;
                        }
                        else
                        {
                            if (int.TryParse(maxSearhResult, out var value))
                            {
                                if (OutSide(value, 0, 5000))
                                    value = 5000;
                                draroDexSetting.MaxSearhResult = value;
                            }
                        }
                        var temproraryFileDirectory = node.SelectSingleNode("TemproraryFileDirectory").InnerText;

                        if (!string.IsNullOrEmpty(temproraryFileDirectory))
                        {
                            draroDexSetting.TemproraryFileDirectory = ExpandEnvironmentVariables(temproraryFileDirectory);
                        }
                        // Unlike the other integers, empty or non-numeric text sets 2 instead of
                        // keeping the default of 0, and any number other than 1 or 2 also becomes
                        // 2.
                        var playbackDisplay = node.SelectSingleNode("PlaybackDisplay").InnerText;

                        if (!string.IsNullOrEmpty(playbackDisplay) && int.TryParse(playbackDisplay, out var valueplaybackDisplay))
                        {
                            if (OutSide(valueplaybackDisplay, 1, 2))
                                valueplaybackDisplay = 2;
                            draroDexSetting.PlaybackDisplay = valueplaybackDisplay;
                        }
                        else
                        {
                            draroDexSetting.PlaybackDisplay = 2;
                        }

                        // Only the text false, in any letter case, turns this flag off; any other
                        // value, empty included, leaves the default true.
                        var usePlaybacktime = node.SelectSingleNode("UsePlaybacktimeConfig").InnerText;

                        if (!string.IsNullOrEmpty(usePlaybacktime))
                        {
                            if (usePlaybacktime.ToLower().Equals("false"))
                            {
                                draroDexSetting.UsePlaybacktimeConfig = false;
                            }
                        }

                        // Same rule as the previous flag: only "false", in any case, disables user
                        // attributes.
                        var userAttributes = node.SelectSingleNode("UserAttributesConfig").InnerText;

                        if (!string.IsNullOrEmpty(userAttributes))
                        {
                            if (userAttributes.ToLower().Equals("false"))
                            {
                                draroDexSetting.UserAttributesConfig = false;
                            }
                        }

                        // This element is optional, and when it is absent the default 0 stays.
                        // When present, empty, non-numeric, or any number other than 0 or 1 gives
                        // 0.
                        if (node.SelectSingleNode("EnableUploadphoto") != null)
                        {
                            ///Upload Photo
                            var isEnable = node.SelectSingleNode("EnableUploadphoto").InnerText;
                            if (!string.IsNullOrEmpty(isEnable) && int.TryParse(isEnable, out var isEnableParsed))
                            {
                                if (OutSide(isEnableParsed, 0, 1))
                                {
                                    isEnableParsed = 0;
                                }
                                draroDexSetting.EnableUploadphoto = isEnableParsed;
                            }
                            else
                            {
                                draroDexSetting.EnableUploadphoto = 0;
                            }
                        }
                        // Optional as well: an absent element keeps IPv4, and empty, non-numeric
                        // or out-of-range values fall back to IPv4. The range check relies on the
                        // enum's IPv4 and IPv6 values bounding the valid numbers.
                        if (node.SelectSingleNode("NetworkCommunicationMode") != null)
                        {
                            var networkCommunicationMode = node.SelectSingleNode("NetworkCommunicationMode").InnerText;

                            if (!string.IsNullOrEmpty(networkCommunicationMode) && int.TryParse(networkCommunicationMode, out var networkCommunicationModeValue))
                            {
                                if (OutSide(networkCommunicationModeValue, (int)NetworkCommunicationModeValue.IPv4, (int)NetworkCommunicationModeValue.IPv6))
                                    networkCommunicationModeValue = (int)NetworkCommunicationModeValue.IPv4;
                                draroDexSetting.NetworkCommunicationMode = networkCommunicationModeValue;
                            }
                            else
                            {
                                draroDexSetting.NetworkCommunicationMode = (int)NetworkCommunicationModeValue.IPv4;
                            }
                        }

                        // AttributesConfigDirectory is read last, so any earlier missing mandatory
                        // element leaves it at its default path.
                        var attributesConfigDirectory = node.SelectSingleNode("AttributesConfigDirectory")
                            .InnerText;
                        if (!string.IsNullOrEmpty(attributesConfigDirectory))
                        {
                            draroDexSetting.AttributesConfigDirectory = ExpandEnvironmentVariables(attributesConfigDirectory);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here, including missing mandatory elements, are logged as information,
                // and the partly filled settings object is still returned.
                Logger.WriteInfo(ex.Message);
            }

            return draroDexSetting;
        }

        public static bool OutSide(int currentValue, int min, int max)
        {
            // True when currentValue lies outside the inclusive range min to max: OutSide(5, 1, 4)
            // is true and OutSide(4, 1, 4) is false.
            return min > currentValue || currentValue > max;
        }

        /// <summary>
        /// Number of file extracted can be set up to 100
        /// </summary>
        /// <returns></returns>
        public static int GetMaxVideoClipExport()
        {
            // Registry-backed limit defaulting to 10 and seeded as a DWORD when missing; an
            // unparsable value is logged and 10 is returned.
            var result = 10;
            try
            {
                var configVideoClipExport = VIGetRegistryValue("MaxVideoClipExport");
                if (!string.IsNullOrEmpty(configVideoClipExport))
                {
                    result = int.Parse(configVideoClipExport);
                }
                else
                {
                    VISetRegistryValue("MaxVideoClipExport", result);
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Get Menu Item value from Config setting
        /// </summary>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static List<string> GetMenuItemRightClick(int limit = 0)
        {
            // Collects the right-click menu entries from the settings file. No file, a logged
            // parse error, or no matching elements all give an empty list.
            var results = new List<string>();
            try
            {
                var strPath = $"{Environment.CurrentDirectory}\\DraroDexPluginSetting.xml";
                if (!File.Exists(strPath))
                {
                    return results;
                }

                var xmlReadme = new XmlDocument { XmlResolver = null };
                xmlReadme.Load(strPath);
                // Unlike GetDraroDexPluginSetting, no element is mandatory here, and a document
                // whose root has another name yields no entries.
                if (xmlReadme.DocumentElement != null && xmlReadme.DocumentElement.SelectNodes("/DraroDexPluginSetting") is { } nodeList)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // Any direct child whose element name begins with
                            // RightClickCustomMenu, in any letter case, counts.
                            // RightClickCustomMenu1, rightclickcustommenu_2 and the bare name all
                            // qualify, and entries keep document order.
                            if (childNode.Name.StartsWith("RightClickCustomMenu", StringComparison.OrdinalIgnoreCase))
                            {
                                var val = childNode.InnerText?.Trim();
                                if (!string.IsNullOrEmpty(val))
                                {
                                    results.Add(val);
                                    // Blank entries are skipped and do not count towards the
                                    // limit. A limit of 0 or less means no limit; otherwise the
                                    // list stops once it holds limit items.
                                    if (limit > 0 && results.Count >= limit) return results;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }

            return results;
        }

        public static string GenerateVehicleWatchlistName(int nameIndex, int numberCount)
        {
            // Same naming rule as GeneratePeopleWatchlistName, with the vehicle prefix.
            var random = Resources.SuspiciousVehicleWatchlistName + " " + (nameIndex + 1).ToString().PadLeft(2, '0');
            if (numberCount > 0)
            {
                random = string.Format("{0}_{1}", random, numberCount);
            }
            return random;
        }

        /// <summary>
        /// Save detect temp file.
        /// </summary>
        /// <param name="srcImage"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Bitmap SaveDetectTempFile(ImageSource srcImage, ref string filename)
        {
            try
            {
                // GDI+ reads from the stream for the returned Bitmap's whole life, so it is left open.
                var memStream = new System.IO.MemoryStream();
                // The WPF image is encoded to PNG in memory so GDI+ can decode it; srcImage must
                // be a BitmapSource, or the cast throws and null is returned.
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create((BitmapSource)srcImage));
                encoder.Save(memStream);
                memStream.Position = 0;

                var tempPath = String.Empty;
                tempPath = System.IO.Path.GetTempPath();
                // filename is always combined with the temp folder and written back through ref,
                // so the caller learns the full path. An empty name becomes the fixed fallback
                // name, and by Path.Combine rules a rooted name replaces the temp folder.
                filename = string.IsNullOrEmpty(filename) ? Path.Combine(tempPath, _BitmapTempFile) : Path.Combine(tempPath, filename);
                // An existing file at that path is deleted before the new content is written.
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    File.Delete(filename);
                }
                // The caller owns the returned Bitmap and disposes it when done.
                var bmp = (Bitmap)System.Drawing.Image.FromStream(memStream);
                using var fileStreamNew = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                using var jpegStream = new System.IO.MemoryStream();
                // The file receives JPEG bytes, whatever extension the name has, through an
                // intermediate memory buffer; both streams close when the method returns.
                bmp.Save(jpegStream, ImageFormat.Jpeg);
                var bitmapArray = jpegStream.ToArray();
                fileStreamNew.Write(bitmapArray, 0, bitmapArray.Length);

                return bmp;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                // Any failure is logged and null is returned, so callers must check the result.
                return default;
            }
        }

        /// <summary>
        /// Set value of Plugin language
        /// </summary>
        public static void SetPluginLanguage()
        {
            // Empty OCR display names are filled from the localized titles. This runs before
            // Resources.Culture is changed below, so the texts come from the culture in effect
            // before the call.
            DraroDexFactory.CurrentUser.OCRFilterDisplayName = string.IsNullOrEmpty(DraroDexFactory.CurrentUser.OCRFilterDisplayName)
                ? Resources.OCRTitle
                : DraroDexFactory.CurrentUser.OCRFilterDisplayName;

            DraroDexFactory.CurrentUser.OCRCodeDisplayName = string.IsNullOrEmpty(DraroDexFactory.CurrentUser.OCRCodeDisplayName)
                ? Resources.OCRCodeTitle
                : DraroDexFactory.CurrentUser.OCRCodeDisplayName;

            // The culture stored under key 6 of AppConstant.Language is set first as the fallback,
            // so an unknown language code leaves that culture in effect.
            Resources.Culture = new System.Globalization.CultureInfo(AppConstant.Language[6]);

            // Language 1 follows the operating system's installed UI culture; any other code is
            // looked up in AppConstant.Language.
            if (DraroDexFactory.CurrentUser.Language == 1)
            {
                Resources.Culture = CultureInfo.InstalledUICulture;
            }
            else
            {
                if (AppConstant.Language.TryGetValue(DraroDexFactory.CurrentUser.Language, out var value))
                {
                    Resources.Culture = new System.Globalization.CultureInfo(value);
                }
            }
        }

        public static void LoadLibs()
        {
            // Registers ResolveFromLibs for assemblies the runtime cannot find by itself. It must
            // run before code using those types is JIT-compiled, and each call adds another
            // handler.
            AppDomain.CurrentDomain.AssemblyResolve += ResolveFromLibs;
        }
        private static Assembly ResolveFromLibs(object sender, ResolveEventArgs args)
        {
            // Only the simple name is used, so the requested version, culture and public key token
            // are ignored; any file of that name in the Libs folder under the application base
            // directory is loaded.
            var assemblyName = new AssemblyName(args.Name).Name + ".dll";
            string assemblyPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Libs"), assemblyName);
            // Loading from a byte array leaves the file unlocked on disk, and the loaded assembly
            // reports no Location. Returning null lets the runtime report its usual load failure.
            if (File.Exists(assemblyPath))
            {
                // Load the DLL into memory
                return Assembly.Load(File.ReadAllBytes(assemblyPath));
            }

            // Handle if the assembly is not found
            return null;
        }

        /// <summary>
        /// GetCurrenScreen
        /// </summary>
        /// <param name="allScreen"></param>
        /// <returns></returns>
        public static CustomScreen GetCurrenScreen(ref List<CustomScreen> allScreen)
        {
            // allScreen is replaced with a fresh list on every call and filled from GetAllScreen,
            // so the caller receives the monitor list along with the main window's monitor.
            allScreen = new();
            try
            {
                allScreen = Utilities.GetAllScreen();
                var screen = Utilities.GetScreenByWindow(Application.Current.MainWindow);

                // Monitors are matched by device name. Null is returned when none matches or when
                // anything throws, and in the latter case allScreen may be empty.
                var currentScreen = allScreen.FirstOrDefault(x => x.DeviceName.Equals(screen.DeviceName));

                return currentScreen;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                return null;
            }

        }

        /// <summary>
        /// GetAllScreen
        /// </summary>
        /// <returns></returns>
        public static List<CustomScreen> GetAllScreen()
        {
            var results = new List<CustomScreen>();
            // Builds one entry per monitor, pairing the physical mode reported by
            // EnumDisplaySettings with the logical bounds and working area that Windows Forms
            // reports.
            foreach (Screen screen in Screen.AllScreens)
            {
                var dM = new Devmode();
                // dmSize must hold the structure size before the call, because the Win32 API uses
                // it to know which DEVMODE layout it is filling.
                dM.dmSize = Convert.ToInt16(Marshal.SizeOf(dM));
                // ENUM_CURRENT_SETTINGS asks for the mode currently in use, which yields the
                // monitor's real pixel width and height.
                EnumDisplaySettings(screen.DeviceName, ENUM_CURRENT_SETTINGS, ref dM);

                // DpiScale is the ratio of physical to logical size on each axis: a monitor
                // running 3840 by 2160 whose Bounds report 2560 by 1440 gets a scale of 1.5 on
                // both axes.
                results.Add(new CustomScreen()
                {
                    RealResolution = new System.Drawing.Rectangle(0, 0, dM.dmPelsWidth, dM.dmPelsHeight),
                    VirtualResolution = screen.Bounds,
                    WorkingArea = screen.WorkingArea,
                    DpiScale = new DpiScale(Convert.ToDouble(dM.dmPelsWidth) / Convert.ToDouble(screen.Bounds.Width), Convert.ToDouble(dM.dmPelsHeight) / Convert.ToDouble(screen.Bounds.Height)),
                    Primary = screen.Primary,
                    DeviceName = screen.DeviceName,
                });

            }
            return results;
        }

        /// <summary>
        /// GetScreenByWindow
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static Screen GetScreenByWindow(Window window)
        {
            // The window's Left, Top, Width and Height are WPF device-independent units, rounded
            // into a rectangle; Screen.FromRectangle returns the monitor holding the largest part
            // of it.
            Screen screen = Screen.FromRectangle(new Rectangle(Convert.ToInt32(window.Left), Convert.ToInt32(window.Top), Convert.ToInt32(window.Width), Convert.ToInt32(window.Height)));
            return screen;
        }
        /// <summary>
        /// Win32 mode number that asks EnumDisplaySettings for the current display settings rather
        /// than a numbered mode.
        /// </summary>
        private const int ENUM_CURRENT_SETTINGS = -1;

        /// <summary>
        /// Managed mirror of the Win32 DEVMODE structure for displays. Sequential layout and ANSI
        /// strings must match the native definition, so fields must not be reordered or resized.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Devmode
        {
            private const int CCHDEVICENAME = 32;
            private const int CCHFORMNAME = 32;
            /// <summary>
            /// Fixed-length inline string buffers of 32 characters, as in the native structure.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            /// <summary>
            /// Size of this structure in bytes; GetAllScreen sets it from Marshal.SizeOf before
            /// each call.
            /// </summary>
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public ScreenOrientation dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            /// <summary>
            /// Physical width and height of the current mode in pixels, as read by GetAllScreen.
            /// </summary>
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }
        /// <summary>
        /// With the default character set, the ANSI variant of this function is bound, matching
        /// Devmode's ANSI layout; it returns false when the device or mode is not available.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref Devmode lpDevMode);

        /// <summary>
        /// ToBase64String
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="imageFormat"></param>
        /// <returns></returns>
        public static string ToBase64String(BitmapImage bmp, ImageFormat imageFormat)
        {
            // Encodes the WPF image in the requested format and returns its Base64 text, or an
            // empty string when the format has no matching encoder.
            var bytes = Encode(bmp, imageFormat);

            var base64String = string.Empty;

            if (bytes != null && bytes.Length > 0)
            {
                base64String = Convert.ToBase64String(bytes);
            }
            return base64String;
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="bitmapImage"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        private static byte[] Encode(BitmapImage bitmapImage, ImageFormat format)
        {
            byte[] data = null;

            System.Windows.Media.Imaging.BitmapEncoder bitmapEncoder = null;
            // The GDI+ ImageFormat is matched by its Guid to a WPF encoder. Only PNG, GIF, BMP and
            // JPEG are supported; any other format returns null.
            if (format.Guid.Equals(ImageFormat.Png.Guid))
            {
                bitmapEncoder = new PngBitmapEncoder();
            }
            else if (format.Guid.Equals(ImageFormat.Gif.Guid))
            {
                bitmapEncoder = new GifBitmapEncoder();
            }
            else if (format.Guid.Equals(ImageFormat.Bmp.Guid))
            {
                bitmapEncoder = new BmpBitmapEncoder();
            }
            else if (format.Guid.Equals(ImageFormat.Jpeg.Guid))
            {
                bitmapEncoder = new JpegBitmapEncoder();
            }

            // Each call creates its own encoder and stream, and the image is encoded as a single
            // frame, so the returned bytes form a complete file in that format.
            if (bitmapEncoder != null)
            {
                bitmapEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmapImage));
                using (var stream = new System.IO.MemoryStream())
                {
                    bitmapEncoder.Save(stream);
                    stream.Seek(0, SeekOrigin.Begin);

                    data = stream.ToArray();
                }
            }

            return data;
        }

        public static Bitmap SaveFileDetectFaceTemp(ImageSource srcImage, ref string filename)
        {
            try
            {
                // GDI+ reads from the stream for the returned Bitmap's whole life, so it is left open.
                var memStream = new System.IO.MemoryStream();
                // Same flow as SaveDetectTempFile: PNG in memory, decoded into a GDI+ bitmap, then
                // written to the temp folder as JPEG bytes. This variant logs the full exception
                // text through WriteLogException.
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create((BitmapSource)srcImage));
                encoder.Save(memStream);
                memStream.Position = 0;

                var tempPath = String.Empty;
                tempPath = System.IO.Path.GetTempPath();
                // An empty filename falls back to the fixed temp file name, and the full path is
                // handed back through ref.
                filename = string.IsNullOrEmpty(filename) ? Path.Combine(tempPath, _BitmapTempFile) : Path.Combine(tempPath, filename);
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    File.Delete(filename);
                }
                var bmp = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(memStream);

                // The using block closes the file before the bitmap is returned, so the caller can
                // open the file right away.
                using (var fileStreamNew = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                using (var jpegStream = new System.IO.MemoryStream())
                {
                    bmp.Save(jpegStream, ImageFormat.Jpeg);
                    byte[] bitmapArray = jpegStream.ToArray();
                    fileStreamNew.Write(bitmapArray, 0, bitmapArray.Length);
                }

                return bmp;
            }
            catch (Exception ex)
            {
                // Failures are logged with their stack trace and return a null bitmap.
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return default;
            }
        }   

        /// <summary>
        /// FindVisualChildren
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dependencyObject"></param>
        /// <returns></returns>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject dependencyObject) where T : DependencyObject
        {
            // Lazy depth-first walk: nothing runs until the result is enumerated, and a null root
            // yields no items.
            if (dependencyObject == null) yield break;

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                var child = VisualTreeHelper.GetChild(dependencyObject, i);

                // A match is yielded before its own descendants, and the walk still descends into
                // it, so nested matches follow their matching ancestor.
                if (child != null && child is T dependencyObj)
                {
                    yield return dependencyObj;
                }

                // Recursion visits the whole subtree of each child before moving on to the next
                // sibling.
                foreach (var childOfChild in FindVisualChildren<T>(child))
                {
                    yield return childOfChild;
                }
            }
        }
        /// <summary>
        /// GetStates
        /// </summary>
        /// <param name="countryCode"></param>
        /// <returns></returns>
        public static List<DataItem> GetStates(string countryCode)
        {
            var dataItems = new List<DataItem>();

            var myAssembly = Assembly.GetExecutingAssembly();

            string myResourceName = null;

            // The country code is matched case-insensitively against seven codes, each bound to an
            // embedded text resource. A null countryCode throws here, and an unknown code leaves
            // the resource name null.
            switch (countryCode.ToLower())
            {
                case "us":
                    myResourceName = "DraroDex.Plugins.OSS.Common.Data.States.us.txt";
                    break;
                case "au":
                    myResourceName = "DraroDex.Plugins.OSS.Common.Data.States.au.txt";
                    break;
                case "th":
                    myResourceName = "DraroDex.Plugins.OSS.Common.Data.States.th.txt";
                    break;
                case "de":
                    myResourceName = "DraroDex.Plugins.OSS.Common.Data.States.de.txt";
                    break;
                case "eg":
                    myResourceName = "DraroDex.Plugins.OSS.Common.Data.States.eg.txt";
                    break;
                case "kz":
                    myResourceName = "DraroDex.Plugins.OSS.Common.Data.States.kz.txt";
                    break;
                case "ae":
                    myResourceName = "DraroDex.Plugins.OSS.Common.Data.States.ae.txt";
                    break;
            }

            // No resource name, or a resource missing from the assembly, yields an empty list
            // instead of an error.
            if (!string.IsNullOrEmpty(myResourceName))
            {
                using (Stream stream = myAssembly.GetManifestResourceStream(myResourceName))
                {
                    if (stream != null)
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            var result = reader.ReadToEnd();
                            // Lines are split on the platform newline, and each non-empty line
                            // becomes one item whose value and display text are the same trimmed
                            // string.
                            foreach (var item in result.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                dataItems.Add(new DataItem
                                {
                                    ValueText = item.Trim(),
                                    DisplayText = item.Trim()
                                });
                            }
                        }
                    }
                }
            }

            // Results are sorted by display text with the default string comparer, so the order
            // follows the current culture rather than the file.
            return dataItems.OrderBy(x => x.DisplayText).ToList();
        }

        /// <summary>
        /// ShowMessageBox
        /// </summary>
        /// <param name="windowDialog"></param>
        /// <returns></returns>
        public static bool ShowMessageBox(MessageBoxView windowDialog)
        {
            try
            {
                // A null dialog returns false without showing anything.
                if (windowDialog != null)
                {
                    // The dialog is shown only when a MessageBoxView is found among the
                    // application's windows; otherwise false is returned.
                    if (Application.Current.Windows.OfType<Window>().Where(w => w is MessageBoxView).FirstOrDefault() != null)
                    {
                        // The first open watchlist setup or face registration window becomes the
                        // owner, or else the main window.
                        var currentWindow = Application.Current.Windows.OfType<Window>().Where(w => w is WatchlistSetupWindow || w is FaceRegistrationControl).FirstOrDefault();
                        if (currentWindow != null)
                        {
                            windowDialog.Owner = currentWindow;
                        }
                        else
                        {
                            windowDialog.Owner = Application.Current.MainWindow;
                        }                        
                        windowDialog.Focus();
                        windowDialog.Activate();
                        windowDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        // ShowDialog assigns Owner and the startup location again, using the
                        // active window or the main window and centering on the screen, before
                        // blocking until the dialog closes.
                        ShowDialog(windowDialog);
                        // DialogResult.Value throws when the dialog closed without a result; the
                        // catch below then returns false.
                        return windowDialog.DialogResult.Value;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// ShowMessageBoxAsync
        /// </summary>
        /// <param name="windowDialog"></param>
        public static async void ShowMessageBoxAsync(MessageBoxView windowDialog)
        {
            try
            {
                // This is async void, so callers cannot await it and regain control at the first
                // await; exceptions from the awaited dialog are caught and logged here.
                if (windowDialog != null)
                {
                    if (Application.Current.Windows.OfType<Window>().Where(w => w is MessageBoxView).FirstOrDefault() != null)
                    {
                        var currentWindow = Application.Current.Windows.OfType<Window>().Where(w => w is WatchlistSetupWindow || w is FaceRegistrationControl).FirstOrDefault();
                        if (currentWindow != null)
                        {
                            windowDialog.Owner = currentWindow;
                        }
                        else
                        {
                            windowDialog.Owner = Application.Current.MainWindow;
                        }
                        windowDialog.Focus();
                        windowDialog.Activate();
                        windowDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        // ShowDialogAsync queues the dialog on the dispatcher and completes when
                        // it closes; the dialog's result is not returned.
                        await ShowDialogAsync(windowDialog);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// GenerateLPRWatchListName
        /// </summary>
        /// <param name="nameIndex"></param>
        /// <param name="numberCount"></param>
        /// <returns></returns>
        public static string GenerateLPRWatchListName(int nameIndex, int numberCount)
        {
            // Same naming rule as GeneratePeopleWatchlistName, with the license-plate prefix.
            var random = Resources.SuspiciousLPRWatchlistName + " " + (nameIndex + 1).ToString().PadLeft(2, '0');
            if (numberCount > 0)
                random = string.Format("{0}_{1}", random, numberCount);
            return random;
        }

        /// <summary>
        /// Convert CSV To Base64 in IMPORT
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ConvertCSVtoBase64(string filePath)
        {
            try
            {
                // Reads the whole file into memory and returns it as Base64; any read error is
                // logged and null is returned.
                var bytes = File.ReadAllBytes(filePath);
                return Convert.ToBase64String(bytes);
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }

        /// <summary>
        /// ReadCSVImportLPR
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isValidData"></param>
        /// <returns></returns>
        public static string ReadCSVImportLPR(string filePath, ref bool isValidData)
        {
            try
            {
                // The header must consist of exactly these nine names. Later rows are reduced to
                // the plate and owner names, with country/state and year emptied.
                var totalCells = 9;
                var defaultHeaders = new string[]
                {
                    "License Plate", "Country/State", "Year", "Make", "Model", "Color", "First Name", "Last Name", "Threat Level"
                };

                if (File.Exists(filePath))
                {
                    // The file is read once just to count lines. A header-only or empty file shows
                    // the no-data message on the UI thread and returns null; a missing file
                    // returns null without a message.
                    var lines = File.ReadAllLines(filePath);
                    if (lines.Length <= 1)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            var windowDialog = new MessageBoxView(Resources.NoDataImportMessage,
                      Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout);
                            windowDialog.ShowDialog();
                        });

                        return null;
                    }
                }
                else
                {
                    return null;
                }

                // A second read, disposed right after, inspects only the header line, split on
                // plain commas.
                using (var reader = new StreamReader(filePath))
                {
                    //skip the first line, which contains headers
                    var headerStep = reader.ReadLine();

                    var valuesStep = headerStep.Split(',');

                    // The header is rejected unless it has exactly nine cells and every cell is
                    // one of the expected names. Order is not checked, and the comparison is
                    // exact, so extra spaces or a different case fail.
                    if (valuesStep.Length != totalCells || valuesStep.Except(defaultHeaders).Any())
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ShowMessageCheckValidLPRData(Resources.DataInputFileInvalid);
                        });

                        return null;
                    }
                }

                // Output goes to a per-day file in the temp folder, named lpr_ plus the date as
                // MM-dd-yyyy, so a second import on the same day overwrites the first;
                // ReadCSVImportOCR uses the same name.
                var strFileCortKTooLong = string.Format("{0}\\{1}{2}{3}", System.IO.Path.GetTempPath(), "lpr_", DateTime.Today.ToString("MM-dd-yyyy"), ".csv");

                // Columns copied with their text. Their indexes come from the
                // CameraCSVLprInsertColumns enum, so they must match the header order above.
                var columnNoToBeCopy = new List<int>()
                {
                    (int)CameraCSVLprInsertColumns.LicensePlate, (int)CameraCSVLprInsertColumns.FirstName, (int)CameraCSVLprInsertColumns.LastName
                };

                // Columns kept as empty placeholders, so each output row still has a slot for
                // them.
                var columnWithEmptyData = new List<int>()
                {
                    (int)CameraCSVLprInsertColumns.CountryState, (int)CameraCSVLprInsertColumns.Year,
                };

                // Copies the data rows into the temp file, possibly showing the blank-line
                // warning; the temp path is returned for the caller to import.
                CopyColumnsToCsv(filePath, strFileCortKTooLong, columnNoToBeCopy, columnWithEmptyData, totalCells);

                return strFileCortKTooLong;
            }
            catch (IOException)
            {
                // An IOException, such as a sharing violation when the file is open elsewhere,
                // shows a specific message on the UI thread; other errors are only logged. Both
                // paths return null.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowMessageCheckValidLPRData(Resources.FileIsUsedByAnotherProcess);
                });
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }

        public static double ConvertVehicleSpeed(string value, string speedUnitLocal, string speedUnitServer)
        {
            // value is parsed with the current culture, and non-numeric text counts as 0, so the
            // result is also 0.
            _ = double.TryParse(value, out var radixPoint);
            var result = 0.0; //0 mph

            try
            {
                // Missing units return 0, and so does any unit pair not listed below, since result
                // keeps its initial value.
                if (string.IsNullOrWhiteSpace(speedUnitLocal) || string.IsNullOrWhiteSpace(speedUnitServer))
                {
                    return result;
                }
                // Converts from speedUnitLocal to speedUnitServer. For example, 100 km/h to mph
                // gives 62.137, and 60 mph to km/h gives 96.5604; conversions out of km/h and mph
                // round to five decimals.
                switch (speedUnitLocal)
                {
                    case "km/h":
                        switch (speedUnitServer)
                        {
                            case "km/h":
                                result = radixPoint; //radix point
                                break;
                            case "mph":
                                result = Math.Round((radixPoint * 0.62137), 5);
                                break;
                            case "m/s":
                                result = Math.Round((radixPoint * 0.27778), 5); //maximum 5 digits
                                break;
                        }
                        break;
                    case "mph":
                        switch (speedUnitServer)
                        {
                            case "km/h":
                                result = Math.Round((radixPoint * 1.60934), 5);
                                break;
                            case "mph":
                                result = radixPoint; //radix point
                                break;
                            case "m/s":
                                result = Math.Round((radixPoint * 0.44704), 5); //maximum 5 digits
                                break;
                        }
                        break;
                    case "m/s":
                        switch (speedUnitServer)
                        {
                            case "km/h":
                                // Conversions out of m/s are rounded to whole numbers: 10 m/s
                                // gives 36 km/h, and 10 m/s to mph is 22.3694, which rounds to 22.
                                result = Math.Round((radixPoint * 3.6), 0);
                                break;
                            case "mph":
                                result = Math.Round((radixPoint * 2.23694), 0);
                                break;
                            case "m/s":
                                // Matching units return the parsed value unchanged, without
                                // rounding.
                                return radixPoint; //radix point
                        }
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                return result;
            }
        }

        #region PRIVATE FUNCTION
        /// <summary>
        /// Rewrites a delimited file into targetFilePath and drops the header row. Each data row
        /// keeps, in column order, the text of columns in columnsToCopy and an empty string for
        /// columns in columnsToCopyWithEmpty; other columns are left out. With columnsToCopy {0,
        /// 2}, columnsToCopyWithEmpty {1} and columnCount 4, the row a,b,c,d becomes a,,c. Each
        /// data row needs at least columnCount fields, or indexing throws to the caller.
        /// </summary>
        private static void CopyColumnsToCsv(string sourceFilePath, string targetFilePath, List<int> columnsToCopy, List<int> columnsToCopyWithEmpty, int columnCount)
        {
            // Creating and immediately disposing the file makes sure it exists and is empty before
            // the writer opens it.
            File.Create(targetFilePath).Dispose();
            var isFirstLine = true;

            // TextFieldParser handles quoted fields, so a quoted value that contains a comma stays
            // one field.
            using (var csvReader = new TextFieldParser(sourceFilePath))
            using (var writer = new StreamWriter(targetFilePath))
            {
                csvReader.TextFieldType = FieldType.Delimited;
                csvReader.SetDelimiters(new string[] { "," });
                writer.NewLine = Environment.NewLine;
                var isBlankLine = false;

                while (!csvReader.EndOfData)
                {
                    var fields = csvReader.ReadFields();
                    var newFields = new List<string>();

                    // The first row read is the header and is skipped.
                    if (!isFirstLine)
                    {
                        for (var i = 0; i < columnCount; i++)
                        {
                            // A row whose first field is blank counts as a blank line: nothing is
                            // written for it and the warning flag is set. The check repeats for
                            // every column but gives the same outcome each time.
                            if (!string.IsNullOrWhiteSpace(fields[0].Trim()))
                            {
                                if (columnsToCopy.Contains(i))
                                {
                                    newFields.Add(fields[i]);
                                }
                                else if (columnsToCopyWithEmpty.Contains(i))
                                {
                                    newFields.Add("");
                                }
                            }
                            else
                            {
                                isBlankLine = true;
                            }
                        }

                        // Rows that produce no fields are not written, so the output never
                        // contains empty lines.
                        if (newFields.Count > 0)
                        {
                            writer.WriteLine(string.Join(",", newFields));
                        }
                    }
                    else
                    {
                        isFirstLine = false;
                    }
                }

                // If any blank row was seen, one warning is shown on the UI thread after the whole
                // file is processed; the non-blank rows are still written.
                if (isBlankLine)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var windowDialog = new MessageBoxView(Resources.CSVImportFileWithEmptyLineMessage,
                            Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, null, true);
                        windowDialog.ShowDialog();
                    });
                }
            }
        }

        /// <summary>
        /// ShowMessageCheckValidLPRData
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="strMessage2"></param>
        private static void ShowMessageCheckValidLPRData(string strMessage, string strMessage2 = "")
        {
            // Shows a modal OK message with the license-plate title, and nothing for an empty
            // message. It must run on the UI thread, which is why callers wrap it in
            // Dispatcher.Invoke.
            if (!string.IsNullOrEmpty(strMessage))
            {
                var windowDialog = new MessageBoxView(strMessage,
                    Resources.LicensePlateTitle, Constants.MessageLayoutType.OKLayout, strMessage2, true);
                windowDialog.ShowDialog();
            }
        }

        #endregion

        /// <summary>
        /// GetLPRColorText
        /// </summary>
        /// <param name="colorName"></param>
        /// <returns></returns>
        public static string GetLPRColorText(string colorName)
        {
            var result = string.Empty;
            // Case-sensitive mapping from lower-case color names to hex strings;
            // GetColorNameByValue recognizes the same hex values.
            switch (colorName)
            {
                case "black":
                    result = "#000000";
                    break;
                case "gray":
                    result = "#808080";
                    break;
                case "white":
                    result = "#FEFEFE";
                    break;
                case "beige":
                    result = "#C7A167";
                    break;
                case "brown":
                    result = "#81481F";
                    break;
                case "orange":
                    result = "#EA5428";
                    break;
                case "golden":
                    result = "#E18C0B";
                    break;
                case "yellow":
                    result = "#FEFE54";
                    break;
                case "green":
                    result = "#377E22";
                    break;
                case "blue":
                    result = "#0000F4";
                    break;
                case "violet":
                    result = "#8719CA";
                    break;
                case "red":
                    result = "#D00404";
                    break;
                default:
                    // An unknown name that already starts with # is passed through as a hex color;
                    // anything else gives an empty string.
                    if (!string.IsNullOrEmpty(colorName) && colorName.StartsWith("#"))
                    {
                        result = colorName;
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// GetVehicleColorName
        /// </summary>
        /// <param name="vehicleColor"></param>
        /// <returns></returns>
        public static string GetVehicleColorName(string vehicleColor)
        {
            // Case-sensitive lookup from lower-case vehicle color keys to localized names; unknown
            // keys give an empty string.
            switch (vehicleColor)
            {
                case "black":
                    return Resources.Black;
                case "gray":
                    return Resources.Gray;
                case "white":
                    return Resources.White;
                case "beige":
                    return Resources.Beige;
                case "brown":
                    return Resources.Brown;
                case "orange":
                    return Resources.Orange;
                case "golden":
                    return Resources.Golden;
                case "yellow":
                    return Resources.Yellow;
                case "green":
                    return Resources.Green;
                case "blue":
                    return Resources.Blue;
                case "violet":
                    return Resources.Violet;
                case "red":
                    return Resources.Red;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// GetVehicleTypeName
        /// </summary>
        /// <param name="vehicleText"></param>
        /// <returns></returns>
        public static string GetVehicleTypeName(string vehicleText)
        {
            // Case-sensitive lookup from lower-case vehicle type keys to localized names; unknown
            // keys, including a capitalized "Car", give an empty string.
            switch (vehicleText)
            {
                case "car":
                    return Resources.VehicleCarName;
                case "van":
                    return Resources.VanVehicleName;
                case "mini-van":
                    return Resources.MiniVan;
                case "suv":
                    return Resources.VehicleSUVName;
                case "truck":
                    return Resources.VehicleTruckName;
                case "bus":
                    return Resources.VehicleBusName;
                case "pickup":
                    return Resources.VehiclePickUpTruckName;
                case "motorcycle":
                    return Resources.MotorcycleVehicleName;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// GetTranslationWord
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetTranslationWord(string key)
        {
            // Maps fixed lower-case keys, among them the eight position names and three moving
            // directions, to localized text.
            switch (key)
            {
                case "yes":
                    return Resources.YesContent;
                case "no":
                    return Resources.NoContent;
                case "color":
                    return Resources.Color;
                case "monochrome":
                    return Resources.Monochrome;
                case "top-middle":
                    return Resources.TopMiddle;
                case "upper-right-corner":
                    return Resources.UpperRightCorner;
                case "middle-right":
                    return Resources.MiddleRight;
                case "lower-right-corner":
                    return Resources.LowerRightCorner;
                case "bottom-middle":
                    return Resources.BottomMiddle;
                case "lower-left-corner":
                    return Resources.LowerLeftCorner;
                case "middle-left":
                    return Resources.MiddleLeft;
                case "upper-left-corner":
                    return Resources.UpperLeftCorner;
                case "towards":
                    return Resources.LPRTowardsIn;
                case "away":
                    return Resources.LPRAwayOut;
                case "stopped":
                    return Resources.LPRStopped;
                default:
                    // Unknown keys are title-cased with the current culture, so "left-turn"
                    // becomes "Left-Turn"; a null key throws.
                    return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(key);
            }
        }

        /// <summary>
        /// ShowDialog
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static bool? ShowDialog(Window window)
        {
            // A null window returns false without showing anything.
            if (window == null)
            {
                return false;
            }

            // The owner is the first window currently active, falling back to the main window; any
            // Owner the caller set earlier is overwritten.
            var mainWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);

            if (mainWindow != null)
            {
                window.Owner = mainWindow;
            }
            else
            {
                window.Owner = Application.Current.MainWindow;
            }

            // The dialog gets no taskbar button and opens centered on the screen rather than on
            // its owner.
            window.ShowInTaskbar = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // ShowDialog blocks the calling thread, which must be the UI thread, and returns true,
            // false or null as the dialog sets it.
            return window.ShowDialog();
        }

        /// <summary>
        /// Runs the same owner and placement logic as ShowDialog, but through the dispatcher, so it
        /// can be called from any thread. The returned task completes only after the dialog has
        /// closed, and the dialog's result is discarded.
        /// </summary>
        public static async Task ShowDialogAsync(Window window)
        {
            if (window == null)
            {
                return;
            }

            // InvokeAsync queues the delegate on the UI thread; awaiting the operation waits for
            // the modal loop inside it to finish.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var mainWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);

                if (mainWindow != null)
                {
                    window.Owner = mainWindow;
                }
                else
                {
                    window.Owner = Application.Current.MainWindow;
                }

                window.ShowInTaskbar = false;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                window.ShowDialog();
            });

        }

        /// <summary>
        /// GetNetworkCommunicationMode
        /// </summary>
        /// <returns></returns>
        public static int GetNetworkCommunicationMode()
        {
            // Reads the settings file again each time; the value is IPv4 unless the file sets a
            // valid mode.
            return GetDraroDexPluginSetting().NetworkCommunicationMode;
        }

        /// <summary>
        /// GetAllowFreeTextSearchCurrentUser
        /// </summary>
        /// <param name="currentUser"></param>
        public static void GetAllowFreeTextSearchCurrentUser(ref User currentUser)
        {
            var userName = currentUser?.UserName;
            // Runs only while AllowFreeTextSearch is still null, so the agreement file is read at
            // most once per user object; after that the stored answer is reused.
            if (currentUser.AllowFreeTextSearch == null)
            {
                var allowFreeTextSearch = false;
                // The agreement list comes from the XML file in the temp folder; a missing file
                // gives null and so no agreement.
                var userAgree = Utilities.GetUsersAgreeSearchFreeText();

                var userAgreeItems = new List<UserAgree>();

                if (userAgree != null && userAgree.UserAgreeItems != null)
                {
                    userAgreeItems = userAgree.UserAgreeItems;
                }

                if (userAgreeItems != null && userAgreeItems.Any())
                {
                    // Agreement requires an entry whose UserName equals the current user name
                    // exactly, case included.
                    allowFreeTextSearch = userAgreeItems.Any(x => x.UserName.Equals(userName));
                }

                currentUser.AllowFreeTextSearch = allowFreeTextSearch;
            }
        }

        /// <summary>
        /// GetProgressingMessage
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static iAGMessage GetProgressingMessage(Guid id)
        {
            iAGMessage message = null;
            // Looks up a pending message by id in the shared DraroDexMessage list; returns null
            // when the list is empty or no item matches.
            if (DraroDexFactory.DraroDexMessage != null && DraroDexFactory.DraroDexMessage.Count > 0)
            {
                foreach (var item in DraroDexFactory.DraroDexMessage)
                {
                    if (item != null && item.MessageId == id)
                    {
                        message = item;
                        break;
                    }
                }
            }
            return message;
        }
        /// <summary>
        /// UpdateProgressingMessage
        /// </summary>
        /// <param name="id"></param>
        /// <param name="response"></param>
        /// <param name="logs"></param>
        public static void UpdateProgressingMessage(Guid id, object response, ConcurrentDictionary<string, StringBuilder> logs)
        {
            // Stores the server's reply on the waiting message found by id. Setting Response ends
            // the polling in WaitForReceiveRespone; an unknown id is ignored.
            if (DraroDexFactory.DraroDexMessage != null && DraroDexFactory.DraroDexMessage.Count > 0)
            {
                foreach (var item in DraroDexFactory.DraroDexMessage)
                {
                    if (item != null && item.MessageId == id)
                    {
                        item.Response = response;
                        // The log dictionary passed in is attached to the same message, so the
                        // requester can read the response and the logs together.
                        item.LogGetThumbnailForMultiThread = logs;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// WaitForReceiveRespone
        /// </summary>
        /// <param name="message"></param>
        /// <param name="secondWait"></param>
        public static void WaitForReceiveRespone(iAGMessage message, int secondWait)
        {
            // Polls every 100 ms until Response is set or secondWait seconds pass. With secondWait
            // 30 it gives up after 301 sleeps, about 30.1 seconds, and returns without reporting
            // whether it timed out.
            var timeOut = 0;
            while (message.Response == null)
            {
                Thread.Sleep(100);
                // The counter is compared before it is increased, which is why the sleep count is
                // secondWait times ten plus one.
                if (timeOut == (secondWait * 10))
                {
                    break;
                }
                timeOut++;
            }
        }

        /// <summary>
        /// Maps a ColorValue name to a hex string; the name must match an enum member exactly, case
        /// included, or the result is empty.
        /// </summary>
        public static string GetColorByName(string colorName)
        {
            var result = string.Empty;
            // Enum.TryParse also accepts numeric text, which parses to an undefined value and
            // lands in the default branch, where text not starting with # gives an empty result.
            if (Enum.TryParse(colorName, out ColorValue color))
            {
                switch (color)
                {
                    case ColorValue.black:
                        result = "#000000";
                        break;
                    case ColorValue.gray:
                        result = "#808080";
                        break;
                    case ColorValue.white:
                        result = "#FEFEFE";
                        break;
                    case ColorValue.brown:
                        result = "#81481F";
                        break;
                    case ColorValue.orange:
                        result = "#EA5428";
                        break;
                    // gold and golden share one hex value; GetColorNameByValue maps it back to
                    // golden for LPR and to gold otherwise.
                    case ColorValue.gold:
                    case ColorValue.golden:
                        result = "#E18C0B";
                        break;
                    case ColorValue.yellow:
                        result = "#FEFE54";
                        break;
                    case ColorValue.green:
                        result = "#377E22";
                        break;
                    case ColorValue.blue:
                        result = "#0000F4";
                        break;
                    case ColorValue.purple:
                        result = "#9400D3";
                        break;
                    case ColorValue.pink:
                        result = "#FF69B4";
                        break;
                    case ColorValue.red:
                        result = "#D00404";
                        break;
                    case ColorValue.violet:
                        result = "#8719CA";
                        break;
                    case ColorValue.beige:
                        result = "#C7A167";
                        break;
                    case ColorValue.navy:
                        // navy returns the System.Drawing color name instead of a hex code.
                        result = System.Drawing.Color.Navy.Name;
                        break;
                    default:
                        if (!string.IsNullOrEmpty(colorName) && colorName.StartsWith("#"))
                        {
                            result = colorName;
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// GetSuccessStatusBodyInfo
        /// </summary>
        /// <returns></returns>
        public static List<ItemDetails> GetSuccessStatusBodyInfo()
        {
            // Returns a one-item list describing a successful status, with fixed code, message and
            // server id values.
            return new List<ItemDetails>()
            {
                new ItemDetails(){Code = "00000",Message = "OK",SrvId = "9999"}
            };
        }


        /// <summary>
        /// GetAttributeCheckedValue
        /// </summary>
        /// <param name="attributes"></param>
        /// <param name="attribute"></param>
        /// <param name="objType"></param>
        /// <returns></returns>
        private static bool GetAttributeCheckedValue(List<string> attributes, string attribute, int objType)
        {
            // A null list means no restriction was stored, so every attribute counts as checked;
            // otherwise the attribute is checked only if the list contains its exact name.
            return attributes == null || attributes.Contains(attribute);
        }

        /// <summary>
        /// ReadAttbWithXMLFile
        /// </summary>
        /// <returns></returns>
        public static List<AttributeSettingItem> ReadAttbWithXMLFile()
        {
            // Reads the attribute list from DraroDexAttributeSetting.xml in the attributes folder,
            // or builds the full default list when the file is missing. A deserialization failure
            // is logged and gives an empty list.
            var strPath = $"{Utilities.GetAttributesConfigDirectory()}\\DraroDexAttributeSetting.xml";

            var results = new List<AttributeSettingItem>();
            try
            {
                if (File.Exists(strPath))
                {
                    var serializer = new XmlSerializer(typeof(List<AttributeSettingItem>));

                    using (var fileStream = File.OpenRead(strPath))
                    {
                        // XmlSerializer rebuilds the list in its stored order.
                        results = (List<AttributeSettingItem>)serializer.Deserialize(fileStream);
                        // If no item name contains the text hat, a hat item is added. It goes
                        // right after the first item whose name contains hair and copies that
                        // item's checked state; when no such item exists, it is appended at the
                        // end, checked.
                        if (!results.Any(x => x.Name.Contains("hat")))
                        {
                            var hair = results.Where(x => x.Name.Contains("hair"))
                                .FirstOrDefault();
                            var indexAddHat = results.IndexOf(hair);
                            if (hair != null)
                            {
                                results.Insert(indexAddHat + 1,
                                    new AttributeSettingItem
                                    {
                                        Display = Resources.Hat,
                                        IsChecked = hair.IsChecked,
                                        Name = "hat",
                                        Type = (int)AttributeType.People
                                    });
                            }
                            else
                            {
                                results.Add(new AttributeSettingItem
                                {
                                    Display = Resources.Hat,
                                    IsChecked = true,
                                    Name = "hat",
                                    Type = (int)AttributeType.People
                                });
                            }
                        }
                        fileStream.Close();
                    }

                    return results;
                }

                // Defaults, all checked: age and gender for faces with the Body type, then people,
                // vehicle and license-plate attributes, 23 items in total. LoadAttributeSettings
                // builds the same names in the same order.
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Age,
                    IsChecked = true,
                    Name = "age",
                    Type = (int)AttributeType.Body,
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Gender,
                    IsChecked = true,
                    Name = "gender",
                    Type = (int)AttributeType.Body,
                });

                // Gender and age appear again under the People type, so items are told apart by
                // Name and Type together.
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Gender,
                    IsChecked = true,
                    Name = "gender",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Age,
                    IsChecked = true,
                    Name = "age",
                    Type = (int)AttributeType.People
                });

                //People Attributes
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Hair,
                    IsChecked = true,
                    Name = "hair",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Hat,
                    IsChecked = true,
                    Name = "hat",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Top,
                    IsChecked = true,
                    Name = "top",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Bottom,
                    IsChecked = true,
                    Name = "bottom",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.SunGlasses,
                    IsChecked = true,
                    Name = "sunglasses",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Beard,
                    IsChecked = true,
                    Name = "beard",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Mask,
                    IsChecked = true,
                    Name = "mask",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Bag,
                    IsChecked = true,
                    Name = "bag",
                    Type = (int)AttributeType.People
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.Shoes,
                    IsChecked = true,
                    Name = "shoes",
                    Type = (int)AttributeType.People
                });

                // movingdirection appears under People, Vehicle and LPR, each with its own checked
                // state.
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.MovingDirectionText,
                    IsChecked = true,
                    Name = "movingdirection",
                    Type = (int)AttributeType.People
                });

                //Vehicle Attributes
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.VehicleType,
                    IsChecked = true,
                    Name = "type",
                    Type = (int)AttributeType.Vehicle
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.LPRVehicleColorTitle,
                    IsChecked = true,
                    Name = "color",
                    Type = (int)AttributeType.Vehicle
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.MovingDirectionText,
                    IsChecked = true,
                    Name = "movingdirection",
                    Type = (int)AttributeType.Vehicle
                });

                //LPR Attributes
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.CountryState,
                    IsChecked = true,
                    Name = "countrystates",
                    Type = (int)AttributeType.LPR
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.MovingDirectionText,
                    IsChecked = true,
                    Name = "movingdirection",
                    Type = (int)AttributeType.LPR
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.VehicleType,
                    IsChecked = true,
                    Name = "type",
                    Type = (int)AttributeType.LPR
                });

                results.Add(new AttributeSettingItem
                {
                    Display = Resources.LPRVehicleColorTitle,
                    IsChecked = true,
                    Name = "color",
                    Type = (int)AttributeType.LPR
                });
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.VehicleBrandModelLabel,
                    IsChecked = true,
                    Name = "brandmodel",
                    Type = (int)AttributeType.LPR
                });
                results.Add(new AttributeSettingItem
                {
                    Display = Resources.OwnerLabel,
                    IsChecked = true,
                    Name = "owner",
                    Type = (int)AttributeType.LPR
                });
            }
            catch (Exception ex)
            {
                // Errors are logged and the list built so far is returned; after a failed
                // deserialization that is the empty list created above.
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }

            return results;
        }

        /// <summary>
        /// LoadAttributeSettings
        /// </summary>
        /// <returns></returns>
        public static List<AttributeSettingItem> LoadAttributeSettings()
        {
            // Builds the same 23 items as the default list, but each checked state comes from the
            // current user's stored attribute names; without a current user the list is empty.
            var results = new List<AttributeSettingItem>();
            try
            {
                if (DraroDexFactory.CurrentUser != null)
                {
                    // Face entries use the Body type and read AvailableFaceAttributes; a null list
                    // there marks every face attribute as checked.
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Age,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableFaceAttributes,
                            "age", (int)AttributeType.Body),
                        Name = "age",
                        Type = (int)AttributeType.Body
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Gender,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableFaceAttributes,
                            "gender", (int)AttributeType.Body),
                        Name = "gender",
                        Type = (int)AttributeType.Body
                    });

                    // People entries read AvailablePeopleAttributes, vehicle entries
                    // AvailableVehicleAttributes and plate entries AvailableLPRAttributes,
                    // matching what SaveAttributeSettingToXMLFile stores.
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Gender,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                       "gender", (int)AttributeType.People),
                        Name = "gender",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Age,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "age", (int)AttributeType.People),
                        Name = "age",
                        Type = (int)AttributeType.People
                    });

                    //People Attributes
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Hair,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "hair", (int)AttributeType.People),
                        Name = "hair",
                        Type = (int)AttributeType.People
                    });
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Hat,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "hat", (int)AttributeType.People),
                        Name = "hat",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Top,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "top", (int)AttributeType.People),
                        Name = "top",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Bottom,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "bottom", (int)AttributeType.People),
                        Name = "bottom",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.SunGlasses,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "sunglasses", (int)AttributeType.People),
                        Name = "sunglasses",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Beard,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "beard", (int)AttributeType.People),
                        Name = "beard",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Mask,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "mask", (int)AttributeType.People),
                        Name = "mask",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Bag,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "bag", (int)AttributeType.People),
                        Name = "bag",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.Shoes,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "shoes", (int)AttributeType.People),
                        Name = "shoes",
                        Type = (int)AttributeType.People
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.MovingDirectionText,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailablePeopleAttributes,
                            "movingdirection", (int)AttributeType.People),
                        Name = "movingdirection",
                        Type = (int)AttributeType.People
                    });

                    //Vehicle Attributes
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.VehicleType,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableVehicleAttributes,
                            "type", (int)AttributeType.Vehicle),
                        Name = "type",
                        Type = (int)AttributeType.Vehicle
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.LPRVehicleColorTitle,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableVehicleAttributes,
                            "color", (int)AttributeType.Vehicle),
                        Name = "color",
                        Type = (int)AttributeType.Vehicle
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.MovingDirectionText,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableVehicleAttributes,
                            "movingdirection", (int)AttributeType.Vehicle),
                        Name = "movingdirection",
                        Type = (int)AttributeType.Vehicle
                    });

                    //LPR Attributes
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.CountryState,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableLPRAttributes,
                            "countrystates", (int)AttributeType.LPR),
                        Name = "countrystates",
                        Type = (int)AttributeType.LPR
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.MovingDirectionText,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableLPRAttributes,
                            "movingdirection", (int)AttributeType.LPR),
                        Name = "movingdirection",
                        Type = (int)AttributeType.LPR
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.VehicleType,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableLPRAttributes,
                            "type", (int)AttributeType.LPR),
                        Name = "type",
                        Type = (int)AttributeType.LPR
                    });

                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.LPRVehicleColorTitle,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableLPRAttributes,
                            "color", (int)AttributeType.LPR),
                        Name = "color",
                        Type = (int)AttributeType.LPR
                    });
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.VehicleBrandModelLabel,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableLPRAttributes,
                            "brandmodel", (int)AttributeType.LPR),
                        Name = "brandmodel",
                        Type = (int)AttributeType.LPR
                    });
                    results.Add(new AttributeSettingItem
                    {
                        Display = Resources.OwnerLabel,
                        IsChecked = GetAttributeCheckedValue(DraroDexFactory.CurrentUser.AvailableLPRAttributes,
                            "owner", (int)AttributeType.LPR),
                        Name = "owner",
                        Type = (int)AttributeType.LPR
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
            }

            return results;
        }

        public static string GetResourceByAttributeName(string attributeName)
        {
            var result = attributeName;
            // Case-sensitive lookup from attribute keys to localized labels; an unknown key, null
            // included, is returned unchanged.
            switch (attributeName)
            {
                case "age":
                    result = Resources.Age;
                    break;
                case "gender":
                    result = Resources.Gender;
                    break;
                case "hair":
                    result = Resources.Hair;
                    break;
                case "hat":
                    result = Resources.Hat;
                    break;
                case "top":
                    result = Resources.Top;
                    break;
                case "bottom":
                    result = Resources.Bottom;
                    break;
                case "sunglasses":
                    result = Resources.SunGlasses;
                    break;
                case "beard":
                    result = Resources.Beard;
                    break;
                case "mask":
                    result = Resources.Mask;
                    break;
                case "bag":
                    result = Resources.Bag;
                    break;
                case "shoes":
                    result = Resources.Shoes;
                    break;
                case "movingdirection":
                    result = Resources.MovingDirectionText;
                    break;
                case "type":
                    result = Resources.VehicleType;
                    break;
                case "color":
                    result = Resources.LPRVehicleColorTitle;
                    break;
                case "countrystates":
                    result = Resources.CountryState;
                    break;
                case "brandmodel":
                    result = Resources.VehicleBrandModelLabel;
                    break;
                case "owner":
                    result = Resources.OwnerLabel;
                    break;
                default:
                    result = attributeName;
                    break;
            }
            return result;
        }

        /// <summary>
        /// SaveAttributeSettingToXMLFile
        /// </summary>
        /// <param name="attributeSetting"></param>
        /// <param name="saveResult"></param>
        public static void SaveAttributeSettingToXMLFile(Models.AttributeSetting attributeSetting, ref bool saveResult)
        {
            try
            {
                // saveResult becomes true only after the XML file has been written; a declined
                // confirmation or any exception leaves it false.
                saveResult = false;

                // All four groups are flattened in the order LPR, vehicle, people, face; this list
                // becomes AttributeSettings and the saved file content.
                var settingItems = attributeSetting.LPRAttributeSettings.Concat(attributeSetting.VehicleAttributeSettings)
                .Concat(attributeSetting.PeopleAttributeSettings).Concat(attributeSetting.FaceAttributeSettings)
                   .ToList();

                // The confirmation text turns each literal &amp;#10; sequence into a real line
                // break.
                var confirmMessage = new MessageBoxUI2(
                    (Resources.AttributeSettingConfirmMessage.Replace("&amp;#10;", Environment.NewLine))
                    ?? "",
                string.Empty, Constants.MessageLayoutType.YesNoLayout, null, true, true);

                var isConfirmDelete = false;

                // A category counts as changed when there are no old settings at all, or when an
                // old item of that type has a same-named new item with a different checked state.
                // People and vehicle ignore movingdirection, LPR ignores owner, and face changes
                // never require confirmation.
                var isPeopleChangeData = AIPluginViewModel.OldAttributeSettings == null || (AIPluginViewModel.OldAttributeSettings != null && AIPluginViewModel.OldAttributeSettings.Any(x =>
                    (int)AttributeType.People == x.Type && attributeSetting.PeopleAttributeSettings.Any(n => n.Name.Equals(x.Name) && !n.IsChecked.Equals(x.IsChecked) && !x.Name.Equals("movingdirection"))));

                var isVehicleChangeData = AIPluginViewModel.OldAttributeSettings == null || (AIPluginViewModel.OldAttributeSettings != null && AIPluginViewModel.OldAttributeSettings.Any(x =>
                   (int)AttributeType.Vehicle == x.Type && attributeSetting.VehicleAttributeSettings.Any(n => n.Name.Equals(x.Name) && !x.Name.Equals("movingdirection") && !n.IsChecked.Equals(x.IsChecked))));

                var isLPRChangeData = AIPluginViewModel.OldAttributeSettings == null || (AIPluginViewModel.OldAttributeSettings != null && AIPluginViewModel.OldAttributeSettings.Any(x =>
                   (int)AttributeType.LPR == x.Type && attributeSetting.LPRAttributeSettings.Any(n => n.Name.Equals(x.Name) && !x.Name.Equals("owner") && !n.IsChecked.Equals(x.IsChecked))));

                var deleteSuccess = 0;
                var deleteFailure = 0;

                // Changed categories need confirmation because saving deletes their watchlists; a
                // declined prompt leaves isConfirmDelete false, and nothing is saved.
                if (isPeopleChangeData || isVehicleChangeData || isLPRChangeData)
                {
                    // A confirmation dialog closed without a result makes .Value throw, which ends
                    // in the catch with saveResult false.
                    if (Utilities.ShowDialog(confirmMessage).Value)
                    {
                        // Deletions run on the UI thread, and each delete adds to the shared
                        // success and failure counters passed by reference.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            isConfirmDelete = true;
                            if (isPeopleChangeData)
                            {
                                AIPluginViewModel.DeletePeopleWatchlist(ref deleteSuccess, ref deleteFailure);
                            }
                            if (isVehicleChangeData)
                            {
                                AIPluginViewModel.DeleteVehicleWatchlist(ref deleteSuccess, ref deleteFailure);
                            }
                            if (isLPRChangeData)
                            {
                                AIPluginViewModel.DeleteLPRWatchlist(ref deleteSuccess, ref deleteFailure);
                            }
                        });
                    }
                }

                // The summary gives the number of deleted and failed items, each on its own line,
                // and is shown only when something was deleted or failed.
                var deleteMessage = string.Empty;

                if (deleteSuccess > 0)
                {
                    deleteMessage += string.Format(Resources.DeleteItemsSuccessMessage, deleteSuccess) + Environment.NewLine;
                }

                if (deleteFailure > 0)
                {
                    deleteMessage += string.Format(Resources.DeleteItemsFailureMessage, deleteFailure);
                }

                // Saving goes ahead when nothing relevant changed, or when something changed and
                // the user confirmed the deletion.
                if (!(isPeopleChangeData || isVehicleChangeData || isLPRChangeData) || ((isPeopleChangeData || isVehicleChangeData || isLPRChangeData) && isConfirmDelete))
                {
                    // The in-memory settings are replaced before the messages are shown, so the
                    // rest of the plugin sees the new set right away.
                    AIPluginViewModel.AttributeSettings = settingItems;

                    if (!string.IsNullOrEmpty(deleteMessage))
                    {
                        var messageBox = new MessageBoxView(
                            deleteMessage,
                            string.Empty, Constants.MessageLayoutType.OKLayout,
                            Resources.ReopenEventMonitorMessage);
                        Utilities.ShowMessageBox(messageBox);
                    }
                    else
                    {
                        var messageBox = new MessageBoxView(
                            Resources.ReopenDraroDexMessage,
                            string.Empty, Constants.MessageLayoutType.OKLayout);
                        Utilities.ShowMessageBox(messageBox);
                    }

                    //save settings to User
                    DraroDexFactory.CurrentUser.AvailableFaceAttributes = attributeSetting.FaceAttributeSettings
                        .Where(x => x.IsChecked && x.Type == (int)AttributeType.Body).Select(x => x.Name).ToList();

                    // Only checked names of the matching type are stored for the user;
                    // LoadAttributeSettings reads them back through GetAttributeCheckedValue.
                    DraroDexFactory.CurrentUser.AvailablePeopleAttributes = attributeSetting.PeopleAttributeSettings
                        .Where(x => x.IsChecked && x.Type == (int)AttributeType.People).Select(x => x.Name).ToList();

                    DraroDexFactory.CurrentUser.AvailableVehicleAttributes = attributeSetting.VehicleAttributeSettings
                        .Where(x => x.IsChecked && x.Type == (int)AttributeType.Vehicle).Select(x => x.Name).ToList();

                    DraroDexFactory.CurrentUser.AvailableLPRAttributes = attributeSetting.LPRAttributeSettings
                        .Where(x => x.IsChecked && x.Type == (int)AttributeType.LPR).Select(x => x.Name).ToList();

                    // The file is replaced, not merged: any existing copy is deleted and the
                    // flattened list is written in full.
                    var strPath = $"{Utilities.GetAttributesConfigDirectory()}\\DraroDexAttributeSetting.xml";

                    var serializer = new XmlSerializer(settingItems.GetType());
                    if (File.Exists(strPath))
                    {
                        File.Delete(strPath);
                    }

                    using (var fileStream = new FileStream(strPath, FileMode.Create))
                    {
                        serializer.Serialize(fileStream, settingItems);
                    }

                    saveResult = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as a failed save through saveResult.
                Logger.WriteException(ex, MethodBase.GetCurrentMethod().Name);
                saveResult = false;
            }
        }

        /// <summary>
        /// DisplayInputExceedMessage
        /// </summary>
        /// <param name="maxLength"></param>
        /// <param name="itemName"></param>
        public static void DisplayInputExceedMessage(int maxLength, string itemName)
        {
            // The message text takes the item name and the maximum length, in that order, as its
            // two format arguments.
            var messageBoxView = new MessageBoxView(string.Format(Resources.InputExceedMessage, itemName, maxLength.ToString()),
                Resources.ManageGroupTitle, Constants.MessageLayoutType.OKLayout, null, true);
            // An open group-management window becomes the owner; ShowMessageBoxAsync and
            // ShowDialogAsync assign the owner again later.
            var topMostWindow = Application.Current.Windows.OfType<Window>().Where(w =>
            w is LPRGroupManageWindow)
                .FirstOrDefault();

            if (topMostWindow != null)
            {
                messageBoxView.Owner = topMostWindow;
            }
            // Fire-and-forget: the method returns before the message is closed.
            ShowMessageBoxAsync(messageBoxView);
        }

        /// <summary>
        /// GenerateOCRWatchListName
        /// </summary>
        /// <param name="nameIndex"></param>
        /// <param name="numberCount"></param>
        /// <returns></returns>
        public static string GenerateOCRWatchListName(int nameIndex, int numberCount)
        {
            // Same naming rule as GeneratePeopleWatchlistName, with the OCR prefix.
            var random = Resources.SuspiciousOCRWatchlistName + " " + (nameIndex + 1).ToString().PadLeft(2, '0');
            if (numberCount > 0)
                random = string.Format("{0}_{1}", random, numberCount);
            return random;
        }

        /// <summary>
        /// ReadCSVImportOCR
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isValidData"></param>
        /// <returns></returns>
        public static string ReadCSVImportOCR(string filePath, ref bool isValidData)
        {
            try
            {
                // OCR imports have a single column, so the header must contain no comma; its text
                // is not checked.
                var totalCells = 1;

                if (File.Exists(filePath))
                {
                    var lines = File.ReadAllLines(filePath);
                    if (lines.Length <= 1)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            var windowDialog = new MessageBoxView(Resources.NoDataImportMessage,
                      Resources.OCRCodeTitle, Constants.MessageLayoutType.OKLayout);
                            windowDialog.ShowDialog();
                        });

                        return null;
                    }
                }
                else
                {
                    return null;
                }

                using (var reader = new StreamReader(filePath))
                {
                    //skip the first line, which contains headers
                    var headerStep = reader.ReadLine();

                    var valuesStep = headerStep.Split(',');

                    // A header that splits into more than one cell is rejected with the
                    // invalid-data message on the UI thread.
                    if (valuesStep.Length != totalCells)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ShowMessageCheckValidOCRData(Resources.DataInputFileInvalid);
                        });

                        return null;
                    }
                }

                // Uses the same per-day lpr_ temp file name as ReadCSVImportLPR, so whichever
                // import runs last on a given day owns that file.
                var strFileCortKTooLong = string.Format("{0}\\{1}{2}{3}", System.IO.Path.GetTempPath(), "lpr_", DateTime.Today.ToString("MM-dd-yyyy"), ".csv");

                // Column 0 is the only column copied, and there are no empty placeholders.
                var columnNoToBeCopy = new List<int>()
                {
                    0
                };

                var columnWithEmptyData = new List<int>()
                {
                };

                // Rows whose single field is blank are dropped, and CopyColumnsToCsv reports them
                // once.
                CopyColumnsToCsv(filePath, strFileCortKTooLong, columnNoToBeCopy, columnWithEmptyData, totalCells);

                return strFileCortKTooLong;
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ShowMessageCheckValidOCRData(Resources.FileIsUsedByAnotherProcess);
                });
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }

            return null;
        }

        /// <summary>
        /// ShowMessageCheckValidOCRData
        /// </summary>
        /// <param name="strMessage"></param>
        /// <param name="strMessage2"></param>
        private static void ShowMessageCheckValidOCRData(string strMessage, string strMessage2 = "")
        {
            // Same as ShowMessageCheckValidLPRData but with the OCR title; it must run on the UI
            // thread.
            if (!string.IsNullOrEmpty(strMessage))
            {
                var windowDialog = new MessageBoxView(strMessage,
                    Resources.OCRCodeTitle, Constants.MessageLayoutType.OKLayout, strMessage2, true);
                windowDialog.ShowDialog();
            }
        }

        /// <summary>
        /// GenerateContainerWatchListName
        /// </summary>
        /// <param name="nameIndex"></param>
        /// <param name="numberCount"></param>
        /// <returns></returns>
        public static string GenerateContainerWatchListName(int nameIndex, int numberCount)
        {
            // Same naming rule as GeneratePeopleWatchlistName, with the container prefix.
            var random = Resources.SuspiciousContainerWatchlistName + " " + (nameIndex + 1).ToString().PadLeft(2, '0');
            if (numberCount > 0)
                random = string.Format("{0}_{1}", random, numberCount);
            return random;
        }

        /// <summary>
        /// ReadCSVImportFile
        /// </summary>
        /// <param name="path"></param>
        /// <param name="errList"></param>
        /// <param name="ocrCodes"></param>
        public static void ReadCSVImportFile(string path, ref List<string> errList, ref List<string> ocrCodes)
        {
            // Parses an OCR code CSV. The first row is the header and is skipped, every other row
            // must hold exactly one field, and each code goes either into ocrCodes or, as an error
            // message, into errList.
            using (var csvReader = new TextFieldParser(path))
            {
                csvReader.TextFieldType = FieldType.Delimited;
                csvReader.SetDelimiters(new string[] { "," });

                int count = 0;
                while (!csvReader.EndOfData)
                {
                    var fields = csvReader.ReadFields();

                    // A row with any other number of fields shows the invalid-data dialog and
                    // stops; codes and errors already collected stay in the lists.
                    if (fields.Length != 1)
                    {
                        var windowDialog = new MessageBoxView(Resources.DataInputFileInvalid, Resources.OCRWatchlist, Constants.MessageLayoutType.OKLayout, string.Empty, true);
                        windowDialog.ShowDialog();
                        return;
                    }

                    // count is the data row number, 1 for the first row after the header, and
                    // appears in the error messages.
                    if (count > 0)
                    {
                        var ocrCode = String.Join("", fields);
                        var errMsg = string.Empty;

                        // Blank or whitespace-only codes are reported; other codes are kept with
                        // their original spacing.
                        if (string.IsNullOrEmpty(ocrCode) || ocrCode.Trim().Length == 0)
                        {
                            errMsg = string.Format(Resources.BlankErrorMessageOCRImport, count, Resources.OCRCodeTitle);
                            errList.Add(errMsg);
                        }
                        else if (ocrCode.Length > 32)
                        {
                            // Codes longer than 32 characters are reported by row; exactly 32 is
                            // accepted.
                            errMsg = string.Format(Resources.MaxLengthErrorMessageOCRImport, count, Resources.OCRCodeTitle);
                            errList.Add(errMsg);
                        }
                        else
                        {
                            ocrCodes.Add(ocrCode);
                        }
                    }
                    count += 1;
                }
            }
        }

        /// <summary>
        /// GetColorNameByValue
        /// </summary>
        /// <param name="color"></param>
        /// <param name="isLPR"></param>
        /// <returns></returns>
        public static string GetColorNameByValue(string color, bool isLPR = false)
        {
            // Reverse of GetLPRColorText and GetColorByName. The hex value is upper-cased first,
            // so #fefefe matches white; unknown values give an empty string, and a null color
            // throws.
            switch (color.ToUpper())
            {
                case "#000000":
                    return ColorValue.black.ToString();
                case "#808080":
                    return ColorValue.gray.ToString();
                case "#FEFEFE":
                    return ColorValue.white.ToString();
                case "#C7A167":
                    return ColorValue.beige.ToString();
                case "#81481F":
                    return ColorValue.brown.ToString();
                case "#EA5428":
                    return ColorValue.orange.ToString();
                case "#E18C0B":
                    // The shared gold hex value maps to golden for license plates and to gold
                    // otherwise.
                    return isLPR ? ColorValue.golden.ToString() : ColorValue.gold.ToString();
                case "#FEFE54":
                    return ColorValue.yellow.ToString();
                case "#377E22":
                    return ColorValue.green.ToString();
                case "#0000F4":
                    return ColorValue.blue.ToString();
                case "#8719CA":
                    return ColorValue.violet.ToString();
                case "#9400D3":
                    return ColorValue.purple.ToString();
                case "#FF69B4":
                    return ColorValue.pink.ToString();
                case "#D00404":
                    return ColorValue.red.ToString();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// GetMaxCameraSearchConfig
        /// </summary>
        /// <returns></returns>
        public static int GetMaxCameraSearchConfig()
        {
            // The settings reader does not assign MaximumCameraRegionSelected, so this returns
            // whatever DraroDexPluginSetting holds after construction.
            return GetDraroDexPluginSetting().MaximumCameraRegionSelected;
        }

        /// <summary>
        /// GetMaxAlarmSelectToUpdate
        /// </summary>
        /// <returns></returns>
        public static int GetMaxAlarmSelectToUpdate()
        {
            // Registry-backed limit defaulting to 50 and seeded as a DWORD when missing; text that
            // does not parse is logged and 50 is returned.
            var result = 50;
            try
            {
                var configVideoClipExport = Utilities.VIGetRegistryValue("MaxAlarmSelectToUpdate");
                if (!string.IsNullOrEmpty(configVideoClipExport))
                {
                    result = int.Parse(configVideoClipExport);
                }
                else
                {
                    Utilities.VISetRegistryValue("MaxAlarmSelectToUpdate", result);
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// CropAnalyticImage
        /// </summary>
        /// <param name="source"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static string CropAnalyticImage(ImageSource source, int x, int y, int width, int height)
        {
            try
            {
                // source must be a BitmapSource, and the rectangle is in its pixels and must lie
                // inside it; otherwise the crop throws and null is returned.
                var cropImage = new System.Windows.Media.Imaging.CroppedBitmap(source as System.Windows.Media.Imaging.BitmapSource,
                       new System.Windows.Int32Rect(x, y, width, height));

                // Freezing makes the cropped bitmap read-only and usable from other threads.
                if (cropImage.CanFreeze)
                {
                    cropImage.Freeze();
                }

                System.Windows.Media.ImageSource finalImage;
                using (var memStream = new System.IO.MemoryStream())
                {
                    // The crop is round-tripped through PNG in memory so it can be loaded as a
                    // BitmapImage, the type the Base64 helper accepts.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(cropImage));
                    encoder.Save(memStream);

                    var decoder = new System.Windows.Media.Imaging.BitmapImage();
                    decoder.BeginInit();
                    // Setting both decode sizes to the crop size keeps the image at its cropped
                    // pixel size.
                    decoder.DecodePixelWidth = width;
                    decoder.DecodePixelHeight = height;
                    memStream.Flush();
                    memStream.Position = 0;
                    // The stream is rewound before the decoder reads it, and the Base64 conversion
                    // runs inside the using block while the stream is still open.
                    decoder.StreamSource = memStream;
                    decoder.EndInit();

                    if (decoder.CanFreeze)
                    {
                        decoder.Freeze();
                    }
                    finalImage = decoder;
                    // BaseViewModel.ToBase64String produces the JPEG Base64 text returned to the
                    // caller.
                    return Domain.Models.BaseViewModel.ToBase64String(finalImage as BitmapImage, ImageFormat.Jpeg);
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }
        
        /// <summary>
        /// compare timespan
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static int CompareTimeSpan(TimeSpan startTime, TimeSpan endTime)
        {
            // Seconds and smaller units are dropped, and so are whole days, because only Hours and
            // Minutes are kept: 10:30:59 and 10:30:01 compare equal and give 0.
            var startTimeSpan = new TimeSpan(startTime.Hours, startTime.Minutes, 0);
            var endTimeSpan = new TimeSpan(endTime.Hours, endTime.Minutes, 0);
            // Returns -1, 0 or 1, as TimeSpan.Compare does.
            return TimeSpan.Compare(startTimeSpan, endTimeSpan);
        }

        /// <summary>
        /// GetClientRequest
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public static DefaultClientApi GetClientRequest(ServerConnectionModel server)
        {
            try
            {
                // A client is built only for a server whose version is known, that is neither
                // empty nor "-".
                if (server != null && server != null && !string.IsNullOrEmpty(server.Version) && server.Version != "-")
                {
                    var ipAdress = server.IPAddress;
                    // Empty port text gives 0; non-numeric text throws, is logged, and null is
                    // returned.
                    var httpPort = !string.IsNullOrEmpty(server.HttpPort) ? int.Parse(server.HttpPort) : 0;
                    var httpsPort = !string.IsNullOrEmpty(server.HttpsPort) ? int.Parse(server.HttpsPort) : 0;
                    var username = server.Username;
                    var password = server.Password;
                    var version = server.Version;
                    var isHttpCheck = server.HttpCheck;
                    var isHttpsCheck = server.HttpsCheck;
                    var scheme = string.Empty;
                    var port = 0;

                    // HTTP takes priority when both flags are set; with neither set, no scheme is
                    // chosen and null is returned.
                    if (isHttpCheck)
                    {
                        port = httpPort;
                        scheme = "http";
                    }
                    else
                    {
                        if (isHttpsCheck)
                        {
                            port = httpsPort;
                            scheme = "https";
                        }
                    }

                    if (!string.IsNullOrEmpty(scheme))
                    {
                        // The client targets the ai path on the chosen scheme, address and port,
                        // with the stored credentials and version and a TimeOut of 30000.
                        return new DefaultClientApi(scheme, ipAdress, port, "ai", username, password, version)
                        { TimeOut = 30000 };
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            }
            return null;
        }

        /// <summary>
        /// Object Converted
        /// </summary>
        /// <param name="objectConvert"></param>
        /// <returns></returns>
        public static ObjectType GetObjectType(object objectConvert)
        {
            if (objectConvert == null)
            {
                return ObjectType.None;
            }

            var objectType = ObjectType.None;

            // The first matching case wins, and any other object gives None.
            switch (objectConvert)
            {
                case System.Windows.Controls.Button:
                    objectType = ObjectType.Button;
                    break;
                case System.Windows.Controls.MenuItem:
                    objectType = ObjectType.MenuItem;
                    break;
                case System.Windows.Controls.Border:
                    objectType = ObjectType.Border;
                    break;
                case System.Windows.Controls.Image:
                    objectType = ObjectType.Image;
                    break;
                case System.Windows.Controls.Grid:
                    objectType = ObjectType.Grid;
                    break;
                default:
                    objectType = ObjectType.None;
                    break;
            }
            return objectType;
        }

        /// <summary>
        /// Maps lower-case gender keys to localized text; anything else gives an empty string.
        /// </summary>
        public static string GetGenderResource(string gender)
        {
            switch (gender)
            {
                case "male":
                    return Resources.Male;
                case "female":
                    return Resources.Female;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// expand Environment Variables
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ExpandEnvironmentVariables(string path)
        {
            // Replaces %NAME% references with environment values, so "%ProgramData%\Logs" expands
            // to a real folder; unknown names are left as written.
            return Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>
        /// Compares dotted versions by packing each into one long, weighting major by 10^9, minor
        /// by 10^6 and build by 10^3. With isEquals true, an equal version also counts as newer;
        /// unparsable text is logged and gives false.
        /// </summary>
        public static bool IsNewerVersion(string local, string server, bool isEquals = false)
        {
            try
            {
                Version localVersion = new Version(local);
                Version serverVersion = new Version(server);

                long localVersionNumber = (long)(localVersion.Major * 1000000000L + localVersion.Minor * 1000000L + localVersion.Build * 1000L + localVersion.Revision);
                long serverVersionNumber = (long)(serverVersion.Major * 1000000000L + serverVersion.Minor * 1000000L + serverVersion.Build * 1000L + serverVersion.Revision);

                if (isEquals)
                {
                    return (serverVersionNumber >= localVersionNumber);
                }
                return serverVersionNumber > localVersionNumber;
            }
            catch (Exception ex)
            {
                WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// Delete Temp File
        /// </summary>
        public static void DeleteTempFile()
        {
            try
            {
                // Removes three fixed detection image names from the temp folder. Each deletion
                // logs its own failure, so one locked file does not stop the others.
                var tempPath = System.IO.Path.GetTempPath();

                DeleteFile(System.IO.Path.Combine(tempPath, "detect_face.bmp"));
                DeleteFile(System.IO.Path.Combine(tempPath, "detect_face_select.bmp"));
                DeleteFile(System.IO.Path.Combine(tempPath, "detect_face_area.bmp"));
            }
            catch (Exception ex)
            {
                WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DeleteFile
        /// </summary>
        /// <param name="filename"></param>
        private static void DeleteFile(string filename)
        {
            try
            {
                // Missing files are skipped; a delete error is logged, not rethrown.
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
            catch (Exception ex)
            {
                WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FomatString -- fix font arabic
        /// </summary>
        /// <param name="textFomat"></param>
        /// <returns></returns>
        public static string ArabicFomatString(string textFomat)
        {
            // The pattern is a character class, so each of the characters * ' " < { 0 } > @ is
            // removed wherever it appears: "<b>@x" becomes "bx".
            var pattern = "[*'\"<{0}>@]";
            return Regex.Replace(textFomat, pattern, "", RegexOptions.IgnoreCase);

        }

        /// <summary>
        /// Marks consecutive TimeHeader items that share a StringDate as continuations. The items
        /// are changed in place and returned in the same order. listTime must not be empty, since
        /// the first item is read unconditionally.
        /// </summary>
        public static List<TimeHeader> GroupTimeBySameTime(List<TimeHeader> listTime)
        {
            List<TimeHeader> lstReturn = new List<TimeHeader>();
            // The first item is kept as it is and serves as the starting reference.
            TimeHeader item1 = listTime[0];
            lstReturn.Add(item1);
            for (int i = 1; i <= listTime.Count - 1; i++)
            {
                // Each item is compared with the item right before it, not with the first of its
                // group.
                if (listTime[i].StringDate.Equals(item1.StringDate))
                {
                    listTime[i].Header = string.Empty;
                    listTime[i].ItemMargin = new Thickness(-10, 0, 0, 0);
                    listTime[i].ItemWidth = 170;
                    // A continuation loses its header, is shifted 10 to the left, widened to 170,
                    // and gets the previous Id plus 2. A new date gets the previous Id plus 1, no
                    // margin, and width 160. With a first Id of 0 and dates A, A, B, the Ids
                    // become 0, 2, 3.
                    listTime[i].Id = item1.Id + 2;
                }
                else
                {
                    listTime[i].Id = item1.Id + 1;
                    listTime[i].ItemMargin = new Thickness(0);
                    listTime[i].ItemWidth = 160;
                }
                lstReturn.Add(listTime[i]);
                // The reference moves to the current item, so Ids keep accumulating along the
                // list.
                item1 = listTime[i];
            }

            return lstReturn;
        }

        /// <summary>
        /// Get UsersAgreeSearchFreeText from Setting
        /// </summary>
        /// <returns></returns>
        public static UsersAgreeSearchFreeText GetUsersAgreeSearchFreeText()
        {
            UsersAgreeSearchFreeText results = null;

            // The agreement file lives in the temp-file folder from the settings; a missing file
            // returns null.
            var strPath = $"{Utilities.GetTemproraryFileDirectory()}\\UsersAgreeSearchFreeText.xml";

            if (!File.Exists(strPath))
            {
                return results;
            }

            // Deserialization errors are not caught here and reach the caller.
            var serializer = new XmlSerializer(typeof(UsersAgreeSearchFreeText));
            using (var fileStream = File.OpenRead(strPath))
            {
                results = (UsersAgreeSearchFreeText)serializer.Deserialize(fileStream);

                fileStream.Close();
            }
            return results;
        }

        /// <summary>
        /// SaveUsersAgreeSearchFreeText
        /// </summary>
        /// <param name="userAgree"></param>
        /// <returns></returns>
        public static bool SaveUsersAgreeSearchFreeText(UsersAgreeSearchFreeText userAgree)
        {
            // Replaces the agreement file with the given object, deleting any old copy first. It
            // returns true once the file is written, and any error is thrown to the caller.
            var strPath = $"{Utilities.GetTemproraryFileDirectory()}\\UsersAgreeSearchFreeText.xml";

            var serializer = new XmlSerializer(userAgree.GetType());

            if (File.Exists(strPath))
            {
                File.Delete(strPath);
            }

            using (var fileStream = new FileStream(strPath, FileMode.Create))
            {
                serializer.Serialize(fileStream, userAgree);
            }

            return true;
        }

        /// <summary>
        /// Reports the bitness of the running process, not of the operating system: a 32-bit
        /// process on 64-bit Windows gives false.
        /// </summary>
        public static bool IsOperatingSystem64Bit()
        {
            return Environment.Is64BitProcess;
        }

        /// <summary>
        /// Returns the DLL's file version string, or null when the file does not exist.
        /// </summary>
        private static string GetVCRuntimeVersion(string dllPath)
        {
            if (File.Exists(dllPath))
            {
                return FileVersionInfo.GetVersionInfo(dllPath).FileVersion;
            }
            return null;
        }

        /// <summary>
        /// Accepts a version whose major part is above 14, or exactly 14 with a minor part of at
        /// least 44: "14.44.1" and "15.0" pass, while "14.38.0" fails. Null, empty or single-part
        /// text gives false, and a non-numeric part throws.
        /// </summary>
        private static bool IsVersionVC2022OrNewer(string versionStr)
        {
            if (string.IsNullOrEmpty(versionStr)) return false;

            string[] parts = versionStr.Split('.');
            if (parts.Length >= 2)
            {
                // Only the first two parts are parsed; build and revision play no part in the
                // decision.
                int major = Convert.ToInt32(parts[0]);
                int minor = Convert.ToInt32(parts[1]); 

                if (major > 14) return true;
                if (major == 14 && minor >= 44) return true; 
            }
            return false;
        }

        /// <summary>
        /// Checks vcruntime140.dll in the system folder and logs the version found together with
        /// the verdict.
        /// </summary>
        public static bool IsVC2022x64Installed()
        {
            string v64 = GetVCRuntimeVersion(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "vcruntime140.dll")
            );
            Common.Logs.WriteLogFile.LogDebug($"Version x64: {v64}, {IsVersionVC2022OrNewer(v64)}");
            return IsVersionVC2022OrNewer(v64);
        }

        /// <summary>
        /// Checks the copy under SysWOW64 in the Windows folder and logs the version and verdict in
        /// the same way.
        /// </summary>
        public static bool IsVC2022x86Installed()
        {
            string v86 = GetVCRuntimeVersion(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "SysWOW64", "vcruntime140.dll")
            );
            Common.Logs.WriteLogFile.LogDebug($"Version x86: {v86}, {IsVersionVC2022OrNewer(v86)}");
            return IsVersionVC2022OrNewer(v86);
        }

        /// <summary>
        /// Run installer if needed (checks system-wide paths)
        /// </summary>
        public static void InstallVcRedistIfMissing()
        {
            // The check and the prompt run synchronously on the UI thread, and installers start
            // only after the user confirms the message box.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var checkVCRedis = CheckVCRedisMissing();

                if (checkVCRedis != VCRedistInstallMode.None)
                {
                    // ShowMessageBox returns true only when the message box closes with a true
                    // result.
                    if (Utilities.ShowMessageBox(new MessageBoxView(Resources.UpdateVCRestributableMessage, string.Empty, Constants.MessageLayoutType.OKLayout)))
                    {
                        RunVCRedistInstaller(checkVCRedis);
                    }
                }
            });
        }

        /// <summary>
        /// CheckVCRedisMissing
        /// </summary>
        /// <returns></returns>
        public static VCRedistInstallMode CheckVCRedisMissing()
        {
            // Both runtimes are checked first. In a 64-bit process all four combinations are
            // handled; in a 32-bit process only the x86 runtime matters.
            var x64Installed = IsVC2022x64Installed();
            var x86Installed = IsVC2022x86Installed();
            if (IsOperatingSystem64Bit())
            {
                if (!x64Installed && !x86Installed)
                    return VCRedistInstallMode.Both;
                else if (!x64Installed && x86Installed)
                    return VCRedistInstallMode.x64;
                else if (x64Installed && !x86Installed)
                    return VCRedistInstallMode.x86;
            }
            else
            {
                // A 32-bit process needs only the x86 runtime, so a missing x64 runtime is not
                // reported.
                if (!x86Installed)
                    return VCRedistInstallMode.x86;
            }
            // None means nothing needs installing, so InstallVcRedistIfMissing shows no prompt.
            return VCRedistInstallMode.None;
        }

        /// <summary>
        /// RunVCRedistInstaller
        /// </summary>
        /// <param name="checkVCRedis"></param>
        public static void RunVCRedistInstaller(VCRedistInstallMode checkVCRedis)
        {
            // x64 runs before x86 when both are needed; each installer is taken from Libs\VCRedist
            // next to this assembly.
            if (checkVCRedis.Equals(VCRedistInstallMode.x64) || checkVCRedis.Equals(VCRedistInstallMode.Both))
            {
                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Libs\\VCRedist\\VC_redist.x64.exe");
                processInfo.Arguments = ""; //Arguments to pass to the executable
                processInfo.Verb = "runas"; //Ensure administrator privileges
                try
                {
                    // WaitForExit blocks until the installer ends. A refused elevation prompt or a
                    // missing file throws and is logged, and the next installer is still tried.
                    Process.Start(processInfo)?.WaitForExit(); //Start
                }
                catch (Exception ex)
                {
                    WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                }
            }
            if (checkVCRedis.Equals(VCRedistInstallMode.x86) || checkVCRedis.Equals(VCRedistInstallMode.Both))
            {
                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Libs\\VCRedist\\vc_redist.x86.exe");
                processInfo.Arguments = ""; //Arguments to pass to the executable
                processInfo.Verb = "runas"; //Ensure administrator privileges
                try
                {
                    Process.Start(processInfo)?.WaitForExit(); //Start
                }
                catch (Exception ex)
                {
                    WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Adds the local zone's standard offset, then one more hour if the shifted time falls in
        /// local daylight saving: in a zone with a base offset of +9 h, 00:00 UTC becomes 09:00.
        /// </summary>
        public static DateTime ConvertUTCTimeToLocalTime(DateTime dateConvert)
        {
            dateConvert = dateConvert.AddMinutes(TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes);
            if (TimeZoneInfo.Local.IsDaylightSavingTime(dateConvert))
            {
                dateConvert = dateConvert.AddHours(1);
            }
            return dateConvert;
        }
        /// <summary>
        /// FomatStringZeroWidthSpace
        /// </summary>
        /// <param name="textInput"></param>
        /// <returns></returns>
        public static string FomatStringZeroWidthSpace(string textInput)
        {
            // Null gives an empty string; otherwise every zero-width space U+200B is removed, and
            // other invisible characters stay.
            if(textInput == null)
            {
                return string.Empty;
            }
            return textInput.Replace("\u200B", ""); //Invisible text
        }
        /// <summary>
        /// Send DraroDex request to Third-S  Server
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="message"></param>
        /// <returns></returns>
        public static T CreateAndSendMessageTo3rdServer<T>(iAGMessage message)
        {
            // A fresh id is assigned so the reply can be matched, and the message is added to the
            // shared list before sending so UpdateProgressingMessage can find it.
            var guid = Guid.NewGuid();
            message.MessageId = guid;
            var result = default(T);
            DraroDexFactory.DraroDexMessage.Add(message);
            // A message that already carries a Response skips sending and waiting and is
            // deserialized right away.
            if (message.Response == null)
            {
                DraroDexFactory.SendRequestTo3rdServerCB(message);
                // SendRequestTo3rdServerCB hands the message to the callback. This thread then
                // blocks for up to about 30 seconds waiting for the reply, so a call from the UI
                // thread freezes the UI meanwhile.
                Utilities.WaitForReceiveRespone(message, 30);
            }

            // The message is looked up again by id in the shared list, and only a stored Response
            // counts as an answer.
            var messageWaiting = Utilities.GetProgressingMessage(guid);
            if (messageWaiting != null && messageWaiting.Response != null)
            {
                // The Response text is parsed as JSON into T with Json.NET; a reply that does not
                // fit T throws to the caller.
                result = JsonConvert.DeserializeObject<T>(messageWaiting.Response.ToString());

                // Only an answered message is removed. After a timeout it stays in the shared list
                // and default(T) is returned.
                DraroDexFactory.DraroDexMessage.Remove(message);

                message = null;
            }
            return result;
        }
        #endregion
    }
}
