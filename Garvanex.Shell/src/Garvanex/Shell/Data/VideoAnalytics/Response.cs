namespace Garvanex.Shell.Data.VideoAnalytics;

/// <summary>
/// Ответ о выбранной конфигурации видео детектора
/// </summary>
internal class Response
{
    /// <summary>
    /// Конфигурация на чтение и редактирование в UI
    /// </summary>
    public DetectorOptions[]? DetectorOptions { get; set; }

    /// <summary>
    /// Код результата операции
    /// </summary>
    /// <remarks>
    /// 0 - успешный ответ
    /// 1 - область не определена
    /// 2 - неизвестный формат ответа
    /// 3 - внутренняя ошибка
    /// </remarks>
    public int Result { get; set; }

    /// <summary>
    /// Детализированное описание ошибки
    /// </summary>
    public string? Message { get; set; }
}
