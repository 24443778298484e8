using System.Collections.Generic;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;

namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Класс для сериализации в Yaml данных Configuration для видео детектора
/// </summary>
internal class VcaConfiguration
{
    /// <summary>
    /// Массив классов для детектирования
    /// <para>
    /// Если массив не задан, активируются все классы. Если значения в массиве равны null, игнорируются.
    /// </para>
    /// </summary>
    public Class[]? Classes { get; set; }

    /// <summary>
    /// Пороговое значение уровня достоверности объекта
    /// <para>
    /// Используется для фильтрации объектов, обнаруженных нейросетевым алгоритмом. Объекты,
    /// вероятность которых принадлежать определенному классу ниже этого порога, будут игнорироваться
    /// во всех аналитиках.
    /// </para>
    /// </summary>
    public int? ConfidenceThreshold { get; set; }

    /// <summary>
    /// Целочисленный интервал детализации детектирования события в миллисекундах
    /// </summary>
    public int? DetectionInterval { get; set; }

    /// <summary>
    /// Название детектора объекта
    /// </summary>
    public string? DetectorName { get; set; }

    /// <summary>
    /// Пары Ключ-Значение, сгенерированные виртуальной фабрикой
    /// <para>
    /// В терминах Yaml и документации детектора: Динамические параметры детектора
    /// </para>
    /// </summary>
    public object? DetectorOptions { get; set; }

    /// <summary>
    /// Период поиска объекта при потере отслеживания детектора
    /// </summary>
    public int? ObjectLossTimeout { get; set; }

    /// <summary>
    /// Пороговое значение сходства визуальных признаков объекта
    /// <para>
    /// Параметр используется для поиска объекта при потере в течение периода ObjectLossTimeout.
    /// </para>
    /// </summary>
    public int? ObjectSimilarityThreshold { get; set; }

    /// <summary>
    /// Пороговая величина скорости объекта для детектора
    /// </summary>
    public int? ObjectSpeedThreshold { get; set; }

    /// <summary>
    /// Указывает использовать ли в качестве входных данных видео со вторичного потока (субпотока)
    /// </summary>
    /// <value>
    /// Значение по умолчанию - false
    /// </value>
    public bool? UseSubstream { get; set; }

    /// <summary>
    /// Конфигурация счетчиков
    /// </summary>
    public ZoneCounterConfig? ZoneCounterConfig { get; set; }

#region FAC_NEW

    /// <summary>
    /// Максимальная высота объекта в пикселях
    /// </summary>
    public int? MaxObjectHeight { get; set; }

    /// <summary>
    /// Максимальная ширина объекта в пикселях
    /// </summary>
    public int? MaxObjectWidth { get; set; }

    /// <summary>
    /// Holds state for the UI only: the maximum object frame and the colour are restored when the
    /// dialog is reopened.
    /// </summary>
    public UiCache? UiCache { get; set; }

#endregion FAC_NEW

    /// <summary>
    /// Вспомогательные поля UI всего детектора (info.json)
    /// </summary>
    public Dictionary<string, object>? Options { get; set; }

    /// <summary>
    /// Массив многоугольников
    /// </summary>
    public Roi[]? Roi { get; set; }
}

/// <summary>
/// Polygon in normalised coordinates, tagged with its shape type.
/// </summary>
internal class Roi
{
    /// <summary>
    /// Тип многоугольника
    /// </summary>
    public ShapeType ShapeType { get; set; }

    /// <summary>
    /// Массив точек на холсте (внутренний нормализованный)
    /// </summary>
    public Point[]? Points { get; set; }

    /// <summary>
    /// Follows the ShouldSerialize naming convention: ShapeType is written out only when it differs
    /// from the enum default, so a default shape is left out of the output.
    /// </summary>
    public bool ShouldSerializeShapeType()
    {
        return ShapeType != default;
    }
}

/// <summary>
/// Its fields are nullable, so a missing value stays null and is not replaced by a default.
/// </summary>
internal class UiCache
{
    /// <summary>
    /// Максимальный размер объекта (в баундбоксе)
    /// </summary>
    public Rectangle? MaxObjectRectangle { get; set; }

    /// <summary>
    /// Текущий выбранный цвет для компонента в target/info.json/options
    /// </summary>
    public int? ArgbColor { get; set; } = null;

    /// <summary>
    /// The colour is written only when it is set and differs from the overlay default colour
    /// compared as ARGB; the default is never stored, so a later change to that default will reach
    /// existing configurations.
    /// </summary>
    public bool ShouldSerializeArgbColor()
    {
        return ArgbColor.HasValue && ArgbColor != Garvanex.D2D.VideoOverlay.Roi.DefaultOverlayColor.ToColor().ToArgb();
    }
}
