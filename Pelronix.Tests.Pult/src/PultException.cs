/*
 * Exception type that carries only a message.
 */
using System;

namespace Pelronix.Tests.Pult {
    public class PultException : Exception {
        public PultException(string message) : base(message) { }
    }
}
