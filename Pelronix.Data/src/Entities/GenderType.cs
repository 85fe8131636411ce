/*
 * Gender values, where the zero default NotSet means the value is unknown.
 */
namespace Pelronix.Data.Entities
{
    public enum GenderType
    {
        NotSet = 0,
        Male = 1, 
        Female = 2
    }
}
