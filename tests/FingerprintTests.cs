/*
 * Checks that FingerprintService asks the page for a visitor id only once. The private static
 * state is reset by reflection, Init is run to completion on the main loop, and GetVisitorId is
 * called twice. Both ids must match the value rebuilt here, and the cached fingerprint object must
 * stay the same instance between the calls.
 */
using System.IO;
using System.Reflection;
using System.Text;
using SolreTec.Common.ToolsWebGL;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FingerprintTests
    {
        [Fact]
        public void VisitorIdComesFromThePageOnceThenFromTheCache()
        {
            // The service keeps its state in statics, so this reset lets the test run after
            // another test has already initialized it.
            Field("_isInitialized").SetValue(null, false);
            Field("_initializationInProgress").SetValue(null, false);
            Field("_currentFingerprint").SetValue(null, null);
            PlayerLoop.Start("Main");

            // Well before the 5 s timeout that would complete Init without the page.
            var initialized = false;
            FingerprintService.Init().Subscribe(_ => initialized = true);
            Assert.True(Play.RunUntil(() => initialized, 2));

            string first = null, second = null;
            FingerprintService.GetVisitorId().Subscribe(id => first = id);
            Assert.True(Play.RunUntil(() => first != null, 2));
            var answer = Field("_currentFingerprint").GetValue(null);
            FingerprintService.GetVisitorId().Subscribe(id => second = id);
            Assert.True(Play.RunUntil(() => second != null, 2));

            // The stand-in's visitor id: 64-bit FNV-1a of the machine id and the host name.
            var facts = File.ReadAllText("/etc/machine-id").Trim() + "|" + File.ReadAllText("/proc/sys/kernel/hostname").Trim();
            // Offset basis first, then XOR and multiply for each UTF-8 byte; ulong multiplication
            // wraps in the default unchecked context, and "x16" prints 16 lowercase hex digits
            // with leading zeros.
            var hash = 14695981039346656037UL;
            foreach (var b in Encoding.UTF8.GetBytes(facts))
                hash = (hash ^ b) * 1099511628211UL;
            Assert.Equal(hash.ToString("x16"), first);
            Assert.Equal(first, second);
            Assert.Same(answer, Field("_currentFingerprint").GetValue(null)); // the page was not asked again
        }

        private static FieldInfo Field(string name) =>
            typeof(FingerprintService).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
    }
}
