/*
 * Marital status values matching the Metro namespace enum member for member.
 */
namespace Pelronix.Data.Entities.Zenrorel
{
    public enum MaritalStatus
    {
        NotSet = 0, 
        Single = 1, 
        Married = 2
    }
}
