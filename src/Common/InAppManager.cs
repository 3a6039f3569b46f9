/*
 * The game's side of in-app purchases: each purchase that the store reports as paid is passed on
 * by its product id through OnPurchase (SkinManager unlocks the skin it buys).
 */
using System;
using Stores;

namespace Zalvevex.Common
{
	public class InAppManager : Manager<InAppManager>
	{
		public event Action<string> OnPurchase = delegate { };

		protected override void Initialize()
		{
			base.Initialize();
			Store.PurchaseCompleted += HandlePurchaseCompleted;
		}

		private void OnDestroy()
		{
			Store.PurchaseCompleted -= HandlePurchaseCompleted;
		}

		private void HandlePurchaseCompleted(string productId)
		{
			OnPurchase(productId);
		}
	}
}
