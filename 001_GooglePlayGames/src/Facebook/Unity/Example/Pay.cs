/*
 * Example menu panel that takes a product string from a text field and, on button press, calls
 * Facebook Canvas Pay with it, the "purchaseitem" action and a quantity of 1, reporting the
 * outcome through HandleResult.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        public Pay()
        {
        }

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            var consoleText = "Call Pay";
            if (this.Button(consoleText))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                callback: this.HandleResult);
        }
    }
}
