/*
 * Resets every element of an array to its type's default value.
 */
using System;

namespace Pelronix.Tests.Pult {
    public static class ArrayEx {
        public static void Clear<T>(T[] array) {
            Array.Clear(array, 0, array.Length);
        }
    }
}
