/*
 * Scores test-group results against threshold rules. PvkTable holds one PvkGroupRules per group
 * key, and ValidateTestGroup finds the rules for a TestGroupResults. It checks each ruled value of
 * each ruled test and collects one PvkTestValidationResult per ruled test into a
 * PvkValidationResults. A test's score counts its out-of-range values. The group's score counts
 * the tests that have at least one such value and are not marked IgnoreInPvk. PvkRange maps a
 * group score to a group value through its first matching SubnormalRange, and ExpiryPeriods map a
 * professional group to a duration in years.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelronix.Data
{
    /// <summary>
    /// One threshold on one result key; the check reads LessThen first and uses GreaterThen only
    /// when LessThen is null.
    /// </summary>
    public class PvkTestResultRule
    {
        public string Title { get; set; }
        public string ResultKey { get; set; }
        /// <summary>
        /// With LessThen set, a value above it is subnormal: LessThen 5 flags 7 and passes 5.
        /// </summary>
        public double? LessThen { get; set; }
        /// <summary>
        /// With GreaterThen set and LessThen null, a value below it is subnormal: GreaterThen 5
        /// flags 3 and passes 5.
        /// </summary>
        public double? GreaterThen { get; set; }
    }

    /// <summary>
    /// The rules for one test; the Add methods return this so several rules can be chained onto one
    /// instance.
    /// </summary>
    public class PvkTestRules
    {
        public PvkTestRules() { }

        public PvkTestRules(Tests.TestType test, bool ignoreInPvk = false)
        {
            Test = test;
            IgnoreInPvk = ignoreInPvk;
        }
        public List<PvkTestResultRule> ResultsRules { get; set; } = new List<PvkTestResultRule>();

        public Tests.TestType Test { get; set; }

        /// <summary>
        /// Copied onto the test's validation result; an ignored test still lists its subnormal
        /// values but does not raise the group's SubnormalScore.
        /// </summary>
        public bool IgnoreInPvk { get; set; }

        public PvkTestRules AddGreaterThenRule(string title, string key, double value)
        {
            ResultsRules.Add(new PvkTestResultRule { Title = title, ResultKey = key, GreaterThen = value });
            return this;
        }

        public PvkTestRules AddLessThenRule(string title, string key, double value)
        {
            ResultsRules.Add(new PvkTestResultRule { Title = title, ResultKey = key, LessThen = value });
            return this;
        }
    }

    /// <summary>
    /// Rules for one group key; ValidateTestGroup uses the first instance whose key matches, and
    /// within it the first PvkTestRules for each test.
    /// </summary>
    public class PvkGroupRules
    {
        public PvkGroupRules()
        {            
        }

        public PvkGroupRules(string groupKey, List<PvkTestRules> rules)
        {
            TestGroupKey = groupKey;
            TestRules = rules;
        }

        public string TestGroupKey { get; set; }

        public List<PvkTestRules> TestRules { get; set; }
    }

    /// <summary>
    /// Value holds the compared number as text, formatted from its float form; RuleTitle and
    /// ResultKey name the rule and the value that broke it.
    /// </summary>
    public class PvkSubnormalResult
    {
        public string RuleTitle { get; internal set; }
        public string ResultKey { get; internal set; }

        public string Value { get; internal set; }

        public bool IgnoreInPvk { get; internal set; }
    }

    public class PvkTestValidationResult
    {
        private List<PvkSubnormalResult> _subnormalResults = new List<PvkSubnormalResult>();
        
        public Tests.TestType Test { get; internal set; }

        public bool IgnoreInPvk { get; internal set; }

        public IEnumerable<PvkSubnormalResult> SubnormalResults => _subnormalResults;

        /// <summary>
        /// One per violated rule, so zero means the test stayed within every threshold.
        /// </summary>
        public int SubnormalScore => _subnormalResults.Count;

        internal void AddSubnormalResult(PvkSubnormalResult result) => _subnormalResults.Add(result);
    }

    public class PvkValidationResults
    {
        private List<PvkTestValidationResult> _testValidationResults = new List<PvkTestValidationResult>();

        public string GroupKey { get; internal set; }

        public int? ProfessionalGroup { get; set; }

        public IEnumerable<PvkTestValidationResult> TestValidationResults => _testValidationResults;

        /// <summary>
        /// Counts tests, not values: a test with three subnormal values adds one, and a test marked
        /// IgnoreInPvk adds none.
        /// </summary>
        public int SubnormalScore { get; private set; }

        /// <summary>
        /// Returns the first result for the test, or null when the test had no rules in the group.
        /// </summary>
        public PvkTestValidationResult this[Tests.TestType test] => _testValidationResults.Where(t => t.Test == test).FirstOrDefault();

        public bool ContainsResults(Tests.TestType test) => _testValidationResults.Any(t => t.Test == test);

        internal void AddValidationResult(PvkTestValidationResult validationResult)
        {
            _testValidationResults.Add(validationResult);

            if (!validationResult.IgnoreInPvk && validationResult.SubnormalScore != 0)
                SubnormalScore++;
        }
    }

    /// <summary>
    /// A score range whose bounds are inclusive; a null bound leaves that side open.
    /// </summary>
    class SubnormalRange
    {
        public int? Minimum { get; set; }
        public int? Maximum { get; set; }

        public int GroupValue { get; set; }

        /// <summary>
        /// Example: Minimum 2 and Maximum 4 accept 2, 3 and 4, while Maximum 1 alone accepts any
        /// value up to 1.
        /// </summary>
        internal bool IsInRange(int value)
        {
            if (Minimum.HasValue && Maximum.HasValue)
                return value >= Minimum.Value && value <= Maximum.Value;

            if (Maximum.HasValue) return value <= Maximum.Value;

            return value >= Minimum.Value;
        }
    }

    class SurveyExpiryPeriod
    {
        public int GroupValue { get; set; }

        public int DurationInYears { get; set; }
    }

    /// <summary>
    /// Maps a group subnormal score to a group value and lists the group keys the mapping applies
    /// to.
    /// </summary>
    public class PvkRange
    {
        private List<SubnormalRange> _ranges = new List<SubnormalRange>();
        private List<string> _groupKeys = new List<string>();

        public bool CanAcceptGroup(string groupKey) => _groupKeys.Any(k => k == groupKey);

        /// <summary>
        /// Ranges are tried in insertion order and the first match wins; Enumerable.First throws
        /// InvalidOperationException when none contains the score. Example: ranges (max 1 → 1),
        /// (2..4 → 2), (min 5 → 3) give 2 for score 3.
        /// </summary>
        public int GetGroupValue(int subnormalScore) => _ranges.First(r => r.IsInRange(subnormalScore)).GroupValue;

        internal void AddSubnormalRange(SubnormalRange subnormalRange) => _ranges.Add(subnormalRange);

        internal void AddGroupKey(string groupKey) => _groupKeys.Add(groupKey);

        internal void AddGroupKeys(IEnumerable<string> groupKeys)
        {
            foreach (var f in groupKeys)
                AddGroupKey(f);
        }
    }

    public class PvkTable
    {
        /// <summary>
        /// Static, so one table is shared by every caller through this property.
        /// </summary>
        public static PvkTable Current { get; set; }

        public List<PvkGroupRules> GroupRules { get; set; }
        internal List<SurveyExpiryPeriod> ExpiryPeriods { get; set; }

        /// <summary>
        /// Returns false when GroupRules is null, so ValidateTestGroup returns null instead of
        /// reading a null list.
        /// </summary>
        public bool CanValidateTestGroup(string groupKey)
        {
            if (GroupRules == null)
                return false;

            return GroupRules.Any(r => r.TestGroupKey == groupKey);
        }

        public bool CanValidateTestGroup(TestGroupResults groupResults) => CanValidateTestGroup(groupResults.GroupKey);

        public int? GetValidPeriodInYears(int professionalGroup)
        {
            // The first period whose GroupValue equals the professional group wins; no match gives
            // null rather than a default duration.
            var periodInYears = ExpiryPeriods.FirstOrDefault(g => g.GroupValue == professionalGroup);

            if (periodInYears == null)
                return null;

            return periodInYears.DurationInYears;
        }

        public PvkValidationResults ValidateTestGroup(TestGroupResults groupResults)
        {
            // Null rather than an empty result tells the caller the group has no rules here.
            if (!CanValidateTestGroup(groupResults))
                return null;

            var groupRules = GroupRules.First(g => g.TestGroupKey == groupResults.GroupKey);

            PvkValidationResults retval = new PvkValidationResults();
            retval.GroupKey = groupResults.GroupKey;

            foreach (var testResults in groupResults.TestResults)
            {
                // Tests with no rules in this group are skipped entirely and do not appear in the
                // result, so the indexer returns null for them.
                var testRules = groupRules.TestRules.FirstOrDefault(t => t.Test == testResults.Test);

                if (testRules != null)
                {
                    PvkTestValidationResult testValidationResult = new PvkTestValidationResult { Test = testResults.Test };
                    testValidationResult.IgnoreInPvk = testRules.IgnoreInPvk;

                    foreach (var rule in testRules.ResultsRules)
                    {
                        var value = testResults[rule.ResultKey];

                        var result = validateTestResultValue(rule, value);

                        if (result != null)
                            testValidationResult.AddSubnormalResult(result);
                    }

                    // Added even when it has no subnormal values, so ContainsResults is true for
                    // every ruled test present in the group results.
                    retval.AddValidationResult(testValidationResult);
                }
            }

            return retval;
        }

        private PvkSubnormalResult validateTestResultValue(PvkTestResultRule rule, Tests.TestResultValue value)
        {
            // Builds the subnormal entry from the rule's title and the value's own key.
            Func<string, PvkSubnormalResult> createResult = (vstr) => new PvkSubnormalResult { RuleTitle = rule.Title, ResultKey = value.Key, Value = vstr };

            // Int values are read through Int and everything else through Float, then compared as
            // float against the double threshold.
            float currentValue = value.IsTypeOf<int>() ? value.Int : value.Float;

            PvkSubnormalResult result = null;

            // Only one threshold is checked, so with both set GreaterThen is ignored; returns null
            // when the value is within limits or neither threshold is set.
            if (rule.LessThen.HasValue)
            {
                if (currentValue > rule.LessThen.Value)
                    result = createResult(currentValue.ToString());
            }
            else if (rule.GreaterThen.HasValue)
            {
                if (currentValue < rule.GreaterThen.Value)
                    result = createResult(currentValue.ToString());
            }

            return result;
        }
    }
}
