/*
 * Russian exception texts shared by the classes in this namespace; as const strings they are
 * copied into each caller at compile time.
 */
namespace Pelronix.Tests.Pult {
    public static class ExceptionsMessages {
        public const string EmptyString = "Строка не может быть пустой";
        public const string WrongValue = "Недопустимое значение";
        /// <summary>
        /// Also used as the IOException text when the desk drops out during a transfer.
        /// </summary>
        public const string NotConnected = "Устройство не подключено";
        public const string AlreadyRunning = "Устройство уже запущено";
        public const string AlreadyOpen = "Канал связи с устройством уже открыт";
        public const string TransportClosed = "Канал связи с устройством закрыт";
        public const string FailedToGetData = "Не удалось получить данные от устройства";
        public const string FailedToOpenDevice = "Не удалось открыть устройство";
    }
}
