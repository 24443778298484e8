using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Shell.Data.VideoAnalytics.ZoneCounters;

/// <summary>
/// Информация об Объекте (Счетчике)
/// <para>
/// объект конфигурации композиции детектора и выдаваемых им событий
/// </para>
/// </summary>
internal class ZoneCounters
{
    /// <summary>
    /// Информация об объектах (Счетчиках)
    /// </summary>
    public Zone[] Zones { get; set; } = default!;
}

/// <summary>
/// A counter object that groups its counters with the events it emits; Id links it to the parent
/// object.
/// </summary>
[UsedImplicitly]
internal class Zone
{
    /// <summary>
    /// Класс для детектирования
    /// </summary>
    public Counter[] Counters { get; set; } = default!;

    /// <summary>
    /// События, выдаваемые детектором
    /// </summary>
    public ZoneEvent[] Events { get; set; } = default!;

    /// <summary>
    /// Id объекта, с которым связан объект (для групп сырых событий)
    /// </summary>
    public string Id { get; set; } = default!;
}

/// <summary>
/// One counted class: ClassId and ClassName identify the detector class, while Id and Name identify
/// the object.
/// </summary>
[UsedImplicitly]
internal class Counter
{
    /// <summary>
    /// Id класса
    /// </summary>
    public string ClassId { get; set; } = default!;

    /// <summary>
    /// Имя класса
    /// </summary>
    public string ClassName { get; set; } = default!;

    /// <summary>
    /// Id объекта
    /// </summary>
    public string Id { get; set; } = default!;

    /// <summary>
    /// Имя Объекта
    /// </summary>
    public string Name { get; set; } = default!;
}

/// <summary>
/// RuleId must match EventRule.Id so the event can be tied back to its rule. Id is the only
/// nullable field here.
/// </summary>
[UsedImplicitly]
internal class ZoneEvent
{
    /// <summary>
    /// Количество пересечений зоны объектом/Длительность посещения зоны объектом
    /// </summary>
    public string? Id { get; set; } = default;

    /// <summary>
    /// Имя параметра
    /// </summary>
    public string Name { get; set; } = default!;

    /// <summary>
    /// Id правила детектора
    /// </summary>
    public string RuleId { get; set; } = default!;
}
