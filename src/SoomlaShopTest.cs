/*
 * Starts a store purchase of product id char002 when called.
 */
using UnityEngine;
using Soomla.Store;

public class SoomlaShopTest : MonoBehaviour {


	public void buyCat(){
		StoreInventory.BuyItem("char002");
	}
}
