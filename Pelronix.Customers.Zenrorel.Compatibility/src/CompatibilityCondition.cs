/*
 * Holds the profession and traffic rule that decides which testees take part in compatibility, and
 * maps each profession to the one it is compared against.
 */
using Pelronix.Data.Entities.Zenrorel;

namespace Pelronix.Customers.Zenrorel.Compatibility
{
    public static class CompatibilityCondition
    {
        public const int Machinist = 1;
        public const int Assistant = 2;

        public static bool IsSuitable(ZenrorelTestee testee)
        {
            if (testee.ProfessionId == Machinist || testee.ProfessionId == Assistant)
            {
                var traffic = testee.TrafficId;

                // A testee with profession 2 and traffic 3 passes, while the same testee with
                // traffic 2 fails.
                if (traffic == 1 || traffic == 3 || traffic == 4 || traffic == 5 || traffic == 6)
                {
                    return true;
                }
            }

            return false;
        }

        public static int GetTargetProfessionId(int sourceProfessionId)
        {
            // Every value other than Machinist maps to Machinist, so 1 gives 2, while 2 and an
            // unrelated id such as 7 both give 1.
            return sourceProfessionId == Machinist ? Assistant : Machinist;
        }
    }
}
