/*
 * Education levels, running from NotSet at zero up to High at five.
 */
namespace Pelronix.Data.Entities.Metro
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
