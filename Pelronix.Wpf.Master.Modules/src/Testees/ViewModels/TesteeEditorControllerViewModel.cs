using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Prism.Commands;
using Prism.Mvvm;

using Pelronix.Data;
using Pelronix.Data.Entities;
using System.ComponentModel;

namespace Pelronix.Wpf.Master.Modules.Testees.ViewModels
{
    /// <summary>
    ///     !Viewmodel<br/>
    /// 
    ///     Модель представления для редактора данных о испытуемом<br/>
    ///    
    ///     В зависимости от режима редактирования данные могут быть как новыми, так и существующими
    /// </summary>
    public class TesteeEditorControllerViewModel : BindableBase, ITesteeEditorController
    {
        #region Закрытые поля
        
        private List<ITesteeEditor> _editors = new List<ITesteeEditor>();

        private EditorMode _editorMode;
        private Type _entitieType;

        private bool _hasErrors;
        private string _lastError;

        private BitmapImage _sourcePhoto;
        private Testee _sourceData;

        #endregion Закрытые поля

        #region Свойства, привязанные к представлению

        public ObservableCollection<FrameworkElement> EditorViews { get; } = new ObservableCollection<FrameworkElement>();

        #endregion Свойства, привязанные к представлению

        #region Конструктор

        public TesteeEditorControllerViewModel()
        {
        }

        #endregion Конструктор

        #region Свойства привязанные к представлению

        /// <summary>
        ///     Режим редактирования
        /// </summary>
        public EditorMode EditorMode
        {
            get { return _editorMode; }
            private set { SetProperty(ref _editorMode, value); }
        }
        
        /// <summary>
        ///     Тип редактируемых данных
        /// </summary>
        public Type EntitieType
        {
            get { return _entitieType; }
            set { SetProperty(ref _entitieType, value); }
        }

        /// <summary>
        ///     Признак ошибки редактирования
        /// </summary>
        public bool HasErrors
        {
            get { return _hasErrors; }
            private set { SetProperty(ref _hasErrors, value); }
        }
        /// <summary>
        ///     Информация о последней ошибке в редакторе<br/>
        ///     Например информация об ошибке валидации
        /// </summary>
        public string LastError
        {
            get { return _lastError; }
            private set { SetProperty(ref _lastError, value); }
        }

        /// <summary>
        ///     Фотография редактируемого испытуемого
        /// </summary>
        public BitmapImage SourcePhoto
        {
            get { return _sourcePhoto; }
            set { SetProperty(ref _sourcePhoto, value); }
        }

        /// <summary>
        ///     Испытуемый, данные которого отображены в редакторе
        /// </summary>
        public Testee SourceData
        {
            get
            {
                createOrUpdateSourceData();
                return _sourceData;
            }
            set
            {
                setSourceData(value);
                SetProperty(ref _sourceData, value);
            }
        }

        #endregion Свойства привязанные к представлению

        #region Реализация интерфейса ITesteeEditorController

        public void RegisterEditor(ITesteeEditor editor, FrameworkElement editorView)
        {
            editorView.DataContext     = editor;
            editor.PropertyChanged      += onEditorPropertyChanged;

            _editors.Add(editor);
            EditorViews.Add(createEditorDecorator(editorView, editor.Title));

            updateErrors();
        }

        #endregion Реализация интерфейса ITesteeEditorController

        #region Обработчики событий редактора

        /// <summary>
        ///     Обновляет состояние ошибки редактора на основе состояния редактора 
        /// </summary>
        private void onEditorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Если изменилась ошибка во вложенном редакторе – обновляем состояние редактора

            if(e.PropertyName == "HasErrors" || e.PropertyName == "LastError")
            {
                updateErrors();
            }
        }

        #endregion Обработчики событий редактора

        /// <summary>
        ///     Обновляет данные редактора в зависимости от состояния вложенных редакторов
        /// </summary>
        private void updateErrors()
        {
            // Проверяем все вложенные редакторы на ошибки. За состояние ошибки редактора принимаем состояние первого с ошибкой

            ITesteeEditor editorWithError = _editors.FirstOrDefault(e => e.HasErrors);
            HasErrors = editorWithError != null;
            LastError = editorWithError != null ? editorWithError.LastError : null;
        }

        /// <summary>
        ///     Устанавливает данные редактируемого испытуемого <paramref name="testee"/>
        /// </summary>
        private void setSourceData(Testee testee)
        {
            // Обновляем данные на всех вложенных редакторах, в соответствии с <paramref name="testee"/>
            foreach (ITesteeEditor editor in _editors)
            {
                editor.SetData(testee);
            }

            // Новому испытуемому - EditorMode.New или уже имеющемуся – EditorMode.Edit
            EditorMode = (testee == null) ? EditorMode.New : EditorMode.Edit;
        }

        /// <summary>
        ///     Обновляет состояние испытуемого из его редакторов<br/>
        ///     
        ///     ! СОЗДАЕТ ИСПЫТУЕМОГО В СЛУЧАЕ, ЕСЛИ _sourceData == null !
        /// </summary>
        private void createOrUpdateSourceData()
        {
            if(_sourceData == null)
            {
                _sourceData = Activator.CreateInstance(EntitieType) as Testee;
            }

            foreach(ITesteeEditor editor in _editors)
            {
                editor.UpdateEntitie(_sourceData);
            }
        }

        /// <summary>
        ///     Создает заголовок <paramref name="editorPanel"/>
        /// </summary>
        private FrameworkElement createEditorDecorator(FrameworkElement editorPanel, string title)
        {
            if(string.IsNullOrEmpty(title))
            {
                return editorPanel;
            }
            else
            {
                Border titleDecorator = new Border
                {
                    Background  = Brushes.DeepSkyBlue,
                    Child       = new TextBlock
                    { 
                        Text                = title,
                        FontSize            = 14,
                        FontWeight          = FontWeights.Medium,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment   = VerticalAlignment.Center,
                        Margin              = new Thickness(5, 2, 5, 2)
                    }
                };
                editorPanel.Margin = new Thickness(5,2,5,2);

                return new StackPanel{ Children = { titleDecorator, editorPanel }};
            }
        }
    }
}
