/*
 * Contract for a disposable byte channel: open an instance, then read or write a given number of
 * bytes.
 */
using System;

namespace Pelronix.Tests.Pult
{
    public interface IDataTransport : IDisposable
    {
        bool IsOpen { get; }

        void Open(int instance = 0);

        void Close();

        int Read(byte[] data, int size);

        void Write(byte[] data, int size);
    }
}
