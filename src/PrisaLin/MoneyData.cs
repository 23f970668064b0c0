/*
 * Holds four currency amounts as doubles, with helpers to copy them into a MoneyStruct, zero them,
 * clone them, test for all-zero and print them, plus dictionary round-tripping under keys suffixed
 * "Str".
 */
using System.Collections.Generic;
using UnityEngine;

using System;
namespace PrisaLin {
    [Serializable]
    public class MoneyData : IDataSerializable {
        public double softCurrency;
        public double hardCurrency;
        public double prestigeCurrency;
        public double intelCurrency;

        public MoneyData() {

        }

        public MoneyStruct GetStruct() {
            MoneyStruct data = new MoneyStruct();
            data.SoftCurrency = softCurrency;
            data.HardCurrency = hardCurrency;
            data.PrestigeCurrency = prestigeCurrency;
            data.IntelCurrency = intelCurrency;

            return data;
        }

        public void Reset() {
            softCurrency = 0;
            hardCurrency = 0;
            prestigeCurrency = 0;
            intelCurrency = 0;
        }

        internal MoneyData Clone() {
            // A memberwise copy; every field is a double, so the clone shares nothing with the
            // source.
            return (MoneyData)this.MemberwiseClone();
        }

        public bool IsEmpty { get {
                // Exact comparison: any nonzero amount, even 0.0001 or a negative, makes the value
                // non-empty.
                return 0 == this.softCurrency && 0 == this.hardCurrency && 0 == this.prestigeCurrency && 0 == this.intelCurrency;
            } }
        public string Dbg() {
            return "sc=" + softCurrency + " hc=" + hardCurrency + " ic=" + intelCurrency + " pp=" + prestigeCurrency;
        }
        
        public void Initialize(){
        }

        public  Dictionary<string, object> Serialize(){
            Dictionary<string, object> res = new Dictionary<string, object>();
            // Values are stored as doubles despite the "Str" suffix in the keys; DeSerialize must
            // use the same four key names.
            res.Add("softCurrencyStr", softCurrency);
            res.Add("hardCurrencyStr", hardCurrency);
            res.Add("prestigeCurrencyStr", prestigeCurrency);
            res.Add("intelCurrencyStr", intelCurrency);
            return res;
        }

        public void DeSerialize(Dictionary<string, object> dic)
        {
            // Each missing key reads as 0.0, so an empty dictionary gives the same result as
            // Reset.
            softCurrency = ParseUtils.Parse("softCurrencyStr", dic, 0.0);
            hardCurrency = ParseUtils.Parse("hardCurrencyStr", dic, 0.0);
            prestigeCurrency = ParseUtils.Parse("prestigeCurrencyStr", dic, 0.0);
            intelCurrency = ParseUtils.Parse("intelCurrencyStr", dic, 0.0);
        }

    }
}
