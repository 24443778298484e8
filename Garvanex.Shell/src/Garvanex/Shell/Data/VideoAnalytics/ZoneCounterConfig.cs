using System.Collections.Generic;

namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Конфигурация счетчиков
/// </summary>
internal class ZoneCounterConfig
{
    /// <summary>
    /// Массив "персональных правил" счетчика
    /// <para>
    /// Избавились от дополнительной вложенности EventRules.rules.
    /// </para>
    /// </summary>
    public List<EventRule>? EventRules { get; set; }

    /// <summary>
    /// Массив областей на изображении, для каждой из которых можно настроить свои действия.
    /// <para>
    /// Конфигурация для обучения
    /// </para>
    /// </summary>
    public List<Zone>? Zones { get; set; }
}
