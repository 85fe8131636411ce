/*
 * Maps raw desk ADC readings to scaled values. The two rotary channels are stretched from their
 * calibrated span onto 0..255 and clamped. Two resistance-channel readings are combined into one
 * resistance figure with saturating cut-offs. Instances come only from Create, which keeps unit
 * scaling and the default thresholds when no calibration is given.
 */
namespace Pelronix.Tests.FtdiDesk
{
    class AdcConverter
    {
        private const int ROTARY_MAX = 0xFF;
        private const int ROTARY_MIN = 0;

        private double _xFactor = 1.0;
        private double _xMin;

        private double _yFactor = 1.0;
        private double _yMin;

        private const int ADC_RES = 4095;

        private const int NOISE_RANGE = 20;

        private const int SR_MAX = 3722;

        private int _srMax = SR_MAX;
        private int _srMin = NOISE_RANGE;

        private AdcConverter() {}

        /// <summary>
        /// Each range is applied only when all of its codes are set; otherwise the defaults stay.
        /// Example: XMin 100 and XMax 3500 give a factor of 255 / 3400 = 0.075.
        /// </summary>
        private AdcConverter(DeskCalibrationInfo info)
        {
            if (info.IsAdcRangeSet)
            {
                _xMin = info.XMin;
                _xFactor = (double)ROTARY_MAX / (info.XMax - info.XMin);

                _yMin = info.YMin;
                _yFactor = (double)ROTARY_MAX / (info.YMax - info.YMin);
            }

            if (info.IsSRRangeSet)
            {
                _srMin = info.SRMin;
                _srMax = info.SRMax;
            }
        }

        public int ConvertX(double value)
        {
            return convertRotary(value, _xMin, _xFactor);
        }

        public int ConvertY(double value)
        {
            return convertRotary(value, _yMin, _yFactor);
        }

        /// <summary>
        /// The checks run in order, so a saturated sr1 wins. With the defaults, sr1 3800 gives
        /// int.MaxValue even when sr2 is 10. sr1 2000 and sr2 1000 give 510000 * 1000 / 1000 =
        /// 510000.
        /// </summary>
        public int ConvertSR(int sr1, int sr2)
        {
            if (sr1 >= _srMax)
                return int.MaxValue;

            if (sr2 <= _srMin)
                return 0;

            if ((sr1 - sr2) <= _srMin)
                return int.MaxValue;

            double sr = (510000.0 * sr2) / (sr1 - sr2);

            return (int)sr;
        }

        public static AdcConverter Create(DeskCalibrationInfo info)
        {
            if (info == null)
                return new AdcConverter();

            return new AdcConverter(info);
        }

        private static int convertRotary(double value, double min, double factor)
        {
            // With factor 0.075 and min 100, value 1800 gives 127.5, which is truncated to 127.
            // Value 50 gives a negative result and clamps to 0.
            var converted = (int)(factor * (value - min));

            if (converted > ROTARY_MAX)
                converted = ROTARY_MAX;

            if (converted < ROTARY_MIN)
                converted = ROTARY_MIN;

            return converted;
        }
    }
}
