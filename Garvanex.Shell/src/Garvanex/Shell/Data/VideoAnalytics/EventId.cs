using System.Collections.Generic;

namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Обязательный идентификатор события
/// </summary>
/// <remarks>
/// Используется в списке событий "персональных правил" детекторов.
/// Используется в преобразованиях событий и команд во встроенном скрипте на языке VBA.
/// </remarks>
internal class EventId
{
    /// <summary>
    /// Перечень доступных событий для правил детектора
    /// </summary>
    public static IList<EventId> Events { get; private set; } = new List<EventId>
    {
        new EventId
        {
            // Each id must match a string the detector recognises; EventRule.EventId refers to
            // these values. The list's static setter is private, so only this class can replace
            // the whole list.
            Id = "hasEnteredOrAppeared",
            Title = Properties.Resources.VideoAnalytics_Event_hasEnteredOrAppeared,
            ZoneType = ZoneType.Zone
        },
        new EventId
        {
            Id = "hasLeavedOrDisappeared",
            Title = Properties.Resources.VideoAnalytics_Event_hasLeavedOrDisappeared,
            ZoneType = ZoneType.Zone
        },
        new EventId
        {
            Id = "hasCrossedAB",
            Title = Properties.Resources.VideoAnalytics_Event_hasCrossedAB,
            ZoneType = ZoneType.Line
        },
        new EventId
        {
            Id = "hasCrossedBA",
            Title = Properties.Resources.VideoAnalytics_Event_hasCrossedBA,
            ZoneType = ZoneType.Line
        },
        new EventId
        {
            Id = "hasCrossed",
            Title = Properties.Resources.VideoAnalytics_Event_hasCrossed,
            ZoneType = ZoneType.Line
        }
    };

    /// <summary>
    /// Уникальный идентификатор конкретного события детектора
    /// например, hasEnteredOrAppeared
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Display name taken from resources, so it follows the UI language; the detector sees only Id.
    /// </summary>
    public string Title { get; private set; }

    /// <summary>
    /// Соотнесение правил с типом зоны. Правила, применимые только к "линии" только для линии (hasCrossed AB и т.п.)
    /// После переключения между типами зоны правила будут фильтроваться.
    /// Потеря данных НЕ будет, т.к. у каждой зоны свой набор правил, а фабрика ВА просто передает в детектор полный список правил.
    /// Неверно выставленные условия будут проигнорированы детектором.
    /// </summary>
    public ZoneType ZoneType { get; private set; }
}
