/*
 * Checks the WPF helper layer in three independent facts. The first shows that
 * CommandManager.Current builds a command through a Prism Unity container when its key is first
 * looked up. The second shows that EventListenersLocator.Current resolves a listener from its
 * container and subscribes it to a Prism event aggregator. The third shows that
 * ValidatedBindableBase re-runs its rules after every SetProperty. The nested types are small
 * fixtures, and most of them write into a shared Journal that the asserts read back. The static
 * Current instances get a new Container at the start of each fact that uses them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pelronix.Wpf;
using Pelronix.Wpf.Commands;
using Pelronix.Wpf.Validation;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Xunit;

namespace Pelronix.UnitTests
{
    public class WpfFrameworkTests
    {
        /// <summary>
        /// Shared sink: commands and listeners append to Lines, so the asserts can see which code
        /// ran and in what order.
        /// </summary>
        public class Journal { public List<string> Lines { get; } = new List<string>(); }

        /// <summary>
        /// Its only constructor takes the Journal, so it can be built only by a container that can
        /// supply one.
        /// </summary>
        public class WriteCommand : CommandBase
        {
            public WriteCommand(Journal journal) { Journal = journal; }
            public Journal Journal { get; }
            public override bool CanExecute(object parameter) => true;
            public override void Execute(object parameter) => Journal.Lines.Add("first");
        }

        /// <summary>
        /// Has the same dependency as WriteCommand but appends "second", so the first fact can tell
        /// which of two registrations under one key was built.
        /// </summary>
        public class RewriteCommand : WriteCommand
        {
            public RewriteCommand(Journal journal) : base(journal) { }
            public override void Execute(object parameter) => Journal.Lines.Add("second");
        }

        public class NoteEvent : PubSubEvent<string> { }

        public class NoteListener : IEventListener
        {
            private readonly Journal _journal;
            public NoteListener(Journal journal) { _journal = journal; }
            /// <summary>
            /// The handler appends each published note to the journal, so one publish after
            /// registration proves that Subscribe was called.
            /// </summary>
            public void Subscribe(IEventAggregator eventAggregator) =>
                eventAggregator.GetEvent<NoteEvent>().Subscribe(n => _journal.Lines.Add(n));
        }

        /// <summary>
        /// From and To share the condition From &lt;= To under two property names, so a broken
        /// range is reported on both.
        /// </summary>
        public class Editor : ValidatedBindableBase
        {
            private string _name;
            private int _from, _to;
            public Editor()
            {
                ErrorsContainer.AddValidationRule(nameof(Name), () => !string.IsNullOrEmpty(Name), "no name");
                ErrorsContainer.AddValidationRule(nameof(From), () => From <= To, "bad range");
                ErrorsContainer.AddValidationRule(nameof(To), () => From <= To, "bad range");
                // Runs every rule once at construction, so the empty Name is already an error
                // before any setter runs.
                ErrorsContainer.UpdateValidation();
            }
            /// <summary>
            /// The setters go through SetProperty, which raises the change notification that the
            /// validation fact records.
            /// </summary>
            public string Name { get => _name; set => SetProperty(ref _name, value); }
            public int From { get => _from; set => SetProperty(ref _from, value); }
            public int To { get => _to; set => SetProperty(ref _to, value); }
        }

        [Fact]
        public void CommandIsBuiltLazilyWithItsDependenciesAndALaterKeyReplacesTheEarlier()
        {
            var container = new UnityContainerExtension();
            CommandManager.Current.Container = container;

            // Registered before the service it needs, as ReportsModule registers its commands.
            CommandManager.Current.Register<WriteCommand>("Write").Register<RewriteCommand>("Write");
            var journal = new Journal();
            // The Journal is registered after both commands, so the command can only be built when
            // it is looked up, not when it is registered.
            container.RegisterInstance(journal);

            var command = CommandManager.Current.GetCommand("Write");
            command.Execute(null);

            // Both classes were registered under "Write" and the later one is built.
            Assert.IsType<RewriteCommand>(command);
            // A second lookup returns the same instance, so the command is kept after it is first
            // created.
            Assert.Same(command, CommandManager.Current.GetCommand("Write"));
            Assert.Equal(new[] { "second" }, journal.Lines);
            Assert.Null(CommandManager.Current.GetCommand("Missing"));
        }

        [Fact]
        public void ListenerIsBuiltThroughTheContainerAndSubscribed()
        {
            var container = new UnityContainerExtension();
            var journal = new Journal();
            // The aggregator is a singleton, so the listener and the publisher below share one
            // instance; a transient registration would hand each a new aggregator.
            container.RegisterInstance(journal).RegisterSingleton<IEventAggregator, EventAggregator>();
            EventListenersLocator.Current.Container = container;

            // The event is published right after this call with no other step, so Register must
            // already have resolved the listener and called Subscribe.
            EventListenersLocator.Current.Register<NoteListener>();
            container.Resolve<IEventAggregator>().GetEvent<NoteEvent>().Publish("started");

            Assert.Equal(new[] { "started" }, journal.Lines);
        }

        [Fact]
        public void ValidationRulesFollowEachSetProperty()
        {
            var editor = new Editor();
            var raised = new List<string>();
            var errorsChanged = new List<string>();
            editor.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            editor.ErrorsChanged += (s, e) => errorsChanged.Add(e.PropertyName);

            Assert.True(editor.HasErrors);
            Assert.Equal("no name", editor.LastError);

            editor.Name = "A";
            Assert.False(editor.HasErrors);
            Assert.Null(editor.LastError);
            // Setting Name raises its own change first, then HasErrors and LastError.
            Assert.Equal(new[] { "Name", "HasErrors", "LastError" }, raised);

            // A rule of one property is checked again when another property changes.
            editor.From = 5;
            // From = 5 while To is still 0 breaks 5 <= 0; the To rule is checked again too, so the
            // same message also appears under To.
            Assert.Equal("bad range", editor.LastError);
            Assert.Equal(new[] { "bad range" }, editor.GetErrors(nameof(Editor.To)).Cast<string>());
            editor.To = 7;
            Assert.False(editor.HasErrors);
            Assert.Empty(editor.GetErrors(nameof(Editor.From)).Cast<string>());
            // Name reports once when its error clears, then From and To report when 5 > 0 breaks
            // the range, and again when To = 7 restores 5 <= 7.
            Assert.Equal(new[] { "Name", "From", "To", "From", "To" }, errorsChanged);
        }
    }
}
