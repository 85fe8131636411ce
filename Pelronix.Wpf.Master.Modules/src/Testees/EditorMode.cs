namespace Pelronix.Wpf.Master.Modules.Testees
{
    /// <summary>
    /// Режим работы редактора испытуемого.
    /// </summary>
    public enum EditorMode
    {
        /// <summary> Добавление испытуемого (команда добавления). </summary>
        Add,
        /// <summary> Новый испытуемый: редактор без данных. </summary>
        New,
        /// <summary> Редактирование имеющегося испытуемого. </summary>
        Edit
    }
}
