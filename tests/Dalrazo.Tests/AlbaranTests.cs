/*
 * Checks that Albaran works as a hash-set key. The same type and number find the stored entry,
 * another number does not, and comparing with null gives false.
 */
using System.Collections.Generic;
using Dalrazo.Sga.DescargaPallet;
using Xunit;

namespace Dalrazo.Tests
{
    public class AlbaranTests
    {
        [Fact]
        public void AlbaranesIgualesSonLaMismaClaveYNuncaIgualesANulo()
        {
            var albaranes = new HashSet<Albaran>() { new Albaran("AV", 15) };

            Assert.Contains(new Albaran("AV", 15), albaranes);
            Assert.DoesNotContain(new Albaran("AV", 16), albaranes);
            Assert.False(new Albaran("AV", 15).Equals((Albaran)null));
        }
    }
}
