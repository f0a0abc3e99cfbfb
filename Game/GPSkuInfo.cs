/*
 * Holds one store item's title, numeric price, display price and currency.
 */
using UnityEngine;

public class GPSkuInfo{

	public string title;
	public float price;
	public string priceString;
	public string priceCurrency;
}
