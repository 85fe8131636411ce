/*
 * Computes a combined index from three psychological test results in a group. Ten scale scores are
 * read from those results, and each is mapped to a points value between 0 and 3. The index is the
 * mean of the ten points. ContainsIOL checks that all three tests are present. Calculate finds
 * each test, scores its scales through the private mapping methods, and averages them. IsNorma
 * compares a finished index against a fixed threshold.
 */
using System;
using System.Linq;
using Pelronix.Tests;

namespace Pelronix.Data.Validation.Zenrorel
{
    public static class IOL
    {
        /// <summary>
        /// True only when the group holds at least one result of each test type that Calculate
        /// reads. If a type appears more than once, Calculate uses the first one found.
        /// </summary>
        public static bool ContainsIOL(TestGroupResults groupResults)
        {
            return groupResults.TestResults.Any(t => t.Test == TestType.Аддикция_и_аддиктивное_поведение) &&
                   groupResults.TestResults.Any(t => t.Test == TestType.Адаптивность) &&
                   groupResults.TestResults.Any(t => t.Test == TestType.Тест_Уровень_субъективного_контроля_УСК);
        }

        /// <summary>
        /// Because each scale gives points in 0.5 steps and ten are averaged, the index moves in
        /// steps of 0.05. For example, 1.3 counts as norm and 1.25 does not.
        /// </summary>
        public static bool IsNorma(double value)
        {
            return value >= 1.3;
        }

