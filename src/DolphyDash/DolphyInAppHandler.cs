/*
 * The game's in-app products (Resources/Config/InAppProducts): GetByProductId gives the product
 * with that store id, whose name is the item it buys; an unknown id gives a product with no name.
 * GetByName gives the product that buys an item, for the shop's purchase requests.
 */
using System.Collections.Generic;
using Stores;
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class DolphyInAppHandler : Manager<DolphyInAppHandler>
	{
		private const string PRODUCTS_PATH = "Config/InAppProducts";

		[System.Serializable]
		private class ProductList
		{
			public List<StoreProduct> products = new List<StoreProduct>();
		}

		private ProductList _products;

		protected override void Initialize()
		{
			base.Initialize();
			_products = JsonUtility.FromJson<ProductList>(Resources.Load<TextAsset>(PRODUCTS_PATH).text);
		}

		public StoreProduct GetByProductId(string productId)
		{
			foreach (StoreProduct product in _products.products)
			{
				if (product.productId == productId)
					return product;
			}
			return new StoreProduct { productId = productId, name = "" };
		}

		public StoreProduct GetByName(string name)
		{
			return _products.products.Find(product => product.name == name);
		}
	}
}
