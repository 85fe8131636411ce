/*
 * Lets an implementer fill a given SqliteDatabase with seed data.
 */
namespace Pelronix.Data.SqliteMapper
{
    /// <summary>
    /// 初始化数据库
    /// </summary>
    public interface ISqliteDatabaseInitializer
    {
        void SeedData(SqliteDatabase database);
    }


}
