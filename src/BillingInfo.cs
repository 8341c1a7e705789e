/*
 * Holds a billing rate record that is stored in SQLite. Its key is a composite string built from
 * the source, site, waste type, service function, customer, hauler and effective date. It sorts
 * billing units into quantity, volume or weight, and checks that the tier limits of tiered pricing
 * ascend. It also offers money rounding helpers at a chosen number of decimals. The static Test
 * routine turns a tax-inclusive total into a tax-exclusive unit price and back, using a 10% tax
 * rate and four decimals, then counts how many totals still match to the cent.
 */
using System;
using System.Linq;

namespace WeighbridgeModule.Model
{
    public class BillingInfo
    {
        string _id;

        /// <summary>
        /// Defaults Source to Ticket.
        /// </summary>
        public BillingInfo() : this(BillingInfoSource.Ticket) { }

        public BillingInfo(BillingInfoSource source)
        {
            this.Source = source;
        }

        [SQLite.PrimaryKey, SQLite.Unique]
        public string Id
        {
            get
            {
                // Id is built once and cached, so changing the key fields after the first read
                // leaves Id unchanged. Source goes in as its integer enum value, and a null
                // EffectiveDate becomes an empty segment. A set EffectiveDate is formatted with
                // the current culture's default date format.
                if (string.IsNullOrEmpty(_id))
                {
                    _id = string.Join("|", ((int)this.Source), this.ScaleSiteNumber, this.WasteType, this.ServiceFunction, this.CustomerNumber, this.HaulerNumber, this.EffectiveDate);
                }
                return _id;
            }
            set
            {
                // Assigning null or empty clears the cache, so the next read builds the composite
                // key again.
                _id = value;
            }
        }

        public BillingInfoSource Source { get; set; }

        /** Customer number. */
        public decimal CustomerNumber { get; set; }
        public int ScaleSiteNumber { get; set; }
        public string WasteType { get; set; }
        /** Service function. */
        public TicketServiceFunction ServiceFunction { get; set; }
        /** Date that the charge becomes effective. */
        public DateTime? EffectiveDate { get; set; }
        public decimal HaulerNumber { get; set; }

        public bool NotAvailable { get; set; }

        /// <summary>
        /// "M3", "LT", "EA"
        /// </summary>
        public string BillingUnit { get; set; }
        public TicketBillingType BillingUnitType
        {
            get
            {
                return GetBillingUnitType(BillingUnit);
            }
        }
        /// <summary>
        /// "M3", "LT", "EA"
        /// </summary>
        public static TicketBillingType GetBillingUnitType(string unit)
        {
            // EA or LD gives Quantity, and M3 or LT gives Volume, ignoring case. Any other value,
            // including an empty string, falls through to Weight. A null unit throws, because
            // Equals is called on it.
            if (unit.Equals("EA", StringComparison.OrdinalIgnoreCase) ||
                unit.Equals("LD", StringComparison.OrdinalIgnoreCase))
            {
                return TicketBillingType.Quantity;
            }
            else if (unit.Equals("M3", StringComparison.OrdinalIgnoreCase) ||
             unit.Equals("LT", StringComparison.OrdinalIgnoreCase))
            {
                return TicketBillingType.Volume;
            }
            return TicketBillingType.Weight;
        }

        public bool AllowManualOverride { get; set; }

        public decimal MinWeight { get; set; }

        /** Cost 1 or rate 1 pricing. */
        public decimal BillingRate1 { get; set; }

        public decimal MinQty { get; set; }

        public decimal MaxQty1 { get; set; }

        /** Cost 2 or rate 2, for tiered pricing. */
        public decimal BillingRate2 { get; set; }

        public decimal MaxQty2 { get; set; }

        /** Cost 3 or rate 3, for tiered pricing. */
        public decimal BillingRate3 { get; set; }

        public decimal MaxQty3 { get; set; }

        public bool HasValidTieredPricing
        {
            get
            {
                return IsValidTieredPricing(MinQty, new decimal[] { MaxQty1, MaxQty2, MaxQty3 });
            }
        }

