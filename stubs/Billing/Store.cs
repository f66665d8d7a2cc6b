// Stand-in for the in-app billing service: prices for the four products; every purchase is answered unpaid unless a test sets answersPaid.
using UnityEngine;

namespace Billing
{
    public static class Store
    {
        public static bool answersPaid;
        static readonly string[] names = { "hints", "skips", "no ads", "premium" };
        static readonly string[] prices = { "$0.99", "$1.49", "$1.99", "$2.99" };

        public static string GetPrice(int product) => prices[product];

        public static bool Buy(int product)
        {
            Debug.Log("STORE: buy " + names[product] + ": " + (answersPaid ? "paid" : "unpaid"));
            return answersPaid;
        }
    }
}
