using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using Pelronix.Tests.Reports.Wpf.Controls.EysenckChart;

namespace Pelronix.Tests.Reports.Wpf.ReportGenerators.Questionnaires
{
  internal class Айзенк : QuestionnaireReportGenerator
  {
    public Айзенк()
    {
      TestType = TestType.Тест_Айзенка_EPQ;
    }

    protected override QuestionnaireMetadata CreateMetadata()
    {
      return new QuestionnaireMetadata
      {
        Max = new Dictionary<string, int>
        {
          [ScaleKeys.Психотизм] = 25,
          [ScaleKeys.Экстраверсия] = 25,
          [ScaleKeys.Нейротизм] = 25,
          [ScaleKeys.Искренность] = 25
        },
        NormalityLow = new Dictionary<string, int>
        {
          [ScaleKeys.Психотизм] = 5,
          [ScaleKeys.Экстраверсия] = 7,
          [ScaleKeys.Нейротизм] = 8,
          [ScaleKeys.Искренность] = 0
        },
        NormalityHigh = new Dictionary<string, int>
        {
          [ScaleKeys.Психотизм] = 12,
          [ScaleKeys.Экстраверсия] = 15,
          [ScaleKeys.Нейротизм] = 16,
          [ScaleKeys.Искренность] = 10
        }
      };
    }

    protected override IEnumerable<string> GetScaleKeys()
    {
      return GetScaleKeys<ScaleKeys>();
    }

    protected override IEnumerable<Block> CreateInterpretations(TestResults results)
    {
      yield return getEysenckChart(results);
      yield return getInterpretation(results);
      yield return getConclusion(results);
    }

    private Block getEysenckChart(TestResults results)
    {
      var e = results[ScaleKeys.Экстраверсия].Int;
      var n = results[ScaleKeys.Нейротизм].Int;

      var model = new ChartDataModel();

      model.Points.Add(e, n);
      fillTresholdes(model.Tresholds);

      var resource = Resources.Value[ResourceKeys.EysenckChartSection] as Section;
      resource.DataContext = model;
      return resource;
    }


    private Block getConclusion(TestResults results)
    {
      var p = results[ScaleKeys.Психотизм].Int;

      // 1 - 13 и более баллов по шкале Р.
      var type = p >= 13 ? 1 : 2;
      var key = string.Format("Conclusion-{0}", type);
      return Resources.Value[key] as Section;
    }

    private Block getInterpretation(TestResults results)
    {
      var type = getInterpretationIndex(results);
      var key = string.Format("Interpretation-{0}", type);
      return Resources.Value[key] as Section;
    }

    private void fillTresholdes(EysenckTresholdAreasCollection tresholds)
    {
      var fleg = new Color
      {
        A = 128,
        R = 140,
        G = 159,
        B = 106,
      };
      tresholds.Add(new EysenckTresholdArea("Флегматик", new SolidColorBrush(fleg), 0, 8, 8, 8));

      var san = new Color
      {
        A = 128,
        R = 255,
        G = 0,
        B = 0,
      };

      tresholds.Add(new EysenckTresholdArea("Сангвиник", new SolidColorBrush(san), 17, 8, 9, 8));

      var melan = new Color
      {
        A = 128,
        R = 0,
        G = 191,
        B = 255,
      };

      tresholds.Add(new EysenckTresholdArea("Меланхолик", new SolidColorBrush(melan), 0, 26, 8, 9));

      var chol = new Color
      {
        A = 128,
        R = 255,
        G = 255,
        B = 0,
      };
      tresholds.Add(new EysenckTresholdArea("Холерик", new SolidColorBrush(chol), 17, 26, 9, 9));
    }

    private int getInterpretationIndex(TestResults results)
    {
      var e = results[ScaleKeys.Экстраверсия].Int;
      var n = results[ScaleKeys.Нейротизм].Int;

      // 1 – это сангвиники. На приведенной схеме – это тип между 17 и 23 баллами по шкале Е и 16 и более по шкале N. Их называют крайними сангвиниками.
      if (e > 16 && e < 23 && n > 16) return 1;
      // 2 – это холерики. На схеме они расположены в правом верхнем углу. Они получают 23 и более баллов по шкале Е и 16 и более баллов по шкале N.
      if (e >= 23 && n > 16) return 2;
      // 3 – это крайние «флегматики», они попадают в поле между 17 и 23 баллами по шкале Е и от 0 до 7 баллов по шкале N.
      if (e > 16 && n < 8) return 3;
      // 4 – это обычные «флегматики», они помещаются в поле между 17 и 23 баллами по шкале Е и между 8 и 16 баллами по шкале N.
      if (e > 16 && n >= 8 && n <= 16) return 4;
      // 5 – это крайние «меланхолики», они попадают в поле между 0 и 7 баллами по шкале Е и между 0 и 7 баллами по шкале N.
      if (e < 8 && n < 8) return 5;
      // 6 – это «сангвиники», они помещаются в поле между 0 и 7 баллами по шкале Е и между 17 и 23 баллами по шкале N.
      if (e < 8 && n > 16 && n < 23) return 6;
      // 7 – это крайние «холерики», они расположены между 0 и 7 баллами по шкале Е и 23 и более по шкале N.
      if (e < 8 && n >= 23) return 7;
      // 8 – это «меланхолики», они помещаются в поле между 0 и 7 баллами по шкале Е и между 8 и 16 по шкале N.
      if (e < 8 && n >= 8 && n <= 16) return 8;
      // 9 – это обычные «сангвиники», они попадают в поле между 8 и 16 баллами по шкале Е и 16 и более по шкале N.
      if (e >= 8 && e <= 16 && n > 16) return 9;
      // 10 – это обычные «меланхолики», они помещаются в поле между 8 и 16 баллами по шкале Е и 0 и 7 по шкале N.
      if (e >= 8 && e <= 16 && n < 8) return 10;
      // 11 – это средние люди, они расположены в поле между 8 и 16 баллами по шкале Е и 8 и 16 баллами по шкале N.
      if (e >= 8 && e <= 16 && n >= 8 && n <= 16) return 11;

      return 0;
    }

    private class ScaleKeys
    {
      public static readonly string Психотизм = "Психотизм";
      public static readonly string Экстраверсия = "Экстраверсия/Интроверсия";
      public static readonly string Нейротизм = "Нейротизм";
      public static readonly string Искренность = "Искренность";
    }

    private class ResourceKeys
    {
      public static readonly string EysenckChartSection = "EysenckChartSection";
    }

    private class ChartDataModel
    {
      public EysenckDataPointsCollection Points { get; set; } = new EysenckDataPointsCollection();

      public EysenckTresholdAreasCollection Tresholds { get; set; } = new EysenckTresholdAreasCollection();
    }
  }
}
