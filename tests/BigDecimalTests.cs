/*
 * Checks BigDecimal against known digits: the printed example run, each rounding mode, division
 * with a remainder, comparison and hashing across precisions, Sin and Cos near zero, the special
 * values, parsing under a decimal-comma culture, and malformed input. Every test runs the library
 * inside a Dialogs scope, either directly, through Dialogs.Run, or inside the callback it sends
 * into another domain. RaiseException is a static switch, so the test that turns it on turns it
 * off again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BigExamples;
using Examples;
using Xunit;

namespace Sytator.Tests {
    public class BigDecimalTests {
        /// <summary>
        /// Parses through the string constructor, so a malformed string throws here, as
        /// MalformedStringThrows relies on.
        /// </summary>
        static BigDecimal D(string s) { return new BigDecimal(s); }

        /// <summary>The "BigDecimal" button: TestBigDecimal.Test() prints Sqrt(3), PI, E, Sin, Cos, Log to 100 digits.</summary>
        [Fact]
        public void BigDecimalExamplePrintsTheDigits() {
            // Spaces are removed so each expected text can be matched without knowing how the
            // printer pads around "=" or the sign; Dialogs.Run has already dropped "\r", so "\n"
            // marks a line end.
            string o = Dialogs.Run(TestBigDecimal.Test).Replace(" ", "");
            Assert.Contains("Sqrt(3)=0.1732050807568877293527446341505872366942805253810380628055806979451933016908800037081146186757248576E1", o);
            // The trailing "\n" makes a longer number with the same prefix fail. LengthRound keeps
            // 10 significant digits: 1.7320508075|68… rounds half up to 1.732050808.
            Assert.Contains("LengthRound(10,BigDecimal.ROUND_MODE.HALF_UP)=0.1732050808E1\n", o);
            // PointRound counts digits after the decimal point instead, so FLOOR at 10 places
            // gives 1.7320508075, which is 11 significant digits.
            Assert.Contains("PointRound(10,BigDecimal.ROUND_MODE.FLOOR)=0.17320508075E1\n", o);
            Assert.Contains("b.ToString(\"+F,10\")=+1.7320508075,6887729352,744634151\n", o);
            Assert.Contains("PI(100)=0.3141592653589793238462643383279502884197169399375105820974944592307816406286208998628034825342117068E1", o);
            Assert.Contains("Sin(100)=-0.5063656411097587936565576104597854320650327212906573234433924735943579134194766964992366645129273922E0", o);
            Assert.Contains("Cos(100)=0.8623188722876839341019385139508425355100840085355108292801621126927210880509266241030951056842772851E0", o);
            Assert.Contains("E(100)=0.2718281828459045235360287471352662497757247093699959574966967627724076630353547594571382178525166427E1", o);
            Assert.Contains("Log(e)=0." + new string('9', 99) + "8E0", o);   // ln of E(100), which lies 1.57e-100 below e
            // every residual of the exactly solved 10x10 system is 0 to the precision used
            var rs = System.Text.RegularExpressions.Regex.Matches(o, @"R\[\d\]=(-?[0-9.]+)(E(-?\d+))?\n");
            Assert.Equal(10, rs.Count);
            foreach (System.Text.RegularExpressions.Match r in rs)
                Assert.True(double.Parse(r.Groups[1].Value) == 0 || int.Parse(r.Groups[3].Value) <= -40, r.Value);
        }

        /// <summary>Each round mode at a tie, above a tie and on a negative value (PointRound to one decimal).</summary>
        [Fact]
        public void RoundModes() {
            using (new Dialogs()) {
                var cases = new[] {
                    //  mode                          1.25   -1.25   1.35   1.26
                    Tuple.Create(BigDecimal.ROUND_MODE.UP,        "1.3", "-1.3", "1.4", "1.3"),
                    Tuple.Create(BigDecimal.ROUND_MODE.DOWN,      "1.2", "-1.2", "1.3", "1.2"),
                    Tuple.Create(BigDecimal.ROUND_MODE.HALF_UP,   "1.3", "-1.3", "1.4", "1.3"),
                    Tuple.Create(BigDecimal.ROUND_MODE.HALF_DOWN, "1.2", "-1.2", "1.3", "1.3"),
                    Tuple.Create(BigDecimal.ROUND_MODE.CEIL,      "1.3", "-1.2", "1.4", "1.3"),
                    Tuple.Create(BigDecimal.ROUND_MODE.FLOOR,     "1.2", "-1.3", "1.3", "1.2"),
                    Tuple.Create(BigDecimal.ROUND_MODE.HALF_EVEN, "1.2", "-1.2", "1.4", "1.3"),
                };
                foreach (var c in cases) {
                    // Trim drops the padding " F" gives a positive value. For example, HALF_EVEN
                    // sends 1.25 to 1.2 because 2 is even, and sends 1.35 to 1.4.
                    Assert.Equal(c.Item2, D("1.25").PointRound(1, c.Item1).ToString(" F").Trim());
                    Assert.Equal(c.Item3, D("-1.25").PointRound(1, c.Item1).ToString(" F").Trim());
                    Assert.Equal(c.Item4, D("1.35").PointRound(1, c.Item1).ToString(" F").Trim());
                    Assert.Equal(c.Item5, D("1.26").PointRound(1, c.Item1).ToString(" F").Trim());
                }
                // A negative position rounds to the left of the point: 125 rounds to tens under
                // HALF_UP, giving 130, printed as "130.0".
                Assert.Equal("130.0", D("125").PointRound(-1, BigDecimal.ROUND_MODE.HALF_UP).ToString(" F").Trim());
            }
        }

        /// <summary>Div to a given number of digits rounds the quotient in the current mode and returns r = a - b*c.</summary>
        [Fact]
        public void DivisionToAGivenPrecision() {
            using (new Dialogs()) {
                BigDecimal r = null;
                // The quotient is rounded to 20 significant digits and r receives a - b*q. Here
                // 2/3 rounds its last digit up to 0.66666666666666666667, so r = 2 -
                // 2.00000000000000000001 = -1e-20.
                BigDecimal q = BigDecimal.Div(null, ref r, D("2"), D("3"), 20);
                Assert.Equal(" 0.66666666666666666667E0", q.ToString(" E"));
                Assert.Equal("-0.1E-19", r.ToString(" E"));
                r = null;
                // 1e10 / 7e-3 = 1428571428571.428571…; the 21st digit is 2, so the quotient rounds
                // down. r = 1e10 - 9999999999.9999999998 = 2e-10.
                q = BigDecimal.Div(null, ref r, D("1e10"), D("7e-3"), 20);
                Assert.Equal(" 0.14285714285714285714E13", q.ToString(" E"));
                Assert.Equal(" 0.2E-9", r.ToString(" E"));
                // Dividing by zero yields a value of type POSITIVE_INFINITY here instead of
                // throwing.
                Assert.Equal(BigDecimal.DECIMAL_TYPE.POSITIVE_INFINITY, (D("1") / D("0")).ValueType);
            }
        }

        /// <summary>Values held with different precision compare, and hash, by value.</summary>
        [Fact]
        public void ComparisonAcrossPrecisions() {
            using (new Dialogs()) {
                Assert.True(D("0.5000") == D("0.5"));
                // Contains succeeds only if 3/2 and "1.50" also give equal hash codes.
                Assert.Contains(D("1.50"), new HashSet<BigDecimal> { D("3") / D("2") });
                Assert.True(D("-0") == D("0"));
                BigDecimal s20 = D("2").Sqrt(20), s50 = D("2").Sqrt(50);
                Assert.True(s20 < s50);                  // 1.4142135623730950488 < 1.41421356237309504880168...
                // The 21st digit of √2 is 0, so rounding the 50-digit root to 20 digits in the
                // default mode gives exactly the 20-digit root.
                Assert.True(s50.LengthRound(20) == s20);
                Assert.Equal(-1, BigDecimal.Compare(D("-1e-5"), D("-2e-6")));
                Assert.Equal(1, BigDecimal.Compare(D("1e5"), D("99999.9999999999999999999")));
                // A NaN operand gives 999 rather than -1, 0 or 1, so callers must test for that
                // value before ordering.
                Assert.Equal(999, BigDecimal.Compare(D("NaN"), D("1")));
            }
        }

        /// <summary>Sin and Cos keep all 30 digits where the result is near zero (x near π and π/2).</summary>
        [Fact]
        public void SinCosKeepTheirDigitsNearZero() {
            using (new Dialogs()) {
                // sin(x) ≈ π − x = 2.6433…e-21 here, so 30 digits must be kept relative to the
                // tiny result and not to 1.
                Assert.Equal(" 0.264338327950288419716939937511E-20", BigMath.Sin(D("3.14159265358979323846"), 30).ToString(" E"));
                // Likewise cos(x) ≈ π/2 − x = 1.923…e-17.
                Assert.Equal(" 0.192313216916397514420985846997E-16", BigMath.Cos(D("1.5707963267948966"), 30).ToString(" E"));
            }
        }

        /// <summary>
        /// MinDouble is the smallest double; CheckInfinity, CheckNumber and IsNumber follow their summaries on
        /// the infinities and zero; an infinity compares with a number, not with another infinity.
        /// </summary>
        [Fact]
        public void MinDoubleSpecialValuesAndInfinities() {
            using (new Dialogs()) {
                // This is the smallest positive subnormal double, about 4.94e-324, printed to 15
                // digits.
                Assert.Equal(" 0.494065645841247E-323", BigDecimal.MinDouble.ToString(" E"));
                BigDecimal inf = D("Infinity"), ninf = D("-Infinity");
                Assert.Equal(1, BigDecimal.CheckInfinity(inf)); Assert.Equal(-1, BigDecimal.CheckInfinity(ninf));
                Assert.Equal(0, BigDecimal.CheckInfinity(D("0")));
                // IsNumber is false for zero, so it is more than a NaN test.
                Assert.Equal(0, BigDecimal.CheckNumber(D("-0"))); Assert.False(BigDecimal.IsNumber(D("0")));
                BigDecimal five = D("5"), inf2 = D("Infinity");
                Assert.True(ninf < five); Assert.True(inf > five);
                // Neither ordering holds between the two infinities.
                Assert.False(ninf > inf); Assert.False(ninf >= inf);
                // The flag is static and shared by all tests; it turns the failed comparison into
                // an MException and is reset in finally.
                BigDecimal.RaiseException = true;
                try { Assert.Throws<MException>(() => inf == inf2); }   // two infinities do not compare
                finally { BigDecimal.RaiseException = false; }
            }
        }

        /// <summary>The type starts under a culture with a decimal comma (its static constructor runs in a fresh domain).</summary>
        [Fact]
        public void StartsUnderADecimalCommaCulture() {
            // A new domain runs BigDecimal's static constructor again, this time under the culture
            // the callback sets, because in the current domain it has already run.
            AppDomain domain = AppDomain.CreateDomain("de-DE", null, AppDomain.CurrentDomain.SetupInformation);
            try {
                // DoCallBack runs the static method inside the other domain. Its result comes back
                // only as the string stored with SetData.
                domain.DoCallBack(StartUnderADecimalComma);
                // On failure the stored string is the exception message, so the assertion shows
                // why parsing failed.
                Assert.Equal(" 0.15E1", domain.GetData("1.5"));
            } finally {
                AppDomain.Unload(domain);
            }
        }

        static void StartUnderADecimalComma() {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so culture-dependent parsing of "1.5"
            // would misread it.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try {
                using (new Dialogs()) AppDomain.CurrentDomain.SetData("1.5", D("1.5").ToString(" E"));
            } catch (Exception e) {
                // Only the message string crosses the domain boundary, not the exception object.
                AppDomain.CurrentDomain.SetData("1.5", e.GetBaseException().Message);
            } finally {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>A malformed number string raises the library's error.</summary>
        [Fact]
        public void MalformedStringThrows() {
            using (new Dialogs()) {
                foreach (string s in new[] { "1.2.3", "12x" }) {
                    Exception ex = Assert.ThrowsAny<Exception>(() => new BigDecimal(s));
                    Assert.Equal("MException", ex.GetType().Name);
                    // The check matches the library's message text with the offending string
                    // inside the full-width parentheses.
                    Assert.Contains("数値文字列を指定してください（" + s + "）", ex.Message);
                }
            }
        }
    }
}
