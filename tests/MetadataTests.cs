/*
 * Tests the test metadata dictionary: lookup by test type, full and short names, numeric result
 * key ids, binary serialization of results, and parsing of compatibility survey answers. Results
 * are built fluently with AddValue and AddException and compared after a round trip through the
 * serializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelronix.Tests;
using Pelronix.Tests.ResultParsers.Compatibility;
using Xunit;
using PVPU = Pelronix.Tests.Metadata.Tests.Переключение_внимания_и_помехоустойчивость_ПВПУ.Keys;

namespace Pelronix.UnitTests
{
    // Словарь тестов (008): метаданные, ключи результатов, сериализация, разбор опроса совместимости
    public class MetadataTests
    {
        private const TestType PvPu = TestType.Переключение_внимания_и_помехоустойчивость_ПВПУ;

        [Fact]
        public void MetadataIsFoundByTestType()
        {
            var info = Metadata.GetTestInfo(PvPu);
            Assert.Equal((PvPu, true), (info.TestType, info.UseExternalDevices));
            // ResultKeys keeps the declared order, and the key ids checked below are positions in
            // it.
            Assert.Equal(new[] { PVPU.Result1, PVPU.Result2, PVPU.Result3 }, info.ResultKeys.Take(3));
            Assert.False(Metadata.GetTestInfo(TestType.Опрос_совместимости).UseExternalDevices);
            // Undefined has no metadata: ContainsInfo reports false and GetTestInfo throws instead
            // of returning null.
            Assert.False(Metadata.ContainsInfo(TestType.Undefined));
            Assert.Throws<KeyNotFoundException>(() => Metadata.GetTestInfo(TestType.Undefined));
        }

        [Fact]
        public void NamesAndShortNames()
        {
            // The full name is the enum member's identifier text, underscores included.
            Assert.Equal("Переключение_внимания_и_помехоустойчивость_ПВПУ", Metadata.GetTestName(PvPu));
            Assert.Equal("ПВ-ПУ", Metadata.GetTestShortName(PvPu));
            Assert.Equal("СК", Metadata.GetTestShortName(TestType.Оценка_склонности_к_риску_ОСР));
            Assert.Equal("Адаптивность", Metadata.GetTestShortName(TestType.Адаптивность));
        }

        [Fact]
        public void ResultKeyIdsArePositionsAndErrorIs255()
        {
            var info = Metadata.GetTestInfo(PvPu);
            // Ids count from zero, so Result3 is 2 and id 9 is Result10; the error key maps to 255
            // both ways, and an unknown key gives -1.
            Assert.Equal(2, info.GetResultKeyId(PVPU.Result3));
            Assert.Equal(PVPU.Result10, info.GetResultKeyById(9));
            Assert.Equal(255, info.GetResultKeyId(Pelronix.Tests.TestResults.ErrorKey));
            Assert.Equal(Pelronix.Tests.TestResults.ErrorKey, info.GetResultKeyById(Metadata.TestMetadata.ErrorId));
            Assert.Equal(-1, info.GetResultKeyId("нет такого"));
            Assert.Equal(2, Metadata.GetTestInfo(TestType.Тест_опросник_Индекс_жизненного_стиля_ИЖС).GetResultKeyId("Регрессия"));
        }

        [Fact]
        public void ResultsSurviveSerialization()
        {
            var results = new Pelronix.Tests.TestResults(PvPu) { BeginTime = new DateTime(2024, 1, 2, 3, 4, 5) }
                .AddValue(new TestResultValue(PVPU.Result1, 12))
                .AddValue(new TestResultValue(PVPU.Result10, 0.75f))
                .AddValue(new TestResultValue(PVPU.Result12, new[] { 1, 2, 3 }))
                .AddValue(new TestResultValue(PVPU.Result13, new[] { 1.5f }))
                .AddValue(new TestResultValue(PVPU.Result14, "один, два"))
                .AddException(new Exception("Сбой пульта"));

            var bytes = TestResultsSerializer.Serialize(results);
            // SizeOf predicts the exact serialized length; EndTime was never set and comes back
            // null.
            Assert.Equal(TestResultsSerializer.SizeOf(results), bytes.Length);
            var back = TestResultsSerializer.Deserialize(bytes);

            Assert.Equal((PvPu, results.BeginTime, (DateTime?)null), (back.Test, back.BeginTime, back.EndTime));
            Assert.Equal(12, back[PVPU.Result1].Int);
            Assert.Equal(0.75f, back[PVPU.Result10].Float);
            Assert.Equal(new[] { 1, 2, 3 }, back[PVPU.Result12].IntArray);
            Assert.Equal(new[] { 1.5f }, back[PVPU.Result13].FloatArray);
            Assert.Equal("один, два", back[PVPU.Result14].String);
            Assert.True(back.ContainsException);
            // Accessors are typed: reading an int value as Float throws instead of converting.
            Assert.Throws<InvalidCastException>(() => back[PVPU.Result1].Float);
            // Input one byte short is rejected, and a 20000-element int array makes Serialize
            // reject the results the same way.
            Assert.Throws<ArgumentOutOfRangeException>(() => TestResultsSerializer.Deserialize(bytes.Take(bytes.Length - 1).ToArray()));
            Assert.Throws<ArgumentOutOfRangeException>(() => TestResultsSerializer.Serialize(new Pelronix.Tests.TestResults(PvPu)
                .AddValue(new TestResultValue(PVPU.Result12, new int[20000])).AddValue(new TestResultValue(PVPU.Result1, 5))));
        }

        [Fact]
        public void CompatibilityAnswersAreParsed()
        {
            var results = new Pelronix.Tests.TestResults(TestType.Опрос_совместимости)
                .AddValue(new TestResultValue(Metadata.Tests.Опрос_совместимости.Keys.Compatibility, "Agree:1,2;Disagree:3;NoMatter:4,x;"));

            // Each answer joins testee id and answer value; "x" is not a number and is dropped,
            // and the trailing semicolon adds nothing.
            var answers = Parser.ParseResults(results).Select(a => $"{a.TesteeId}{a.AnswerValue}");
            Assert.Equal(new[] { "1Agree", "2Agree", "3Disagree", "4NoMatter" }, answers);
            // Without a compatibility value, the parser returns no answers instead of failing.
            Assert.Empty(Parser.ParseResults(new Pelronix.Tests.TestResults(TestType.Опрос_совместимости)));
        }
    }
}
