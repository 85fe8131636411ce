/*
 * Carries the failure code and the exception that go with a disconnection notification.
 */
using System;

namespace Pelronix.Tests.Pult {
    public class DisconnectedEventArgs : EventArgs {
        public ExceptionsCode ExceptionCode { get; set; }

        public Exception Exception { get; set; }
    }
}
