using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelronix.Wpf.Master.Assets;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    /// Модель представления поиска тестируемых
    /// </summary>
    class TesteeFindViewModel : Prism.Mvvm.BindableBase
    {
        /// <summary>
        /// Пул тестируемых
        /// </summary>
        IEnumerable<TesteeShortInfo> _testeesPool;
                                                                
        /// <summary>
        /// Вовзвращает результат поиска
        /// </summary>
        public ObservableCollection<TesteeShortInfo> SearchResults { get; } = 
            new ObservableCollection<TesteeShortInfo>();

        /// <summary>
        /// Источники отмены
        /// </summary>
        CancellationTokenSource _cancellationSource = null;

        /// <summary>
        /// Конструктор
        /// </summary>
        public TesteeFindViewModel()
        {
            PropertyChanged += async (s, e) =>
            {
                if (e.PropertyName == nameof(SearchPattern))
                {
                    await updateSearchResults();
                }
            };
        }

        /// <summary>
        /// Возвращает или задает выбранного тестируемого
        /// </summary>
        TesteeShortInfo _selectedTestee;
        public TesteeShortInfo SelectedTestee
        {
            get => _selectedTestee;
            set => SetProperty(ref _selectedTestee, value);
        }

        /// <summary>
        /// Возвращает или задает шаблон поиска
        /// </summary>
        string _searchPattern;
        public string SearchPattern
        {
            get => _searchPattern;
            set => SetProperty(ref _searchPattern, value);
        }

        /// <summary>
        /// Устанавливает пул тесритуемых
        /// </summary>
        /// <param name="testeesPool">Пул тестируемых</param>
        public void SetTestees(IEnumerable<TesteeShortInfo> testeesPool)
        {
            _testeesPool = testeesPool;
        }

        /// <summary>
        /// Очищает результаты поиска
        /// </summary>
        void clearSearchResults()
        {
            SelectedTestee = null;
            SearchResults.Clear();
        }

        /// <summary>
        /// Отображает результаты поиска
        /// </summary>
        /// <param name="results">Результаты поиска</param>
        void setSearchResults(IEnumerable<TesteeShortInfo> results)
        {
            clearSearchResults();
            foreach (var r in results)
            { 
                SearchResults.Add(r);
            }
        }

        /// <summary>
        /// Обновляет результаты поиска
        /// </summary>
        async Task updateSearchResults()
        { 
            // отменить поиск
            if (_cancellationSource != null)
            {
                _cancellationSource.Cancel();
            }

            try
            {
                _cancellationSource = new CancellationTokenSource();
                CancellationToken ct = _cancellationSource.Token;
                var results = await getNamesMatch(SearchPattern, ct);
                // Поиск отменен более новым: его результаты устарели, источник отмены уже не этот
                ct.ThrowIfCancellationRequested();
                setSearchResults(results);
                _cancellationSource = null;
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch(Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Возвращает совпадения имен тестируемых с образцом поиска
        /// </summary>
        /// <param name="searchPattern">Строка с образцом поиска</param>
        /// <param name="ct">Маркер отмены</param>
        /// <returns>Список тестируемых с совпадающими именами</returns>
        Task<IEnumerable<TesteeShortInfo>> getNamesMatch(string searchPattern, CancellationToken ct)
        { 
            searchPattern = searchPattern.Trim().ToLower();
            if (string.IsNullOrEmpty(searchPattern))
            {
                return Task.FromResult(NoMatches);
            }

            return Task.Run(() =>
            {
                var result = new List<TesteeShortInfo>();
                foreach (var t in _testeesPool)
                {
                    ct.ThrowIfCancellationRequested();

                    if (t.FullName.ToLower().Contains(searchPattern))
                    {
                        result.Add(t);
                    }
                }
                return result.AsEnumerable();
            });
        }

        /// <summary>
        /// Нет совпадений
        /// </summary>
        static readonly IEnumerable<TesteeShortInfo> NoMatches = Enumerable.Empty<TesteeShortInfo>();
    }
}
