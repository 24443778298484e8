/*
 * Sets up native DLL loading for the plugin and keeps the handles it loads. The calls need this
 * order. First, ConfigureCustomDllSearchPath limits the process search to the default set plus two
 * plugin folders, Cod\Libs and Libs. Then LoadVCRuntimeDlls loads from Cod\Libs, and finally
 * LoadOnnxRuntime loads from Libs. Each setup method logs any exception through
 * Utilities.WriteLogException and returns false instead of throwing. FreeAll releases what was
 * loaded, onnxruntime.dll first.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Common.Helper;

internal static class OnnxRuntimeLoader
{
    /// <summary>
    /// Cookies returned by AddDllDirectory for the two plugin folders; they stay zero until the
    /// matching AddDllDirectory call succeeds.
    /// </summary>
    private static IntPtr _dllDirHandle = IntPtr.Zero;
    private static IntPtr _dllMainDirHandle = IntPtr.Zero;
    /// <summary>
    /// VC runtime handles in load order, released by FreeAll.
    /// </summary>
    private static List<IntPtr> _loadedRuntimeHandles = new List<IntPtr>();
    private static IntPtr _loadedOnnxRuntimeHandle = IntPtr.Zero;

    [DllImport("KERNEL32.DLL", SetLastError = true)]
    private static extern bool SetDefaultDllDirectories(uint dwDirectoryFlags);

    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool SetDllDirectory(string lpPathName);

    [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern IntPtr AddDllDirectory(string NewDirectory);

    [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern IntPtr LoadLibrary(string lpFileName);

    [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool FreeLibrary(IntPtr hModule);
    
    /// <summary>
    /// Passed together to SetDefaultDllDirectories so that folders added with AddDllDirectory are
    /// searched alongside the default locations for later loads.
    /// </summary>
    const uint LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000;
    const uint LOAD_LIBRARY_SEARCH_USER_DIRS = 0x00000400;

    /// <summary>
    /// Khởi tạo DLL search path ... giúp các dll trong thư mục plugin có search path đầy đủ (không bị thiếu dll phụ thuộc)
    /// API này CHỈ gọi được 1 lần trong toàn bộ tiến trình.
    /// </summary>
    public static bool ConfigureCustomDllSearchPath(string pluginFolder)
    {
        try
        {
            // SetLastError = true on the imports lets Marshal.GetLastWin32Error report the failing
            // call's error code in the logged message.
            if (!SetDefaultDllDirectories(LOAD_LIBRARY_SEARCH_DEFAULT_DIRS | LOAD_LIBRARY_SEARCH_USER_DIRS))
            {
                throw new Exception("SetDefaultDllDirectories failed. Error: " + Marshal.GetLastWin32Error());
            }

            // Two directories are added: Cod\Libs, which holds the VC runtime files, and Libs,
            // which holds onnxruntime.dll. If either fails, the whole method returns false, though
            // a directory added before the failure stays added.
            _dllDirHandle = AddDllDirectory(Path.Combine(pluginFolder, "Cod\\Libs"));
            if (_dllDirHandle == IntPtr.Zero)
            {
                throw new Exception("AddDllDirectory failed. Error: " + Marshal.GetLastWin32Error());
            }
            
            _dllMainDirHandle = AddDllDirectory(Path.Combine(pluginFolder, "Libs"));
            if (_dllMainDirHandle == IntPtr.Zero)
            {
                throw new Exception("AddDllDirectory failed. Error: " + Marshal.GetLastWin32Error());
            }
            return true;
        }
        catch (Exception ex)
        {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            return false;
        }
    }

    // Bắt buộc phải bắn đúng nhóm file VC runtime này mới load được thư viện onnxruntime.dll
    // Chỉ làm 1 lần ngay khi ConfigureCustomDllSearchPath thành công
    public static bool LoadVCRuntimeDlls(string pluginFolder)
    {
        try
        {
            string vcRuntimeDir = Path.Combine(pluginFolder, "Cod\\Libs");

            string[] vcDlls = new string[]
            {
                "vcruntime140.dll",
                "vcruntime140_1.dll",
                "msvcp140.dll",
            };

            // The DLLs load in the listed order. The first failure stops the loop, and handles
            // already loaded stay in _loadedRuntimeHandles for FreeAll.
            foreach (var dllName in vcDlls)
            {
                string fullPath = Path.Combine(vcRuntimeDir, dllName);

                IntPtr hModule = LoadLibrary(fullPath);
                if (hModule == IntPtr.Zero)
                {
                    int err = Marshal.GetLastWin32Error();
                    throw new Exception($"Failed to load {dllName} from {fullPath}, error {err}");
                }

                _loadedRuntimeHandles.Add(hModule);
            }

            return true;
        }
        catch (Exception ex)
        {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            return false;
        }
    }
    
    public static bool LoadOnnxRuntime(string pluginFolder)
    {
        try
        {
            string onnxRuntimeFullPath = Path.Combine(pluginFolder, "Libs", "onnxruntime.dll");

            // Loaded by full path. The DLLs it depends on are looked up through the search
            // directories set by ConfigureCustomDllSearchPath, or matched to the VC runtime
            // modules already loaded.
            IntPtr hModule = LoadLibrary(onnxRuntimeFullPath);
            if (hModule == IntPtr.Zero)
            {
                int err = Marshal.GetLastWin32Error();
                throw new Exception($"Failed to load onnxruntime.dll from {onnxRuntimeFullPath}, error {err}");
            }

            // Only this latest handle is kept, so FreeAll releases a single onnxruntime load.
            _loadedOnnxRuntimeHandle = hModule;

            return true;
        }
        catch (Exception ex)
        {
            Utilities.WriteLogException(ex.Message, MethodBase.GetCurrentMethod().Name);
            return false;
        }
    }

    public static void FreeAll()
    {
        if (_loadedOnnxRuntimeHandle != IntPtr.Zero)
        {
            // onnxruntime.dll is released before the VC runtime DLLs it depends on.
            FreeLibrary(_loadedOnnxRuntimeHandle);
            _loadedOnnxRuntimeHandle = IntPtr.Zero;
        }

        foreach (var h in _loadedRuntimeHandles)
        {
            FreeLibrary(h);
        }
        // Clearing the list means a second FreeAll call frees none of these handles again.
        _loadedRuntimeHandles.Clear();
    }

}
