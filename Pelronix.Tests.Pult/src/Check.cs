/*
 * Guard helpers that throw standard exceptions when a rule fails: ArgumentNullException for null,
 * ArgumentException for an empty string or a failed value condition, and InvalidOperationException
 * for a failed state condition.
 */
using System;

namespace Pelronix.Tests.Pult {
    public static class Check {
        public static void NotNull(object value, string name) {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        public static void StringNotEmpty(string value, string message) {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentException(message);
        }

        /// <summary>
        /// Always uses the shared WrongValue text; the second argument is the parameter name, not a
        /// message.
        /// </summary>
        public static void ValueRequirements(bool condition, string name) {
            if (!condition)
                throw new ArgumentException(ExceptionsMessages.WrongValue, name);
        }

        public static void OperationRequirements(bool condition, string message) {
            if (!condition)
                throw new InvalidOperationException(message);
        }
    }
}
