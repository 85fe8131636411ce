/*
 * Shows the reports of one testee: ShowReports loads the testee's stored test groups and results
 * into the reports tree. Each selection in the tree (and UpdateReport) hands the browser a factory
 * for the selected test's or group's document, headed by the signed-in user, the organization and
 * the testee.
 */
using System;
using System.ComponentModel;
using System.Linq;

using Pelronix.Data;
using Pelronix.Data.Entities;
using Pelronix.Data.Repositories;
using Pelronix.Tests.Reports.Wpf;
using Pelronix.Wpf.Interactions;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Reports
{
  /// <summary>
  /// Контроллер отчётов
  /// </summary>
  public class ReportsController : IReportsController
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public ReportsController( UpdkRepositories dataRepositories,
      ReportsFactory reportsFactory,
      ITestingTreeFactory testingTreeFactory,
      IAuthorizationManager authorizationManager,
      IReportsTesteeInfo testeeInfo,
      IReportsTree reportsTree,
      IReportsBrowser reportsBrowser )
    {
      DataRepositories = dataRepositories;

      _reportsFactory = reportsFactory;
      _testingTreeFactory = testingTreeFactory;
      _authorizationManager = authorizationManager;
      _testeeInfo = testeeInfo;
      _reportsBrowser = reportsBrowser;

      _reportsTree = reportsTree;
      _reportsTree.PropertyChanged += onReportsTreePropertyChanged;
    }

    #endregion


    #region Свойства

    /// <summary>
    /// Хранилища данных
    /// </summary>
    public UpdkRepositories DataRepositories { get; set; }

    #endregion


    #region Методы

    /// <summary>
    /// Показывает отчёты испытуемого
    /// </summary>
    public void ShowReports( TesteeShortInfo testee )
    {
      _testeeInfo.SourceData = testee;

      try {
        var testsGroups = DataRepositories.Results.GetGroups(testee.Entitie.Id)
          .OrderByDescending(g => g.TestingDate)
          .Select(createTestGroupInfo)
          .ToArray();

        _reportsTree.SetTestingResults(testsGroups);
      }
      catch(Exception exc) {
        _reportsTree.SetTestingResults(Enumerable.Empty<TestGroupReportsInfo>());

        AppLog.Current.Error("ReportsController.ShowReports()");
        AppLog.Current.Error(exc.Message);
        InteractionService.Current.ShowErrorMessage("Не удалось загрузить результаты испытуемого");
      }

      UpdateReport();
    }

    /// <summary>
    /// Формирует заново отчёт выбранной группы или теста
    /// </summary>
    public void UpdateReport()
    {
      var selected = _reportsTree.SelectedResults;

      if(selected?.Group == null || _testeeInfo.SourceData == null) {
        _reportsBrowser.Clear();
        return;
      }

      var reportInfo = createReportInfo(_testeeInfo.SourceData);

      if(selected.Test != null) {
        var testResults = selected.Test.SourceEntitie.Data;

        _reportsBrowser.SetReportFactory(() => _reportsFactory.Tests.CreateReport(reportInfo, testResults));
        return;
      }

      var testGroup = selected.Group.SourceEntitie;
      var groupResults = new TestGroupResults {
        GroupId = testGroup.Id,
        GroupKey = testGroup.GroupKey,
        GroupTitle = selected.Group.Title,
        TestingDate = testGroup.TestingDate,
        TestResults = selected.Group.Tests.Select(t => t.SourceEntitie.Data).ToArray()
      };

      _reportsBrowser.SetReportFactory(() => _reportsFactory.TestsGroups.CreateReport(reportInfo, groupResults));
    }

    /// <summary>
    /// На изменение выбора в дереве отчётов
    /// </summary>
    private void onReportsTreePropertyChanged( object sender, PropertyChangedEventArgs e )
    {
      if(e.PropertyName == nameof(IReportsTree.SelectedResults))
        UpdateReport();
    }

    /// <summary>
    /// Группа тестов с результатами её тестов
    /// </summary>
    private TestGroupReportsInfo createTestGroupInfo( TestGroup testGroup )
    {
      var title = _testingTreeFactory.GetTestingTree().GetNode(testGroup.GroupKey)?.Title ?? testGroup.GroupKey;
      var testGroupInfo = new TestGroupReportsInfo(testGroup, title);

      foreach(var testResults in DataRepositories.Results.GetGroupResults(testGroup.Id))
        testGroupInfo.Tests.Add(new TestReportsInfo(testResults));

      return testGroupInfo;
    }

    /// <summary>
    /// Заголовок отчёта: пользователь, организация и испытуемый
    /// </summary>
    private ReportInfo createReportInfo( TesteeShortInfo testee )
    {
      var reportInfo = new ReportInfo {
        UserName = _authorizationManager.AuthorizedUser?.FullName,
        OrganizationTitle = AppStrings.GetString("Organization")
      };

      reportInfo.Testee.Name = testee.FullName;
      reportInfo.Testee.BirthDate = testee.Entitie.BirthDate;
      reportInfo.Testee.Entitie = testee.Entitie;

      var photo = DataRepositories.Testees.Photos?.GetImageData(testee.Entitie.Id);
      if(photo != null)
        reportInfo.Testee.Photo = BitmapImageHelper.CreateImage(photo);

      return reportInfo;
    }

    #endregion


    #region Поля

    /// <summary>
    /// Фабрика отчётов
    /// </summary>
    private ReportsFactory _reportsFactory = null;

    /// <summary>
    /// Фабрика дерева тестирования (названия групп)
    /// </summary>
    private ITestingTreeFactory _testingTreeFactory = null;

    /// <summary>
    /// Вошедший пользователь
    /// </summary>
    private IAuthorizationManager _authorizationManager = null;

    /// <summary>
    /// Информация об испытуемом
    /// </summary>
    private IReportsTesteeInfo _testeeInfo = null;

    /// <summary>
    /// Дерево отчётов
    /// </summary>
    private IReportsTree _reportsTree = null;

    /// <summary>
    /// Просмотр отчёта
    /// </summary>
    private IReportsBrowser _reportsBrowser = null;

    #endregion
  }
}
