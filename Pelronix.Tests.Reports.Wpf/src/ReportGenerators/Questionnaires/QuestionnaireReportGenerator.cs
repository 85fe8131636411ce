/*
 * Base class for questionnaire report generators. Subclasses supply a QuestionnaireMetadata and
 * the scale keys, and CreateReport builds a FlowDocument from a header template, a bar chart,
 * per-scale interpretation blocks and a footer. The metadata and the split of keys into main and
 * sub scales are built on the first CreateReport call and then reused by that instance. Each
 * interpretation block is taken from Resources, first under "scale - range tag" and then under the
 * plain scale key, and its DataContext is set to the range name and score text.
 */
using System.Reflection;
using System.Windows.Documents;
using Pelronix.Tests.Reports.Wpf.Controls.BarChartDataGrid;
using Pelronix.Tests.Reports.Wpf.ViewModels;
using Pelronix.Tests.Reports.Wpf.Views;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires;

internal abstract class QuestionnaireReportGenerator : TestReportGenerator
{
    /// <summary>
    /// Null until the first CreateReport; FillBarChart, CreateInterpretations and
    /// LoadInterpretationBlock read these, so they work only after that initialization.
    /// </summary>
    protected QuestionnaireMetadata Metadata = null!;
    private string[] _mainScaleKeys = null!;
    private string[] _subScaleKeys = null!;
    protected ReportInfo CurrentReportInfo = null!;
    private static readonly List<Block> EmptyInterpretations = new();

    public QuestionnaireReportGenerator()
        : base(string.Empty)
    {
    }
    protected abstract QuestionnaireMetadata CreateMetadata();
    protected abstract IEnumerable<string> GetScaleKeys();
    /// <summary>
    /// Metadata and the key arrays must be ready before FillBarChart and CreateInterpretations run,
    /// which is why initialization comes first.
    /// </summary>
    public override FlowDocument CreateReport(ReportInfo reportInfo, TestResults results)
    {
        CurrentReportInfo = reportInfo;
        var viewModel = new QuestionnaireReportTemplateViewModel
        {
            Title = GetTestName(results.Test),
            TestDate = results.BeginTime,
            UserName = reportInfo.UserName,
            OrganizationTitle = reportInfo.OrganizationTitle,
        };
        if (Metadata == null)
        {
            Metadata = CreateMetadata();
            IEnumerable<string> scaleKeys = GetScaleKeys();
            // Keys keep the order GetScaleKeys yields; a key is a sub scale only if it is in
            // Metadata.SubScales.
            _mainScaleKeys = scaleKeys.Where(k => Metadata.IsMainScale(k)).ToArray();
            _subScaleKeys = scaleKeys.Where(k => Metadata.IsSubScale(k)).ToArray();
        }

        viewModel.TesteeInfo.SetInfo(reportInfo);

        FillBarChart(results, viewModel.BarChartData);
        // The chart is hidden when an override adds nothing, as with the generators whose
        // FillBarChart is empty.
        viewModel.IsBarChartVisible = viewModel.BarChartData.Items.Count > 0;
        var header = CreateHeader(new QuestionnaireReportTemplate());
        var interpretations = CreateInterpretations(results).ToArray();
        var footer = CreateFooter(new GenericReportFooterView());
        // Runs after the chart and interpretations are built, as a hook for subclasses to adjust
        // header data.
        UpdateHeaderViewModel(viewModel);
        return CreateDocument(viewModel, header.Append(interpretations).Append(footer));
    }

    /// <summary>
    /// A separator is added only for a group that has keys, so a questionnaire without SubScales
    /// shows just the base heading.
    /// </summary>
    protected virtual void FillBarChart(TestResults results, BarChartDataGridDataCollection chartData)
    {
        if (_mainScaleKeys.Length > 0)
        {
            chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.BaseScales));
            foreach (string key in _mainScaleKeys)
            {
                AddBarChartScale(key, results, chartData);
            }
        }

        if (_subScaleKeys.Length > 0)
        {
            chartData.AddData(BarChartScalesFactory.CreateSeparator(ReportStrings.OptionalScales));
            foreach (string key in _subScaleKeys)
            {
                AddBarChartScale(key, results, chartData);
            }
        }
    }

    protected virtual IEnumerable<Block> CreateInterpretations(TestResults results)
    {
        List<Block> interpretations = new();

        // Main scales come first, then sub scales, each in GetScaleKeys order.
        foreach (string key in _mainScaleKeys.Concat(_subScaleKeys))
        {
            AddInterpretationBlock(key, results, interpretations);
        }
        return interpretations;
    }

    protected virtual void UpdateHeaderViewModel(QuestionnaireReportTemplateViewModel viewModel)
    {
    }

    protected void AddBarChartScale(string key, TestResults results, BarChartDataGridDataCollection chartData)
    {
        chartData.AddData(BarChartScalesFactory.Create(results[key], Metadata));
    }

    protected void AddInterpretationBlock(string commonKey, TestResults data, List<Block> blocks)
    {
        blocks.Add(LoadInterpretationBlock(commonKey, data));
    }

    /// <summary>
    /// Traced for a score of 14 with Max 30, low 13 and high 16: the mark is "(14/30)" and the
    /// range tag is NormalityNormal, so the resource key tried first is the scale key plus " - "
    /// and that tag. The normality text is the tag's alias plus " (14/30)". When neither resource
    /// key exists, the method returns null.
    /// </summary>
    protected Block? LoadInterpretationBlock(string commonKey, TestResults data)
    {
        TestResultValue scaleValue = data[commonKey];
        string resultValueMark = Metadata.FormatValue(scaleValue);
        string key = commonKey;
        string normality = resultValueMark;

        if (Metadata.NormalityLow.ContainsKey(commonKey))
        {
            string normalityMark = Metadata.GetNormalityRang(scaleValue);
            string keyWithNormality = commonKey + " - " + normalityMark;
            normality = Metadata.GetNormalityName(normalityMark) + " " + resultValueMark;
            key = Resources.Value.Contains(keyWithNormality) ? keyWithNormality : commonKey;
        }

        Block? interpretation = null;

        if (Resources.Value.Contains(key))
        {
            interpretation = Resources.Value[key] as Block;
            interpretation!.DataContext = normality;
        }
        return interpretation;
    }

    /// <summary>
    /// Yields the value of each public static field of T cast to string; a non-string field yields
    /// null. GetFields does not promise any order.
    /// </summary>
    protected static IEnumerable<string> GetScaleKeys<T>()
        where T : class
    {
        FieldInfo[] keysFields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static);
        foreach (FieldInfo field in keysFields)
        {
            yield return (field.GetValue(null) as string)!;
        }
    }

}