        /// <summary>
        /// Any exception raised while looking up a test or reading one of its scales is caught and
        /// returned as null. This covers, for example, a scale name absent from a result. Callers
        /// therefore cannot tell which input failed.
        /// </summary>
        public static double? Calculate(TestGroupResults groupResults)
        {
            try
            {
                var addiction = groupResults.TestResults.FirstOrDefault(t => t.Test == TestType.Аддикция_и_аддиктивное_поведение);

                double up = calculateUP(addiction);
                double sv = calculateSV(addiction);

                var adaptability = groupResults.TestResults.FirstOrDefault(t => t.Test == TestType.Адаптивность);

                double aS = calculateAS(adaptability);
                double nPU = calculateNPU(adaptability);
                double kOT = calculateKOT(adaptability);
                double mN = calculateMN(adaptability);

                var subjectiveControl = groupResults.TestResults.FirstOrDefault(t => t.Test == TestType.Тест_Уровень_субъективного_контроля_УСК);

                double io = calculateIO(subjectiveControl);
                double iD = calculateID(subjectiveControl);
                double iN = calculateIN(subjectiveControl);
                double iPO = calculateIPO(subjectiveControl);

                // Every mapping returns 0 to 3, so the mean also stays in that range. For example,
                // ten scales each worth 1.5 sum to 15, giving an index of 1.5, which passes
                // IsNorma.
                return (up + sv + aS + nPU + kOT + mN + io + iD + iN + iPO) / 10;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Maps the score as follows: 10 gives 3, 9 gives 2.5, 7–8 give 2, 5–6 give 1.5, 4 gives 1,
        /// 2–3 give 0.5, and anything below 2 gives 0.
        /// </summary>
        private static double calculateIPO(TestResults results)
        {
            int s = results["Интернальность в области производственных отношений"].Int;
            if (s == 10)
                return 3;
            if (s == 9)
                return 2.5;
            if (s >= 7)
                return 2;
            if (s >= 5)
                return 1.5;
            if (s == 4)
                return 1;
            if (s >= 2)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Uses the same score-to-points table as calculateIPO.
        /// </summary>
        private static double calculateIN(TestResults results)
        {
            int s = results["Интернальность в ситуации неудачи"].Int;
            if (s == 10)
                return 3;
            if (s == 9)
                return 2.5;
            if (s >= 7)
                return 2;
            if (s >= 5)
                return 1.5;
            if (s == 4)
                return 1;
            if (s >= 2)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Uses the same score-to-points table as calculateIPO.
        /// </summary>
        private static double calculateID(TestResults results)
        {
            int s = results["Интернальность в области достижений"].Int;
            if (s == 10)
                return 3;
            if (s == 9)
                return 2.5;
            if (s >= 7)
                return 2;
            if (s >= 5)
                return 1.5;
            if (s == 4)
                return 1;
            if (s >= 2)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Uses the same score-to-points table as calculateIPO.
        /// </summary>
        private static double calculateIO(TestResults results)
        {
            int s = results["Общая интернальность"].Int;
            if (s == 10)
                return 3;
            if (s == 9)
                return 2.5;
            if (s >= 7)
                return 2;
            if (s >= 5)
                return 1.5;
            if (s == 4)
                return 1;
            if (s >= 2)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Unlike the internality scales, only 8 gives 2 here. A score of 7 falls into the 5–7 band
        /// and gives 1.5.
        /// </summary>
        private static double calculateMN(TestResults results)
        {
            int s = results["Моральная нормативность (в стэнах)"].Int;

            if (s == 10)
                return 3;
            if (s == 9)
                return 2.5;
            if (s == 8)
                return 2;
            if (s >= 5)
                return 1.5;
            if (s == 4)
                return 1;
            if (s >= 2)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Uses the same table as calculateMN, where 8 gives 2 and 5–7 give 1.5.
        /// </summary>
        private static double calculateKOT(TestResults results)
        {
            int s = results["Коммуникативные особенности (в стэнах)"].Int;
            if (s == 10)
                return 3;
            if (s == 9)
                return 2.5;
            if (s == 8)
                return 2;
            if (s >= 5)
                return 1.5;
            if (s == 4)
                return 1;
            if (s >= 2)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Maps the score as follows: 10 gives 3, 9 gives 2.5, 7–8 give 2, 6 gives 1.5, 5 gives 1,
        /// 3–4 give 0.5, and anything below 3 gives 0.
        /// </summary>
        private static double calculateNPU(TestResults results)
        {
            int s = results["Нервно-психическая устойчивость (в стэнах)"].Int;
            if (s == 10)
                return 3;
            if (s == 9)
                return 2.5;
            if (s >= 7)
                return 2;
            if (s == 6)
                return 1.5;
            if (s == 5)
                return 1;
            if (s >= 3)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Maps the score as follows: 10 gives 3, 8–9 give 2.5, 6–7 give 2, 4–5 give 1.5, 3 gives
        /// 1, 2 gives 0.5, and anything below 2 gives 0.
        /// </summary>
        private static double calculateAS(TestResults results)
        {
            int s = results["Адаптивные способности (в стэнах)"].Int;
            if (s == 10)
                return 3;
            if (s >= 8)
                return 2.5;
            if (s >= 6)
                return 2;
            if (s >= 4)
                return 1.5;
            if (s == 3)
                return 1;
            if (s == 2)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// This scale is inverted, so lower scores earn more points. At most 30 gives 3, 31–40 give
        /// 2.5, 41–50 give 2, 51–60 give 1.5, 61–65 give 1, 66–70 give 0.5, and above 70 gives 0.
        /// For example, 58 gives 1.5.
        /// </summary>
        private static double calculateUP(TestResults results)
        {
            int s = results["Уровень проявления аддикции (УП)"].Int;
            if (s <= 30)
                return 3;
            if (s <= 40)
                return 2.5;
            if (s <= 50)
                return 2;
            if (s <= 60)
                return 1.5;
            if (s <= 65)
                return 1;
            if (s <= 70)
                return 0.5;
            return 0;
        }

        /// <summary>
        /// Lower scores earn more points: 0 gives 3, 1 gives 2.5, 2 gives 2, 3 gives 1, and 4 gives
        /// 0.5. No value gives 1.5. Any other value, including a negative one, gives 0.
        /// </summary>
        private static double calculateSV(TestResults results)
        {
            int s = results["Степень выраженности аддикции (СВ)"].Int;
            if (s == 0)
                return 3;
            if (s == 1)
                return 2.5;
            if (s == 2)
                return 2;
            if (s == 3)
                return 1;
            if (s == 4)
                return 0.5;
            return 0;
        }
    }
}
