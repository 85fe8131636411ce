/*
 * Education levels with the same names and numbers as the Metro namespace enum.
 */
namespace Pelronix.Data.Entities.Zenrorel
{
    public enum EducationGrade
    {
        NotSet = 0, 
        MiddleProf = 1, 
        MiddleTech = 2, 
        MiddleCommon = 3, 
        IncompleteHigh = 4, 
        High = 5
    }
}
