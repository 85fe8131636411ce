/*
 * Marital status values, where the zero default NotSet means unknown.
 */
namespace Pelronix.Data.Entities.Metro
{
    public enum MaritalStatus
    {
        NotSet = 0, 
        Single = 1, 
        Married = 2
    }
}
