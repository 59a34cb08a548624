/*
 * Stand-in for the billing plugin's AndroidPurchases, which can't be had here (a billing service is
 * not rebuilt). No purchase is ever paid: PurchaseItem answers failed_purchase to the object tagged
 * GameRoom, as the store does when a payment does not go through.
 */
using System;
using UnityEngine;

public class PurchaseInfo
{
	public string productId;
}

public static class AndroidPurchases
{
	public static void Load() { Console.WriteLine("billing started"); }

	public static void StopInAppBilling() { Console.WriteLine("billing stopped"); }

	public static void PurchaseItem(string productId)
	{
		Console.WriteLine("billing purchase " + productId + ": not paid");
		GameObject room = GameObject.FindWithTag("GameRoom");
		if (room != null)
			room.SendMessage("failed_purchase", "not paid: " + productId, SendMessageOptions.DontRequireReceiver);
	}
}
