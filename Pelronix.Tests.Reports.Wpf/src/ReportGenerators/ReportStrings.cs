/*
 * Russian display texts for reports: labels for the normality and tendency levels, paired by name
 * with the brushes in ReportColors, and titles for the groups of scales.
 */
using System;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators
{
    static class ReportStrings
    {
        public static readonly String NormalityLow = "Ниже нормы";
        public static readonly String NormalityNormal = "Норма";
        public static readonly String NormalityHigh = "Выше нормы";

        public static readonly String TendentionLow = "Низкий уровень";
        public static readonly String TendentionNormal = "Признаки тенденции";
        public static readonly String TendentionMedium = "Признаки повышенной склонности";
        public static readonly String TendentionHigh = "Признаки высокой вероятности";

        /// <summary>
        /// Section titles for groups of scales, not level labels.
        /// </summary>
        public static readonly String BaseScales = "Основные шкалы";
        public static readonly String OptionalScales = "Дополнительные шкалы";
        public static readonly String EstimationScales = "Оценочные шкалы";
        public static readonly String ControlScales = "Контрольные шкалы";
    }
}
