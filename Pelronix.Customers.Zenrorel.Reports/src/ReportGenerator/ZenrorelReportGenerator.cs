/*
 * Decides whether a test group's results can be reported and builds a WPF FlowDocument for them.
 * CreateReport checks the group key first, then assembles a ZenrorelReportInfo. To do that it
 * validates the results against the testee and derives a default goal from the key. It derives a
 * default conclusion from the validator or the IOL coefficient, and a stored report message of the
 * matching type replaces either default. Keys with the G, 272 or 957 prefix use the ticket layout
 * for brief reports and the full layout otherwise, while the five named keys always use the
 * generic layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Pelronix.Data;
using Pelronix.Data.Repositories;
using Pelronix.Data.Validation.Zenrorel;
using Pelronix.Customers.Zenrorel.Reports.ViewModels;
using Pelronix.Data.Entities.Zenrorel;
using Pelronix.Data.Entities;
using Pelronix.Tests.Reports.Wpf;

namespace Pelronix.Customers.Zenrorel.Reports.ReportGenerator
{
    public class ZenrorelReportGenerator : ITestsGroupReportGenerator
    {
        private readonly ZenrorelTicketGenerator _ticketGenerator;
        private readonly ZenrorelPfoGenerator _pfoGenerator;
        private readonly ZenrorelGenericGenerator _genericGenerator;

        /// <summary>
        /// Read on every CreateReport call, so a change to ReportType affects the next report
        /// without rebuilding this generator.
        /// </summary>
        private readonly ReportSettingsViewModel _reportSettings;
        private readonly PvkValidator _validator;

        private readonly IReportMessagesRepository _reportMessagesRepository;

        public ZenrorelReportGenerator(ITestingTreeFactory testingTreeFactory, ReportSettingsViewModel reportSettings,
            IReportMessagesRepository reportMessagesRepository)
        {
            // All three layout generators and the validator share the constructor's testing tree
            // factory and are reused for every report.
            _validator = new PvkValidator(testingTreeFactory);
            _ticketGenerator = new ZenrorelTicketGenerator(testingTreeFactory);
            _pfoGenerator = new ZenrorelPfoGenerator(testingTreeFactory);
            _genericGenerator = new ZenrorelGenericGenerator(testingTreeFactory);
            _reportMessagesRepository = reportMessagesRepository;

            _reportSettings = reportSettings;
        }

        private static readonly string DynControlKey = "DynControl";
        private static readonly string ExtControlKey = "ExtControl";
        private static readonly string AdditionalKey = "Additional";
        private static readonly string RecreationKey = "Recreation";
        private static readonly string IOLKey = "IOL";

        /// <summary>
        /// Prefix checks are case-sensitive and accept any key beginning with G, 272 or 957, for
        /// example G12 or 2721, while the named keys must match exactly.
        /// </summary>
        public bool CanGenerate(TestGroupResults results)
        {
            return results.GroupKey.StartsWith("G") || results.GroupKey.StartsWith("272") || results.GroupKey.StartsWith("957") ||
                results.GroupKey == DynControlKey || results.GroupKey == ExtControlKey || 
                results.GroupKey == AdditionalKey || results.GroupKey == RecreationKey ||
                results.GroupKey == IOLKey;
        }

        public FlowDocument CreateReport(ReportInfo headerInfo, TestGroupResults results)
        {
            // An unsupported group yields null instead of an exception, so callers must handle a
            // missing document.
            if (!CanGenerate(results)) return null;
            ZenrorelReportInfo reportInfo = createReportInfo(headerInfo, results);
            // This repeats the prefix test from CanGenerate, so only the five named keys reach the
            // generic layout.
            if (results.GroupKey.StartsWith("G") || results.GroupKey.StartsWith("272") || results.GroupKey.StartsWith("957"))
            {
                if (_reportSettings.ReportType == ReportType.Brief)
                    return _ticketGenerator.CreateReport(reportInfo);
                return _pfoGenerator.CreateReport(reportInfo);
            }
            return _genericGenerator.CreateReport(reportInfo);
        }

        private ZenrorelReportInfo createReportInfo(ReportInfo headerInfo, TestGroupResults results)
        {
            // The cast uses as, so a testee entity of another type reaches the validator as null.
            var testee = headerInfo.Testee.Entitie as ZenrorelTestee;
            var validationResults = _validator.Validate(results, testee);
            var defaultGoal = getDefaultGoal(results);
            // The null-conditional lets a null validation result fall through to the IOL or
            // fallback text.
            var defaultConclusion = getDefaultConclusion(validationResults?.Conclusion, results);
            // Stored messages are looked up by group id, while the defaults depend on the group
            // key.
            IEnumerable<ReportMessage> messages = _reportMessagesRepository.GetMessages(results.GroupId);
            return new ZenrorelReportInfo
            {
                Header = headerInfo,
                ValidationResults = validationResults,
                TestGroup = results,
                Goal = getReportMessage(messages, defaultGoal, ReportMessageType.Goal),
                Conclusion = getReportMessage(messages, defaultConclusion, ReportMessageType.Conclusion)
            };
        }

        private string getDefaultGoal(TestGroupResults results)
        {
            string result = "периодическое психофизиологическое обследование";
            // The checks are independent, but the keys are distinct, so at most one overrides the
            // default and prefixed keys keep it.
            if (results.GroupKey == DynControlKey) result = "динамический контроль";
            if (results.GroupKey == ExtControlKey) result = "расширенное обследование";
            if (results.GroupKey == AdditionalKey) result = "дополнительные методики";
            if (results.GroupKey == RecreationKey) result = "восстановительные мероприятия";
            if (results.GroupKey == IOLKey) result = "исследование индивидуальных особенностей личности (ИОЛ)";
            return result;
        }

        private string getDefaultConclusion(string defaultConclusion, TestGroupResults results)
        {
            string result = defaultConclusion;
            // For the IOL group the computed coefficient always replaces any validator conclusion.
            if (results.GroupKey == IOLKey)
            {
                double? value = IOL.Calculate(results);
                if (value == null) result = "нет оценки профессиональной надежности";
                else
                {
                    result = IOL.IsNorma(value.Value) ? "благоприятный прогноз профессиональной надёжности" : "неблагоприятный прогноз профессиональной надёжности";
                    // One decimal in the current culture, so 4.27 appears as 4.3 or 4,3.
                    result += $" (КН = {value.Value.ToString("f1")})";
                }
            }
            // Covers both a null and an empty validator conclusion for non-IOL groups.
            if (string.IsNullOrEmpty(result)) result = "обследование завершено";
            return result;
        }

        /// <summary>
        /// Takes the first message of the requested type in repository order, and a match with
        /// empty Text still wins over the default.
        /// </summary>
        private string getReportMessage(IEnumerable<ReportMessage>? messages, string defaultValue, ReportMessageType messageType)
        {
            if (messages == null) return defaultValue;
            ReportMessage? message = messages.FirstOrDefault(m => m.MessageType == messageType);
            if (message == null) return defaultValue;
            return message.Text;
        }
    }
}
