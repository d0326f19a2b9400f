using System;
using System.Runtime.InteropServices;

namespace CalraTo
{
    /// <summary>
    /// Методы для использования из CALC_CORE-XX_BASEAPPROXIMATION.dll
    /// </summary>
    [Guid("41958F15-EB85-49F0-BA24-C27B62BDEF9C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ICalcCore
    {
        /// <summary>
        /// Загружает данные. Во время загрузки вычисляет погрешности и приоритеты. Технический метод.
        /// </summary>
        /// <returns></returns>
        [DispId(1)]
        bool Load();

        /// <summary>
        /// Загружает данные. Отличается от Load проверкой и использованием file
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [DispId(2)]
        bool LoadFromFile(String path);

        /// <summary>
        /// Вычисляет вещественный выходной параметр по его номеру
        /// </summary>
        /// <param name="inParams">Входные входные парматеры. Количество входных параметров и их порядок должны определяться схемой обучения в результатах маппинга 
        /// (значение параметра "как" = "var")</param>
        /// <returns></returns>
        [DispId(3)]
        double Calculate(Int32 outParamIndex, params Double[] inParams);

        /// <summary>
        /// Вычисляет веществный вектор выходных параметров
        /// </summary>
        /// <param name="inParams">Входные входные парматеры. Количество входных параметров и их порядок должны определяться схемой обучения в результатах маппинга 
        /// (значение параметра "как" = "var")</param>
        /// <returns></returns>
        [DispId(4)]
        Double[] CalculateVector(params Double[] inParams);

        /// <summary>
        /// Вычисляет невещественный параметр по его номеру
        /// </summary>
        /// <param name="inParams"></param>
        /// <returns></returns>
        [DispId(5)]
        Double CalculateVar(Int32 outParamIndex, Object inParams);
    }
}
