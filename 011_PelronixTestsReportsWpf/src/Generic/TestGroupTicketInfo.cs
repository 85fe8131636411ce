using System;

namespace Pelronix.Tests.Reports.Wpf.Generic
{
    public class TestGroupTicketInfo
    {
        public string Title { get; set; } = "ТАЛОН ПСИХОФИЗИОЛОГИЧЕСКОГО ОБСЛЕДОВАНИЯ";
        public string Goal { get; set; } = "периодическое психофизиологическое обследование";
        public string FullName { get; set; } = "Бубулька Б.Б.";
        public string Profession { get; set; } = "Нажиматель педальки";
        public string Traffic { get; set; } = "Ползучие самокаты";
        public string AssignedGroup { get; set; } = "Нет";
        public string UserName { get; set; } = "Шлёп Нога Пяткова";
        public string FailedTests { get; set; }
        public string Conclusion { get; set; } = "продолжать заключать";
        public string Organization { get; set; } = "Общество зеленых мандаринов";

        public DateTime? ExaminationDate { get; set; }
        public DateTime? NextExamination { get; set; }
    }
}
