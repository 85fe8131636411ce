/*
 * Data for one ticket: text fields and two optional dates that TestGroupTicketGenerator passes to
 * BindDataContext. Title, Goal and AssignedGroup start with non-empty default text; the other
 * properties start null.
 */
using System;

namespace Pelronix.Tests.Reports.Wpf.Generic
{
    public class TestGroupTicketInfo
    {
        public string Title { get; set; } = "ТАЛОН ПСИХОФИЗИОЛОГИЧЕСКОГО ОБСЛЕДОВАНИЯ";
        public string Goal { get; set; } = "периодическое психофизиологическое обследование";
        public string FullName { get; set; }
        public string Profession { get; set; }
        public string Traffic { get; set; }
        public string AssignedGroup { get; set; } = "Нет";
        public string UserName { get; set; }
        public string FailedTests { get; set; }
        public string Conclusion { get; set; }
        public string Organization { get; set; }

        public DateTime? ExaminationDate { get; set; }
        public DateTime? NextExamination { get; set; }
    }
}
