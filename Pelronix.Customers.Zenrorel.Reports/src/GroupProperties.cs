/*
 * Decides whether a reports-tree selection is a ticket-bearing group; changing the conclusion is
 * allowed under exactly the same condition.
 */
using System;
using Pelronix.Wpf.Master.Modules.Reports;

namespace Pelronix.Customers.Zenrorel.Reports
{
    internal static class GroupProperties
    {
        public static bool ContainsTicket(ReportsTreeSelectedData reportNode)
        {
            if (reportNode == null)
                return false;

            Func<string, bool> isClass = key => key != "LT" && key != "PT" && !key.StartsWith("272");
            // True only when a group is selected without a test and its group key is none of "LT",
            // "PT" or anything starting with "272".
            return reportNode.Group != null && reportNode.Test == null && isClass(reportNode.Group.SourceEntitie.GroupKey);
        }

        public static bool CanChangeConclusion(ReportsTreeSelectedData reportNode)
        {
            return ContainsTicket(reportNode);
        }
    }
}
