/*
 * Supplies the compatibility-survey report for its fixed TestType by handing every CreateReport
 * call to a generator that ReportGeneratorFactory builds once. The nested TesteeNameFactory is
 * that generator's only link to the data: it resolves each testee id through the repository, so
 * the shared report code can print names without depending on the repository.
 */
using System.Windows.Documents;
using Pelronix.Data.Repositories;
using Pelronix.Tests;
using Pelronix.Tests.Reports.Wpf;
using Pelronix.Tests.Reports.Wpf.ReportGenerators.Compatibility;

namespace Pelronix.Customers.Zenrorel.Compatibility
{
    public class CompatibilityReportGenerator : ITestReportGenerator
    {
        private ITestReportGenerator _reportGenerator;

        public CompatibilityReportGenerator(ITesteesRepository testeesRepository)
        {
            var factory = new TesteeNameFactory(testeesRepository);

            _reportGenerator = ReportGeneratorFactory.Create(factory);
        }

        public TestType TestType => TestType.Опрос_совместимости;

        public FlowDocument CreateReport(ReportInfo headerInfo, TestResults results)
        {
            return _reportGenerator.CreateReport(headerInfo, results);
        }

        public class TesteeNameFactory : ITesteeNameFactory
        {
            private ITesteesRepository _testeesRepository;

            public TesteeNameFactory(ITesteesRepository testeesRepository)
            {
                _testeesRepository = testeesRepository;
            }

            public string GetName(int testeeId)
            {
                var testee = _testeesRepository.GetById(testeeId);

                if (testee == null)
                {
                    // A missing testee does not stop the report: id 17 prints as "Не найден 17" in
                    // place of the name.
                    return $"Не найден {testeeId}";
                }

                return testee.FullName;
            }
        }
    }
}
