/*
 * Button identifiers; each nonzero value is a distinct power of two, so each occupies its own bit.
 */
using Pelronix.Tests.FtdiDesk;

namespace Pelronix.Tests.Pult
{
    public enum PultButton
    {
        None = 0,
        Green = 1,
        Yellow = 2,
        Red = 4,
        Blue = 8,
        White = 16,
        Black = 32
    }
}
