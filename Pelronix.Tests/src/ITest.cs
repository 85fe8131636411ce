using System.ComponentModel;

namespace Pelronix.Tests
{
	/// <summary>
	/// Интерфейс для реализации отдельного теста.
	/// </summary>
	public interface ITest : INotifyPropertyChanged
	{
		/// <summary>
		/// Обработчик события завершения теста.
		/// </summary>
		event System.EventHandler<TestCompleteEventArgs> TestComplete;

		/// <summary>
		/// Заголовок теста.
		/// </summary>
		string Title { get; }

		/// <summary>
		/// Параметры теста, определяются перед запуском.
		/// </summary>
		TestParameter[] Parameters { get; }

		/// <summary>
		/// Прогресс теста, в процентах.
		/// </summary>
		int TestProgress { get; }

		/// <summary>
		/// Запускает тест с параметрами.
		/// </summary>
		/// <param name="parameters">Параметры теста.</param>
		void Start(TestParameter[] parameters);

		/// <summary>
		/// Прерывает теста.
		/// </summary>
		void Break();
	}
}
