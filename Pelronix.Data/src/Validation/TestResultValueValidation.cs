/*
 * A single pass/fail check of one result value against a boundary, where the relation string
 * states what a normal value satisfies.
 */
using System;
using Pelronix.Tests;

namespace Pelronix.Data.Validation
{
    public class TestResultValueValidation
    {
        private double _boundaryValue;
        private string _normalRelation;

        public TestResultValueValidation(string resultKey, double boundaryValue, string normalRelation)
        {
            ResultKey = resultKey;
            _boundaryValue = boundaryValue;
            _normalRelation = normalRelation;
        }

        public string ResultKey { get; }

        /// <summary>
        /// Only Int and Float values can be checked; other types throw InvalidOperationException,
        /// as does any relation other than "&lt;", "&lt;=", "&gt;" or "&gt;=". The relation is
        /// checked here and not in the constructor, so a bad relation shows up only on first use.
        /// Example: boundary 10 with "&lt;" passes 9 and fails 10.
        /// </summary>
        public bool IsResultValid(TestResultValue resultValue)
        {
            double value = 0;

            if (resultValue.ValueType == TestResultValueType.Int)
                value = resultValue.Int;
            else if (resultValue.ValueType == TestResultValueType.Float)
                value = resultValue.Float;
            else
                throw new InvalidOperationException();

            switch (_normalRelation)
            {
                case "<":
                    return value < _boundaryValue;

                case "<=":
                    return value <= _boundaryValue;

                case ">":
                    return value > _boundaryValue;

                case ">=":
                    return value >= _boundaryValue;

                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
