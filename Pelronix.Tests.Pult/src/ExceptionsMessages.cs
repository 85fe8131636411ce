namespace Pelronix.Tests.Pult {
    public static class ExceptionsMessages {
        public const string EmtpyString = "Строка не может быть пустой";
        public const string WrongValue = "Недопустимое значение";
        public const string NotConnected = "Устройство не подключено";
        public const string AlreadyRunning = "Устройство уже запущено";
        public const string AlreadyOpen = "Канал связи с устройством уже открыт";
        public const string TransportClosed = "Канал связи с устройством закрыт";
        public const string FaildToGetData = "Не удалось получить данные от устройства";
        public const string FaildToOpenDevice = "Не удалось открыть устройство";
    }
}
