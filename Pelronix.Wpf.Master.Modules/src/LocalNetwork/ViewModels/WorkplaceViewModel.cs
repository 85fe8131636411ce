/*
 * Drives one workplace's testing plan over a client proxy and reports its progress through .NET
 * events. RunTesting marks the view model busy and starts the first test. Each successful
 * TestComplete from the proxy counts and marks that test, then runNextTest starts the next one.
 * The chain stops when the plan runs out, a result carries an exception, starting fails, no proxy
 * is attached or BreakTesting is called; each of these ends in onTestingPlanComplete, which clears
 * IsBusy and raises TestingPlanComplete. Title, Address and ErrorMessage are copied from the proxy
 * whenever a non-null ClientProxy is assigned, and ErrorMessage also follows the proxy's Errors
 * changes.
 */
using System;
using System.ComponentModel;
using Prism.Commands;
using Prism.Mvvm;
using Pelronix.Data;
using Pelronix.Network.Local;
using Pelronix.Network.Local.Master;
using Pelronix.Tests;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.ViewModels
{
	public class WorkplaceViewModel : BindableBase
	{
		UpdkClientProxy _clientProxy;
		string _title;
		string _address;
		bool _isBusy;
		string _errorMessage;

		public WorkplaceViewModel(UpdkClientProxy clientProxy)
		{
			ClientProxy = clientProxy;

			// Enabled only while a plan runs; OnPropertyChanged re-queries it whenever IsBusy
			// changes.
			BreakTestCommand = new DelegateCommand(
				() => BreakTesting(),
				() => IsBusy);

			// Enabled once a testee is set; onTesteeInfoPropertyChanged re-queries it when
			// TesteeInfo.SourceData changes. The testee is not cleared when a plan ends, so its
			// reports stay reachable.
			ShowTesteeReportsCommand = new DelegateCommand(
				() =>
				{
					ShowTesteeReports?.Invoke(this, new ShowTesteeReportsEventArgs(TesteeInfo.SourceData));
				},
				() => TesteeInfo.SourceData != null);

			TesteeInfo.PropertyChanged += onTesteeInfoPropertyChanged;
		}

		/// <summary>
		/// TestComplete is raised for every result, including one that carries an exception;
		/// TestingPlanComplete is raised when a plan finishes, fails or is broken off.
		/// </summary>
		public event EventHandler<TestStartedEventArgs> TestStarted;
		public event EventHandler<TestCompleteEventArgs> TestComplete;
		public event EventHandler<TestingPlanCompleteEventArgs> TestingPlanComplete;
		public event EventHandler<ShowTesteeReportsEventArgs> ShowTesteeReports;

		public TesteeInfoViewModel TesteeInfo { get; } = new TesteeInfoViewModel();
		public TestingPlanViewModel TestingPlan { get; } = new TestingPlanViewModel();
		public ProgressViewModel Progress { get; } = new ProgressViewModel();

		public DelegateCommand BreakTestCommand { get; }
		public DelegateCommand ShowTesteeReportsCommand { get; }

		public UpdkClientProxy ClientProxy
		{
			get => _clientProxy;
			// Moves the handlers from the old proxy to the new one before storing it, so only the
			// current proxy drives this view model; either may be null. Assigning null leaves
			// Title and Address as they were, which keeps them available for logging after
			// removal.
			set
			{
				unsubscribeFromProxyEvents(_clientProxy);
				subscribeToProxyEvents(value);
				SetProperty(ref _clientProxy, value);
			}
		}

		public string Title
		{
			get => _title;
			private set => SetProperty(ref _title, value);
		}

		public string Address
		{
			get => _address;
			private set => SetProperty(ref _address, value);
		}

		public bool IsBusy
		{
			get => _isBusy;
			private set => SetProperty(ref _isBusy, value);
		}

		public string ErrorMessage
		{
			get => _errorMessage;
			private set => SetProperty(ref _errorMessage, value);
		}

		public void RunTesting(TesteeShortInfo testee, Data.TestingPlan testingPlan)
		{
			TesteeInfo.SourceData = testee;
			TestingPlan.SourceData = testingPlan;

            // The progress total comes from the plan's unique test count and is reset to 0 when
            // the plan ends.
            Progress.TotalTestsCount = TestingPlan.UniqueTestsCount;

            // IsBusy must be set before runNextTest, which may end the plan at once (no test left
            // or no proxy) and clear it again.
            IsBusy = true;

			runNextTest();
		}

		/// <summary>
		/// Does nothing when idle. Otherwise asks the proxy to stop, ignoring a missing proxy or
		/// any exception, and still ends the plan with no error test, so IsBusy is cleared.
		/// </summary>
		public void BreakTesting()
		{
			if (IsBusy)
			{
				try
				{
					_clientProxy?.BreakTest();
				}
				catch (Exception) {}

				onTestingPlanComplete();

            }
		}

		/// <summary>
		/// With no proxy, as after removal, errors are reported as ErrorFlags.None.
		/// </summary>
		public WorkplaceInfo GetWorkplaceInfo()
		{
			ErrorFlags errors = _clientProxy?.Errors ?? ErrorFlags.None;

            return new WorkplaceInfo(Title, Address, IsBusy, errors);
        }
        
		/// <summary>
		/// Base for the event args below; each carries the testee of the current plan.
		/// </summary>
		public class EventArgsBase : EventArgs
		{
			public EventArgsBase(TesteeShortInfo testee)
			{
				Testee = testee;
			}

			public TesteeShortInfo Testee { get; }
        }

        public class TestCompleteEventArgs : EventArgsBase
        {
			public TestCompleteEventArgs(TesteeShortInfo testee, TestResults results) :
				base(testee)
			{
				Results = results;
            }

			public TestResults Results { get; }
        }

        public class TestingPlanCompleteEventArgs : EventArgsBase
        {
            /// <summary>
            /// ErrorTest stays null when the plan ran out or was broken off; it holds the test that
            /// failed to start or reported an exception.
            /// </summary>
            public TestingPlanCompleteEventArgs(TesteeShortInfo testee, Data.TestingPlan testingPlan, TestType? errorTest = null) :
				base(testee)
            {
				TestingPlan = testingPlan;
				ErrorTest = errorTest;
            }

			public TestType? ErrorTest { get; }
			public Data.TestingPlan TestingPlan { get; }
        }

        public class TestStartedEventArgs : EventArgsBase
        {
			public TestStartedEventArgs(TesteeShortInfo testee, TestRun testRun) :
				base(testee)
			{
				TestRun = testRun;
            }

			public TestRun TestRun { get; }
        }

		public class ShowTesteeReportsEventArgs : EventArgsBase
		{
			public ShowTesteeReportsEventArgs(TesteeShortInfo testee) :
				base(testee)
			{
			}
		}

		/// <summary>
		/// Starts the next unfinished test and returns, leaving the proxy's TestComplete to
		/// continue the chain. When no test is left, the proxy is told to ShowWelcome and the plan
		/// ends; with no proxy the plan ends at once without an error test.
		/// </summary>
		void runNextTest()
		{
            TestRun testRun = TestingPlan.GetNextTest();

			TestType? errorTest = null;

            try
            {
                if (testRun != null && _clientProxy != null)
                {
                    // The following run is only used for the upcoming title; null clears it.
                    TestRun nextTestRun = TestingPlan.GetNextTest(testRun);

                    Progress.CurrentTestTitle = Metadata.GetTestName(testRun.TestType);
                    Progress.NextTestTitle = nextTestRun != null ? Metadata.GetTestName(nextTestRun.TestType) : null;

                    AppLog.Current.Info($"TEST STARTING: {Title} ({Address}), {testRun.TestType}");

                    _clientProxy.StartTest(testRun.TestType, testRun.Parameters);

                    // Raised only after StartTest returns, so a start that throws reports no
                    // TestStarted. An exception thrown by a TestStarted handler is also caught
                    // below and ends the plan.
                    onTestStarted(testRun);
                    return;
                }
                else if (testRun == null && _clientProxy != null)
				{
					_clientProxy.ShowWelcome();
				}
            }
            catch (Exception ex)
            {
				AppLog.Current.Error("TEST STARTING EXCEPTION: " + ex.Message);
                // Null when the exception came from ShowWelcome, since no test was being started.
                errorTest = testRun?.TestType;
            }

			onTestingPlanComplete(errorTest);
        }

		/// <summary>
		/// Listeners get every result first. A result with an exception ends the plan with that
		/// test as the error, without counting or marking it; otherwise the test is counted, marked
		/// complete and the next one is started.
		/// </summary>
		void onClientProxyTestComplete(object sender, TestResults e)
		{
			TestComplete?.Invoke(this, new TestCompleteEventArgs(TesteeInfo.SourceData, e));

            AppLog.Current.Info($"TEST COMPLETE: {e.Test}");
            
            if (e.ContainsException)
            {
                AppLog.Current.Error("*** TEST EXCEPTION!");
                AppLog.Current.Error(e[TestResults.ErrorKey].String);
                onTestingPlanComplete(e.Test);
                return;
			}

            Progress.IncrementCompleteTestsCount();
            TestingPlan.MarkCompleteTest(e.Test);

			runNextTest();
		}

		/// <summary>
		/// IsBusy is cleared before the event is raised, so a handler calling GetWorkplaceInfo sees
		/// the workplace as free. The testee and plan are kept, not cleared.
		/// </summary>
		void onTestingPlanComplete(TestType? errorTest = null)
		{
			AppLog.Current.Info("TESTING COMPLETED: " + Title + " (" + Address + ")");

            Progress.TotalTestsCount = 0;

            IsBusy = false;

			TestingPlanComplete?.Invoke(this, new TestingPlanCompleteEventArgs(
                    TesteeInfo.SourceData,
                    TestingPlan.SourceData,
					errorTest));
		}

		void onTestStarted(TestRun testRun)
		{
			TestStarted?.Invoke(this, new TestStartedEventArgs(TesteeInfo.SourceData, testRun));
		}

		/// <summary>
		/// Derived values are updated before the base class raises the notification. A null
		/// ClientProxy leaves Title, Address and ErrorMessage unchanged.
		/// </summary>
		protected override void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			if (args.PropertyName == nameof(ClientProxy))
			{
				if (ClientProxy != null)
				{
					Title = ClientProxy.Title;
					Address = ClientProxy.Address;

					updateErrorMessage();
				}
			}

			else if (args.PropertyName == nameof(IsBusy))
			{
				BreakTestCommand.RaiseCanExecuteChanged();
			}

			base.OnPropertyChanged(args);
		}

		void onTesteeInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(TesteeInfo.SourceData))
			{
				ShowTesteeReportsCommand.RaiseCanExecuteChanged();
			}
		}

		void onClientProxyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(UpdkClientProxy.Errors))
			{
				updateErrorMessage();
			}
		}

		/// <summary>
		/// Shows one message by priority: activation key, then Pult, then test error; for example
		/// Errors = PultNotConnected | TestError yields PultDisconnected. Flags outside these three
		/// leave the previous message in place.
		/// </summary>
		void updateErrorMessage()
		{
			if (_clientProxy.Errors == ErrorFlags.None)
			{
				ErrorMessage = string.Empty;
				return;
			}

			if (_clientProxy.Errors.HasFlag(ErrorFlags.ActivationKeyNotConnected))
			{
				ErrorMessage = ErrorStrings.NoActivationKey;
				return;
			}

			if (_clientProxy.Errors.HasFlag(ErrorFlags.PultNotConnected))
			{
				ErrorMessage = ErrorStrings.PultDisconnected;
				return;
			}

			if (_clientProxy.Errors.HasFlag(ErrorFlags.TestError))
			{
				ErrorMessage = ErrorStrings.TestError;
				return;
			}
		}

		/// <summary>
		/// Both helpers accept null, so the ClientProxy setter can pass the old or new proxy
		/// without checks.
		/// </summary>
		void subscribeToProxyEvents(UpdkClientProxy clientProxy)
		{
			if (clientProxy != null)
			{
				clientProxy.TestComplete += onClientProxyTestComplete;
				clientProxy.PropertyChanged += onClientProxyPropertyChanged;
			}
		}

		void unsubscribeFromProxyEvents(UpdkClientProxy clientProxy)
		{
			if (clientProxy != null)
			{
				clientProxy.TestComplete -= onClientProxyTestComplete;
				clientProxy.PropertyChanged -= onClientProxyPropertyChanged;
			}
		}

		/// <summary>
		/// User-facing messages chosen by updateErrorMessage.
		/// </summary>
		class ErrorStrings
		{
			public static readonly string PultDisconnected = "Пульт не подключен";
            public static readonly string NoActivationKey = "Rutoken не подключен";
            public static readonly string TestError = "Внутренняя ошибка теста";
        }
	}
}
