/*
 * Kinds of test result values, numbered explicitly from one.
 */
namespace Pelronix.Tests {
    public enum TestResultValueType {
        Int = 1,
        Float = 2,
        IntArray = 3,
        FloatArray = 4,
        String = 5
    }
}
