/*
 * Builds a process-wide registry that maps each TestType value to one metadata object. Each object
 * records whether the test uses external devices, its display name and short name, and its ordered
 * result key strings. The static Metadata constructor reflects over the public classes nested in
 * Tests and creates one instance of each TestMetadata subclass. It pairs each instance with the
 * TestType member of the same name and fills ResultKeys from the public static string fields of
 * its nested Keys class. A result key travels as its index in that array, with ErrorId standing
 * for the error key. GetTestInfo returns the shared instance after refreshing both names through
 * replaceable factory delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelronix.Tests
{
    /// <summary>
    /// All state lives in static fields that the static constructor fills once, before the first
    /// use of any Metadata static member. After that, GetTestInfo and the two Set...Factory methods
    /// write to this shared state without locking, so concurrent callers work on the same instances
    /// and can see each other's name updates.
    /// </summary>
    public static class Metadata
    {
        /// <summary>
        /// Base of every test description in Tests. Its setters are internal; within Metadata, only
        /// the static constructor and GetTestInfo assign them. An instance made with new keeps
        /// ResultKeys null and TestType at its default value, because only the static constructor
        /// fills them. On such an instance, GetResultKeyId with any non-error key throws
        /// ArgumentNullException from Array.FindIndex.
        /// </summary>
        public class TestMetadata
        {
            /// <summary>
            /// Reserved id for the error key, so ids for real keys must lie in 0..254. The longest
            /// Keys class here has 23 fields, well inside that range.
            /// </summary>
            public const byte ErrorId = byte.MaxValue;

            /// <summary>
            /// Starts as true. Only a test's own constructor changes it, because the static
            /// constructor never touches it, so every class whose constructor body is empty reports
            /// true.
            /// </summary>
            public bool UseExternalDevices { get; internal set; } = true;

            /// <summary>
            /// Assigned by the static constructor from the TestType member whose name equals the
            /// class name exactly. Renaming a class without renaming the enum member breaks type
            /// initialization for all of Metadata.
            /// </summary>
            public TestType TestType { get; internal set; }
            /// <summary>
            /// Holds one entry per public static field of the nested Keys class, or an empty array
            /// when the class has no Keys. A key's id is its position in this array.
            /// </summary>
            public string[] ResultKeys { get; internal set; }
            /// <summary>
            /// A constructor may set this before registration; the static constructor then copies
            /// it into _testNames. GetTestInfo overwrites it on every call with whatever the
            /// current name factory returns.
            /// </summary>
            public string TestName { get; internal set; }
            /// <summary>
            /// No constructor sets this. It stays null until GetTestInfo fills it from the
            /// short-name factory.
            /// </summary>
            public string TestShortName { get; internal set; }

            /// <summary>
            /// Turns a result key string into the compact id stored with results. The error key
            /// maps to ErrorId (255). Any other string is compared with == (ordinal,
            /// case-sensitive) against ResultKeys and yields its first matching index, or -1 when
            /// absent. Example for Тест_Спилберга: "Личностная тревожность" gives 1, while
            /// "личностная тревожность" gives -1.
            /// </summary>
            public int GetResultKeyId(string resultKey)
            {
                // The error key is tested first, so its id never depends on ResultKeys. This lets
                // tests without a Keys class, whose ResultKeys is empty, still encode errors.
                if (resultKey != TestResults.ErrorKey)
                    return Array.FindIndex(ResultKeys, k => k == resultKey);
                // ErrorId is returned as an int. If a caller narrows the result to byte in an
                // unchecked context, a failed lookup's -1 also becomes 255 and reads back as the
                // error key.
                return ErrorId;
            }
            /// <summary>
            /// Inverse of GetResultKeyId: ErrorId yields the error key, and any other id indexes
            /// ResultKeys directly. Ids outside 0..ResultKeys.Length-1 throw
            /// IndexOutOfRangeException, including the -1 that GetResultKeyId returns for unknown
            /// keys. For a test without a Keys class, every id except 255 throws.
            /// </summary>
            public string GetResultKeyById(int keyId)
            {
                // Checked before indexing, so 255 always means the error key, whatever the length
                // of ResultKeys.
                if (keyId != ErrorId)
                    return ResultKeys[keyId];
                // This is the same string that GetResultKeyId compares against, so
                // GetResultKeyById(GetResultKeyId(TestResults.ErrorKey)) round-trips to it.
                return TestResults.ErrorKey;
            }
        }

        /// <summary>
        /// Container that the static constructor scans with GetNestedTypes. Every public nested
        /// class deriving from TestMetadata needs a public parameterless constructor for
        /// Activator.CreateInstance and a name identical to a TestType member. Otherwise Metadata's
        /// type initializer throws, and every later Metadata call fails with
        /// TypeInitializationException.
        /// </summary>
        public static class Tests
        {
            /// <summary>
            /// Registered as TestType.Q_Сортировка. Its seven keys take ids 0 to 6, so
            /// GetResultKeyById(0) returns "Зависимость" and GetResultKeyById(6) returns the Флаги
            /// string.
            /// </summary>
            public class Q_Сортировка : TestMetadata
            {
                /// <summary>
                /// Clears UseExternalDevices. The static constructor keeps this instance exactly as
                /// created, so false is what every GetTestInfo caller sees.
                /// </summary>
                public Q_Сортировка()
                {
                    UseExternalDevices = false;
                }

                /// <summary>
                /// Read only through reflection by getResultKeys, and each public static field
                /// becomes one ResultKeys entry. Appending a field keeps existing ids. Inserting
                /// one earlier shifts the id of every later key and changes the meaning of ids
                /// already stored.
                /// </summary>
                public class Keys
                {
                    public static readonly string Зависимость = "Зависимость";
                    public static readonly string Независимость = "Независимость";
                    public static readonly string Общительность = "Общительность";
                    public static readonly string Необщительность = "Необщительность";
                    /// <summary>
                    /// The field name and its value differ, and only the value lands in ResultKeys.
                    /// Callers must pass "Принятие «борьбы»" with these exact guillemets to get id
                    /// 4.
                    /// </summary>
                    public static readonly string Боротьба = "Принятие «борьбы»";
                    public static readonly string Неборотьба = "Избегание «борьбы»";
                    public static readonly string Флаги = "Внутренняя конфликтность и нерешительность";
                }
            }

            /// <summary>
            /// Nine keys with ids 0 to 8: four scales at 1 to 4 after Veracity, then the four stens
            /// variants at 5 to 8.
            /// </summary>
            public class Адаптивность : TestMetadata
            {
                public Адаптивность()
                {
                    UseExternalDevices = false;
                }

                /// <summary>
                /// The field names here are English and the values Russian. ResultKeys and every
                /// stored id depend only on the values and their order, never on the field names.
                /// </summary>
                public class Keys
                {
                    public static readonly string Veracity = "Достоверность";
                    public static readonly string Neuropsychic_resistance = "Нервно-психическая устойчивость";
                    public static readonly string Communicative_features = "Коммуникативные особенности";
                    public static readonly string Moral_normativity = "Моральная нормативность";
                    public static readonly string Adaptive_abilities = "Адаптивные способности";
                    /// <summary>
                    /// GetResultKeyId matches whole strings, so this key (id 5) never collides with
                    /// the Neuropsychic_resistance key without the suffix (id 1).
                    /// </summary>
                    public static readonly string Neuropsychic_resistance_stens = "Нервно-психическая устойчивость (в стэнах)";
                    public static readonly string Communicative_features_stens = "Коммуникативные особенности (в стэнах)";
                    public static readonly string Moral_normativity_stens = "Моральная нормативность (в стэнах)";
                    public static readonly string Adaptive_abilities_stens = "Адаптивные способности (в стэнах)";
                }
            }

            /// <summary>
            /// A single key with id 0; every other non-error string maps to -1.
            /// </summary>
            public class Методика_Аналогии : TestMetadata
            {
                public Методика_Аналогии()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string VerbalIntelligence = "Уровень развития вербального интеллекта";
                }
            }

            /// <summary>
            /// Four keys, ids 0 to 3.
            /// </summary>
            public class Тест_антиципационной_состоятельности_АС : TestMetadata
            {
                public Тест_антиципационной_состоятельности_АС()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    /// <summary>
                    /// Id 0, so GetResultKeyById(0) on this test returns "Общая АС".
                    /// </summary>
                    public static readonly string Common = "Общая АС";
                    public static readonly string Personal = "Личностно-ситуативная АС";
                    public static readonly string Spatial = "Пространственная АС";
                    public static readonly string Temporary = "Временная АС";
                }
            }

            /// <summary>
            /// Type1 to Type6 take ids 0 to 5, one less than the number in each field name.
            /// </summary>
            public class Опроснок_профессиональных_предпочтений_Голланд : TestMetadata
            {
                public Опроснок_профессиональных_предпочтений_Голланд()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Type1 = "Реалистический тип";
                    public static readonly string Type2 = "Интеллектуальный тип";
                    public static readonly string Type3 = "Социальный тип";
                    public static readonly string Type4 = "Конвенциальный тип";
                    public static readonly string Type5 = "Предприимчивый тип";
                    public static readonly string Type6 = "Артистический тип";
                }
            }

            /// <summary>
            /// Ten keys. The two index keys come first with ids 0 and 1, and Guilt comes last with
            /// id 9.
            /// </summary>
            public class Методика_диагностики_уровня_агрессии_Басс_Дарки : TestMetadata
            {
                public Методика_диагностики_уровня_агрессии_Басс_Дарки()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    /// <summary>
                    /// Id 0, with HostilityIndex at 1. Swapping these two fields would swap the
                    /// meaning of every stored result for them without any error.
                    /// </summary>
                    public static readonly string AggressionIndex = "Индекс агрессии";
                    public static readonly string HostilityIndex = "Индекс враждебности";
                    public static readonly string PhysicalAggression = "Физическая агрессия";
                    public static readonly string IndirectAggression = "Косвенная агрессия";
                    public static readonly string Irritation = "Раздражение";
                    public static readonly string Negativism = "Негативизм";
                    public static readonly string Offense = "Обида";
                    public static readonly string Suspicion = "Подозрительность";
                    public static readonly string VerbalAggression = "Вербальная агрессия";
                    public static readonly string Guilt = "Чувство вины";
                }
            }

            /// <summary>
            /// Four keys, Fatigue 0 through Stress 3. It sets no TestName and has no _shortNames
            /// entry, so with the default factories both names equal the enum member's name.
            /// </summary>
            public class Методика_ДОРС : TestMetadata
            {
                public Методика_ДОРС()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Fatigue = "Утомление";
                    public static readonly string Monotonically = "Монотония";
                    public static readonly string Satiation = "Пресыщение";
                    public static readonly string Stress = "Стресс";
                }
            }

            /// <summary>
            /// Listed in _shortNames. With the default factories, GetTestShortName returns "Зунг"
            /// while GetTestName returns "Тест_Зунга".
            /// </summary>
            public class Тест_Зунга : TestMetadata
            {
                public Тест_Зунга()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    /// <summary>
                    /// Same string as the Scores key of
                    /// Диагностики_мотивации_к_избеганию_неудач_Элерса_МИН. Ids are per instance,
                    /// so each is id 0 in its own test without conflict.
                    /// </summary>
                    public static readonly string Score = "Баллы";
                }
            }

            /// <summary>
            /// Eight keys, Negation 0 through Reactive 7.
            /// </summary>
            public class Тест_опросник_Индекс_жизненного_стиля_ИЖС : TestMetadata
            {
                public Тест_опросник_Индекс_жизненного_стиля_ИЖС()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Negation = "Отрицание";
                    public static readonly string Extrusion = "Вытеснение";
                    public static readonly string Regression = "Регрессия";
                    public static readonly string Compensation = "Компенсация";
                    public static readonly string Projection = "Проекция";
                    public static readonly string Replacement = "Замещение";
                    public static readonly string Intellectualization = "Интеллектуализация";
                    public static readonly string Reactive = "Реактивные образования";
                }
            }

            /// <summary>
            /// Three keys, with CommonScale at id 0.
            /// </summary>
            public class Тест_опросник_на_исследование_волевой_саморегуляции_ИВС : TestMetadata
            {
                public Тест_опросник_на_исследование_волевой_саморегуляции_ИВС()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string CommonScale = "Общая шкала";
                    public static readonly string Perseverance = "Настойчивость";
                    public static readonly string SelfControl = "Самообладание";
                }
            }

            /// <summary>
            /// Shares the SocialDesirability and Atypically strings with
            /// Опросник_Личностный_профиль_ЛП. Here they get ids 2 and 3, but there 3 and 4, so an
            /// id is meaningful only together with its TestType.
            /// </summary>
            public class Комплексная_оценка_психологического_состояния_КОПС : TestMetadata
            {
                public Комплексная_оценка_психологического_состояния_КОПС()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Operability = "Работоспособность";
                    public static readonly string SelfConcept = "Самооценка";
                    public static readonly string SocialDesirability = "Социальная желательность";
                    public static readonly string Atypically = "Атипичность ответов";
                }
            }

            /// <summary>
            /// Five keys; SocialDesirability is id 3 and Atypically id 4 here.
            /// </summary>
            public class Опросник_Личностный_профиль_ЛП : TestMetadata
            {
                public Опросник_Личностный_профиль_ЛП()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    /// <summary>
                    /// Same string as Структура_темперамента_Смирнов.Keys.Activity and
                    /// Опросник_САН.Keys.Активность. Each test resolves it to its own index: 0
                    /// here, 4 and 1 there.
                    /// </summary>
                    public static readonly string Activity = "Активность";
                    public static readonly string Responsibility = "Ответственность";
                    public static readonly string EmotionalEndurance = "Эмоциональная выносливость";
                    public static readonly string SocialDesirability = "Социальная желательность";
                    public static readonly string Atypically = "Атипичность ответов";
                }
            }

            /// <summary>
            /// Absent from _shortNames and sets no TestName, so under the default factories
            /// GetTestName and GetTestShortName both return the enum member name.
            /// </summary>
            public class Диагностики_мотивации_к_достижению_успеха_Элерса_МДУ : TestMetadata
            {
                public Диагностики_мотивации_к_достижению_успеха_Элерса_МДУ()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Motivation = "Мотивация к достижению успеха";
                }
            }

            /// <summary>
            /// Its _shortNames entry is "Элерс"; the sibling МДУ test has none.
            /// </summary>
            public class Диагностики_мотивации_к_избеганию_неудач_Элерса_МИН : TestMetadata
            {
                public Диагностики_мотивации_к_избеганию_неудач_Элерса_МИН()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Scores = "Баллы";
                }
            }

            /// <summary>
            /// Four keys; Гистограмма is id 3.
            /// </summary>
            public class Опросник_САН : TestMetadata
            {
                public Опросник_САН()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Самочувствие = "Самочувствие";
                    public static readonly string Активность = "Активность";
                    public static readonly string Настроение = "Настроение";
                    public static readonly string Гистограмма = "Гистограмма";
                }
            }

            /// <summary>
            /// Two keys: Falsity 0, Stability 1.
            /// </summary>
            public class Оценка_нервно_психической_устойчивости_НПУ : TestMetadata
            {
                public Оценка_нервно_психической_устойчивости_НПУ()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Falsity = "Неискренность";
                    public static readonly string Stability = "Нервно-психическая устойчивость";
                }
            }

            /// <summary>
            /// One key, held in a field named Key; ResultKeys uses only its string value.
            /// </summary>
            public class Тест_Потребность_в_достижении_ПД : TestMetadata
            {
                public Тест_Потребность_в_достижении_ПД()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Key = "Потребность в достижении";
                }
            }

            /// <summary>
            /// Two keys: DrugAddiction 0, AlcoholAddiction 1.
            /// </summary>
            public class Тест_опросник_Склонность_к_зависимому_поведению_ЗП : TestMetadata
            {
                public Тест_опросник_Склонность_к_зависимому_поведению_ЗП()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string DrugAddiction = "Наркозависимость";
                    public static readonly string AlcoholAddiction = "Алкогольная зависимость";
                }
            }

            /// <summary>
            /// One key, id 0.
            /// </summary>
            public class Диагностика_степени_готовности_склонности_к_риску_Шуберт : TestMetadata
            {
                public Диагностика_степени_готовности_склонности_к_риску_Шуберт()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string RiskAppetite = "Склонность к риску";
                }
            }

            /// <summary>
            /// Eleven keys, with no S5 field. L, F and K take ids 0 to 2 and S1 to S4 take 3 to 6,
            /// so S6 gets id 7 and S9 ends at id 10.
            /// </summary>
            public class Сокращенный_многопрофильный_опросник_личности_СМОЛ : TestMetadata
            {
                public Сокращенный_многопрофильный_опросник_личности_СМОЛ()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    /// <summary>
                    /// The values are short Latin tokens. "L" here and "Шкала L" in
                    /// Тест_MMPI_Березина are different keys for GetResultKeyId.
                    /// </summary>
                    public static readonly string L = "L";
                    public static readonly string F = "F";
                    public static readonly string K = "K";
                    public static readonly string S1 = "1 (Hs)";
                    public static readonly string S2 = "2 (D)";
                    public static readonly string S3 = "3 (Hy)";
                    public static readonly string S4 = "4 (Pd)";
                    public static readonly string S6 = "6 (Pa)";
                    public static readonly string S7 = "7 (Pt)";
                    public static readonly string S8 = "8 (Se)";
                    public static readonly string S9 = "9 (Ma)";
                }
            }

            /// <summary>
            /// Three keys, Style1 to Style3 at ids 0 to 2.
            /// </summary>
            public class Тест_Стиль_руководства_СР : TestMetadata
            {
                public Тест_Стиль_руководства_СР()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Style1 = "Авторитарный стиль руководства";
                    public static readonly string Style2 = "Демократический стиль руководства";
                    public static readonly string Style3 = "Либеральный стиль руководства";
                }
            }

            /// <summary>
            /// Eleven keys: six raw scales (ids 0 to 5), then five level variants (ids 6 to 10).
            /// Sincerity has no level variant, so Activity is id 4 while Activity_Level is id 10.
            /// </summary>
            public class Структура_темперамента_Смирнов : TestMetadata
            {
                public Структура_темперамента_Смирнов()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Extraversion_Introversion = "Экстраверсия-интроверсия";
                    public static readonly string Rigidity_Plasticity = "Ригидность-пластичность";
                    public static readonly string Emotional_excitability_Poise = "Эмоциональная возбудимость-уравновешенность";
                    public static readonly string Reaction_tempo = "Темп реакции";
                    public static readonly string Activity = "Активность";
                    public static readonly string Sincerity = "Искренность";
                    public static readonly string Extraversion_Introversion_Level = "Экстраверсия-интроверсия (уровень)";
                    public static readonly string Rigidity_Plasticity_Level = "Ригидность-пластичность (уровень)";
                    public static readonly string Emotional_excitability_Poise_Level = "Эмоциональная возбудимость-уравновешенность (уровень)";
                    public static readonly string Reaction_tempo_Level = "Темп реакции (уровень)";
                    public static readonly string Activity_Level = "Активность (уровень)";
                }
            }

            /// <summary>
            /// Fifteen keys: L, F and K at 0 to 2, S1 to S9 at 3 to 11, S0 at 12, then Reliability
            /// 13 and Combination 14.
            /// </summary>
            public class Тест_MMPI_Березина : TestMetadata
            {
                public Тест_MMPI_Березина()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string L = "Шкала L";
                    public static readonly string F = "Шкала F";
                    public static readonly string K = "Шкала K";
                    public static readonly string S1 = "Шкала 1";
                    public static readonly string S2 = "Шкала 2";
                    public static readonly string S3 = "Шкала 3";
                    public static readonly string S4 = "Шкала 4";
                    public static readonly string S5 = "Шкала 5";
                    public static readonly string S6 = "Шкала 6";
                    public static readonly string S7 = "Шкала 7";
                    public static readonly string S8 = "Шкала 8";
                    public static readonly string S9 = "Шкала 9";
                    public static readonly string S0 = "Шкала 0";
                    public static readonly string Reliability = "Достоверность";
                    public static readonly string Combination = "Сочетание";
                }
            }

            /// <summary>
            /// Four keys. The Экстраверсия value includes a slash, which callers must reproduce
            /// exactly.
            /// </summary>
            public class Тест_Айзенка_EPQ : TestMetadata
            {
                public Тест_Айзенка_EPQ()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Психотизм = "Психотизм";
                    public static readonly string Экстраверсия = "Экстраверсия/Интроверсия";
                    public static readonly string Нейротизм = "Нейротизм";
                    public static readonly string Искренность = "Искренность";
                }
            }

            /// <summary>
            /// Four keys, Высокие 0 through Стены 3.
            /// </summary>
            public class Тест_Кетелла : TestMetadata
            {
                public Тест_Кетелла()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Высокие = "Высокие";
                    public static readonly string Низкие = "Низкие";
                    public static readonly string Баллы = "Баллы";
                    public static readonly string Стены = "Стены";
                }
            }

            /// <summary>
            /// Eight keys whose values contain literal double-quote characters from the escapes.
            /// GetResultKeyId needs those quotes in the argument to match.
            /// </summary>
            public class Тест_Лири : TestMetadata
            {
                public Тест_Лири()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Factor1 = "Фактор \"Авторитарный\"";
                    public static readonly string Factor2 = "Фактор \"Независимо - доминирующий\"";
                    public static readonly string Factor3 = "Фактор \"Агрессивный\"";
                    public static readonly string Factor4 = "Фактор \"Недоверчивый - скептический\"";
                    public static readonly string Factor5 = "Фактор \"Покорно - застенчивый\"";
                    public static readonly string Factor6 = "Фактор \"Зависимый\"";
                    public static readonly string Factor7 = "Фактор \"Сотрудничающий\"";
                    public static readonly string Factor8 = "Фактор \"Альтруистический\"";
                }
            }

            /// <summary>
            /// Seven keys; its _shortNames entry is "Люшер".
            /// </summary>
            public class Тест_Люшера : TestMetadata
            {
                public Тест_Люшера()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Select1 = "Первый выбор";
                    public static readonly string Intensity1 = "Интенсивность тревоги в первом выборе";
                    public static readonly string Select2 = "Второй выбор";
                    public static readonly string Intensity2 = "Интенсивность тревоги во втором выборе";
                    public static readonly string Pairs = "Пары";
                    public static readonly string Coefficient = "Коэффициент вегетативного баланса";
                    public static readonly string Index = "Индекс суммарного отклонения";
                }
            }

            /// <summary>
            /// Two keys: СитуативнаяТревожность 0, ЛичностнаяТревожность 1.
            /// </summary>
            public class Тест_Спилберга : TestMetadata
            {
                public Тест_Спилберга()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string СитуативнаяТревожность = "Ситуативная тревожность";
                    public static readonly string ЛичностнаяТревожность = "Личностная тревожность";
                }
            }

            /// <summary>
            /// Five keys, Rivalry 0 through Adaptation 4.
            /// </summary>
            public class Тест_Томаса_Конфликтность : TestMetadata
            {
                public Тест_Томаса_Конфликтность()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Rivalry = "Соперничество";
                    public static readonly string Cooperation = "Сотрудничество";
                    public static readonly string Compromise = "Компромисс";
                    public static readonly string Avoidance = "Избегание";
                    public static readonly string Adaptation = "Приспособление";
                }
            }

            /// <summary>
            /// Eight keys. Seven field names end in _Stens but the values do not, so lookups must
            /// use the plain strings.
            /// </summary>
            public class Тест_Уровень_субъективного_контроля_УСК : TestMetadata
            {
                public Тест_Уровень_субъективного_контроля_УСК()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string General_internality_Stens = "Общая интернальность";
                    public static readonly string Internality_in_achievement_field_Stens = "Интернальность в области достижений";
                    public static readonly string Internality_in_a_situation_of_failure_Stens = "Интернальность в ситуации неудачи";
                    public static readonly string Internality_in_family_relations_Stens = "Интернальность в семейных отношениях";
                    public static readonly string Internality_in_industrial_relations_Stens = "Интернальность в области производственных отношений";
                    public static readonly string Internality_in_interpersonal_relations_Stens = "Интернальность в межличностных отношениях";
                    public static readonly string Health_internality_Stens = "Интернальность в отношении здоровья";
                    /// <summary>
                    /// The only field here without the _Stens suffix; its id is 7.
                    /// </summary>
                    public static readonly string Selfreflection = "Саморефлексия";
                }
            }

            public class Тест_уровня_тревожности_Тейлор : TestMetadata
            {
                public Тест_уровня_тревожности_Тейлор()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Тревожность = "Степень тревожности";
                }
            }

            /// <summary>
            /// Six keys; the two table keys, Таблица1 and Таблица2, are ids 4 and 5.
            /// </summary>
            public class Ценностные_ориентации_Рокич : TestMetadata
            {
                public Ценностные_ориентации_Рокич()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Шкала1 = "Приоритетные терминальные ценности";
                    public static readonly string Шкала2 = "Неприоритетные терминальные ценности";
                    public static readonly string Шкала3 = "Приоритетные инструментальные ценности";
                    public static readonly string Шкала4 = "Неприоритетные инструментальные ценности";
                    public static readonly string Таблица1 = "Таблица 1";
                    public static readonly string Таблица2 = "Таблица 2";
                }
            }

            /// <summary>
            /// Eleven keys with ids 0 to 10; Type11's value keeps its underscore.
            /// </summary>
            public class Тип_акцентуации_личности_Шмишека_Леонгарда : TestMetadata
            {
                public Тип_акцентуации_личности_Шмишека_Леонгарда()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Type1 = "Демонстративность";
                    public static readonly string Type2 = "Застревание";
                    public static readonly string Type3 = "Педантичность";
                    public static readonly string Type4 = "Возбудимость";
                    public static readonly string Type5 = "Гипертимность";
                    public static readonly string Type6 = "Дистимность";
                    public static readonly string Type7 = "Тревожность";
                    public static readonly string Type8 = "Экзальтированность";
                    public static readonly string Type9 = "Эмотивность";
                    public static readonly string Type10 = "Циклотимность";
                    public static readonly string Type11 = "Шкала_лжи";
                }
            }
            /// <summary>
            /// This class and every class through Оценка_моторной_согласованности_М_МС_м have empty
            /// constructors and keep UseExternalDevices true. Every class above it clears the flag.
            /// Its short name "ОГ-1" comes from _shortNames.
            /// </summary>
            public class Оценка_глазомера_ОГ : TestMetadata
            {
                /// <summary>
                /// Empty, so the instance keeps the base defaults: UseExternalDevices true, and
                /// TestName null until GetTestInfo fills it.
                /// </summary>
                public Оценка_глазомера_ОГ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Средний процент соотношения линий";
                    public static readonly string Result2 = "Длины линий";
                    public static readonly string Result3 = "Длины эталонов";
                }
            }
            /// <summary>
            /// One key; short name "ОВ". Методика_оценки_оперативной_памяти_ОВ_М uses the same
            /// value, also at id 0 in its own array.
            /// </summary>
            public class Оценка_объема_внимания_ОВ : TestMetadata
            {
                public Оценка_объема_внимания_ОВ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Максимальный результат обследуемого";
                }
            }
            /// <summary>
            /// Nine keys, ids 0 to 8. Its short name is "СК", the _shortNames value, not letters
            /// taken from the class name.
            /// </summary>
            public class Оценка_склонности_к_риску_ОСР : TestMetadata
            {
                public Оценка_склонности_к_риску_ОСР()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Количество баллов";
                    public static readonly string Result2 = "Количество недостоверных кругов";
                    public static readonly string Result3 = "Время прохождения круга";
                    public static readonly string Result4 = "Средняя скорость движения по кругу";
                    public static readonly string Result5 = "Ускорение торможения";
                    public static readonly string Result6 = "Расстояние до финиша";
                    public static readonly string Result7 = "Точность остановки на месте старта";
                    public static readonly string Result8 = "Время торможения";
                    public static readonly string Result9 = "Число пиков максимума скорости";
                }
            }
            /// <summary>
            /// Ten keys, Result1 to Result10 at ids 0 to 9; short name "ПРВ".
            /// </summary>
            public class Распределение_внимания_РВ : TestMetadata
            {
                public Распределение_внимания_РВ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования в задании №1";
                    public static readonly string Result2 = "Количество правильных ответов на зрительные стимулы в задании №1";
                    public static readonly string Result3 = "Разница средних времен реагирования между заданием №2 и заданием №1";
                    public static readonly string Result4 = "Количество правильных ответов на слуховые стимулы в задании №2";
                    public static readonly string Result5 = "Разница количества правильных ответов на зрительные стимулы (№1 - №2)";
                    public static readonly string Result6 = "Количество ошибочных ответов на слуховые стимулы";
                    public static readonly string Result7 = "Среднее время реагирования в задании №2 на зрительные стимулы";
                    public static readonly string Result8 = "Количество правильных реагирований на зрительные стимулы в задании № 2";
                    public static readonly string Result9 = "Количество реагирований при отсутствии сигнала в задании № 1 на зрительные стимулы";
                    public static readonly string Result10 = "Количество реагирований при отсутствии сигнала в задании № 2 на зрительные стимулы";
                }
            }
            /// <summary>
            /// Same five key values in the same order as Сложная_двигательная_реакция_30_СДР_30, so
            /// the ids coincide. The two tests are told apart only by TestType, with short names
            /// "СДР-100" and "СДР-30".
            /// </summary>
            public class Сложная_двигательная_реакция_СДР_100 : TestMetadata
            {
                public Сложная_двигательная_реакция_СДР_100()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования";
                    public static readonly string Result2 = "Количество ошибок";
                    public static readonly string Result3 = "Количество пропусков";
                    public static readonly string Result4 = "Количество пустых нажатий";
                    public static readonly string Result5 = "Все значения времён реагирования на сигналы";
                }
            }
            public class Сложная_двигательная_реакция_30_СДР_30 : TestMetadata
            {
                public Сложная_двигательная_реакция_30_СДР_30()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования";
                    public static readonly string Result2 = "Количество ошибок";
                    public static readonly string Result3 = "Количество пропусков";
                    public static readonly string Result4 = "Количество пустых нажатий";
                    public static readonly string Result5 = "Все значения времён реагирования на сигналы";
                }
            }
            /// <summary>
            /// Five keys; short name "ПМ".
            /// </summary>
            public class Сложная_двигательная_реакция_СДР_М : TestMetadata
            {
                public Сложная_двигательная_реакция_СДР_М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования в задании №1";
                    public static readonly string Result2 = "Количество ошибок в задании №2";
                    public static readonly string Result3 = "Время выбора";
                    public static readonly string Result4 = "Количество нажатий на кнопку при отсутствии сигнала";
                    public static readonly string Result5 = "Среднее время реагирования в задании №2";
                }
            }
            /// <summary>
            /// Same five values as Корректурная_проба_КП but in a different order. "Количество
            /// ошибок в каждой строке" is id 3 here and id 4 there, so stored ids cannot be moved
            /// between the two tests.
            /// </summary>
            public class Концентрация_внимания_КВ : TestMetadata
            {
                public Концентрация_внимания_КВ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Время выполнения теста";
                    public static readonly string Result2 = "Количество просмотренных строк";
                    public static readonly string Result3 = "Время просмотра каждой строки";
                    public static readonly string Result4 = "Количество ошибок в каждой строке";
                    public static readonly string Result5 = "Допущено ошибок";
                }
            }
            /// <summary>
            /// Short name "КП". Result3, the plain error count, is id 2.
            /// </summary>
            public class Корректурная_проба_КП : TestMetadata
            {
                public Корректурная_проба_КП()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Время выполнения теста";
                    public static readonly string Result2 = "Количество просмотренных строк";
                    public static readonly string Result3 = "Количество ошибок";
                    public static readonly string Result4 = "Время просмотра каждой строки";
                    public static readonly string Result5 = "Количество ошибок в каждой строке";
                }
            }
            /// <summary>
            /// Eight keys, ids 0 to 7; short name "ЭУ".
            /// </summary>
            public class Эмоциональная_устойчивость_ЭУ : TestMetadata
            {
                public Эмоциональная_устойчивость_ЭУ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Количество ошибок без помехи (N1)";
                    public static readonly string Result2 = "Количество пропусков без помехи";
                    public static readonly string Result3 = "Среднеарифметическое время реагирования без помехи (ВР1)";
                    public static readonly string Result4 = "Количество ошибок с помехой (N2)";
                    public static readonly string Result5 = "Количество пропусков с помехой";
                    public static readonly string Result6 = "Среднеарифметическое время реагирования с помехой (ВР2)";
                    public static readonly string Result7 = "Разница среднеарифметических времен реагирования (ВР2 - ВР1)";
                    public static readonly string Result8 = "Разница количества ошибок с помехой и без помехи (N2 - N1)";
                }
            }
            /// <summary>
            /// Six keys; short name "УВДР".
            /// </summary>
            public class Оценка_устойчивости_внимания_УВ : TestMetadata
            {
                public Оценка_устойчивости_внимания_УВ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднеарифметическое время реагирования";
                    public static readonly string Result2 = "Количество ошибок";
                    public static readonly string Result3 = "Количество пропусков";
                    public static readonly string Result4 = "Среднеарифметические времена реагирования по блокам";
                    public static readonly string Result5 = "Количество ошибок по блокам";
                    public static readonly string Result6 = "Количество пропусков по блокам";
                }
            }
            /// <summary>
            /// Four keys. Result2's value contains "&lt; 50%" and must match character for
            /// character. Short name "ОМУ".
            /// </summary>
            public class Оценка_монотоноустойчивости_ОМУ : TestMetadata
            {
                public Оценка_монотоноустойчивости_ОМУ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования в 1-й части теста";
                    public static readonly string Result2 = "Коэффициент монотоноустойчивости < 50%";
                    public static readonly string Result3 = "Количество пропусков сигналов";
                    public static readonly string Result4 = "Времена реагирования";
                }
            }
            /// <summary>
            /// Same four values and ids as Оценка_монотоноустойчивости_ОМУ; short name "ОМУ-М".
            /// </summary>
            public class Оценка_монотоноустойчивости_ОМУ_М : TestMetadata
            {
                public Оценка_монотоноустойчивости_ОМУ_М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования в 1-й части теста";
                    public static readonly string Result2 = "Коэффициент монотоноустойчивости < 50%";
                    public static readonly string Result3 = "Количество пропусков сигналов";
                    public static readonly string Result4 = "Времена реагирования";
                }
            }
            /// <summary>
            /// Eight keys; short name "УРБ".
            /// </summary>
            public class Экспресс_проба_бдительности_УРБ : TestMetadata
            {
                public Экспресс_проба_бдительности_УРБ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднеарифметическое время реагирования на сигналы без предупреждения";
                    public static readonly string Result2 = "Среднеарифметическое время реагирования на сигналы с предупреждением";
                    public static readonly string Result3 = "Число пропущенных сигналов без предупреждения";
                    public static readonly string Result4 = "Готовность";
                    public static readonly string Result5 = "Число пропущенных сигналов с предупреждением";
                    public static readonly string Result6 = "Времена реагирования на перескоки без предупреждения";
                    public static readonly string Result7 = "Времена реагирования на перескоки с предупреждением";
                    public static readonly string Result8 = "Число реагирований при отсутствии сигналов";
                }
            }
            /// <summary>
            /// Seven keys; short name "ЧВ".
            /// </summary>
            public class Чувство_времени_ЧВ : TestMetadata
            {
                public Чувство_времени_ЧВ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Количество точных интервалов времени";
                    public static readonly string Result2 = "Количество переоцененных интервалов";
                    public static readonly string Result3 = "Количество недооцененных интервалов";
                    public static readonly string Result4 = "Среднее время переоцененных интервалов";
                    public static readonly string Result5 = "Среднее время недооцененных интервалов";
                    public static readonly string Result6 = "Среднее время общее";
                    public static readonly string Result7 = "Среднеквадратичное отклонение общее";
                }
            }
            /// <summary>
            /// Five keys. It has no _shortNames entry, so its short name comes from the current
            /// name factory, by default "Тест_Игра_5".
            /// </summary>
            public class Тест_Игра_5 : TestMetadata
            {
                public Тест_Игра_5()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Вариант прямоугольника";
                    public static readonly string Result2 = "Минимальное число ходов";
                    public static readonly string Result3 = "Сделанное число ходов";
                    public static readonly string Result4 = "Время выполнения";
                    public static readonly string Result5 = "Общее количество повторяющихся позиций";
                }
            }
            /// <summary>
            /// One key; short name "ВПВ".
            /// </summary>
            public class Уровень_восприятия_скорости_и_расстояния_УВСР : TestMetadata
            {
                public Уровень_восприятия_скорости_и_расстояния_УВСР()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Количество точных попаданий";
                }
            }
            /// <summary>
            /// No _shortNames entry, so its short name equals its TestName.
            /// </summary>
            public class Методика_оценки_оперативной_памяти_ОВ_М : TestMetadata
            {
                public Методика_оценки_оперативной_памяти_ОВ_М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Максимальный результат обследуемого";
                }
            }
            /// <summary>
            /// Nine keys; short name "КЧССМ".
            /// </summary>
            public class Критическая_частота_слияния_миганий_КЧСМ : TestMetadata
            {
                public Критическая_частота_слияния_миганий_КЧСМ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Частота нарастающих мельканий на 1-ом цикле";
                    public static readonly string Result2 = "Частота нарастающих мельканий на 2-ом цикле";
                    public static readonly string Result3 = "Частота нарастающих мельканий на 3-ом цикле";
                    public static readonly string Result4 = "Частота убывающих мельканий на 1-ом цикле";
                    public static readonly string Result5 = "Частота убывающих мельканий на 2-ом цикле";
                    public static readonly string Result6 = "Частота убывающих мельканий на 3-ом цикле";
                    public static readonly string Result7 = "Средняя частота по всем нарастающим мельканиям";
                    public static readonly string Result8 = "Средняя частота по всем убывающим мельканиям";
                    public static readonly string Result9 = "Средняя частота по всем циклам";
                }
            }
            /// <summary>
            /// Eight keys; short name "РДО".
            /// </summary>
            public class Реакция_на_движущийся_объект_РДО : TestMetadata
            {
                public Реакция_на_движущийся_объект_РДО()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Cреднеарифметическое время реагирования";
                    public static readonly string Result2 = "Cреднеквадратическое отклонение времени реагирования";
                    public static readonly string Result3 = "Количество точных нажатий";
                    public static readonly string Result4 = "Количество опережающих нажатий";
                    public static readonly string Result5 = "Количество запаздывающих нажатий";
                    public static readonly string Result6 = "Количество пропусков";
                    public static readonly string Result7 = "Среднее время реагирования при опережающих нажатиях";
                    public static readonly string Result8 = "Среднее время реагирования при запаздывающих нажатиях";
                }
            }
            /// <summary>
            /// Five keys; short name "ЭПФС".
            /// </summary>
            public class Готовность_к_тестированию_ЭПФС : TestMetadata
            {
                public Готовность_к_тестированию_ЭПФС()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования";
                    public static readonly string Result2 = "Количество неправильных нажатий";
                    public static readonly string Result3 = "Количество реакций не на удлиненный сигнал";
                    public static readonly string Result4 = "Количество пропусков удлиненного сигнала";
                    public static readonly string Result5 = "Общее количество ошибок";
                }
            }
            /// <summary>
            /// Eleven keys. Result8 "Сдвиг" is id 7 and Result9, the no-signal count, is id 8.
            /// Short name "ГЭД-1".
            /// </summary>
            public class Готовность_к_экстренному_действию_ГЭД : TestMetadata
            {
                public Готовность_к_экстренному_действию_ГЭД()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднеарифметическое время реагирования на сигналы без предупреждения";
                    public static readonly string Result2 = "Среднеарифметическое время реагирования на сигналы с предупреждением";
                    public static readonly string Result3 = "Число пропущенных сигналов без предупреждения";
                    public static readonly string Result4 = "Готовность";
                    public static readonly string Result5 = "Число пропущенных сигналов с предупреждением";
                    /// <summary>
                    /// Table keys are ordinary entries: "Таблица_Действие" is id 5 and
                    /// "Таблица_Время" is id 6.
                    /// </summary>
                    public static readonly string Result6 = "Таблица_Действие";
                    public static readonly string Result7 = "Таблица_Время";
                    public static readonly string Result8 = "Сдвиг";
                    public static readonly string Result9 = "Число реагирований при отсутствии сигналов";
                    public static readonly string Result10 = "Кол-во реагирований на сигналы с предупреждением большие 1 с.";
                    public static readonly string Result11 = "Таблица_Реакция";
                }
            }
            /// <summary>
            /// Twenty-three keys, ids 0 to 22, each value starting with its part label. Short name
            /// "ГЭД-2".
            /// </summary>
            public class Готовность_к_экстренному_действию_2_ГЭД_2 : TestMetadata
            {
                public Готовность_к_экстренному_действию_2_ГЭД_2()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "ГЭД-1 Среднеарифметическое время реагирования на сигналы без предупреждения";
                    public static readonly string Result2 = "ГЭД-1 Среднеарифметическое время реагирования на сигналы с предупреждением";
                    public static readonly string Result3 = "ГЭД-1 Число пропущенных сигналов без предупреждения";
                    public static readonly string Result4 = "ГЭД-1 Готовность";
                    public static readonly string Result5 = "ГЭД-1 Число пропущенных сигналов с предупреждением";
                    public static readonly string Result6 = "ГЭД-1 Число реагирований при отсутствии сигналов";
                    public static readonly string Result7 = "ГЭД-1 Кол-во реагирований на сигналы с предупреждением большие 1 с";
                    public static readonly string Result8 = "ГЭД-1 Таблица_Действие";
                    public static readonly string Result9 = "ГЭД-1 Таблица_Время";
                    public static readonly string Result10 = "ГЭД-1 Таблица_Реакция";
                    public static readonly string Result11 = "ГЭД-2 Ср. арифм. времён реагирования на все перескоки без предупреждения";
                    public static readonly string Result12 = "ГЭД-2 Ср. арифм. времён реагирования на перескоки c предупреждением";
                    public static readonly string Result13 = "ГЭД-2 Число перескоков превышений сопротивления";
                    public static readonly string Result14 = "ГЭД-2 Число пропусков перескоков без предупреждения";
                    public static readonly string Result15 = "ГЭД-2 Отношение пропущенных скачков к поданным";
                    /// <summary>
                    /// The doubled spaces are part of the value. A caller that trims or collapses
                    /// them gets -1 instead of id 15.
                    /// </summary>
                    public static readonly string Result16 = "ГЭД-2 Показатель  надёжности  работы в состоянии утомления";
                    public static readonly string Result17 = "ГЭД-2 Таблица_Действие";
                    public static readonly string Result18 = "ГЭД-2 Таблица_Время";
                    public static readonly string Result19 = "ГЭД-2 Таблица_Реакция";
                    public static readonly string Result20 = "ГЭД-2 Таблица_Сопротивление";
                    public static readonly string Result21 = "ГЭД-2 Количество пропусков скачков подряд";
                    public static readonly string Result22 = "ГЭД-2 Число реагирований при отсутствии сигналов";
                    public static readonly string Result23 = "ГЭД-2 Число пропущенных сигналов с предупреждением";
                }
            }
            /// <summary>
            /// Ten keys. Compared with Готовность_к_экстренному_действию_ГЭД there is no "Сдвиг",
            /// so "Число реагирований при отсутствии сигналов" is id 7 here instead of 8. Short
            /// name "ГЭД-1М".
            /// </summary>
            public class Готовность_к_экстренным_действиям_ГЭД_1М : TestMetadata
            {
                public Готовность_к_экстренным_действиям_ГЭД_1М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднеарифметическое время реагирования на сигналы без предупреждения";
                    public static readonly string Result2 = "Среднеарифметическое время реагирования на сигналы с предупреждением";
                    public static readonly string Result3 = "Число пропущенных сигналов без предупреждения";
                    public static readonly string Result4 = "Готовность";
                    public static readonly string Result5 = "Число пропущенных сигналов с предупреждением";
                    public static readonly string Result6 = "Таблица_Действие";
                    public static readonly string Result7 = "Таблица_Время";
                    public static readonly string Result8 = "Число реагирований при отсутствии сигналов";
                    public static readonly string Result9 = "Кол-во реагирований на сигналы с предупреждением большие 1 с.";
                    public static readonly string Result10 = "Таблица_Реакция";
                }
            }
            /// <summary>
            /// Same 23 values and ids as Готовность_к_экстренному_действию_2_ГЭД_2; short name
            /// "ГЭД-2М".
            /// </summary>
            public class Готовность_к_экстренным_действиям_ГЭД_2М : TestMetadata
            {
                public Готовность_к_экстренным_действиям_ГЭД_2М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "ГЭД-1 Среднеарифметическое время реагирования на сигналы без предупреждения";
                    public static readonly string Result2 = "ГЭД-1 Среднеарифметическое время реагирования на сигналы с предупреждением";
                    public static readonly string Result3 = "ГЭД-1 Число пропущенных сигналов без предупреждения";
                    public static readonly string Result4 = "ГЭД-1 Готовность";
                    public static readonly string Result5 = "ГЭД-1 Число пропущенных сигналов с предупреждением";
                    public static readonly string Result6 = "ГЭД-1 Число реагирований при отсутствии сигналов";
                    public static readonly string Result7 = "ГЭД-1 Кол-во реагирований на сигналы с предупреждением большие 1 с";
                    public static readonly string Result8 = "ГЭД-1 Таблица_Действие";
                    public static readonly string Result9 = "ГЭД-1 Таблица_Время";
                    public static readonly string Result10 = "ГЭД-1 Таблица_Реакция";
                    public static readonly string Result11 = "ГЭД-2 Ср. арифм. времён реагирования на все перескоки без предупреждения";
                    public static readonly string Result12 = "ГЭД-2 Ср. арифм. времён реагирования на перескоки c предупреждением";
                    public static readonly string Result13 = "ГЭД-2 Число перескоков превышений сопротивления";
                    public static readonly string Result14 = "ГЭД-2 Число пропусков перескоков без предупреждения";
                    public static readonly string Result15 = "ГЭД-2 Отношение пропущенных скачков к поданным";
                    public static readonly string Result16 = "ГЭД-2 Показатель  надёжности  работы в состоянии утомления";
                    public static readonly string Result17 = "ГЭД-2 Таблица_Действие";
                    public static readonly string Result18 = "ГЭД-2 Таблица_Время";
                    public static readonly string Result19 = "ГЭД-2 Таблица_Реакция";
                    public static readonly string Result20 = "ГЭД-2 Таблица_Сопротивление";
                    public static readonly string Result21 = "ГЭД-2 Количество пропусков скачков подряд";
                    public static readonly string Result22 = "ГЭД-2 Число реагирований при отсутствии сигналов";
                    public static readonly string Result23 = "ГЭД-2 Число пропущенных сигналов с предупреждением";
                }
            }
            /// <summary>
            /// Five keys; short name "ПДР-30".
            /// </summary>
            public class Простая_двигательная_реакция_ПДР : TestMetadata
            {
                public Простая_двигательная_реакция_ПДР()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Cреднеарифметическое время реагирования";
                    public static readonly string Result2 = "Cреднеквадратическое отклонение времени реагирования";
                    public static readonly string Result3 = "Количество пропусков";
                    public static readonly string Result4 = "Количество нажатий на жёлтый сигнал";
                    public static readonly string Result5 = "Все значения времён реагирования на сигналы";
                }
            }
            /// <summary>
            /// Five keys; short name "СПН".
            /// </summary>
            public class Оценка_скорости_переделки_навыков_СПН : TestMetadata
            {
                public Оценка_скорости_переделки_навыков_СПН()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднее время реагирования на зелёные сигналы";
                    public static readonly string Result2 = "Среднее квадратичное отклонение реагирования на зелёные сигналы";
                    public static readonly string Result3 = "Количество неправильных нажатий (нажатие не на ту кнопку)";
                    public static readonly string Result4 = "Количество ошибок (нажатие на красно – зелёный сигнал)";
                    public static readonly string Result5 = "Средние времена реагирования";
                } 
            }
            /// <summary>
            /// Four keys. With no _shortNames entry, the short name falls back to the name factory.
            /// </summary>
            public class Статический_тремор_ТРЕМ : TestMetadata
            {
                public Статический_тремор_ТРЕМ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "График амплитуды отклонения";
                    public static readonly string Result2 = "Тремор";
                    public static readonly string Result3 = "Количество выходов щупа за уровень допустимого отклонения";
                    public static readonly string Result4 = "Суммарное время пребывания щупа за уровнем допустимого отклонения";
                }
            }
            /// <summary>
            /// Twenty keys; the two difference keys come last at ids 18 and 19. Short name "СТР-М".
            /// </summary>
            public class Оценка_стрессоустойчивости_М_СТР_М : TestMetadata
            {
                public Оценка_стрессоустойчивости_М_СТР_М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Задание 1. Cреднеарифметическое T реагирования";
                    public static readonly string Result2 = "Задание 2. Cреднеарифметическое Т реагирования";
                    public static readonly string Result3 = "Задание 3. Среднее время реагирования (Т3)";
                    public static readonly string Result4 = "Задание 3. Количество ошибок (нажатие на красный сигнал)";
                    /// <summary>
                    /// The escaped quotes become literal characters in the value and must appear in
                    /// any lookup string.
                    /// </summary>
                    public static readonly string Result5 = "Задание 3. Количество \"пустых\" нажатий на зелёную кнопку между загораниями красного и зелёного сигналов";
                    public static readonly string Result6 = "Задание 4. Среднее время реагирования (Т4)";
                    public static readonly string Result7 = "Задание 4. Количество ошибок (нажатие на красный сигнал)";
                    public static readonly string Result8 = "Задание 4. Количество \"пустых\" нажатий на зелёную кнопку между загораниями красного и зелёного сигналов";
                    public static readonly string Result9 = "Задание 4. Количество дополнительных пар сигналов";
                    public static readonly string Result10 = "Задание 4. Количество реакций на дополнительные красные сигналы";
                    public static readonly string Result11 = "Таблица Задание 1: тип сигнала";
                    public static readonly string Result12 = "Таблица Задание 1: реакция";
                    public static readonly string Result13 = "Таблица Задание 2: тип сигнала";
                    public static readonly string Result14 = "Таблица Задание 2: реакция";
                    public static readonly string Result15 = "Таблица Задание 3: тип сигнала";
                    public static readonly string Result16 = "Таблица Задание 3: реакция";
                    public static readonly string Result17 = "Таблица Задание 4: тип сигнала";
                    public static readonly string Result18 = "Таблица Задание 4: реакция";
                    public static readonly string Result19 = "Разница времён реагирования (Т3 - Т4)";
                    public static readonly string Result20 = "Разница количества ошибок между 4-ым и 3-им заданиями";
                }
            }
            /// <summary>
            /// Same 20 values and ids as Оценка_стрессоустойчивости_М_СТР_М; short name "СТР-М2".
            /// </summary>
            public class Оценка_стрессоустойчивости_СТР_M2 : TestMetadata
            {
                public Оценка_стрессоустойчивости_СТР_M2()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Задание 1. Cреднеарифметическое T реагирования";
                    public static readonly string Result2 = "Задание 2. Cреднеарифметическое Т реагирования";
                    public static readonly string Result3 = "Задание 3. Среднее время реагирования (Т3)";
                    public static readonly string Result4 = "Задание 3. Количество ошибок (нажатие на красный сигнал)";
                    public static readonly string Result5 = "Задание 3. Количество \"пустых\" нажатий на зелёную кнопку между загораниями красного и зелёного сигналов";
                    public static readonly string Result6 = "Задание 4. Среднее время реагирования (Т4)";
                    public static readonly string Result7 = "Задание 4. Количество ошибок (нажатие на красный сигнал)";
                    public static readonly string Result8 = "Задание 4. Количество \"пустых\" нажатий на зелёную кнопку между загораниями красного и зелёного сигналов";
                    public static readonly string Result9 = "Задание 4. Количество дополнительных пар сигналов";
                    public static readonly string Result10 = "Задание 4. Количество реакций на дополнительные красные сигналы";
                    public static readonly string Result11 = "Таблица Задание 1: тип сигнала";
                    public static readonly string Result12 = "Таблица Задание 1: реакция";
                    public static readonly string Result13 = "Таблица Задание 2: тип сигнала";
                    public static readonly string Result14 = "Таблица Задание 2: реакция";
                    public static readonly string Result15 = "Таблица Задание 3: тип сигнала";
                    public static readonly string Result16 = "Таблица Задание 3: реакция";
                    public static readonly string Result17 = "Таблица Задание 4: тип сигнала";
                    public static readonly string Result18 = "Таблица Задание 4: реакция";
                    public static readonly string Result19 = "Разница времён реагирования (Т3 - Т4)";
                    public static readonly string Result20 = "Разница количества ошибок между 4-ым и 3-им заданиями";
                }
            }
            /// <summary>
            /// Ten keys, without the extra-pair and table keys. "Разница времён реагирования (Т3 -
            /// Т4)" is therefore id 8 here versus 18 in the twenty-key variants. Short name "СТР".
            /// </summary>
            public class Оценка_стрессоустойчивости_СТР : TestMetadata
            {
                public Оценка_стрессоустойчивости_СТР()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Задание 1. Cреднеарифметическое T реагирования";
                    public static readonly string Result2 = "Задание 2. Cреднеарифметическое Т реагирования";
                    public static readonly string Result3 = "Задание 3. Среднее время реагирования (Т3)";
                    public static readonly string Result4 = "Задание 3. Количество ошибок (нажатие на красный сигнал)";
                    public static readonly string Result5 = "Задание 3. Количество \"пустых\" нажатий на зелёную кнопку между загораниями красного и зелёного сигналов";
                    public static readonly string Result6 = "Задание 4. Среднее время реагирования (Т4)";
                    public static readonly string Result7 = "Задание 4. Количество ошибок (нажатие на красный сигнал)";
                    public static readonly string Result8 = "Задание 4. Количество \"пустых\" нажатий на зелёную кнопку между загораниями красного и зелёного сигналов";
                    public static readonly string Result9 = "Разница времён реагирования (Т3 - Т4)";
                    public static readonly string Result10 = "Разница количества ошибок между 4-ым и 3-им заданиями";
                }
            }
            /// <summary>
            /// Eighteen keys, ids 0 to 17; short name "ПВ-ПУ".
            /// </summary>
            public class Переключение_внимания_и_помехоустойчивость_ПВПУ : TestMetadata
            {
                public Переключение_внимания_и_помехоустойчивость_ПВПУ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Время выполнения 1-го задания";
                    public static readonly string Result2 = "Время выполнения 2-го задания";
                    public static readonly string Result3 = "Время выполнения 3-го задания";
                    public static readonly string Result4 = "Время выполнения 4-го задания";
                    public static readonly string Result5 = "Количество ошибок в 1 задании";
                    public static readonly string Result6 = "Количество ошибок вo 2 задании";
                    public static readonly string Result7 = "Количество ошибок в 3 задании";
                    public static readonly string Result8 = "Количество ошибок в 4 задании";
                    public static readonly string Result9 = "Время переключения внимания";
                    public static readonly string Result10 = "Помехоустойчивость";
                    public static readonly string Result11 = "Разница числа ошибок в 4-ом и 3-ем заданиях";
                    public static readonly string Result12 = "Нажатые числа в 1-ом задании";
                    public static readonly string Result13 = "Нажатые числа во 2-ом задании";
                    public static readonly string Result14 = "Нажатые числа в 3-ом задании";
                    public static readonly string Result15 = "Нажатые числа в 4-ом задании";
                    public static readonly string Result16 = "Нажатые числа в 1-ом повторном задании";
                    public static readonly string Result17 = "Нажатые числа в 2-ом повторном задании";
                    public static readonly string Result18 = "Нажатые числа в 3-ом повторном задании";
                }
            }
            /// <summary>
            /// Same eighteen values and ids as Переключение_внимания_и_помехоустойчивость_ПВПУ;
            /// short name "ПВ-2".
            /// </summary>
            public class Переключение_внимания_2_ПВ_2 : TestMetadata
            {
                public Переключение_внимания_2_ПВ_2()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Время выполнения 1-го задания";
                    public static readonly string Result2 = "Время выполнения 2-го задания";
                    public static readonly string Result3 = "Время выполнения 3-го задания";
                    public static readonly string Result4 = "Время выполнения 4-го задания";
                    public static readonly string Result5 = "Количество ошибок в 1 задании";
                    public static readonly string Result6 = "Количество ошибок вo 2 задании";
                    public static readonly string Result7 = "Количество ошибок в 3 задании";
                    public static readonly string Result8 = "Количество ошибок в 4 задании";
                    public static readonly string Result9 = "Время переключения внимания";
                    public static readonly string Result10 = "Помехоустойчивость";
                    public static readonly string Result11 = "Разница числа ошибок в 4-ом и 3-ем заданиях";
                    public static readonly string Result12 = "Нажатые числа в 1-ом задании";
                    public static readonly string Result13 = "Нажатые числа во 2-ом задании";
                    public static readonly string Result14 = "Нажатые числа в 3-ом задании";
                    public static readonly string Result15 = "Нажатые числа в 4-ом задании";
                    public static readonly string Result16 = "Нажатые числа в 1-ом повторном задании";
                    public static readonly string Result17 = "Нажатые числа в 2-ом повторном задании";
                    public static readonly string Result18 = "Нажатые числа в 3-ом повторном задании";
                }
            }
            /// <summary>
            /// Six keys, one per interval, at ids 0 to 5; short name "ТЕП-310".
            /// </summary>
            public class Теппинг_тест_310_ТЕП_310 : TestMetadata
            {
                public Теппинг_тест_310_ТЕП_310()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Количество касаний на 1-ом временном интервале";
                    public static readonly string Result2 = "Количество касаний на 2-ом временном интервале";
                    public static readonly string Result3 = "Количество касаний на 3-ом временном интервале";
                    public static readonly string Result4 = "Количество касаний на 4-ом временном интервале";
                    public static readonly string Result5 = "Количество касаний на 5-ом временном интервале";
                    public static readonly string Result6 = "Количество касаний на 6-ом временном интервале";
                }
            }
            /// <summary>
            /// Two keys; no _shortNames entry.
            /// </summary>
            public class Теппинг_тест : TestMetadata
            {
                public Теппинг_тест()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Касания каждые 10 секунд";
                    public static readonly string Result2 = "Касания каждые 5 секунд";
                }
            }
            /// <summary>
            /// Four keys; short name "МС-1". Оценка_моторной_согласованности_М_МС_м repeats these
            /// four at the same ids and adds three more at 4 to 6.
            /// </summary>
            public class Проба_на_моторную_согласованность_МС : TestMetadata
            {
                public Проба_на_моторную_согласованность_МС()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Общее время выполнения";
                    public static readonly string Result2 = "Количество превышений интервала неодновременности";
                    public static readonly string Result3 = "Начало движения левой рукой";
                    public static readonly string Result4 = "Начало движения правой рукой";
                }
            }
            /// <summary>
            /// Six keys alternating a "Количество касаний" value and a "Сумма" value for номер 1 to
            /// 3. Even ids are the former, odd ids the latter.
            /// </summary>
            public class Тремор_3 : TestMetadata
            {
                public Тремор_3()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Отвестие номер 1 Количество касаний";
                    public static readonly string Result2 = "Отвестие номер 1 Сумма";
                    public static readonly string Result3 = "Отвестие номер 2 Количество касаний";
                    public static readonly string Result4 = "Отвестие номер 2 Сумма";
                    public static readonly string Result5 = "Отвестие номер 3 Количество касаний";
                    public static readonly string Result6 = "Отвестие номер 3 Сумма";
                }
            }
            /// <summary>
            /// Twelve keys; short name "ОБ".
            /// </summary>
            public class Оценка_бдительности_ОБ : TestMetadata
            {
                public Оценка_бдительности_ОБ()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднеарифметическое время реагирования на экстренные сигналы";
                    public static readonly string Result2 = "Среднеарифметическое время реагирования на сигналы с предупреждением";
                    public static readonly string Result3 = "Среднеарифметическое время реагирования на красные сигналы";
                    public static readonly string Result4 = "Количество пропусков экстренных сигналов";
                    public static readonly string Result5 = "Количество пропусков сигналов с предупреждением";
                    public static readonly string Result6 = "Количество пропусков красных сигналов";
                    public static readonly string Result7 = "Количество неправильных нажатий на экстренные сигналы";
                    public static readonly string Result8 = "Количество неправильных нажатий на сигналы с предупреждением";
                    public static readonly string Result9 = "Количество неправильных нажатий на красные сигналы";
                    public static readonly string Result10 = "Показатель бдительности";
                    public static readonly string Result11 = "Общее количество пропусков";
                    public static readonly string Result12 = "Общее количество неправильных нажатий";
                }
            }
            /// <summary>
            /// Same twelve values and ids as Оценка_бдительности_ОБ, but it has no _shortNames
            /// entry.
            /// </summary>
            public class Оценка_бдительности_ОБ_М : TestMetadata
            {
                public Оценка_бдительности_ОБ_М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Среднеарифметическое время реагирования на экстренные сигналы";
                    public static readonly string Result2 = "Среднеарифметическое время реагирования на сигналы с предупреждением";
                    public static readonly string Result3 = "Среднеарифметическое время реагирования на красные сигналы";
                    public static readonly string Result4 = "Количество пропусков экстренных сигналов";
                    public static readonly string Result5 = "Количество пропусков сигналов с предупреждением";
                    public static readonly string Result6 = "Количество пропусков красных сигналов";
                    public static readonly string Result7 = "Количество неправильных нажатий на экстренные сигналы";
                    public static readonly string Result8 = "Количество неправильных нажатий на сигналы с предупреждением";
                    public static readonly string Result9 = "Количество неправильных нажатий на красные сигналы";
                    public static readonly string Result10 = "Показатель бдительности";
                    public static readonly string Result11 = "Общее количество пропусков";
                    public static readonly string Result12 = "Общее количество неправильных нажатий";
                }
            }
            /// <summary>
            /// Four keys; short name "ОГ-2".
            /// </summary>
            public class Оценка_глазомера_М : TestMetadata
            {
                public Оценка_глазомера_М()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Средний процент отклонения линий";
                    public static readonly string Result2 = "Длины нарисованных отрезков";
                    public static readonly string Result3 = "Отклонения от заданного отрезка";
                    public static readonly string Result4 = "Длины эталонов с пропорциональным изменением длины";
                }
            }
            /// <summary>
            /// Seven keys; short name "МС-2".
            /// </summary>
            public class Оценка_моторной_согласованности_М_МС_м : TestMetadata
            {
                public Оценка_моторной_согласованности_М_МС_м()
                {
                }

                public class Keys
                {
                    public static readonly string Result1 = "Общее время выполнения";
                    public static readonly string Result2 = "Количество превышений интервала неодновременности";
                    public static readonly string Result3 = "Начало движения левой рукой";
                    public static readonly string Result4 = "Начало движения правой рукой";
                    public static readonly string Result5 = "Среднее время реакции на появление сигналов в центре экрана";
                    public static readonly string Result6 = "Количество ошибок реагирования на сигналы в центре экрана";
                    public static readonly string Result7 = "Количество пропусков сигналов в центре экрана";
                }
            }

            /// <summary>
            /// Clears UseExternalDevices again after the run of empty constructors above. Its one
            /// key has a plain ASCII value at id 0.
            /// </summary>
            public class Опрос_совместимости : TestMetadata
            {
                public Опрос_совместимости()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Compatibility = "Compatibility";
                }
            }

            /// <summary>
            /// Nine keys, ids 0 to 8.
            /// </summary>
            public class Аддикция_и_аддиктивное_поведение : TestMetadata
            {
                public Аддикция_и_аддиктивное_поведение()
                {
                    UseExternalDevices = false;
                }

                public class Keys
                {
                    public static readonly string Уровень_проявления_аддикции = "Уровень проявления аддикции (УП)";
                    public static readonly string Изменение_толерантности = "Изменение толерантности";
                    public static readonly string Синдром_отмены = "Синдром отмены";
                    public static readonly string Потеря_контроля = "Потеря контроля";
                    public static readonly string Неудачные_попытки_воздержаться = "Неудачные попытки воздержаться";
                    /// <summary>
                    /// The value holds guillemets and a single ellipsis character. A lookup typed
                    /// with three dots returns -1 instead of id 5.
                    /// </summary>
                    public static readonly string Употребление_несмотря_на = "Употребление «несмотря на…»";
                    public static readonly string Отрицание_своей_зависимости = "Отрицание своей зависимости";
                    public static readonly string Резкие_изменения_в_образе_жизни = "Резкие изменения в образе жизни";
                    public static readonly string Степень_выраженности_аддикции = "Степень выраженности аддикции (СВ)";
                }
            }

            /// <summary>
            /// No Keys class, so ResultKeys is an empty array. Only the error key encodes,
            /// GetResultKeyById throws for every id except 255, and UseExternalDevices stays true.
            /// </summary>
            public class Тест_словесных_ассоциаций : TestMetadata
            {
                public Тест_словесных_ассоциаций()
                {
                }
            }

            /// <summary>
            /// Also has no Keys class, but its constructor clears UseExternalDevices.
            /// </summary>
            public class Социометрический_опрос : TestMetadata
            {
                public Социометрический_опрос()
                {
                    UseExternalDevices = false;
                }
            }

            #region Тесты заказчика (Зенрорел)
            // Ключи результатов этих тестов код не читает; название задано там, где его дают комментарии дерева тестирования

            public class ReactVnim2303 : TestMetadata
            {
                /// <summary>
                /// Empty constructors here leave TestName null, so the default factory falls back
                /// to the enum member name. No class in this region has a Keys class, so each
                /// ResultKeys is empty.
                /// </summary>
                public ReactVnim2303()
                {
                }
            }

            public class PsyMin1Tab440 : TestMetadata
            {
                public PsyMin1Tab440()
                {
                }
            }

            public class PsyMin1Tab432 : TestMetadata
            {
                public PsyMin1Tab432()
                {
                }
            }

            public class Psyh231 : TestMetadata
            {
                public Psyh231()
                {
                    // The static constructor stores this in _testNames, so the default factory
                    // returns it instead of "Psyh231". With no _shortNames entry, the short name
                    // is the same string.
                    TestName = "Самочувствие";
                }
            }

            public class Reveality2305 : TestMetadata
            {
                public Reveality2305()
                {
                }
            }

            public class Memory : TestMetadata
            {
                public Memory()
                {
                }
            }

            public class Memory1 : TestMetadata
            {
                public Memory1()
                {
                    // Memory1 gets this name, while Memory and Memory2309 keep their enum names
                    // under the default factory.
                    TestName = "Память";
                }
            }

            public class Memory2309 : TestMetadata
            {
                public Memory2309()
                {
                }
            }

            public class Internal : TestMetadata
            {
                public Internal()
                {
                }
            }

            public class VnimDistrib2304 : TestMetadata
            {
                public VnimDistrib2304()
                {
                }
            }

            public class Neuro : TestMetadata
            {
                public Neuro()
                {
                }
            }

            public class Coord : TestMetadata
            {
                public Coord()
                {
                }
            }

            public class Sigma : TestMetadata
            {
                public Sigma()
                {
                }
            }

            public class ReakZv : TestMetadata
            {
                public ReakZv()
                {
                }
            }

            public class ReakSv : TestMetadata
            {
                public ReakSv()
                {
                }
            }

            public class Attent : TestMetadata
            {
                public Attent()
                {
                }
            }

            public class Attention : TestMetadata
            {
                public Attention()
                {
                }
            }

            public class Attention2307 : TestMetadata
            {
                public Attention2307()
                {
                }
            }

            public class Reserv : TestMetadata
            {
                public Reserv()
                {
                }
            }

            public class ItModified : TestMetadata
            {
                public ItModified()
                {
                }
            }

            public class MasterSchulte : TestMetadata
            {
                public MasterSchulte()
                {
                }
            }

            public class Schulte : TestMetadata
            {
                public Schulte()
                {
                }
            }

            public class ProfIndex272 : TestMetadata
            {
                public ProfIndex272()
                {
                    // The parenthesised number is part of the stored name. ProfQuality272 sets
                    // nothing and keeps its enum name.
                    TestName = "Профиль индивидуальных особенностей (272)";
                }
            }

            public class ProfQuality272 : TestMetadata
            {
                public ProfQuality272()
                {
                }
            }

            public class PsyMin1 : TestMetadata
            {
                public PsyMin1()
                {
                }
            }

            public class FunctStability2304 : TestMetadata
            {
                public FunctStability2304()
                {
                }
            }

            public class SelfEsteem : TestMetadata
            {
                public SelfEsteem()
                {
                    // As with every named class in this region, the short name falls back to this
                    // string.
                    TestName = "Самооценка";
                }
            }

            public class React : TestMetadata
            {
                public React()
                {
                    TestName = "Психомоторная реакция";
                }
            }

            public class Vnim : TestMetadata
            {
                public Vnim()
                {
                    TestName = "Внимательность";
                }
            }

            public class Feeling1 : TestMetadata
            {
                public Feeling1()
                {
                    TestName = "Ощущения";
                }
            }

            public class Respirer : TestMetadata
            {
                public Respirer()
                {
                    TestName = "Дыхание";
                }
            }

            public class Perception : TestMetadata
            {
                public Perception()
                {
                    TestName = "Перцепция";
                }
            }

            public class SimplePsychomotor : TestMetadata
            {
                public SimplePsychomotor()
                {
                    // The stored name differs from the class name. GetTestName returns it only
                    // while the default factory is active, because _testNames is private and a
                    // replacement factory cannot read it.
                    TestName = "Динамо";
                }
            }

            public class ExternalEnvir : TestMetadata
            {
                public ExternalEnvir()
                {
                    TestName = "Окружение";
                }
            }

            public class FcLevel : TestMetadata
            {
                public FcLevel()
                {
                    TestName = "Градации физического и функционального состояния";
                }
            }

            public class Ecg : TestMetadata
            {
                public Ecg()
                {
                    TestName = "ЭКГ";
                }
            }

            public class Rosenberg : TestMetadata
            {
                public Rosenberg()
                {
                    TestName = "Шкала ригидности";
                }
            }

            public class Agressiv : TestMetadata
            {
                public Agressiv()
                {
                    TestName = "Уровень агрессивности";
                }
            }

            public class FinalSurvey : TestMetadata
            {
                public FinalSurvey()
                {
                    // The four survey classes clear UseExternalDevices; all other classes in this
                    // region keep true.
                    UseExternalDevices = false;
                }
            }

            public class SelfAssessmentSurvey : TestMetadata
            {
                public SelfAssessmentSurvey()
                {
                    UseExternalDevices = false;
                }
            }

            public class InternalSurvey : TestMetadata
            {
                public InternalSurvey()
                {
                    UseExternalDevices = false;
                }
            }

            public class ExternalSurvey : TestMetadata
            {
                public ExternalSurvey()
                {
                    UseExternalDevices = false;
                }
            }

            public class Oxigen : TestMetadata
            {
                public Oxigen()
                {
                }
            }

            public class Tk : TestMetadata
            {
                public Tk()
                {
                }
            }

            public class VND : TestMetadata
            {
                public VND()
                {
                }
            }

            #endregion
        }

        /// <summary>
        /// Fixed short names consulted by the default short-name factory. Index initializers assign
        /// rather than call Add, so a TestType listed twice keeps its last value instead of
        /// throwing. Tests absent here take their short name from the current name factory.
        /// </summary>
        private static readonly Dictionary<TestType, string> _shortNames = new Dictionary<TestType, string>
        {
            [TestType.Готовность_к_тестированию_ЭПФС] = "ЭПФС",
            [TestType.Оценка_склонности_к_риску_ОСР] = "СК",
            [TestType.Распределение_внимания_РВ] = "ПРВ",
            [TestType.Оценка_монотоноустойчивости_ОМУ] = "ОМУ",
            [TestType.Оценка_бдительности_ОБ] = "ОБ",
            [TestType.Оценка_устойчивости_внимания_УВ] = "УВДР",
            [TestType.Оценка_объема_внимания_ОВ] = "ОВ",
            [TestType.Эмоциональная_устойчивость_ЭУ] = "ЭУ",
            [TestType.Оценка_глазомера_ОГ] = "ОГ-1",
            [TestType.Корректурная_проба_КП] = "КП",
            [TestType.Оценка_стрессоустойчивости_СТР] = "СТР",
            [TestType.Оценка_стрессоустойчивости_М_СТР_М] = "СТР-М",
            [TestType.Сложная_двигательная_реакция_30_СДР_30] = "СДР-30",
            [TestType.Сложная_двигательная_реакция_СДР_100] = "СДР-100",
            [TestType.Простая_двигательная_реакция_ПДР] = "ПДР-30",
            [TestType.Концентрация_внимания_КВ] = "КВ",
            [TestType.Критическая_частота_слияния_миганий_КЧСМ] = "КЧССМ",
            [TestType.Теппинг_тест_310_ТЕП_310] = "ТЕП-310",
            [TestType.Готовность_к_экстренному_действию_ГЭД] = "ГЭД-1",
            [TestType.Готовность_к_экстренному_действию_2_ГЭД_2] = "ГЭД-2",
            [TestType.Экспресс_проба_бдительности_УРБ] = "УРБ",
            [TestType.Реакция_на_движущийся_объект_РДО] = "РДО",
            [TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ] = "ПВ-ПУ",
            [TestType.Переключение_внимания_2_ПВ_2] = "ПВ-2",
            [TestType.Уровень_восприятия_скорости_и_расстояния_УВСР] = "ВПВ",
            [TestType.Сложная_двигательная_реакция_СДР_М] = "ПМ",
            [TestType.Проба_на_моторную_согласованность_МС] = "МС-1",
            [TestType.Оценка_стрессоустойчивости_СТР_M2] = "СТР-М2",
            [TestType.Оценка_монотоноустойчивости_ОМУ_М] = "ОМУ-М",
            [TestType.Оценка_монотоноустойчивости_ОМУ] = "ОМУ",
            [TestType.Готовность_к_экстренным_действиям_ГЭД_1М] = "ГЭД-1М",
            [TestType.Готовность_к_экстренным_действиям_ГЭД_2М] = "ГЭД-2М",
            [TestType.Оценка_глазомера_М] = "ОГ-2",
            [TestType.Оценка_моторной_согласованности_М_МС_м] = "МС-2",
            [TestType.Чувство_времени_ЧВ] = "ЧВ",
            [TestType.Тест_Люшера] = "Люшер",
            [TestType.Диагностики_мотивации_к_избеганию_неудач_Элерса_МИН] = "Элерс",
            [TestType.Тест_Зунга] = "Зунг",
            [TestType.Оценка_скорости_переделки_навыков_СПН] = "СПН",
        };

        /// <summary>
        /// One shared instance per registered TestType, filled only by the static constructor.
        /// GetTestInfo returns these same objects, so a name written on one is seen by every holder
        /// of it.
        /// </summary>
        private static Dictionary<TestType, TestMetadata> _testsInfo = new Dictionary<TestType, TestMetadata>();

        /// <summary>
        /// Holds only names set in constructors; TestTypes whose class left TestName null have no
        /// entry.
        /// </summary>
        private static readonly Dictionary<TestType, string> _testNames = new Dictionary<TestType, string>();

        /// <summary>
        /// Default name factory: a constructor-set name if one exists, otherwise the enum member's
        /// name from ToString. Example: TestType.Psyh231 yields "Самочувствие" and TestType.Memory
        /// yields "Memory".
        /// </summary>
        private static Func<TestType, string> _testNameFactory = t =>
            _testNames.ContainsKey(t) ? _testNames[t] : t.ToString();
        /// <summary>
        /// Default short-name factory. It reads the _testNameFactory field at call time, so after
        /// SetTestNameFactory(f) a test missing from _shortNames also gets f's result as its short
        /// name. Тест_Зунга still yields "Зунг".
        /// </summary>
        private static Func<TestType, string> _testShortNameFactory = t =>
            _shortNames.ContainsKey(t) ? _shortNames[t] : _testNameFactory(t);

        /// <summary>
        /// Runs once, after the field initializers above, so _testNames, _shortNames and the
        /// factories already exist. Any failure here, such as a class name with no matching
        /// TestType member, surfaces as TypeInitializationException on this and every later access
        /// to Metadata.
        /// </summary>
        static Metadata()
        {
            // Without binding flags, GetNestedTypes returns only the public nested types of Tests.
            // The Keys classes are nested one level deeper and are not in this list.
            var testTypes = typeof(Tests).GetNestedTypes();
            // Name-to-value map of TestType, used to pair each class with the member of the same
            // name.
            var names = getTestTypes();
            foreach (var t in testTypes)
            {
                // Skips any nested type that does not derive from TestMetadata.
                if (t.IsSubclassOf(typeof(TestMetadata)))
                {
                    // Needs a public parameterless constructor. Each class's constructor runs here
                    // and sets UseExternalDevices or TestName before the fields below are filled.
                    var meta = Activator.CreateInstance(t) as TestMetadata;
                    // Uses the indexer, so a class with no same-named TestType member throws
                    // KeyNotFoundException and aborts registration of every test.
                    meta.TestType = names[t.Name];
                    // Fills the key list once; later GetTestInfo calls never rebuild it.
                    meta.ResultKeys = getResultKeys(t);
                    // Records only names set in constructors. The TestName that GetTestInfo
                    // assigns later never reaches _testNames.
                    if (meta.TestName != null)
                        _testNames[meta.TestType] = meta.TestName;
                    // Keyed by TestType, so each enum member holds at most one instance. Members
                    // without a class stay unregistered, and ContainsInfo returns false for them.
                    _testsInfo[meta.TestType] = meta;
                }
            }
        }

        /// <summary>
        /// Lets callers avoid the KeyNotFoundException that GetTestInfo throws for an unregistered
        /// type.
        /// </summary>
        public static bool ContainsInfo(TestType test) => _testsInfo.ContainsKey(test);
        /// <summary>
        /// Returns the shared registered instance after rewriting its TestName and TestShortName
        /// from the current factories. A factory change therefore applies on the next call, and
        /// references obtained earlier also see the new names.
        /// </summary>
        public static TestMetadata GetTestInfo(TestType test)
        {
            // Throws KeyNotFoundException when the type was never registered.
            var meta = _testsInfo[test];
            // Reassigned on every call, so the instance always reflects the most recently set
            // factory.
            meta.TestName = _testNameFactory(test);
            // With the default factories, TestType.Оценка_глазомера_ОГ gets "ОГ-1", while
            // TestType.Тест_Игра_5 falls through to "Тест_Игра_5".
            meta.TestShortName = _testShortNameFactory(test);
            return meta;
        }

        /// <summary>
        /// Both helpers go through GetTestInfo, so each call also refreshes both names on the
        /// shared instance and throws for unregistered types.
        /// </summary>
        public static string GetTestName(TestType test) => GetTestInfo(test).TestName;
        public static string GetTestShortName(TestType test) => GetTestInfo(test).TestShortName;

        /// <summary>
        /// Replaces the name factory for all later GetTestInfo calls, and passing null makes
        /// GetTestInfo throw NullReferenceException. The replaced default was the only reader of
        /// _testNames, so constructor-set names stop appearing unless the new factory supplies
        /// them.
        /// </summary>
        public static void SetTestNameFactory(Func<TestType, string> factory) => _testNameFactory = factory;
        /// <summary>
        /// Replaces the short-name factory, and null makes GetTestInfo throw. The new factory
        /// consults neither _shortNames nor the name factory unless it does so itself.
        /// </summary>
        public static void SetTestShortNameFactory(Func<TestType, string> factory) => _testShortNameFactory = factory;

        #region Служебные методы

        /// <summary>
        /// Collects the string values of a test class's nested Keys class. GetFields does not
        /// promise an order. In practice it returns fields in declaration order, which is what the
        /// ids quoted in the comments above assume.
        /// </summary>
        private static string[] getResultKeys(Type type)
        {
            // The name lookup is case-sensitive and public-only, so a nested class named keys, or
            // a non-public Keys, yields an empty array.
            var keys = type.GetNestedType("Keys");
            if (keys != null)
            {
                // Only public static fields count; instance or private fields in Keys get no id.
                var fields = keys.GetFields(BindingFlags.Public | BindingFlags.Static);
                if (fields != null)
                {
                    // GetValue(null) reads a static field. A non-string field would become a null
                    // entry through as and still occupy an id.
                    return fields.Select(f => f.GetValue(null) as string).ToArray();
                }
            }
            // An empty array rather than null, so GetResultKeyId on a keyless test returns -1
            // instead of throwing.
            return new string[0];
        }

        /// <summary>
        /// Builds the map from each TestType member name to its value, which the static constructor
        /// uses to match class names.
        /// </summary>
        private static Dictionary<string, TestType> getTestTypes()
        {
            var ret = new Dictionary<string, TestType>();
            // GetValues lists each defined value. If two members shared a value, Enum.GetName
            // would give only one of their names, and the other name would be missing from the
            // map.
            foreach (TestType tn in Enum.GetValues(typeof(TestType)))
            {
                var name = Enum.GetName(typeof(TestType), tn);
                // Assigning through the indexer tolerates a name appearing twice, as happens when
                // GetValues lists a shared value more than once.
                ret[name] = tn;
            }
            return ret;
        }

        #endregion
    }
}
