/*
 * Tests BillingInfo, InvoiceSetting and LoginResult rules on their own, with no cache and no data
 * file. Covered are how the BillingInfo Id is kept, how unit codes map to billing types, checks on
 * tiered bounds, four-decimal money rounding and BillingInfo's printed self-test. Also covered are
 * tax-setting validation and whether a login result succeeded.
 */
using System;
using System.IO;
using WeighbridgeModule.Model;
using WeighbridgeModule.Server;
using Xunit;

namespace WeighbridgeModule.Tests
{
    public class ModelTests
    {
        [Fact]
        public void BillingInfo_KeepsItsIdOnceRead()
        {
            var info = new BillingInfo { ScaleSiteNumber = 3, WasteType = "GW", CustomerNumber = 1001, HaulerNumber = 7 };
            // Fields are joined with "|". The zero fields and the empty last field come from
            // properties left unset.
            Assert.Equal("0|3|GW|0|1001|7|", info.Id);
            // WasteType is part of the Id, yet after the first read the Id stays as it was.
            info.WasteType = "MX";
            info.EffectiveDate = new DateTime(2026, 1, 1);
            Assert.Equal("0|3|GW|0|1001|7|", info.Id);
        }

        [Fact]
        public void BillingUnitType_IgnoresCaseAndANullUnitThrows()
        {
            // Codes compare case-insensitively, so ea and Ld give Quantity, m3 and lT give Volume,
            // and KG gives Weight. A null BillingUnit throws instead of mapping to a default.
            Assert.Equal(TicketBillingType.Quantity, new BillingInfo { BillingUnit = "ea" }.BillingUnitType);
            Assert.Equal(TicketBillingType.Quantity, BillingInfo.GetBillingUnitType("Ld"));
            Assert.Equal(TicketBillingType.Volume, BillingInfo.GetBillingUnitType("m3"));
            Assert.Equal(TicketBillingType.Volume, BillingInfo.GetBillingUnitType("lT"));
            Assert.Equal(TicketBillingType.Weight, BillingInfo.GetBillingUnitType("KG"));
            Assert.Throws<NullReferenceException>(() => new BillingInfo().BillingUnitType);
        }

        [Fact]
        public void TieredPricing_NeedsEachBoundBelowTheNextWhereZeroIsUnbounded()
        {
            // Bounds must rise strictly, and a zero bound counts as unbounded. So 50, 100, 0 is
            // valid, while 100, 50, 0 and a negative bound are not.
            Assert.True(new BillingInfo { MaxQty1 = 50, MaxQty2 = 100, MaxQty3 = 0 }.HasValidTieredPricing);
            Assert.False(new BillingInfo { MaxQty1 = 100, MaxQty2 = 50, MaxQty3 = 0 }.HasValidTieredPricing);
            Assert.False(BillingInfo.IsValidTieredPricing(0, new decimal[] { -1, 0, 0 }));
        }

        [Fact]
        public void RoundMoney_UsesBankersRoundingCeilingAndFloor()
        {
            // Rounds to four decimals, half to even: 2.00005 goes to 2.0000 and 2.00015 to 2.0002.
            // Ceiling rounds towards positive infinity and floor towards negative infinity, so
            // -1.23451 becomes -1.2345 and -1.2346. Ceiling of decimal.MaxValue throws
            // OverflowException.
            Assert.Equal(2.0000m, BillingInfo.RoundMoney(2.00005m));
            Assert.Equal(2.0002m, BillingInfo.RoundMoney(2.00015m));
            Assert.Equal(1.2346m, BillingInfo.RoundMoneyToCeiling(1.23451m));
            Assert.Equal(-1.2345m, BillingInfo.RoundMoneyToCeiling(-1.23451m));
            Assert.Equal(1.2345m, BillingInfo.RoundMoneyToFloor(1.23459m));
            Assert.Equal(-1.2346m, BillingInfo.RoundMoneyToFloor(-1.23451m));
            Assert.Throws<OverflowException>(() => BillingInfo.RoundMoneyToCeiling(decimal.MaxValue));
        }

        [Fact]
        public void Test_PrintsTheTaxRoundTripsAndTheSharePassed()
        {
            // Test(total, qty) returns whether its round trip passed: true for 1000 and 128, false
            // for 100 and 136.
            Assert.True(BillingInfo.Test(1000, 128));
            Assert.False(BillingInfo.Test(100, 136));
            var stdout = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                BillingInfo.Test();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            // The parameterless run prints a PASS or FAIL line for each case with its figures,
            // here unit 7.1023 and total2 1000.0038, followed by the result. It ends with a count
            // of cases passed.
            Assert.StartsWith("PASS: Test: total=1000, qty=128, unit=7.1023, total2=1000.0038\nTrue\nFAIL: Test: total=100, qty=136,", output.ToString());
            Assert.Matches(@"------ \d+ of \d+ passed \(", output.ToString());
        }

        [Fact]
        public void InvoiceSetting_NeedsATaxCodeAndARateFromZeroToBelowOne()
        {
            // Valid needs a tax code and a rate of at least 0 and below 1, so 0 passes while 1,
            // -0.1 and a missing code fail. ToString shows the rate as a percentage with two
            // decimals.
            var setting = new InvoiceSetting { TaxCode = "GST", TaxRate = 0.1m };
            Assert.True(setting.IsValid);
            Assert.Equal("[InvoiceSetting: \"GST\"=10.00%]", setting.ToString());
            Assert.True(new InvoiceSetting { TaxCode = "GST", TaxRate = 0 }.IsValid);
            Assert.False(new InvoiceSetting { TaxCode = "GST", TaxRate = 1 }.IsValid);
            Assert.False(new InvoiceSetting { TaxCode = "GST", TaxRate = -0.1m }.IsValid);
            Assert.False(new InvoiceSetting { TaxRate = 0.1m }.IsValid);
        }

        [Fact]
        public void LoginResult_SucceedsOnlyWithASession()
        {
            // Building the service only stores the path, so no file is read. Succ is true with a
            // session, and the string constructor gives a failure that carries the message.
            Assert.True(new LoginResult(new Session(new WeighbridgeService("customers.json"))).Succ);
            var failed = new LoginResult("Wrong password");
            Assert.False(failed.Succ);
            Assert.Equal("Wrong password", failed.ErrorMessage);
        }
    }
}
