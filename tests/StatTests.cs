using System;
using System.IO;
using Examples;
using Xunit;

namespace Sytator.Tests {
    public class StatTests {
        /// <summary>The "Stat[istics]" button: TestStat Test1 then Test2, with no assertion dialog.</summary>
        [Fact]
        public void StatExampleRunsBothTests() {
            var sw = new StringWriter();
            TextWriter old = Console.Out;
            using (var d = new Dialogs()) {
                Console.SetOut(sw);
                try { var t = new TestStat(); t.Test1(); t.Test2(); } finally { Console.SetOut(old); }
                File.WriteAllText("/tmp/stat12/out.txt", sw.ToString() + "\nDIALOGS:\n" + string.Join("\n", d.Seen));
                Assert.DoesNotContain(d.Seen, s => s.Contains("Assertion failed"));
            }
            string o = sw.ToString();
            Assert.Contains("TestStat.Test1(): End", o);
            Assert.Contains("TestStat.Test2(): End", o);
        }
    }
}
