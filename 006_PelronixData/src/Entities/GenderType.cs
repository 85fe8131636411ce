namespace Pelronix.Data.Entities
{
    public enum GenderType
    {
        Male = 1, 
        Female = 2
    }
}
