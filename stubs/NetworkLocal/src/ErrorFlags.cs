/*
 * Stand-in for Pelronix.Network.Local (the service that commands the test workplaces, which cannot
 * be had here): the error flags a workplace reports. Both spellings the callers use name one flag.
 */
using System;

namespace Pelronix.Network.Local
{
    [Flags]
    public enum ErrorFlags
    {
        None = 0,
        /// <summary> На рабочем месте не подключен ключ активации. </summary>
        ActivationKeyNotConnected = 1,
        SlaveLicense = ActivationKeyNotConnected,
        /// <summary> На рабочем месте не подключен пульт. </summary>
        PultNotConnected = 2,
        Pult = PultNotConnected,
        /// <summary> Внутренняя ошибка теста. </summary>
        TestError = 4
    }
}
