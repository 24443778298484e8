namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// "Персональное правило" для детектора.
/// Правило состоит из пары элементов (события и действия).
/// Перед вызовом детектора, ВА выбирает только правила соответствующие конкретному детектору (список по ZoneId самого события).
/// </summary>
internal class EventRule
{
    /// <summary>
    /// Массив имен классов для обнаружения объектов
    /// Например, {"person", "car", "bus"}
    /// </summary>
    /// <remarks>
    /// В отличии от счетчиков, здесь задается действие детектирования объектов.
    /// Может быть ,например, обнаружен только person, а в счетчике заданы четыре класса “person”, “car” и т.д.
    /// </remarks>
    public string[] Classes { get; set; }

    /// <summary>
    /// Уникальный идентификатор конкретного события детектора
    /// например, hasEnteredOrAppeared
    /// </summary>
    public string EventId { get; set; }

    /// <summary>
    /// Уникальный идентификатор персонального правила
    /// GUID
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Пользовательское имя правила
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Идентификатор зоны, генерируемый UI
    /// </summary>
    public string ZoneId { get; set; }
}
