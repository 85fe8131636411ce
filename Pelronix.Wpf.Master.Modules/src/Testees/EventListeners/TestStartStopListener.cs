/*
 * Connects testing events from the Prism event aggregator to the results-save strategy and the
 * testee selection. A start-testing event gives the strategy the testee and the plan. Each started
 * test marks the person as under test, and each completed test saves its results. A finished plan
 * or a disconnected workplace clears the under-test flag and tells the strategy that testing is
 * complete, while group-saved notifications from the strategy go to the data updater. The
 * constructor only wires the strategy event, so Subscribe must be called once before any testing
 * event is handled.
 */
using Prism.Events;
using System;

using Pelronix.Data.Entities;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Events;


namespace Pelronix.Wpf.Master.Modules.Testees.EventListeners
{
    public class TestStartStopListener : IEventListener
    {
        private ITestResultsSaveStrategy _resultsSaveStrategy;
        private ITesteeSelection _testeeSelection;
        private ITesteeDataUpdater _testeeDataUpdater;
        private Pelronix.Wpf.Interactions.IInteractionService _interactionService;

        public TestStartStopListener(ITesteeSelection testeeSelection,
                                     ITestResultsSaveStrategy resultsSaveStrategy,
                                     ITesteeDataUpdater testeeDataUpdater,
                                     Pelronix.Wpf.Interactions.IInteractionService interactionService)
        {
            _interactionService = interactionService;
            _testeeSelection = testeeSelection;
            _testeeDataUpdater = testeeDataUpdater;
            _resultsSaveStrategy = resultsSaveStrategy;

            // Hooked in the constructor rather than in Subscribe, so saved groups reach the
            // updater even before Subscribe runs; the handler is never removed, so the strategy
            // holds a reference to this listener for as long as it lives.
            _resultsSaveStrategy.TestGroupSaved += onTestGroupSaved;
        }

        public void Subscribe(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<StartTestingEvent>().Subscribe(onStartTesting);
            eventAggregator.GetEvent<TestStartedEvent>().Subscribe(onTestStarted);
            eventAggregator.GetEvent<TestCompleteEvent>().Subscribe(onTestComplete);

            eventAggregator.GetEvent<TestingPlanCompleteEvent>().Subscribe(onTestingPlanComplete);
            eventAggregator.GetEvent<WorkplaceDisconnectedEvent>().Subscribe(onWorkplaceDisconnected);
        }

        #region --- Обработка событий ---

        private void onStartTesting(StartTestingEventData data)
        {
            // Runs once per testing run, before any SaveResults call for that run, handing the
            // strategy the testee entity and the plan.
            _resultsSaveStrategy.InitializeData(data.TestingInfo.Testee.Entitie, data.TestingInfo.TestingPlan);
        }

        private void onTestStarted(TestStartedEventData data)
        {
            // The cast requires the entity to be a Person; any other Testee type throws
            // InvalidCastException inside this handler.
            Person testee = (Person)data.TestStartedInfo.Testee.Entitie;
            _testeeSelection.SetTesteeUnderTest(testee.Id, true);
        }

        private void onTestComplete(TestCompleteEventData data)
        {
            try
            {
                // A failed save is caught so event handling goes on; the user gets a message, only
                // the exception message is logged, and these results are not saved again.
                _resultsSaveStrategy.SaveResults(data.Testee.Entitie, data.Results);
            }
            catch (Exception ex)
            {
                _interactionService.ShowErrorMessage(ErrorMessages.SaveDataFailed, null, false);
                AppLog.Current.Error("*** SAVE DATA EXCEPTION - TestResults");
                AppLog.Current.Error(ex.Message);
            }
        }

        private void onTestingPlanComplete(TestingPlanCompleteEventData data)
        {
            resetTesting(data.TestingInfo.Testee.Entitie);
        }

        private void onTestGroupSaved(object sender, TestGroupInfo e)
        {
            _testeeDataUpdater.UpdateTesteeData(e);
        }

        private void onWorkplaceDisconnected(WorkplaceDisconnectedEventData data)
        {
            resetTesting(data.Testee);
        }

        /// <summary>
        /// Shared by plan completion and workplace disconnection; a null testee does nothing. The
        /// under-test flag is cleared before TestingComplete, so it stays cleared even if that call
        /// throws.
        /// </summary>
        private void resetTesting(Testee testee)
        {
            if (testee != null)
            {
                _testeeSelection.SetTesteeUnderTest(testee.Id, false);
                _resultsSaveStrategy.TestingComplete(testee);
            }
        }

        #endregion


        #region --- Internal ---

        private class ErrorMessages
        {
            public static readonly string SaveDataFailed = "Не удалось сохранить данные в БД";
        }

        #endregion
    }
}
