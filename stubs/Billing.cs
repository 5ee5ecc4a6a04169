// Stand-in for the app store's billing service (not the service): every purchase answers unpaid.
// Only a test's own call to AnswerPaid makes it answer paid.
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public static class Billing
    {
        static bool paid;

        public static void AnswerPaid(bool value) { paid = value; }

        public static bool Buy(string product_id)
        {
            Debug.Log("Billing: " + product_id + (paid ? " paid" : " not paid"));
            return paid;
        }
    }
}
