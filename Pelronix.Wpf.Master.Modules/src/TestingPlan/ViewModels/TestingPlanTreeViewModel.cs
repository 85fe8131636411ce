using System;
using System.Collections.Generic;

using Prism.Commands;
using Prism.Mvvm;

using Pelronix.Data;

namespace Pelronix.Wpf.Master.Modules.TestingPlan.ViewModels
{
  /// <summary>
  /// Дерево испытаний испытуемого, из которого выбираются группы испытаний
  /// </summary>
  public class TestingPlanTreeViewModel : BindableBase, ITestingPlanTree
  {
    #region Конструкторы

    /// <summary>
    /// Конструктор
    /// </summary>
    public TestingPlanTreeViewModel()
    {
      AppendSelectedNodeCommand = new DelegateCommand(
        () => AppendSelectedNode?.Invoke(this, EventArgs.Empty),
        () => SelectedNode != null);
    }

    #endregion


    #region События

    /// <summary>
    /// Когда требуется добавить выбранный узел в план
    /// </summary>
    public event EventHandler AppendSelectedNode;

    #endregion


    #region Свойства

    /// <summary>
    /// Корневые узлы дерева
    /// </summary>
    public IEnumerable<TestingTreeGroupNode> Nodes
    {
      get => _nodes;
      private set => SetProperty(ref _nodes, value);
    }

    /// <summary>
    /// Выбранный пользователем узел
    /// </summary>
    public TestingTreeGroupNode SelectedNode
    {
      get => _selectedNode;
      set
      {
        SetProperty(ref _selectedNode, value);
        AppendSelectedNodeCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Добавление выбранного узла в план
    /// </summary>
    public DelegateCommand AppendSelectedNodeCommand { get; }

    #endregion


    #region Методы

    /// <summary>
    /// Установка дерева испытаний
    /// </summary>
    public void SetTestingTree( TestingTreeGroupNode testingTree )
    {
      SelectedNode = null;
      Nodes = testingTree != null ? new[] { testingTree } : null;
    }

    /// <summary>
    /// Очистка дерева
    /// </summary>
    public void Clear()
    {
      SetTestingTree(null);
    }

    #endregion


    #region Поля

    /// <summary>
    /// Корневые узлы дерева
    /// </summary>
    private IEnumerable<TestingTreeGroupNode> _nodes = null;

    /// <summary>
    /// Выбранный узел
    /// </summary>
    private TestingTreeGroupNode _selectedNode = null;

    #endregion
  }
}