        public static bool IsValidTieredPricing(decimal min, decimal[] tiers)
        {
            // Each tier fails if it is negative, or if it is larger than a following tier that is
            // not zero. Zero in the next slot is always accepted. Examples: {100, 500, 0} passes,
            // {500, 100, 0} fails, and {100, 0, 50} passes because the 0 is never compared as
            // larger.
            for (int i = 0; i < tiers.Length - 1; i++)
            {
                // 0 means infinit or unset
                if (tiers[i] < 0 ||
                    (tiers[i] > tiers[i + 1] && tiers[i + 1] != 0)
                    )
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// decimal.Round uses banker's rounding, so midpoints go to the even digit. For example,
        /// 0.12345 at 4 decimals gives 0.1234.
        /// </summary>
        public static decimal RoundMoney(decimal amount, int dec = 4)
        {
            return decimal.Round(amount, dec);
        }

        /// <summary>
        /// Used only by the two private conversion helpers below. RoundMoney's own default of 4 is
        /// a separate literal.
        /// </summary>
        private static decimal taxRate = 0.1M;
        private static int dec = 4;

        /// <summary>
        /// Prints three sample cases, then sweeps totals from 50 to 2100 in steps of 1. For each
        /// total it tries quantities from 51 upward and stops once qty exceeds the total, so no
        /// unit price falls below 1. Total 50 yields no cases, and the first tested pair is total
        /// 51, qty 51.
        /// </summary>
        public static void Test()
        {
            Console.WriteLine(Test(1000, 128, true));
            Console.WriteLine(Test(100, 136, true));
            Console.WriteLine(Test(20, 10, true));

            int cnt = 0, yes = 0;
            var min = new decimal(50);
            var max = new decimal(2100);
            var totalStep = new decimal(1);
            var min2 = new decimal(50);
            var max2 = new decimal(2000);
            var qtyStep = new decimal(1);

            var minUnitPrice = 1;
            for (var total = min; total <= max; total += totalStep)
                for (var qty = min2; qty <= max2; )
                {
                    // qty is raised before it is used, so the first quantity tried is 51 and the
                    // last can reach 2001.
                    qty += qtyStep;
                    if (minUnitPrice * qty > total)
                        break; // each itm >= $1

                    cnt++;
                    if (Test(total, qty))
                        yes++;
                }
            Console.WriteLine("------ {0} of {1} passed ({2:P})", yes, cnt, (decimal)yes / cnt);
        }

        /// <summary>
        /// The total is rounded, divided by 1.1, then divided by qty. For total 20 and qty 10: 20 /
        /// 1.1 / 10 = 1.81818…, which rounds to 1.8182.
        /// </summary>
        private static decimal GetUnitPriceExcTaxFromTotalIncTax(decimal totalInc, decimal qty)
        {
            totalInc = RoundMoney(totalInc, BillingInfo.dec);
            return RoundMoney(totalInc / (1 + BillingInfo.taxRate) / qty, BillingInfo.dec);
        }

        /// <summary>
        /// Continuing the example: 1.8182 × 10 × 1.1 = 20.0002.
        /// </summary>
        private static decimal GetTotalIncTaxFromUnitExcTax(decimal unitExc, decimal qty)
        {
            unitExc = RoundMoney(unitExc, BillingInfo.dec);
            return RoundMoney(unitExc * qty * (1 + BillingInfo.taxRate), BillingInfo.dec);
        }

        public static bool Test(decimal total, decimal qty, bool output = false)
        {
            // Quantity is rounded to three decimals before both conversions.
            qty = Math.Round(qty, 3);
            var u1 = GetUnitPriceExcTaxFromTotalIncTax(total, qty);
            var u2 = GetTotalIncTaxFromUnitExcTax(u1, qty);
            // Passes when both totals agree at two decimals. In the example, 20.00 equals 20.0002
            // rounded to 20.00, so it prints PASS.
            var succ = RoundMoney(total, 2) == RoundMoney(u2, 2);
            if (output)
            {
                Console.WriteLine("{4}: Test: total={0}, qty={1}, unit={2}, total2={3}", total, qty, u1, u2, succ ? "PASS" : "FAIL");
            }
            return succ;
        }

        /// <summary>
        /// The scale 10^dec is computed as a double and then converted to decimal. For example,
        /// 1.23451 at 4 decimals becomes 12345.1, ceilings to 12346 and returns 1.2346. Ceiling
        /// moves toward positive infinity, so negative amounts move toward zero. A very large
        /// amount times the scale can overflow decimal.
        /// </summary>
        public static decimal RoundMoneyToCeiling(decimal amount, int dec = 4)
        {
            decimal scale = Convert.ToDecimal(Math.Pow(10, dec));
            return decimal.Ceiling(amount * scale) / scale;
        }

        /// <summary>
        /// Floor moves toward negative infinity. For example, 1.23459 gives 1.2345, and -1.23451
        /// gives -1.2346.
        /// </summary>
        public static decimal RoundMoneyToFloor(decimal amount, int dec = 4)
        {
            decimal scale = Convert.ToDecimal(Math.Pow(10, dec));
            return decimal.Floor(amount * scale) / scale;
        }
    }
}
