namespace Pelronix.Wpf.Master.Assets.Shell
{
    /// <summary>
    /// Регионы главного окна, которые заполняют модули.
    /// </summary>
    public static class RegionKeys
    {
        /// <summary> Вкладка психолога. </summary>
        public static readonly string PsychoTabRegion = "PsychoTabRegion";

        /// <summary> Вкладка администратора. </summary>
        public static readonly string AdministratorTabRegion = "AdministratorTabRegion";
    }
}
