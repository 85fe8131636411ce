using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Modules.Testees
{
    /// <summary>
    /// Контроллер испытуемого для редактирования его данных.
    /// </summary>
    public interface ITesteeEditorController : INotifyPropertyChanged
    {
        /// <summary>
        /// Исходный тип сущности для получения и сохранения в режиме добавления.
        /// </summary>
        Type EntitieType { get; set; }

        /// <summary>
        /// Имеет ли текущее состояние редактора испытуемого ошибки.
        /// </summary>
        bool HasErrors { get; }

        /// <summary>
        /// Режим работы редактора.
        /// </summary>
        EditorMode EditorMode { get; }

        /// <summary>
        /// Испытуемый для редактирования.
        /// </summary>
        Testee SourceData { get; set; }

        /// <summary>
        /// Фотография испытуемого для редактирования.
        /// </summary>
        BitmapImage SourcePhoto { get; set; }

        /// <summary>
        /// Регистрирует интрефейс для предоставления информации об испытуемом.
        /// </summary>
        /// <param name="editor">Интерфейс, предоставляющий информацию об отредактированном испытуемом.</param>
        /// <param name="editorView">Передается для возможности вывода всплывающих окон.</param>
        void RegisterEditor(ITesteeEditor editor, FrameworkElement editorView);
    }
}
