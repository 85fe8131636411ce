/*
 * Keeps one WorkplaceViewModel per client proxy in UpdkService.Clients and exposes them through a
 * collection view sorted by Title. Workplace events are republished on the Prism event aggregator
 * together with a fresh WorkplaceInfo snapshot, and a removed client also produces a
 * WorkplaceDisconnectedEvent. RunTesting, reached through IWorkplacesController, picks the
 * workplace by address and starts its plan.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Prism.Events;
using Prism.Mvvm;
using Pelronix.Data;
using Pelronix.Network.Local.Master;
using Pelronix.Wpf.Master.Assets;
using Pelronix.Wpf.Master.Assets.Events;

namespace Pelronix.Wpf.Master.Modules.LocalNetwork.ViewModels
{
    public class WorkplacesViewModel : BindableBase, IWorkplacesController
	{
		UpdkService _updkService;
		IEventAggregator _eventAggregator;
		/// <summary>
		/// A plain list raises no change notifications, so every Add or Remove is followed by a
		/// Refresh of the view.
		/// </summary>
		List<WorkplaceViewModel> _workplaces = new List<WorkplaceViewModel>();

		public WorkplacesViewModel(UpdkService updkService, IEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;

			_updkService = updkService;
			_updkService.Clients.CollectionChanged += onClientsCollectionChanged;

			// The view must exist before existing clients are added, because addClient refreshes
			// it.
			setupClientsCollectionView();
		}

		public ICollectionView WorkplacesCollectionView { get; private set; }

		public void RunTesting(TestingInfo testingInfo)
		{
            // Takes the first workplace with a matching address; if there is none, the request is
            // dropped after logging and no plan-complete event follows.
            var workplace = _workplaces.FirstOrDefault(w => w.Address == testingInfo.Workplace.Address);

			if (workplace == null)
			{
				AppLog.Current.Error("Testing not started, workplace is gone: " + testingInfo.Workplace.Address);
				return;
			}

			workplace.RunTesting(testingInfo.Testee, testingInfo.TestingPlan);

			AppLog.Current.Info("Testing started: " + workplace.Title + " (" + workplace.Address + ")");
		}

		public IEnumerable<WorkplaceInfo> GetWorkplacesInfo()
		{
			// ToArray takes a snapshot, so callers don't see later additions or removals.
			return _workplaces.Select(w => w.GetWorkplaceInfo()).ToArray();
		}

		/// <summary>
		/// Removals run before additions, so a Replace swaps the old proxy's workplace for a new
		/// one.
		/// </summary>
		void onClientsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (UpdkClientProxy c in e.OldItems)
				{
					removeClient(c);
				}
			}

			if (e.NewItems != null)
			{
				foreach (UpdkClientProxy c in e.NewItems)
				{
					addClient(c);
				}
			}
		}

		void addClient(UpdkClientProxy client)
		{
			var workplace = new WorkplaceViewModel(client);

			subscribeToWorkplaceEvents(workplace);

			_workplaces.Add(workplace);

			WorkplacesCollectionView.Refresh();

			AppLog.Current.Info("Workplace added: " + workplace.Title + " (" + workplace.Address + ")");
		}

		void removeClient(UpdkClientProxy client)
		{
			// Matched by reference to the proxy, not by address.
			WorkplaceViewModel workplace = _workplaces.FirstOrDefault(vm => vm.ClientProxy == client);

			if (workplace != null)
			{
				// Read before BreakTesting, which clears IsBusy.
				bool isBusy = workplace.IsBusy;

				// Detaching the proxy first unsubscribes from its events and makes BreakTesting
				// skip the proxy call. BreakTesting still raises TestingPlanComplete, which is
				// republished because the workplace handlers are still attached.
				workplace.ClientProxy = null;
                workplace.BreakTesting();

				unsubscribeFromWorkplaceEvents(workplace);

				_workplaces.Remove(workplace);

				// Published after the plan-complete event. The info reports IsBusy false and no
				// errors since the proxy is gone, while Title and Address keep their last values.
				raiseWorkplaceDisconnectEvent(workplace, isBusy);

				WorkplacesCollectionView.Refresh();

				AppLog.Current.Info("Workplace removed: " + workplace.Title + " (" + workplace.Address + ")");
			}
		}

		void raiseWorkplaceDisconnectEvent(WorkplaceViewModel workplace, bool isBusy)
		{
			var eventData = new WorkplaceDisconnectedEventData();

			eventData.Workplace = workplace.GetWorkplaceInfo();

			// The testee stays shown after the plan; only one under test here is reported
			if (isBusy && workplace.TesteeInfo.SourceData != null)
			{
				eventData.Testee = workplace.TesteeInfo.SourceData.Entitie;
			}

			_eventAggregator.GetEvent<WorkplaceDisconnectedEvent>().Publish(eventData);
		}

		void onWorkplacePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}

		void onWorkplaceTestStarted(object sender, WorkplaceViewModel.TestStartedEventArgs e)
		{
			// The sender is the workplace raising the event, so the info snapshot shows it busy
			// with the test that just started.
			WorkplaceViewModel workplace = sender as WorkplaceViewModel;

            var testStartedInfo = new TestStartedInfo(
				e.Testee,
				e.TestRun,
                workplace.GetWorkplaceInfo());

			_eventAggregator.GetEvent<TestStartedEvent>().Publish(new TestStartedEventData(testStartedInfo));
        }

		void onWorkplaceTestComplete(object sender, WorkplaceViewModel.TestCompleteEventArgs e)
		{
            WorkplaceViewModel workplace = sender as WorkplaceViewModel;

            _eventAggregator.GetEvent<TestCompleteEvent>().Publish(new TestCompleteEventData(e.Testee, e.Results, workplace.GetWorkplaceInfo()));
        }

		/// <summary>
		/// Published while IsBusy is already false, since the workplace clears it before raising
		/// the event.
		/// </summary>
		void onWorkplaceTestingPlanComplete(object sender, WorkplaceViewModel.TestingPlanCompleteEventArgs e)
		{
			var eventData = new TestingPlanCompleteEventData(
				new TestingInfo(
                    (sender as WorkplaceViewModel).GetWorkplaceInfo(),
                    e.Testee,
                    e.TestingPlan),
				e.ErrorTest);

            _eventAggregator.GetEvent<TestingPlanCompleteEvent>().Publish(eventData);
        }

		void onWorkplaceShowTesteeReports(object sender, WorkplaceViewModel.ShowTesteeReportsEventArgs e)
		{
			_eventAggregator.GetEvent<ShowTesteeReportsEvent>().Publish(new ShowTesteeReportsEventData(e.Testee));
		}

		/// <summary>
		/// Must mirror unsubscribeFromWorkplaceEvents so a removed workplace stops publishing.
		/// </summary>
		void subscribeToWorkplaceEvents(WorkplaceViewModel workplace)
		{
			workplace.PropertyChanged += onWorkplacePropertyChanged;
			workplace.ShowTesteeReports += onWorkplaceShowTesteeReports;
			workplace.TestStarted += onWorkplaceTestStarted;
			workplace.TestComplete += onWorkplaceTestComplete;
			workplace.TestingPlanComplete += onWorkplaceTestingPlanComplete;
		}

		void unsubscribeFromWorkplaceEvents(WorkplaceViewModel workplace)
		{
			workplace.PropertyChanged -= onWorkplacePropertyChanged;
			workplace.ShowTesteeReports -= onWorkplaceShowTesteeReports;
			workplace.TestStarted -= onWorkplaceTestStarted;
            workplace.TestComplete -= onWorkplaceTestComplete;
			workplace.TestingPlanComplete -= onWorkplaceTestingPlanComplete;
        }

		void setupClientsCollectionView()
		{
			WorkplacesCollectionView = CollectionViewSource.GetDefaultView(_workplaces);
			// Sorting by Title keeps the list ordered; a workplace added later is placed by the
			// Refresh in addClient.
			WorkplacesCollectionView.SortDescriptions.Add(new SortDescription(nameof(WorkplaceViewModel.Title), ListSortDirection.Ascending));

			foreach (UpdkClientProxy c in _updkService.Clients)
			{
				addClient(c);
			}
		}
	}
}
