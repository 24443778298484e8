using System;

namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Системные требования для запуска детектора
/// </summary>
[Flags]
internal enum DetectorRequirements
{
    /// <summary>
    /// Центральный процессор должен иметь набор инструкций AVX
    /// </summary>
    Avx = 1 << 0,

    /// <summary>
    /// Детектор должен быть собран для 64-битного процессора
    /// </summary>
    X64 = 1 << 1
}
