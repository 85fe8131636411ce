/*
 * Turns the "Compatibility" entry of test results into one answer per testee id. ParseResults
 * splits the entry's string on semicolons and passes each group to parseResultString. That method
 * reads the answer kind from the text before the colon and yields an answer for each integer after
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;

namespace Pelronix.Tests.ResultParsers.Compatibility
{
    public enum PollResult
    {
        Agree,      //+ подходит
        Disagree,   //– не подходит
        NoMatter    //0 безразличен
    }
    

    public class AnswerInfo
    {
        public AnswerInfo(int id, PollResult result)
        {
            TesteeId = id;
            AnswerValue = result;
        }

        public int TesteeId { get; set; }
        public PollResult AnswerValue { get; set; }
    }

    public static class Parser
    {
        static public IEnumerable<AnswerInfo> ParseResults(TestResults results)
        {
            var result = new List<AnswerInfo>();
            var answers = results.Values.FirstOrDefault(v => v.Key == "Compatibility");
            if (answers != null && !string.IsNullOrEmpty(answers.String))
            {
                // Empty groups from doubled or trailing semicolons are dropped before parsing.
                var pollResults = answers.String.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var str in  pollResults)
                {
                    result.AddRange(parseResultString(str));
                }
            }
            return result;
        }

        static IEnumerable<AnswerInfo> parseResultString(string str)
        {
            // Example: "Disagree:1,2" yields answers for testees 1 and 2, both marked Disagree.
            var pair = str.Split(':');
            var id = pair[0];
            var ids = pair[1].Split(',');    //  1,2,3
            // Any label containing neither Disagree nor NoMatter counts as Agree.
            PollResult poll = PollResult.Agree;
            if (id.Contains("Disagree"))
                poll = PollResult.Disagree;
            else if (id.Contains("NoMatter"))
                poll = PollResult.NoMatter;

            foreach (var k in ids)
            {
                int intVal = 0;
                // Ids that do not parse as integers are skipped without an answer.
                if (int.TryParse(k, out intVal))
                {
                    yield return new AnswerInfo(intVal, poll);
                }
            }
        }
    }


}
