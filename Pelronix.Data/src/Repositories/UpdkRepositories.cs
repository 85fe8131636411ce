/*
 * Holds the testee, result and user repositories together and exposes them as one sequence, a
 * shape that fits RepositoryAggregator.AddRepositories.
 */
using System.Collections.Generic;
using Pelronix.Tests;
using Pelronix.Data.Entities;

namespace Pelronix.Data.Repositories
{
    public class UpdkRepositories
    {
        public UpdkRepositories(ITesteesRepository testees,
                                ITestResultsRepository results,
                                IUsersRepository users)
        {
            Testees = testees;
            Results = results;
            Users = users;
        }

        /// <summary>
        /// The order is users, testees, results. Because the aggregator routes to the first match,
        /// this order decides which repository gets a type listed by more than one.
        /// </summary>
        public virtual IEnumerable<IRepository> All
        {
            get
            {
                yield return Users;
                yield return Testees;
                yield return Results;
            }
        }

        #region Repositories
        public ITesteesRepository Testees { get; }
        public ITestResultsRepository Results { get; }
        public IUsersRepository Users { get; }
        #endregion
    }
}
