using Pelronix.Data.Entities;

namespace Pelronix.Wpf.Master.Assets
{
    /// <summary>
    /// Краткая информация об испытуемом, передаваемая между модулями.
    /// </summary>
    public class TesteeShortInfo
    {
        public TesteeShortInfo()
        {
        }

        public TesteeShortInfo(Testee testee)
        {
            Entitie = testee;
            FullName = testee.FullName;
        }

        /// <summary> Испытуемый. </summary>
        public Testee Entitie { get; set; }

        /// <summary> Полное имя испытуемого. </summary>
        public string FullName { get; set; }
    }
}
